using System;

namespace _fenlaVik
{
    /// <summary>
    /// This type of exception is thrown for reading Private DICOM Private Tag contents.
    /// It contains an explanation about which private tag caused the exception.
    /// </summary>
    public class DicomMicroscopyPrivateContentException : Exception
    {
        /// <summary>
        /// A new DicomMicroscopyPrivateContentException with a given explanation
        /// </summary>
        /// <param name="message">Explanation on the private tag causing the invalidity</param>
        internal DicomMicroscopyPrivateContentException(string message) : base(message)
        {

        }
    }
}
