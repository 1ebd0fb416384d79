using System;

namespace _fenlaVik
{
    /// <summary>
    /// This exception class is thrown when a CT XML content is invalid.
    /// </summary>
    public class CTXmlContentException : Exception
    {
        /// <summary>
        /// Indicates an error in the CT XML content.
        /// </summary>
        public const int E_CNV_ERROR_DCM_CT_XML = unchecked((int) 0xB0000131);

        /// <summary>
        /// An invalid CT XML content, with the error code <see cref="E_CNV_ERROR_DCM_CT_XML"/>.
        /// </summary>
        /// <param name="message">Reason of the failure</param>
        public CTXmlContentException(string message) : this(message, null, E_CNV_ERROR_DCM_CT_XML)
        {
        }

        /// <summary>
        /// Wraps an <see cref="Exception"/> that occurred while processing a CT XML content.
        /// </summary>
        /// <param name="message">Reason of the failure</param>
        /// <param name="innerException">The original exception</param>
        /// <param name="hResult">error code (&lt;0) or converted wordcode (&gt;0).</param>
        public CTXmlContentException(string message, Exception innerException, Int32 hResult = 0) : base(message, innerException)
        {
            HResult = hResult;
        }
    }
}
