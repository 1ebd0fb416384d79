// Stands in for fo-dicom (not served): DicomImplementation, the implementation class UID and version name this
// stand-in writes into file meta information and association requests (its own, under the UUID-derived root 2.25).
namespace FellowOakDicom
{
    public static class DicomImplementation
    {
        public static string ClassUID { get; } = "2.25.92751073957069954149703816442647457990";

        /// <summary>The implementation version name (at most 16 characters).</summary>
        public static string Version { get; } = "SCS_FODICOM_1_0";
    }
}
