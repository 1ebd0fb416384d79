using System;

namespace _fenlaVik
{
    /// <summary>
    /// Event data raised when the metadata of all frames of an instance has been added.
    /// </summary>
    internal class AllFramesMetadataAddedEventArgs : EventArgs
    {
        internal AllFramesMetadataAddedEventArgs(string SOPInstanceUID)
        {
            this.SOPInstanceUID = SOPInstanceUID;
        }

        internal string SOPInstanceUID { get; set; }
    }
}
