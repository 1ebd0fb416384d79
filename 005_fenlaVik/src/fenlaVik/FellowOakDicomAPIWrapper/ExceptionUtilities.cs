/*
 * Runs a delegate and converts whatever it throws into a DicomWrapperException whose numeric code
 * reflects the fo-dicom exception type. WrapException serves actions and Try serves functions that
 * return a value; both pass the caught exception and an optional message suffix to
 * ReThrowException. That method throws on every path: socket and IO exceptions are thrown again
 * unchanged, and every other exception is wrapped with the original kept as the inner exception.
 */
using _fenlaVik;
using FellowOakDicom;
using FellowOakDicom.Imaging;
using FellowOakDicom.Imaging.Codec;
using FellowOakDicom.IO;
using FellowOakDicom.IO.Reader;
using FellowOakDicom.IO.Writer;
using FellowOakDicom.Network;
using FellowOakDicom.StructuredReport;
using System;
using System.Net.Sockets;

namespace FellowOakDicomAPIWrapper
{
    /// <summary>
    /// A class to hold a wrapper for Exeption handling
    /// </summary>
    internal class ExceptionUtilities
    {
        /// <summary>
        /// A simple wrapper for excaptiob handling to keep function sample for a possible action
        /// </summary>
        /// <param name="action">The function to be executed under the protection of the wrapper</param>
        /// <param name="comment">Wished exception text suffix</param>
        internal static void WrapException(Action action, string? comment = null)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // ReThrowException never returns normally, so control does not continue past this
                // catch.
                ReThrowException(ex, comment);
            }
        }

        /// <summary>
        /// A simple wrapper for excaptiob handling to keep function sample for a possible function
        /// </summary>
        /// <param name="func">The function to be executed under the protection of the wrapper</param>
        /// <param name="comment">Wished exception text suffix</param>
        internal static T Try<T>(Func<T> func, string? comment = null)
        {
            try
            {
                return func();
            }
            catch (Exception ex)
            {
                // The caught exception goes over together with the caller's suffix, which is
                // appended to its message.
                ReThrowException(ex, comment);
                // Unreachable because ReThrowException always throws; it only satisfies the
                // compiler's rule that every path return a T.
                return default;
            }
        }

        /// <summary>
        /// Each wrapper keeps the caught exception as its inner exception, so the fo-dicom details
        /// stay reachable through InnerException.
        /// </summary>
        private static void ReThrowException(Exception ex, string? additionalExceptionMessage)
        {
            // With a null suffix the message stays as it is; "Timeout" with suffix "C-STORE"
            // becomes "Timeout - C-STORE", and an empty suffix still adds " - ".
            string? strExceptionMessage = ex.Message + (additionalExceptionMessage == null ? "" : " - " + additionalExceptionMessage);

            // The chain stops at the first type test that matches, so an exception whose type
            // derives from one tested earlier gets that earlier code. DicomException is tested
            // after the specific types, so it only receives what they leave over and maps it to
            // the general code. Any non-DICOM exception other than SocketException or IOException
            // falls through to the same general code. A new specific case must go above every one
            // of its base types in this chain.
            if (ex is DicomBOTException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_BOT_EXC);
            else if (ex is DicomDataException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_DATA_EXC);
            else if (ex is DicomAssociationRejectedException)
            {
                // The reject reason refines the code: CallingAE maps to the ..._AET code, CalledAE
                // to the ..._PRESENTATION_CONTEXT code, and any other reason to the general
                // association-rejected code.
                var castedException = ex as DicomAssociationRejectedException;

                if ((ex as DicomAssociationRejectedException).RejectReason == DicomRejectReason.CallingAE)
                    throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_ASSOCIATION_REJECTED_EXC_AET);
                else if (castedException.RejectReason == DicomRejectReason.CalledAE)
                    throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_ASSOCIATION_REJECTED_EXC_PRESENTATION_CONTEXT);
                else
                    throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_ASSOCIATION_REJECTED_EXC);
            }
            else if (ex is DicomTSException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_TS_EXC);
            else if (ex is DicomASException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_AS_EXC);
            else if (ex is DicomStructuredReportException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_STRUCTURED_REPORT_EXC);
            else if (ex is DicomNetworkException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_NETWORK_EXC);
            else if (ex is DicomAssociationAbortedException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_ASSOCIATION_ABORTED_EXC);
            else if (ex is DicomCodecException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_CODEC_EXC);
            else if (ex is DicomImagingException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_IMAGING_EXC);
            else if (ex is DicomReaderException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_READER_EXC);
            else if (ex is DicomIoException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_IO_EXC);
            else if (ex is DicomValidationException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_VALIDATION_EXC);
            else if (ex is DicomFileException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_DICOM_FILE_EXC);
            else if (ex is DicomException)
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_EXC);
            else if (ex is SocketException || ex is System.IO.IOException)
                throw ex;
            else
                throw new DicomWrapperException(strExceptionMessage, ex, (int)ErrorCodesDLL.eRetCode.ERROR_DICOM_FELLOWOAK_ERROR_EXC);
        }

    }
}
