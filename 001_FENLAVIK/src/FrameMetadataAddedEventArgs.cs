/*
 * Carries the metadata of one frame as event data: the instance and frame it refers to, pixel
 * spacing, Z offset, samples per pixel, optical path and top-left position.
 */
using System;

namespace _fenlaVik
{
    /// <summary>
    /// Event data raised when the metadata of a single frame has been added.
    /// </summary>
    public class FrameMetadataAddedEventArgs : EventArgs
    {
        internal string ReferencedSOPClassUID { get; set; }

        internal string ReferencedSOPInstanceUID { get; set; }

        internal uint ReferencedFrameNumber { get; set; }

        internal double AdjacentRowPixelSpacing { get; set; }

        internal double AdjacentColPixelSpacing { get; set; }

        internal double ZOffsetinSlideCoordinateSystem { get; set; }

        internal ushort SamplesperPixel { get; set; }

        internal int OpticalPathIdentifier { get; set; }

        internal int TopLeftColOfVolumeFrame { get; set; }

        internal int TopLeftRowOfVolumeFrame { get; set; }

        /// <summary>
        /// No constructor takes these values, so code in the assembly fills them through the
        /// internal setters after creating the object.
        /// </summary>
        internal bool IsFillerTile { get; set; }
    }
}
