// Stands in for fo-dicom (not served): DicomTransferSyntax, the transfer syntaxes of PS3.5 10 as singletons (compared
// with ==), with how each encodes a data set: explicit or implicit VR, byte order, encapsulated pixel data.
namespace FellowOakDicom
{
    /// <summary>
    /// A DICOM transfer syntax.
    /// </summary>
    public sealed class DicomTransferSyntax
    {
        private static readonly Dictionary<string, DicomTransferSyntax> s_Known = new Dictionary<string, DicomTransferSyntax>();

        private DicomTransferSyntax(string uid, string name, bool isExplicitVR = true, bool isEncapsulated = true, bool isBigEndian = false)
        {
            UID = new DicomUID(uid, name);
            IsExplicitVR = isExplicitVR;
            IsEncapsulated = isEncapsulated;
            IsBigEndian = isBigEndian;
            lock (s_Known)
            {
                s_Known[uid] = this;
            }
        }

        public DicomUID UID { get; }

        public bool IsExplicitVR { get; }

        public bool IsEncapsulated { get; }

        public bool IsBigEndian { get; }

        public override string ToString() => UID.Name;

        /// <summary>
        /// Gets the transfer syntax of a UID; an unknown UID gets a new one, encoded as the standard defines for
        /// transfer syntaxes after the first ones: explicit VR little endian, pixel data encapsulated.
        /// </summary>
        public static DicomTransferSyntax Parse(string uid)
        {
            uid = uid?.Trim().TrimEnd('\0');
            if (string.IsNullOrEmpty(uid))
            {
                throw new DicomDataException("Empty transfer syntax UID");
            }
            lock (s_Known)
            {
                if (s_Known.TryGetValue(uid, out DicomTransferSyntax ts))
                {
                    return ts;
                }
            }
            return new DicomTransferSyntax(uid, uid);
        }

        public static readonly DicomTransferSyntax ImplicitVRLittleEndian = new DicomTransferSyntax("1.2.840.10008.1.2", "Implicit VR Little Endian", false, false);
        public static readonly DicomTransferSyntax ExplicitVRLittleEndian = new DicomTransferSyntax("1.2.840.10008.1.2.1", "Explicit VR Little Endian", true, false);
        public static readonly DicomTransferSyntax ExplicitVRBigEndian = new DicomTransferSyntax("1.2.840.10008.1.2.2", "Explicit VR Big Endian", true, false, true);
        public static readonly DicomTransferSyntax JPEGProcess1 = new DicomTransferSyntax("1.2.840.10008.1.2.4.50", "JPEG Baseline (Process 1)");
        public static readonly DicomTransferSyntax JPEGProcess2_4 = new DicomTransferSyntax("1.2.840.10008.1.2.4.51", "JPEG Extended (Process 2 & 4)");
        public static readonly DicomTransferSyntax JPEGProcess14 = new DicomTransferSyntax("1.2.840.10008.1.2.4.57", "JPEG Lossless, Non-Hierarchical (Process 14)");
        public static readonly DicomTransferSyntax JPEGProcess14SV1 = new DicomTransferSyntax("1.2.840.10008.1.2.4.70", "JPEG Lossless, Non-Hierarchical, First-Order Prediction (Process 14 [Selection Value 1])");
        public static readonly DicomTransferSyntax JPEGLSLossless = new DicomTransferSyntax("1.2.840.10008.1.2.4.80", "JPEG-LS Lossless Image Compression");
        public static readonly DicomTransferSyntax JPEGLSNearLossless = new DicomTransferSyntax("1.2.840.10008.1.2.4.81", "JPEG-LS Lossy (Near-Lossless) Image Compression");
        public static readonly DicomTransferSyntax JPEG2000Lossless = new DicomTransferSyntax("1.2.840.10008.1.2.4.90", "JPEG 2000 Image Compression (Lossless Only)");
        public static readonly DicomTransferSyntax JPEG2000Lossy = new DicomTransferSyntax("1.2.840.10008.1.2.4.91", "JPEG 2000 Image Compression");
        public static readonly DicomTransferSyntax JPEG2000Part2MultiComponentLosslessOnly = new DicomTransferSyntax("1.2.840.10008.1.2.4.92", "JPEG 2000 Part 2 Multi-component Image Compression (Lossless Only)");
        public static readonly DicomTransferSyntax JPEG2000Part2MultiComponent = new DicomTransferSyntax("1.2.840.10008.1.2.4.93", "JPEG 2000 Part 2 Multi-component Image Compression");
        public static readonly DicomTransferSyntax JPIPReferenced = new DicomTransferSyntax("1.2.840.10008.1.2.4.94", "JPIP Referenced", true, false);
    }
}
