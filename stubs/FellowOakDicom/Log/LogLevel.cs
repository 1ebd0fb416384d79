// Stands in for fo-dicom (not served): LogLevel, the levels of the toolkit's logging.
namespace FellowOakDicom.Log
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }
}
