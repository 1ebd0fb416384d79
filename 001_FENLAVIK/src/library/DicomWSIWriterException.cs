using System;

namespace _fenlaVik
{
    /// <summary>
    /// This error can be thrown when failing to write DICOM files.
    /// The exception provides a reason and also an error code.
    /// </summary>
    public class DicomWSIWriterException : Exception
    {
        /// <summary>
        /// A new DicomWSIWriterException
        /// </summary>
        /// <param name="message">Reason of the failure</param>
        /// <param name="errorCode">Code of the failure as a DICOM Errors</param>
        internal DicomWSIWriterException(string message, Errors errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// The relevant error code related to this exception
        /// </summary>
        /// <seealso cref="Errors"/>
        public Errors ErrorCode { get; private set; }
    }
}
