namespace Converter
{
    using System;
    using static Converter.MainWindow;

    /// <summary>
    /// Class holds the connection parameters for sending slides to DICOM server.
    /// </summary>
    public class DicomServerData
    {
        /// <summary>
        /// DICOM server name.
        /// </summary>
        public string servername;
        /// <summary>
        /// Application Entity title.
        /// </summary>
        public string aet;
        /// <summary>
        /// Application Entity Caller title.
        /// </summary>
        public string aec;
        /// <summary>
        /// Application communication port.
        /// </summary>
        public int port;
        /// <summary>
        /// Server reads one file per configured threads.
        /// </summary>
        public int sendingthreadlimit;
        /// <summary>
        /// Stops after the current image if no previous error arose. (if error occurred working is stopped immediately)
        /// </summary>
        public bool performhardstop;
    }

    /// <summary>
    /// Class holds the connection parameters for sending slides to DICOM server using the STOWS-RS protocol.
    /// </summary>
    public class DicomServerDataStowRS
    {
        /// <summary>
        /// StowRS service url.
        /// </summary>
        public string stowrs_url;
        /// <summary>
        /// StowRS authentication username.
        /// </summary>
        public string stowrs_username;
        /// <summary>
        /// StowRS authentication password.
        /// </summary>
        public string stowrs_password;
        /// <summary>
        /// The timeout for waiting for receiving a reply of an STOW-RS response.
        /// Aware: jobs under 30000 images would still reply in 60 seconds.
        /// Defines how long we should wait in milliseconds.
        /// </summary>
        public int stowrs_timeout;
    }
}
