// Stand-in for the DicomObjects toolkit (commercial, not served): only the licence query that the
// licence probe (009) makes. No licence is installed with it, so it always answers an empty list.
namespace DicomObjects
{
    public class DicomLicense
    {
        private DicomLicense()
        {
        }

        /// <summary>
        /// The DicomObjects licences installed on this machine: none.
        /// </summary>
        public static DicomLicense[] InstalledLicenses => Array.Empty<DicomLicense>();
    }
}
