using System;

namespace _fenlaVik
{
    /// <summary>
    /// Event data raised when a frame has been added.
    /// </summary>
    internal class FrameAddedEventArgs : EventArgs
    {
        internal FrameAddedEventArgs(ByteStream Frame)
        {
            this.Frame = Frame;
        }

        internal ByteStream Frame { get; set; }
    }
}
