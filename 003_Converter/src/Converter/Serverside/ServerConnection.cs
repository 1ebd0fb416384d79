/*
 * Holds server connection settings as a serializable set of settable values with no logic.
 */
using System;

namespace Converter
{
    [Serializable]
    public class ServerDataConfig
    {
        /// <summary>
        /// Each string property starts null until set, and IsSecureConnection starts false.
        /// </summary>
        public string? ServerNameEntered { get; set; }
        public string? ServerNameQueried { get; set; }
        public string? UserName { get; set; }
        public string? Password { get; set; }
        public bool IsSecureConnection { get; set; }
    }
}
