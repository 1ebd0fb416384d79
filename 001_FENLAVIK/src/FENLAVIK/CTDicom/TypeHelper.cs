/*
 * Supplies the DICOM-side vocabulary for the CT and WSI code: compression and transfer syntax
 * identifiers, lookup tables filled once by the static constructor, and converters between .NET
 * values and DICOM text. The time helpers turn a UTC file-time value plus a minute offset into DA,
 * TM and DT strings through one shared DateTimeOffset builder. The GUID helpers map a Guid to a
 * "2.25." UID as a decimal 128-bit number and back. The rest are keyword mappers, a sorted-insert
 * extension for lists and a trimmer for 16-character numeric strings.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using _fenlaVik.VRs;

namespace _fenlaVik.CTDicom
{
    /// <summary>
    /// Helper constants, lookup tables and conversions for DICOM values.
    /// </summary>
    public static class TypeHelper
    {
        public const string c_InputJPEGCompressionType = "JPEG";
        public const string c_InputJPEG2000CompressionType = "JPEG2000";
        public const string c_InputJPEGXRCompressionType = "JPEGXR";
        public const string c_JpegCompressionMethod = "ISO_10918_1";
        public const string c_Jpeg2000IrreversibleCompressionMethod = "ISO_15444_1";
        /// <summary>
        /// Backslash is the DICOM separator between the values of a multi-valued element.
        /// </summary>
        public const char c_ArrayElemSeparator = '\\';

        /// <summary>
        /// Coding scheme designators used when building coded entries.
        /// </summary>
        internal const string SRT = "SRT";
        internal const string DCM = "DCM";
        internal const string UCUM = "UCUM";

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

        private const string GuidUIDPrefix = "2.25.";

        static TypeHelper()
        {
            // Both CT compression tables are keyed by the same input type name: this one gives the
            // DICOM compression method string and the next one gives the codec enum as an int, so
            // a key added to one belongs in the other as well.
            CTUsableImageCompressionDICOM = new SortedList<string, string>()
            {
                { c_InputJPEG2000CompressionType, c_Jpeg2000IrreversibleCompressionMethod }
            };

            CTUsableImageCompressionCompressor = new SortedList<string, int>()
            {
                { c_InputJPEG2000CompressionType, (int)ECnvImageCodecType.JPEG2000 }
            };

            // Forward and reverse transfer syntax maps must be kept in step; note that the enum
            // member JPEG2000LosslessAndLossy maps to the lossy JPEG 2000 UID. A repeated key in
            // any of these SortedList initializers throws while the type initializes, which makes
            // every member of TypeHelper unusable.
            WSIUsableTransferSyntaxesTable = new SortedList<WSITransferSyntaxes, string>()
            {
                { WSITransferSyntaxes.ImplicitVRLittleEndian, ImplicitVRLittleEndian },
                { WSITransferSyntaxes.ExplicitVRLittleEndian, ExplicitVRLittleEndian },
                { WSITransferSyntaxes.ExplicitVRBigEndian, ExplicitVRBigEndian },
                { WSITransferSyntaxes.JPEGBaseline, JPEGBaseline },
                { WSITransferSyntaxes.JPEGExtended, JPEGExtended },
                { WSITransferSyntaxes.JPEGLossless, JPEGLossless },
                { WSITransferSyntaxes.JPEGLosslessFirstOrder, JPEGLosslessFirstOrder },
                { WSITransferSyntaxes.JPEGLSLossless, JPEGLSLossless },
                { WSITransferSyntaxes.JPEGLSLossy, JPEGLSLossy },
                { WSITransferSyntaxes.JPEG2000Lossless, JPEG2000Lossless },
                { WSITransferSyntaxes.JPEG2000LosslessAndLossy, JPEG2000Lossy },
                { WSITransferSyntaxes.JPEG2000Part2MulticomponentImageCompression, JPEG2000Part2MulticomponentImageCompression },
                { WSITransferSyntaxes.JPEG2000Part2MulticomponentImageCompressionLosslessOnly, JPEG2000Part2MulticomponentImageCompressionLosslessOnly },
                { WSITransferSyntaxes.JPIPReferenced, JPIPReferenced }
            };

            WSIUsableTransferSyntaxesMapperToEnumsTable = new SortedList<string, WSITransferSyntaxes>()
            {
                { ImplicitVRLittleEndian, WSITransferSyntaxes.ImplicitVRLittleEndian },
                { ExplicitVRLittleEndian, WSITransferSyntaxes.ExplicitVRLittleEndian },
                { ExplicitVRBigEndian, WSITransferSyntaxes.ExplicitVRBigEndian },
                { JPEGBaseline, WSITransferSyntaxes.JPEGBaseline },
                { JPEGExtended, WSITransferSyntaxes.JPEGExtended },
                { JPEGLossless, WSITransferSyntaxes.JPEGLossless },
                { JPEGLosslessFirstOrder, WSITransferSyntaxes.JPEGLosslessFirstOrder },
                { JPEGLSLossless, WSITransferSyntaxes.JPEGLSLossless },
                { JPEGLSLossy, WSITransferSyntaxes.JPEGLSLossy },
                { JPEG2000Lossless, WSITransferSyntaxes.JPEG2000Lossless },
                { JPEG2000Lossy, WSITransferSyntaxes.JPEG2000LosslessAndLossy },
                { JPEG2000Part2MulticomponentImageCompression, WSITransferSyntaxes.JPEG2000Part2MulticomponentImageCompression },
                { JPEG2000Part2MulticomponentImageCompressionLosslessOnly, WSITransferSyntaxes.JPEG2000Part2MulticomponentImageCompressionLosslessOnly },
                { JPIPReferenced, WSITransferSyntaxes.JPIPReferenced }
            };

            // Maps each VRs value to its enum name; Enum.GetValues returns aliased members once
            // per name, so two names sharing one value would make Add throw here.
            SortedList<VRs, string> vrTable = new SortedList<VRs, string>();
            foreach (object vr in Enum.GetValues(typeof(VRs)))
            {
                vrTable.Add((VRs)vr, vr.ToString());
            }
            VRMapperTable = vrTable;
        }

        public static SortedList<string, string> CTUsableImageCompressionDICOM { get; private set; }

        public static SortedList<string, int> CTUsableImageCompressionCompressor { get; private set; }

        public static SortedList<WSITransferSyntaxes, string> WSIUsableTransferSyntaxesTable { get; private set; }

        public static SortedList<string, WSITransferSyntaxes> WSIUsableTransferSyntaxesMapperToEnumsTable { get; private set; }

        public static SortedList<VRs, string> VRMapperTable { get; private set; }

        public static string YesNo(bool value)
        {
            return value ? "YES" : "NO";
        }

        /// <summary>
        /// Matching is exact and case-sensitive: only "YES" gives true, so "yes", "Y" or null give
        /// false.
        /// </summary>
        public static bool YesNo(string value)
        {
            return value == "YES";
        }

        /// <summary>
        /// Only the sign matters: -5 gives "DECREASING", 7 gives "INCREASING" and 0 gives an empty
        /// string, which the string overload maps back to 0 like any other unknown text.
        /// </summary>
        internal static string IncreasingDecreasing(int value)
        {
            if (value < 0)
                return "DECREASING";
            if (value > 0)
                return "INCREASING";
            return string.Empty;
        }

        internal static int IncreasingDecreasing(string value)
        {
            if (value == "DECREASING")
                return -1;
            if (value == "INCREASING")
                return 1;
            return 0;
        }

        /// <summary>
        /// The input is a Windows file time in 100-nanosecond units, not DateTime ticks. The kind
        /// is set to Unspecified because DateTimeOffset rejects a UTC DateTime paired with a
        /// nonzero offset; the minutes are then added so the wall-clock time matches the offset,
        /// e.g. 10:00 UTC with offset 60 becomes 11:00 +01:00.
        /// </summary>
        private static DateTimeOffset GetDateTimeOffset(long UTCTicks, int TimeOffsetFromUTC)
        {
            DateTime localTime = DateTime.SpecifyKind(DateTime.FromFileTimeUtc(UTCTicks), DateTimeKind.Unspecified).AddMinutes(TimeOffsetFromUTC);
            return new DateTimeOffset(localTime, TimeSpan.FromMinutes(TimeOffsetFromUTC));
        }

        public static string ConvertTicksToDA(long UTCTicks, int TimeOffsetFromUTC)
        {
            return GetDateTimeOffset(UTCTicks, TimeOffsetFromUTC).ToString("yyyyMMdd");
        }

        public static string ConvertTicksToTM(long UTCTicks, int TimeOffsetFromUTC)
        {
            return GetDateTimeOffset(UTCTicks, TimeOffsetFromUTC).ToString("HHmmss");
        }

        public static string ConvertTicksToDT(long UTCTicks, int TimeOffsetFromUTC)
        {
            return GetDTRepresentation(GetDateTimeOffset(UTCTicks, TimeOffsetFromUTC));
        }

        public static string ConvertDateTimeOffsetToDT(DateTimeOffset DateTime)
        {
            return GetDTRepresentation(DateTime);
        }

        /// <summary>
        /// The DT suffix is built by hand as sign, two-digit hours and two-digit minutes: an offset
        /// of +330 minutes gives "+0530", and -90 gives "" + "-01" + "30", i.e. "-0130", the minus
        /// sign coming from the hour division.
        /// </summary>
        private static string GetDTRepresentation(DateTimeOffset DateTime)
        {
            string dateTimePart = DateTime.ToString("yyyyMMddHHmmss");
            int offsetMinutes = (int)DateTime.Offset.TotalMinutes;
            string offsetPart = (DateTime.Offset.TotalMinutes < 0d ? "" : "+")
                + (offsetMinutes / 60).ToString("D2")
                + Math.Abs(offsetMinutes % 60).ToString("D2");
            return dateTimePart + offsetPart;
        }

        public static string GetNewDicomUID()
        {
            return ConvertGuidToUID(Guid.NewGuid());
        }

        /// <summary>
        /// Guid.TryParse accepts any of the standard GUID text formats; anything else, including
        /// null, is returned unchanged.
        /// </summary>
        public static string ConvertGuidToUIDIfGuid(string Identifier)
        {
            Guid parsed;
            if (Guid.TryParse(Identifier, out parsed))
                return ConvertGuidToUID(parsed);
            return Identifier;
        }

        /// <summary>
        /// On little-endian hosts the bytes are arranged so that BigInteger, which reads least
        /// significant byte first, sees the GUID's 128 bits in their canonical hex text order: the
        /// first field's high byte lands at index 15 and the last GUID byte at index 0.
        /// </summary>
        public static string ConvertGuidToUID(Guid Guid)
        {
            // one extra zero byte keeps the resulting number positive
            byte[] numberBytes = new byte[17];
            byte[] guidBytes = Guid.ToByteArray();

            if (BitConverter.IsLittleEndian)
            {
                for (int i = 0; i < 4; i++)
                    numberBytes[12 + i] = guidBytes[i];
                numberBytes[10] = guidBytes[4];
                numberBytes[11] = guidBytes[5];
                numberBytes[8] = guidBytes[6];
                numberBytes[9] = guidBytes[7];
                for (int i = 8; i < 16; i++)
                    numberBytes[15 - i] = guidBytes[i];
            }
            else
            {
                for (int i = 0; i < 4; i++)
                    numberBytes[4 - i] = guidBytes[i];
                numberBytes[6] = guidBytes[4];
                numberBytes[5] = guidBytes[5];
                numberBytes[8] = guidBytes[6];
                numberBytes[7] = guidBytes[7];
                for (int i = 8; i < 16; i++)
                    numberBytes[i + 1] = guidBytes[i];
            }

            // The result is the "2.25." root followed by the number in decimal, which is at most
            // 39 digits.
            BigInteger number = new BigInteger(numberBytes);
            return GuidUIDPrefix + number.ToString();
        }

        /// <summary>
        /// Any identifier starting with "2.25." is treated as GUID-derived, so it must hold a
        /// decimal number after the prefix or the parse inside ConvertUIDToGuid throws.
        /// </summary>
        public static string ConvertUIDToGuidStringIfGuid(string Identifier)
        {
            if (Identifier.StartsWith(GuidUIDPrefix))
                return ConvertUIDToGuid(Identifier).ToString();
            return Identifier;
        }

        public static Guid ConvertUIDToGuid(string UIDasGuid)
        {
            if (!UIDasGuid.StartsWith(GuidUIDPrefix))
                throw new InvalidOperationException("Guids in UID format have to start with 2.25.!");

            byte[] guidBytes = new byte[16];
            // BigInteger.ToByteArray omits leading zero bytes, so small numbers are padded to 16
            // bytes: "2.25.0" yields one zero byte, padded to all zeros, giving Guid.Empty. A 17th
            // sign byte, present when bit 127 is set, is not read by the mapping below.
            byte[] numberBytes = BigInteger.Parse(UIDasGuid.Substring(GuidUIDPrefix.Length)).ToByteArray();
            if (numberBytes.Length < 16)
            {
                byte[] padded = new byte[16];
                Array.Copy(numberBytes, padded, numberBytes.Length);
                numberBytes = padded;
            }

            // These index assignments are the inverse of those in ConvertGuidToUID, so a Guid
            // converted to a UID and back returns the same value.
            if (BitConverter.IsLittleEndian)
            {
                for (int i = 0; i < 4; i++)
                    guidBytes[i] = numberBytes[12 + i];
                guidBytes[4] = numberBytes[10];
                guidBytes[5] = numberBytes[11];
                guidBytes[6] = numberBytes[8];
                guidBytes[7] = numberBytes[9];
                for (int i = 8; i < 16; i++)
                    guidBytes[i] = numberBytes[15 - i];
            }
            else
            {
                for (int i = 0; i < 4; i++)
                    guidBytes[i] = numberBytes[4 - i];
                guidBytes[4] = numberBytes[6];
                guidBytes[5] = numberBytes[5];
                guidBytes[6] = numberBytes[8];
                guidBytes[7] = numberBytes[7];
                for (int i = 8; i < 16; i++)
                    guidBytes[i] = numberBytes[i + 1];
            }

            return new Guid(guidBytes);
        }

        /// <summary>
        /// The list must already be sorted by the default comparer of T, since BinarySearch relies
        /// on it. A found value is skipped, so the list stays free of duplicates. Otherwise the
        /// complement of the negative result is the insertion point: inserting 4 into [1, 3, 5]
        /// returns ~3, and the insert at 3 gives [1, 3, 4, 5].
        /// </summary>
        internal static void AddSortedOnce<T>(this List<T> Collection, T value)
        {
            int index = Collection.BinarySearch(value);
            if (index >= 0)
                return;

            if (Collection.Count == 0)
            {
                Collection.Add(value);
                return;
            }

            Collection.Insert(~index, value);
        }

        /// <summary>
        /// Cuts a numeric string to the 16-character limit of the DICOM DS value representation;
        /// without an exponent the tail is dropped, e.g. "1.2345678901234567" becomes
        /// "1.23456789012345".
        /// </summary>
        public static string FitInto16Chars(string Value)
        {
            if (Value.Length <= 16)
                return Value;

            int exponentIndex = Value.IndexOf("e", StringComparison.InvariantCultureIgnoreCase);
            if (exponentIndex < 0)
                return Value.Remove(16);

            // With an exponent the mantissa is shortened instead so the exponent survives:
            // "1.23456789012345e-10" has 20 characters, excess 4 and exponent index 16, so the
            // first 12 characters are kept and "e-10" appended, giving "1.2345678901e-10".
            int excess = Value.Length - 16;
            return Value.Substring(0, exponentIndex - excess) + Value.Substring(exponentIndex);
        }

        /// <summary>
        /// CTUsableImageCompressionCompressor stores these members as plain ints, so their numeric
        /// values must stay fixed.
        /// </summary>
        public enum ECnvImageCodecType : int
        {
            Unknown = 0,
            JPG = 1,
            BMP = 2,
            PNG = 3,
            J2K = 4,
            Other444JPG = 5,
            JPGRGB = 6,
            JPEGXR = 7,
            JPEG2000 = 8,
            RGBJPEG2000 = 9,
            RawBitmap8Bit = 10,
            RawBitmapNative = 11,
            ZIP8Bit = 12,
            ZIPNative = 13,
        }
    }
}
