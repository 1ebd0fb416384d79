// Stands in for fo-dicom (not served): DicomStructuredReportException, the structured report error kind the callers map to an error code.
namespace FellowOakDicom.StructuredReport
{
    /// <summary>
    /// The structured report error kind the callers map to an error code.
    /// </summary>
    public class DicomStructuredReportException : DicomException
    {
        public DicomStructuredReportException(string message) : base(message)
        {
        }

        public DicomStructuredReportException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
