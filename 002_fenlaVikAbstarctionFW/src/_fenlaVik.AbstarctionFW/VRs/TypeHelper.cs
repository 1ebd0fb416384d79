/*
 * Shared conversions between .NET values and the text forms DICOM attributes use. Two static
 * tables map transfer-syntax enum values to UID strings and back, and a third maps each VRs value
 * to its name; all are built when the type is first used. Date helpers turn a file time plus a
 * minute offset into a DateTimeOffset and format it as DA, TM or DT text. GUIDs convert to and
 * from "2.25." UIDs by reading the GUID's 128 bits as one unsigned decimal integer. Smaller
 * helpers encode flag words, keep a sorted list free of duplicates and shorten numeric text to 16
 * characters.
 */
using System;
using System.Numerics;
using System.Collections.Generic;

namespace _fenlaVik.VRs
{
    /// <summary>
    /// The helper class holds methods and attributes used supporting work VRs and other classes.
    /// </summary>
    public static class TypeHelper
    {
        public const string c_InputJPEGCompressionType = "JPEG";
        public const string c_InputJPEG2000CompressionType = "JPEG2000";
        public const string c_InputJPEGXRCompressionType = "JPEGXR";
        /// <summary>
        /// Backslash separates the individual values of a multi-valued element in its text form.
        /// </summary>
        public const char c_ArrayElemSeparator = '\\';
        internal const string SRT = "SRT";
        internal const string DCM = "DCM";
        internal const string UCUM = "UCUM";

        /// <summary>
        /// DICOM UIDs for the supported Transfer Syntaxes
        /// </summary>
        public const string ImplicitVRLittleEndian = "1.2.840.10008.1.2";
        public const string ExplicitVRLittleEndian = "1.2.840.10008.1.2.1";
        public const string ExplicitVRBigEndian = "1.2.840.10008.1.2.2";
        public const string JPEGBaseline = "1.2.840.10008.1.2.4.50";
        public const string JPEGExtended = "1.2.840.10008.1.2.4.51";
        public const string JPEGLossless = "1.2.840.10008.1.2.4.57";
        public const string JPEGLosslessFirstOrder = "1.2.840.10008.1.2.4.70";
        public const string JPEGLSLossless = "1.2.840.10008.1.2.4.80";
        public const string JPEGLSLossy = "1.2.840.10008.1.2.4.81";
        public const string JPEG2000Lossless = "1.2.840.10008.1.2.4.90";
        public const string JPEG2000Lossy = "1.2.840.10008.1.2.4.91";
        public const string JPEG2000Part2MulticomponentImageCompression = "1.2.840.10008.1.2.4.93";
        public const string JPEG2000Part2MulticomponentImageCompressionLosslessOnly = "1.2.840.10008.1.2.4.92";
        public const string JPIPReferenced = "1.2.840.10008.1.2.4.94";
        public const string JPEGExtendedProcess3And5 = "1.2.840.10008.1.2.4.52";
        public const string JPEGSpectralSelectionProcess6And8 = "1.2.840.10008.1.2.4.53";
        public const string JPEGSpectralSelectionProcess7And9 = "1.2.840.10008.1.2.4.54";
        public const string JPEGFullProgressionProcess10And12 = "1.2.840.10008.1.2.4.55";
        public const string JPIPReferencedDeflate = "1.2.840.10008.1.2.4.95";

