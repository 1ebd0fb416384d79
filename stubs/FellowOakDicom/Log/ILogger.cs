// Stands in for fo-dicom (not served): ILogger, a sink for the toolkit's log messages.
namespace FellowOakDicom.Log
{
    public interface ILogger
    {
        void Log(LogLevel level, string msg, params object[] args);

        void Debug(string msg, params object[] args);

        void Info(string msg, params object[] args);

        void Warn(string msg, params object[] args);

        void Error(string msg, params object[] args);

        void Fatal(string msg, params object[] args);
    }
}
