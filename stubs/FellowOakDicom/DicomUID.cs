// Stands in for fo-dicom (not served): DicomUID, a UID string with its name.
namespace FellowOakDicom
{
    /// <summary>
    /// A DICOM unique identifier.
    /// </summary>
    public sealed class DicomUID
    {
        public DicomUID(string uid, string name)
        {
            UID = uid;
            Name = name;
        }

        public string UID { get; }

        public string Name { get; }

        public override string ToString() => UID;

        /// <summary>Verification SOP Class (C-ECHO).</summary>
        public static readonly DicomUID Verification = new DicomUID("1.2.840.10008.1.1", "Verification SOP Class");
    }
}
