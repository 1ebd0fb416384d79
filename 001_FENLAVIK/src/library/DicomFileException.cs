using System;

namespace _fenlaVik
{
    /// <summary>
    /// This exception can occur when reading or writing a DICOM file
    /// </summary>
    public class DicomFileException : Exception
    {
        /// <summary>
        /// A new DicomFileException
        /// </summary>
        /// <param name="message">Reason of the failure</param>
        /// <param name="ErrorCode">Code of the failure</param>
        internal DicomFileException(string message, int ErrorCode) : base(message)
        {
            HResult = ErrorCode;
        }
    }
}
