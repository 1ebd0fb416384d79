using System;

namespace _fenlaVik
{
    /// <summary>
    /// Event data raised when a concatenation source UID has been created.
    /// </summary>
    internal class ConcatenationSourceUIDCreatedEventArgs : EventArgs
    {
        internal ConcatenationSourceUIDCreatedEventArgs(string SOPClassUID, string UID)
        {
            this.UID = UID;
            this.SOPClassUID = SOPClassUID;
        }

        internal string SOPClassUID { get; set; }

        internal string UID { get; set; }
    }
}
