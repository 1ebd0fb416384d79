using System;

namespace _fenlaVik
{
    /// <summary>
    /// This exception can reported when writing multi-frame Whole Slide Images with the DicomWSIWriter class.
    /// The DICOM protocol enforces that all of the frames of a Whole Slide Image are valid Picture data.
    /// Different to the traditional imaging types, WSI frame data can, in principle be arbitrary.
    /// This exception is thrown, when we have reason to believe that a data-set does not carry valid picture data.
    /// </summary>
    public class DicomProtocolViolationException : Exception
    {
        /// <summary>
        /// A new DicomProtocolViolationException
        /// </summary>
        /// <param name="message">Reason of the failure</param>
        /// <param name="errorCode">Code of the failure as a DICOM Errors</param>
        internal DicomProtocolViolationException(string message, Errors errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Returns the DICOM error code related to this exception
        /// </summary>
        public Errors ErrorCode { get; private set; }
    }
}