        /// <summary>
        /// Supported Transfer Syntaxes
        /// </summary>
        public static SortedList<WSITransferSyntaxes, string> WSIUsableTransferSyntaxesTable { get; private set; } = new()
        {
            {WSITransferSyntaxes.ImplicitVRLittleEndian, ImplicitVRLittleEndian},
            {WSITransferSyntaxes.ExplicitVRLittleEndian, ExplicitVRLittleEndian},
            {WSITransferSyntaxes.ExplicitVRBigEndian, ExplicitVRBigEndian},
            {WSITransferSyntaxes.JPEGBaseline, JPEGBaseline},
            {WSITransferSyntaxes.JPEGExtended, JPEGExtended},
            {WSITransferSyntaxes.JPEGLossless, JPEGLossless},
            {WSITransferSyntaxes.JPEGLosslessFirstOrder, JPEGLosslessFirstOrder},
            {WSITransferSyntaxes.JPEGLSLossless, JPEGLSLossless},
            {WSITransferSyntaxes.JPEGLSLossy, JPEGLSLossy},
            {WSITransferSyntaxes.JPEG2000Lossless, JPEG2000Lossless},
            {WSITransferSyntaxes.JPEG2000LosslessAndLossy, JPEG2000Lossy},
            {WSITransferSyntaxes.JPEG2000Part2MulticomponentImageCompression, JPEG2000Part2MulticomponentImageCompression},
            {WSITransferSyntaxes.JPEG2000Part2MulticomponentImageCompressionLosslessOnly, JPEG2000Part2MulticomponentImageCompressionLosslessOnly},
            {WSITransferSyntaxes.JPIPReferenced, JPIPReferenced},
            {WSITransferSyntaxes.TsjpegExtProcess3And5typeRetired, JPEGExtendedProcess3And5},
            {WSITransferSyntaxes.TsjpegSpectralSelectNonhPNProcess6And8typeRetired, JPEGSpectralSelectionProcess6And8},
            {WSITransferSyntaxes.TsjpegFULLnSPECTRALnonHIERARCHICALPROCESS7nANDnBOTH9nRETIRED, JPEGSpectralSelectionProcess7And9},
            {WSITransferSyntaxes.TsjpegFULLnSPECTRALnonHIERARCHICALNonHPnPROCESS7nANDnBOTH10nRETIRED, JPEGFullProgressionProcess10And12},
            {WSITransferSyntaxes.TsjpipEXT, JPIPReferencedDeflate}
        };

        /// <summary>
        /// This is the inverse of WSIUsableTransferSyntaxesTable, keyed by UID, so a syntax added
        /// to one table must be added to the other. The JPEG2000Lossy UID pairs with
        /// WSITransferSyntaxes.JPEG2000LosslessAndLossy. A duplicate key in either initializer
        /// makes Add throw during type initialization, which leaves the whole class unusable.
        /// </summary>
        public static SortedList<string, WSITransferSyntaxes> WSIUsableTransferSyntaxesMapperToEnumsTable { get; private set; } = new()
        {
            {ImplicitVRLittleEndian, WSITransferSyntaxes.ImplicitVRLittleEndian},
            {ExplicitVRLittleEndian, WSITransferSyntaxes.ExplicitVRLittleEndian},
            {ExplicitVRBigEndian, WSITransferSyntaxes.ExplicitVRBigEndian},
            {JPEGBaseline, WSITransferSyntaxes.JPEGBaseline},
            {JPEGExtended, WSITransferSyntaxes.JPEGExtended},
            {JPEGLossless, WSITransferSyntaxes.JPEGLossless},
            {JPEGLosslessFirstOrder, WSITransferSyntaxes.JPEGLosslessFirstOrder},
            {JPEGLSLossless, WSITransferSyntaxes.JPEGLSLossless},
            {JPEGLSLossy, WSITransferSyntaxes.JPEGLSLossy},
            {JPEG2000Lossless, WSITransferSyntaxes.JPEG2000Lossless},
            {JPEG2000Lossy, WSITransferSyntaxes.JPEG2000LosslessAndLossy},
            {JPEG2000Part2MulticomponentImageCompression, WSITransferSyntaxes.JPEG2000Part2MulticomponentImageCompression},
            {JPEG2000Part2MulticomponentImageCompressionLosslessOnly, WSITransferSyntaxes.JPEG2000Part2MulticomponentImageCompressionLosslessOnly},
            {JPIPReferenced, WSITransferSyntaxes.JPIPReferenced},
            {JPEGExtendedProcess3And5, WSITransferSyntaxes.TsjpegExtProcess3And5typeRetired},
            {JPEGSpectralSelectionProcess6And8, WSITransferSyntaxes.TsjpegSpectralSelectNonhPNProcess6And8typeRetired},
            {JPEGSpectralSelectionProcess7And9, WSITransferSyntaxes.TsjpegFULLnSPECTRALnonHIERARCHICALPROCESS7nANDnBOTH9nRETIRED},
            {JPEGFullProgressionProcess10And12, WSITransferSyntaxes.TsjpegFULLnSPECTRALnonHIERARCHICALNonHPnPROCESS7nANDnBOTH10nRETIRED},
            {JPIPReferencedDeflate, WSITransferSyntaxes.TsjpipEXT}
        };

