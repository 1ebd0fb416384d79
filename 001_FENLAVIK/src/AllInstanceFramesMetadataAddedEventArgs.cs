using System;

namespace _fenlaVik
{
    /// <summary>
    /// Event data raised when the metadata of all frames of an instance has been added,
    /// including the frame count and the total number of rows.
    /// </summary>
    internal class AllInstanceFramesMetadataAddedEventArgs : EventArgs
    {
        internal AllInstanceFramesMetadataAddedEventArgs(string SOPInstanceUID, bool IsExtendedFocus, uint NumberOfFrames, uint TotalRows)
        {
            this.SOPInstanceUID = SOPInstanceUID;
            this.NumberOfFrames = NumberOfFrames;
            this.IsExtendedFocus = IsExtendedFocus;
            this.TotalRows = TotalRows;
        }

        internal string SOPInstanceUID { get; set; }

        internal bool IsExtendedFocus { get; set; }

        internal uint NumberOfFrames { get; set; }

        internal uint TotalRows { get; set; }
    }
}
