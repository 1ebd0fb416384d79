/*
 * Exception that carries only a message; LoadSpreadSheet throws it for a format it cannot load.
 */
using System;
using System.Diagnostics.CodeAnalysis;


namespace TMA.Provider.Project.Import
{
    [System.Serializable]
    public class NotSupportedFileFormatException : Exception
    {
        public NotSupportedFileFormatException(string message) : base(message)
        {
        }
    }
}