        /// <summary>
        /// The "YES" | "NO" etc. values are used in a number of cases for identifying the components for which optional data is send.
        /// </summary>
        public static string YesNo(this bool value)
        {
            return value ? "YES" : "NO";
        }

        public static bool YesNo(this string value)
        {
            // Only the exact uppercase "YES" gives true; "yes", "NO", empty and null all give
            // false.
            return value == "YES";
        }

        // Type Helper methods
        internal static string IncreasingDecreasing(int value)
        {
            // Only the sign matters: -5 gives "DECREASING", 7 gives "INCREASING", and 0 gives an
            // empty string.
            if (value < 0)
                return "DECREASING";
            else if (value > 0)
                return "INCREASING";
            return string.Empty;
        }

        internal static int IncreasingDecreasing(string value)
        {
            // Any other text, including lowercase, empty or null, maps to 0, so 0 round-trips
            // through the empty string.
            if (value == "DECREASING")
                return -1;
            else if (value == "INCREASING")
                return 1;
            return 0;
        }

        public static SortedList<VRs, string> VRMapperTable { get; private set; } = InitVRMapper();

        /// <summary>
        /// An explicit static constructor, even an empty one, keeps the type from being marked
        /// beforefieldinit. The static initializers above therefore run at the first access to any
        /// member.
        /// </summary>
        static TypeHelper()
        {
        }

        private static SortedList<VRs, string> InitVRMapper()
        {
            var table = new SortedList<VRs, string>();
            // GetValues returns one entry per declared name, so two VRs names sharing a value
            // would make Add throw on the duplicate key.
            foreach (var s in Enum.GetValues(typeof(VRs)))
            {
                 table.Add((VRs)s, s.ToString());
            }
            return table;
        }

        private static DateTimeOffset GetDateTimeOffset(long UTCTicks, int TimeOffsetFromUTC)
        {
            // FromFileTimeUtc reads the long as a Windows file time and throws if it is negative.
            // The result is re-marked Unspecified because DateTimeOffset rejects a Utc-kind
            // DateTime paired with a nonzero offset; adding the minutes then gives wall-clock
            // time. Example: 23:30 UTC with offset 60 becomes 00:30 the next day at +01:00, so DA
            // advances a day. Offsets beyond ±840 minutes make the constructor throw.
            return new DateTimeOffset(DateTime.SpecifyKind(DateTime.FromFileTimeUtc(UTCTicks), DateTimeKind.Unspecified).AddMinutes(TimeOffsetFromUTC), TimeSpan.FromMinutes(TimeOffsetFromUTC));
        }

        // DA and TM utilize UTC ticks and the time offset from UTC as additional parameter
        public static string ConvertTicksToDA(long UTCTicks, int TimeOffsetFromUTC)
        {
            return GetDateTimeOffset(UTCTicks, TimeOffsetFromUTC).ToString("yyyyMMdd");
        }
        
        public static string ConvertTicksToTM(long UTCTicks, int TimeOffsetFromUTC)
        {
            // Uses a 24-hour clock with no fraction and no offset, so 13:05:09 becomes "130509".
            return GetDateTimeOffset(UTCTicks, TimeOffsetFromUTC).ToString("HHmmss");
        }

        public static string ConvertTicksToDT(long UTCTicks, int TimeOffsetFromUTC)
        {
            // Unlike DA and TM, DT appends the ±HHMM offset; the DateTimeOffset overload keeps the
            // offset the value already carries.
            return GetDTRepresentation(GetDateTimeOffset(UTCTicks, TimeOffsetFromUTC));
        }

