using System;


namespace _fenlaVik
{
    /// <summary>
    /// This exception class is thrown by the <see cref="DicomDatasetXMLContent.Validate"/>.
    /// </summary>
    public class XmlContentException : Exception
    {
        /// <summary>
        /// Indicates validation error: a Series in the study has an empty study instance UID.
        /// </summary>
        public const int E_CNV_ERROR_DCM_STUDY_INSTANCE_UID_EMPTY = unchecked((int) 0xB0000127);
        /// <summary>
        /// Indicates validation error: patient's sex must be one of 0x46 0x4D 0x4F 0x00 (i.e. in "F", "M", "O", "\0" or null).
        /// </summary>
        public const int E_CNV_ERROR_DCM_INVALID_PATIENT_SEX = unchecked((int) 0xB0000128);
        /// <summary>
        /// Indicates validation error: a specimen has a non-empty Container Identifier,
        /// i.e. the user requested assignment of such specimen to a container
        /// but there are no containers in the study Container XML.
        /// </summary>
        public const int E_CNV_ERROR_DCM_EMPTY_CONTAINER_ID = unchecked((int) 0xB0000129);
        /// <summary>
        /// Indicates validation error: a specimen has an empty 'specimen ID'.
        /// </summary>
        public const int E_CNV_ERROR_DCM_EMPTY_SPECIMEN_ID = unchecked((int) 0xB000012A);
        /// <summary>
        /// Indicates validation error: a specimen has an empty 'specimen UID'.
        /// </summary>
        public const int E_CNV_ERROR_DCM_EMPTY_SPECIMEN_UID = unchecked((int) 0xB000012B);

        /// <summary>
        /// Wraps an <see cref="Exception"/> that occurred while processing an XML content.
        /// Provides the error code of the actual error as well as the internal error message.
        /// </summary>
        /// <param name="message">An error message; the resulting message has the form "{message} Error code: (0x{hResult:X8})"</param>
        /// <param name="hResult">error code (&lt;0) or converted wordcode (&gt;0).</param>
        public XmlContentException(string message, Exception innerException, Int32 hResult = 0) : base(String.Format("{0} Error code: (0x{1:X8})", message, hResult), innerException)
        {
            HResult = hResult;
        }
    }
}
