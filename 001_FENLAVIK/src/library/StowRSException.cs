using System;
using System.Numerics;

namespace _fenlaVik
{
    /// <summary>
    /// This exception class is thrown by the <see cref="StowRSTarget"/> and <see cref="StowRSJSONTarget"/>.
    /// </summary>
    public class StowRSException : Exception
    {
        /// <summary>
        /// Indicates that the Client (http simple) received a non-200 HTTP status code during uploading.
        /// </summary>
        public const int E_CNV_ERROR_DCM_STOW_HTTP_RESPONSE_CODE = unchecked((int) 0xB000012E);
        /// <summary>
        /// Indicates that the Client (http simple) was unable to upload all processed MultiframeWSIs. This error indicates a partial upload of the study.
        /// </summary>
        public const int E_CNV_ERROR_DCM_STOW_NOT_ALL_INSTANCES_HAVE_BEEN_UPLOADED = unchecked((int) 0xB000012F);
        /// <summary>
        /// Indicates that the Client (http simple) has returned successfully when uploading the XMLs, but have not successfully terminated the upload of the study for some reason. In other words, the study is probably complete, but some write error have occurred, possibly the StudyClose commands have not been sent.
        /// </summary>
        public const int E_CNV_ERROR_DCM_STOW_PARTLY_UPLOADED_STUDY = unchecked((int) 0xB0000130);

        /// <summary>
        /// Wraps an <see cref="Exception"/> thrown while uploading DICOM instances.
        /// Provides the error code of the actual error as well as the internal error message.
        /// </summary>
        /// <param name="message">An error message describing the failure</param>
        /// <param name="innerException">The original exception</param>
        /// <param name="hResult">error code (&lt;0) or converted wordcode (&gt;0).</param>
        public StowRSException(string message, Exception innerException, Int32 hResult = 0) : base(message, innerException)
        {
            HResult = hResult;
        }
    }
}
