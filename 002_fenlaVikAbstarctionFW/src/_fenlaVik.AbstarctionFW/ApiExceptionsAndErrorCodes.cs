/*
 * Defines the one exception type the DICOM wrapper raises, along with the integer codes that
 * identify each failure kind. Callers build it from a message, the underlying exception and one of
 * these codes. The constructor stores the code in Exception.HResult, so handlers can branch on the
 * number instead of parsing message text. Nothing here checks that a passed code is one of the
 * listed constants.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace _fenlaVik
{
    /// <summary>
    /// Exception encapsulating all errors of the DICOM framework.
    /// </summary>
    public class DicomWrapperException : Exception
    {
        /// <summary>
        /// The codes from here through E_CNV_ERROR_DCM_FILE rise by one from -1342177024. Only the
        /// integer reaches HResult, so two names sharing one value could not be told apart.
        /// </summary>
        public const int E_CNV_ERROR_DCM_FILE_PATH_COLLISION             = -1342177024;

        public const int E_CNV_ERROR_DCM_BOT_OVERFLOW                    = -1342177023;
        public const int E_CNV_ERROR_DCM_BAD_INIT_PDU_TYPE               = -1342177022;
        public const int E_CNV_ERROR_DCM_BAD_PDU_TYPE                    = -1342177021;
        public const int E_CNV_ERROR_DCM_ASSOCIATION_REJECTED            = -1342177020;
        public const int E_CNV_ERROR_DCM_TRANSFER                        = -1342177019;
        public const int E_CNV_ERROR_DCM_UNSUPPORTED_TRANSFER_SYNTAX     = -1342177018;
        public const int E_CNV_ERROR_DCM_ABSTRACT_NUMBER                 = -1342177017;
        public const int E_CNV_ERROR_DCM_ASSOCIATION_OPEN                = -1342177016;
        public const int E_CNV_ERROR_DCM_ABORT                           = -1342177015;
        public const int E_CNV_ERROR_DCM_INVALID_COMMAND_RETURNED        = -1342177014;
        public const int E_CNV_ERROR_DCM_ASSOCIATION_ABORTED             = -1342177013;
        public const int E_CNV_ERROR_DCM_DATA_RECEIVED_TOO_SHORT         = -1342177012;
        public const int E_CNV_ERROR_DCM_ACCEPTED_CONTEXT                = -1342177011;
        public const int E_CNV_ERROR_DCM_ZERO_BYTES_READ                 = -1342177010;
        public const int E_CNV_ERROR_DCM_REMOTE_PCID                     = -1342177009;
        public const int E_CNV_ERROR_DCM_SCP                             = -1342177008;
        public const int E_CNV_ERROR_DCM_TRANSFER_SYNTAX                 = -1342177007;
        public const int E_CNV_ERROR_DCM_STRUCTURED_REPORT               = -1342177006;
        public const int E_CNV_ERROR_DCM_INVALID_DATA_IN_DATASET         = -1342177005;
        public const int E_CNV_ERROR_DCM_IMAGE_CODEC                     = -1342177004;
        public const int E_CNV_ERROR_DCM_IMAGEING                        = -1342177003;
        public const int E_CNV_ERROR_DCM_READER                          = -1342177002;
        public const int E_CNV_ERROR_DCM_IO                              = -1342177001;
        public const int E_CNV_ERROR_DCM_DATASET_VALIDATION              = -1342177000;
        public const int E_CNV_ERROR_DCM_FILE                            = -1342176999;

        /// <summary>
        /// The sequence resumes here, leaving -1342176998 to -1342176993 unused. It then rises by
        /// one through E_CNV_ERROR_SOP_CLASS_NOT_SUPPORTED, and another gap of six values follows
        /// before the server communication code.
        /// </summary>
        public const int E_CNV_ERROR_DCM_GENERAL_EXCEPTION               = -1342176992;
        public const int E_CNV_ERROR_DCM_SOCKET_OPEN                     = -1342176991;

        public const int E_CNV_ERROR_DCM_ASSOCIATION_REJECTED_CALLEDAE   = -1342176990;
        public const int E_CNV_ERROR_DCM_ASSOCIATION_REJECTED_CALLINGAE  = -1342176989;

        public const int E_CNV_ERROR_CONNECTION_ATTEMPT_TIMED_OUT        = -1342176988;
        public const int E_CNV_ERROR_CONNECTION_REFUSED                  = -1342176987;
        public const int E_CNV_ERROR_SOP_CLASS_NOT_SUPPORTED             = -1342176986;

        public const int E_CNV_ERROR_DCM_SERVER_COMMUNICATION            = -1342176979;
        /// <summary>
        /// These two codes do not continue the sequence above; they are adjacent only to each
        /// other.
        /// </summary>
        public const int E_CNV_ERROR_DCM_SERVER_COMMUNICATION_CSTORE     = -2146233088;
        public const int E_CNV_ERROR_DCM_SERVER_COMMUNICATION_STOWRS     = -2146233087;
        /// <summary>
        /// This is the only positive constant; every error code is negative.
        /// </summary>
        public const int W_CNV_WARNING_DCM_GENERAL = 1879048193;

        /// <summary>
        /// Formatting with "{0}" turns a null message into an empty string. hResult defaults to 0,
        /// which overwrites the HResult the base Exception would otherwise assign.
        /// </summary>
        public DicomWrapperException(string message, Exception innerException, int hResult = 0) : base(string.Format("{0}", message), innerException)
        {
            HResult = hResult;
        }
    }
}
