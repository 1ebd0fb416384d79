/*
 * Turns exceptions raised inside library calls into DicomWrapperException, so callers can handle
 * one exception type carrying a wrapper-level code. WrapException and Try run the given code,
 * catch any exception, and pass it to ReThrowException with an optional note. A
 * DicomObjects.DicomException whose numeric Code is listed here is rethrown as
 * DicomWrapperException, carrying the combined message, the original as inner exception and the
 * matching wrapper code. Any other exception is thrown again unchanged.
 */
using System;
using _fenlaVik;
using DicomObjects;

namespace DicomObjectsDicomAPIWrapper
{
    class ExceptionUtilities
    {
        /// <summary>
        /// Library error codes recognised by ReThrowException: each maps to one wrapper code,
        /// except that the two transfer-syntax codes share TransferSyntax.
        /// </summary>
        public const int c_BOTOverflowExceptionCode = 561;
        public const int c_BadInitPDUTypeExceptionCode = 9;
        public const int c_BadPDUTypeExceptionCode = 12;
        public const int c_AssRejectedExceptionCode = 49;
        public const int c_TransferExceptionCode = 50;
        public const int c_UnsupportedTSExceptionCode = 62;
        public const int c_NoTSExceptionCode = 15;
        public const int c_AbstractNumberExceptionCode = 88;
        public const int c_AssOpenExceptionCode = 93;
        public const int c_AbortExceptionCode = 94;
        public const int c_InvalidCommandReturnedExceptionCode = 404;
        public const int c_AssAbortedExceptionCode = 443;
        public const int c_ReceivedTooShortExceptionCode = 444;
        public const int c_AcceptedContextExceptionCode = 445;
        public const int c_ZeroBytesReadExceptionCode = 470;
        public const int c_RemotePCIDExceptionCode = 472;
        public const int c_SCPExceptionCode = 508; //e.g. too many associations
        public const int c_TSExceptionCode = 529; //bad file format (missing DICOM prefix)

        /// <summary>
        /// For calls without a result; the optional note is appended to the exception message.
        /// </summary>
        internal static void WrapException(Action action,string comment = null)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ReThrowException(ex,comment);                
            }
        }

        /// <summary>
        /// For calls that return a value; on success the value passes straight through, and on
        /// failure the translated exception propagates.
        /// </summary>
        internal static T Try<T>(Func<T> func,string comment = null)
        {
            try
            {
                return func();
            }
            catch (Exception e)
            {
                ReThrowException(e,comment);
                // Never runs, because ReThrowException always throws; it only completes the
                // method's return paths.
                return default(T);
            }
        }

        private static void ReThrowException(Exception ex, string additionalExceptionMessage)
        {
            var dicomException = ex as DicomObjects.DicomException;
            // The message becomes 'original - note', or stays the original when no note is given.
            string exMessage = ex.Message + (additionalExceptionMessage == null ? "" : " - " + additionalExceptionMessage);
            if (dicomException != null)
            {
                // Codes not listed fall through to the plain rethrow below.
                switch (dicomException.Code)
                {
                    case c_BOTOverflowExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.BOTOverflow);
                    case c_BadInitPDUTypeExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.BadInitPDUType);
                    case c_BadPDUTypeExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.BadPDUType);
                    case c_AssRejectedExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.AssRejected);
                    case c_TransferExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.Transfer);
                    case c_UnsupportedTSExceptionCode:
                    case c_NoTSExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.TransferSyntax);
                    case c_AbstractNumberExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.AbstractNumber);
                    case c_AssOpenExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.AssOpen);
                    case c_AbortExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.Abort);
                    case c_InvalidCommandReturnedExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.InvalidCommandReturned);
                    case c_AssAbortedExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.AssAborted);
                    case c_ReceivedTooShortExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.ReceivedTooShort);
                    case c_AcceptedContextExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.AcceptedContext);
                    case c_ZeroBytesReadExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.ZeroBytesRead);
                    case c_RemotePCIDExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.RemotePCID);
                    case c_SCPExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.SCP_Exception);
                    case c_TSExceptionCode:
                        throw new DicomWrapperException(exMessage, ex, (int)DicomWrapperException.DcmExceptionCode.TS_Exception);
                }
            }
            // Exceptions from outside the library and unlisted codes leave here as the same
            // exception object.
            throw ex;
        }
    }
}
