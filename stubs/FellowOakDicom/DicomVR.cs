// Stands in for fo-dicom (not served): DicomVR, the value representations of PS3.5 6.2 as singletons (compared with ==),
// with what encoding needs: header form, padding, value size, text or binary.
namespace FellowOakDicom
{
    /// <summary>
    /// A DICOM value representation. <see cref="Name"/> is the two-letter code, as the callers compare it with the codes.
    /// </summary>
    public sealed class DicomVR
    {
        private static readonly Dictionary<string, DicomVR> s_VRs = new Dictionary<string, DicomVR>();

        private DicomVR(string code, bool isString, bool is16BitLength, byte paddingValue, int unitSize, bool isMultiValue = true)
        {
            Code = code;
            IsString = isString;
            Is16BitLength = is16BitLength;
            PaddingValue = paddingValue;
            UnitSize = unitSize;
            IsMultiValue = isMultiValue;
            s_VRs.Add(code, this);
        }

        public string Code { get; }

        public string Name => Code;

        public byte PaddingValue { get; }

        /// <summary>Character string values (backslash separated where <see cref="IsMultiValue"/>).</summary>
        public bool IsString { get; }

        /// <summary>Explicit VR encoding uses the short header with a 16-bit length (PS3.5 7.1.2).</summary>
        public bool Is16BitLength { get; }

        /// <summary>Bytes per binary value (0 for strings and SQ).</summary>
        public int UnitSize { get; }

        public bool IsMultiValue { get; }

        public override string ToString() => Code;

        /// <summary>Gets the VR of a two-letter code.</summary>
        public static DicomVR Parse(string code)
        {
            if (code != null && s_VRs.TryGetValue(code.ToUpperInvariant(), out DicomVR vr))
            {
                return vr;
            }
            throw new DicomDataException($"Unknown value representation: {code}");
        }

        internal static bool TryParse(string code, out DicomVR vr) => s_VRs.TryGetValue(code, out vr);

        public static readonly DicomVR AE = new DicomVR("AE", true, true, 0x20, 0);
        public static readonly DicomVR AS = new DicomVR("AS", true, true, 0x20, 0);
        public static readonly DicomVR AT = new DicomVR("AT", false, true, 0x00, 4);
        public static readonly DicomVR CS = new DicomVR("CS", true, true, 0x20, 0);
        public static readonly DicomVR DA = new DicomVR("DA", true, true, 0x20, 0);
        public static readonly DicomVR DS = new DicomVR("DS", true, true, 0x20, 0);
        public static readonly DicomVR DT = new DicomVR("DT", true, true, 0x20, 0);
        public static readonly DicomVR FD = new DicomVR("FD", false, true, 0x00, 8);
        public static readonly DicomVR FL = new DicomVR("FL", false, true, 0x00, 4);
        public static readonly DicomVR IS = new DicomVR("IS", true, true, 0x20, 0);
        public static readonly DicomVR LO = new DicomVR("LO", true, true, 0x20, 0);
        public static readonly DicomVR LT = new DicomVR("LT", true, true, 0x20, 0, false);
        public static readonly DicomVR OB = new DicomVR("OB", false, false, 0x00, 1);
        public static readonly DicomVR OD = new DicomVR("OD", false, false, 0x00, 8);
        public static readonly DicomVR OF = new DicomVR("OF", false, false, 0x00, 4);
        public static readonly DicomVR OL = new DicomVR("OL", false, false, 0x00, 4);
        public static readonly DicomVR OV = new DicomVR("OV", false, false, 0x00, 8);
        public static readonly DicomVR OW = new DicomVR("OW", false, false, 0x00, 2);
        public static readonly DicomVR PN = new DicomVR("PN", true, true, 0x20, 0);
        public static readonly DicomVR SH = new DicomVR("SH", true, true, 0x20, 0);
        public static readonly DicomVR SL = new DicomVR("SL", false, true, 0x00, 4);
        public static readonly DicomVR SQ = new DicomVR("SQ", false, false, 0x00, 0);
        public static readonly DicomVR SS = new DicomVR("SS", false, true, 0x00, 2);
        public static readonly DicomVR ST = new DicomVR("ST", true, true, 0x20, 0, false);
        public static readonly DicomVR SV = new DicomVR("SV", false, false, 0x00, 8);
        public static readonly DicomVR TM = new DicomVR("TM", true, true, 0x20, 0);
        public static readonly DicomVR UC = new DicomVR("UC", true, false, 0x20, 0);
        public static readonly DicomVR UI = new DicomVR("UI", true, true, 0x00, 0);
        public static readonly DicomVR UL = new DicomVR("UL", false, true, 0x00, 4);
        public static readonly DicomVR UN = new DicomVR("UN", false, false, 0x00, 1);
        public static readonly DicomVR UR = new DicomVR("UR", true, false, 0x20, 0, false);
        public static readonly DicomVR US = new DicomVR("US", false, true, 0x00, 2);
        public static readonly DicomVR UT = new DicomVR("UT", true, false, 0x20, 0, false);
        public static readonly DicomVR UV = new DicomVR("UV", false, false, 0x00, 8);
    }
}
