// Stand-in for the ErrorLog library of the product (not part of this repository): appends the
// error lines to a log file, ErrorLog.log in the folder named by the environment variable
// ERRORLOG_DIR, else in <LocalApplicationData>/ErrorLog.
using System.Globalization;

namespace ErrorLog
{
    /// <summary>
    /// The error log of the program.
    /// </summary>
    public sealed class ErrorLogSingleton
    {
        private readonly object m_Lock = new object();

        private ErrorLogSingleton()
        {
            string strFolder = Environment.GetEnvironmentVariable("ERRORLOG_DIR");
            if (string.IsNullOrEmpty(strFolder))
            {
                strFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ErrorLog");
            }
            LogFilePath = Path.Combine(strFolder, "ErrorLog.log");
        }

        /// <summary>
        /// The error log.
        /// </summary>
        public static ErrorLogSingleton Instance { get; } = new ErrorLogSingleton();

        /// <summary>
        /// The file the lines are appended to.
        /// </summary>
        public string LogFilePath { get; }

        /// <summary>
        /// Appends an exception, with its type, message and stack, to the log.
        /// </summary>
        public void AddExceptionToLogFile(CallerInfo callerInfo, Exception exception)
        {
            AppendLine(callerInfo, exception.GetType().FullName + " (0x" + exception.HResult.ToString("X8") + "): "
                + exception.Message + Environment.NewLine + exception.StackTrace);
        }

        /// <summary>
        /// Appends a message, formatted with its arguments, to the log.
        /// </summary>
        public void AddStringLogToFile(CallerInfo callerInfo, string strFormat, params object[] args)
        {
            AppendLine(callerInfo, args == null || args.Length == 0 ? strFormat : string.Format(CultureInfo.InvariantCulture, strFormat, args));
        }

        private void AppendLine(CallerInfo callerInfo, string strText)
        {
            string strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                + " [" + callerInfo + "] " + strText + Environment.NewLine;
            lock (m_Lock)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    File.AppendAllText(LogFilePath, strLine);
                }
                catch (IOException)
                {
                    // A log line that can't be written is dropped; logging never stops the program.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