        // DateTimeOffset contains the offset itself and UTC ticks are retrieved. Instead of writing helper functions, just use .NET helper
        public static string ConvertDateTimeOffsetToDT(DateTimeOffset DateTime)
        {
            return GetDTRepresentation(DateTime);
        }

        private static string GetDTRepresentation(DateTimeOffset DateTime)
        {
            var time = DateTime.ToString("yyyyMMddHHmmss");
            string offset;
            // Builds ±HHMM from the offset minutes: -330 gives "-" + "05" + "30" = "-0530", 60
            // gives "+0100", and 0 gives "+0000". Math.Abs keeps the sign out of the digits.
            offset = ((DateTime.Offset.TotalMinutes<0)? "-":"+")+((int)(Math.Abs(DateTime.Offset.TotalMinutes) / 60)).ToString("D2") + ((int)(Math.Abs(DateTime.Offset.TotalMinutes) % 60)).ToString("D2");
            return time + offset;
        }

        /// <summary>
        /// We need UIDs. Due to .NET stirng repesentation, we use UUIDs that are converted into UIDs.
        /// </summary>
        public static string GetNewDicomUID()
        {
            return ConvertGuidToUID(Guid.NewGuid());
        }

        public static string ConvertGuidToUIDIfGuid(string Identifier) 
        {
            // Any text Guid.TryParse accepts, with or without hyphens or braces, becomes a "2.25."
            // UID. Anything else, including null, is returned unchanged.
            if (Guid.TryParse(Identifier, out var guid)) 
            { 
                return ConvertGuidToUID(guid);
            }
            else 
            {
                return Identifier;
            }
        }

        public static string ConvertGuidToUID(Guid Guid)
        {
            // The array has seventeen bytes: the extra top byte stays zero, so the
            // two's-complement BigInteger never reads the GUID's highest bit as a sign and the
            // number is always non-negative.
            var tmpBytes = new byte[17];
            var bytes = Guid.ToByteArray();

            // big/little endian checking is needed as
            // BigInteger seems to always use little endian.
            if (BitConverter.IsLittleEndian)
            {
                // ToByteArray stores Data1 to Data3 low byte first. These moves place the GUID's
                // text order most-significant-first from tmpBytes[15] down to tmpBytes[0]. The
                // integer thus equals the GUID's 32 hex digits read as one number.
                for (var i = 0; i < 4; i++) tmpBytes[12 + i] = bytes[0 + i]; // Data1 (4 bytes)
                tmpBytes[10] = bytes[4]; tmpBytes[11] = bytes[5]; // Data2 (2 bytes)
                tmpBytes[8] = bytes[6]; tmpBytes[9] = bytes[7]; // Data3 (2 bytes)
                for (var i = 8; i < 16; i++) tmpBytes[15 - i] = bytes[i]; // Remaining 8 bytes
            }
            else // if isBigEndian
            {
                for (var i = 0; i < 4; i++) tmpBytes[4 - i] = bytes[0 + i]; // Data1 (4 bytes)
                tmpBytes[6] = bytes[4]; tmpBytes[5] = bytes[5]; // Data2 (2 bytes)
                tmpBytes[8] = bytes[6]; tmpBytes[7] = bytes[7]; // Data3 (2 bytes)
                for (var i = 8; i < 16; i++) tmpBytes[i + 1] = bytes[i]; // Remaining 8 bytes
            }

            var numeric = new BigInteger(tmpBytes);
            // Example: GUID 00000000-0000-0000-0000-0000000000ff gives "2.25.255", and the largest
            // GUID gives 39 decimal digits.
            return "2.25." + numeric.ToString();
        }

        public static string ConvertUIDToGuidStringIfGuid(string Identifier ) 
        {
            // Only the prefix is checked; text after it that is not a decimal integer makes
            // BigInteger.Parse throw FormatException.
            if (Identifier.StartsWith("2.25.")) 
            {
                var guid = ConvertUIDToGuid(Identifier);
                return guid.ToString();
            }
            else
            {
                return Identifier;
            }
        }

