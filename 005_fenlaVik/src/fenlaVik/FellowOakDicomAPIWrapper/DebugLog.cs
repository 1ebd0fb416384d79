/*
 * Implements the fo-dicom logger interface: each level method forwards to Log, which builds an
 * entry from a three-letter level prefix, the current managed thread id and the formatted message.
 * DebugLogManager hands out a fresh logger for every requested name and ignores the name.
 */
using FellowOakDicom.Log;
using System;
using System.Text.RegularExpressions;

namespace FellowOakDicomAPIWrapper
{
    // https://github.com/fo-dicom/fo-dicom/wiki/Logging
    internal class DebugLogLogger : ILogger
    {
        public void Debug(string msg, params object[] args)
        {
            Log(LogLevel.Debug, msg, args);
        }

        public void Error(string msg, params object[] args)
        {
            Log(LogLevel.Error, msg, args);
        }

        public void Fatal(string msg, params object[] args)
        {
            Log(LogLevel.Fatal, msg, args);
        }

        public void Info(string msg, params object[] args)
        {
            Log(LogLevel.Info, msg, args);
        }

        public void Log(LogLevel level, string msg, params object[] args)
        {

            // Takes the first three letters of the enum name, so Warning gives "War" and Info
            // gives "Inf".
            string strLogLevel = level.ToString().Substring(0, 3);
            string strProcessingThreadId = System.Environment.CurrentManagedThreadId.ToString().PadLeft(3);
            string strLogEntry = strLogLevel + " Thread: " + strProcessingThreadId + " - ";

            // The following regex looks for placeholders like {0}, {1}, etc. and renumbers them
            // in the order of their appearance in the message

            if (args.Length > 0)
            {
                int matchNumber = 0;
                // Each brace pair is renumbered by order of appearance, so "Sent {Count} to
                // {Peer}" becomes "Sent {0} to {1}" and String.Format can consume args by
                // position.
                msg = System.Text.RegularExpressions.Regex.Replace(msg, @"\{(.+?)}", m => Replacement(m.Captures[0].Value, matchNumber++));
                strLogEntry += String.Format(msg, args);

            }
            else
            {
                // Without args the message is appended unformatted, so literal braces in it need
                // no escaping.
                strLogEntry += msg;

            }
        }

        private static string Replacement(string s, int i)
        {
            // Doubled braces are literal braces, so i = 2 yields "{2}"; the matched text passed in
            // as s is not used.
            return String.Format("{{{0:D}}}", i);
        }

        public void Warn(string msg, params object[] args)
        {
            Log(LogLevel.Warning, msg, args);
        }
    }

    internal class DebugLogManager : ILogManager
    {
        public ILogger GetLogger(string name)
        {
            return new DebugLogLogger();
        }
    }

}