        public static Guid ConvertUIDToGuid(string UIDasGuid)
        {
            if (!UIDasGuid.StartsWith("2.25."))
                throw new InvalidOperationException("Guids in UID format have to start with 2.25.!");

            var outbytes = new byte[16];

            // Substring(5) drops "2.25.". ToByteArray is little-endian and minimal: 255 becomes
            // {0xFF, 0x00}, where the zero is a sign byte. A value with the top GUID bit set
            // yields 17 bytes, and the last of these is never read below.
            var bytes = BigInteger.Parse(UIDasGuid.Substring(5)).ToByteArray();
            // Padding with zero high bytes guarantees that indices 0 to 15 exist for the copy
            // loops.
            if (bytes.Length < 16)
            {
                byte[] tmpBytes = new byte[16];
                Array.Copy(bytes, tmpBytes, bytes.Length);
                bytes = tmpBytes;
            }
            // big/little endian checking is needed as
            // BigInteger seems to always use little endian.
            if (BitConverter.IsLittleEndian)
            {
                // This is the exact inverse of the little-endian mapping in ConvertGuidToUID, so a
                // GUID converted there and back comes out unchanged.
                for (var i = 0; i < 4; i++) outbytes[i] = bytes[12 + i]; // Data1 (4 bytes)
                outbytes[4] = bytes[10]; outbytes[5] = bytes[11]; // Data2 (2 bytes)
                outbytes[6] = bytes[8]; outbytes[7] = bytes[9]; // Data3 (2 bytes)
                for (var i = 8; i < 16; i++) outbytes[i] = bytes[15 - i]; // Remaining 8 bytes
            }
            else // if isBigEndian
            {
                for (var i = 0; i < 4; i++) outbytes[i] = bytes[4 - i]; // Data1 (4 bytes)
                outbytes[4] = bytes[6]; outbytes[5] = bytes[5]; // Data2 (2 bytes)
                outbytes[6] = bytes[8]; outbytes[7] = bytes[7]; // Data3 (2 bytes)
                for (var i = 8; i < 16; i++) outbytes[i] = bytes[i + 1]; // Remaining 8 bytes
            }
            return new Guid(outbytes);
        }

        /// <summary>
        /// Inserts the value at its sorted position unless it is already contained.
        /// </summary>
        internal static void AddSortedOnce<T>(this List<T> Collection, T value)
        {
            // The list must already be sorted by the default comparer. For a missing value,
            // BinarySearch returns the bitwise complement of the insertion index.
            int collIndex = Collection.BinarySearch(value);
            if (collIndex >= 0)
                return;

            if (Collection.Count == 0)
            {
                Collection.Add(value);
                return;
            }

            // -collIndex - 1 equals ~collIndex. Example: [1, 3, 5] with 4 searches to -3, so the
            // value is inserted at 2, giving [1, 3, 4, 5]. Adding 3 finds index 1 and returns
            // early.
            Collection.Insert((-collIndex) - 1, value);
        }

        /// <summary>
        /// Returns text of at most 16 characters and keeps any exponent suffix; a null Value throws
        /// on Length.
        /// </summary>
        public static string FitInto16Chars(this string Value)
        {
            if (Value.Length <= 16)
                return Value;

            // some exponential ...
            var indexE = Value.IndexOf("e", StringComparison.InvariantCultureIgnoreCase);

            // no exponential but too long.
            if (indexE < 0)
                return Value.Remove(16);

            // All removed characters come from just before the first "e" or "E". Example:
            // "1.23456789012345678E+05" has 23 characters, indexE 19 and remove 7, so
            // "1.2345678901" plus "E+05" gives exactly 16. Digits are cut, not rounded. If fewer
            // than remove characters precede the e, Substring throws.
            var remove = Value.Length - 16;

            // exponential - drop mantissa digits in front of the exponent
            var result = Value.Substring(0, indexE - remove) + Value.Substring(indexE, Value.Length - indexE);

            return result;
        }
    }
}
