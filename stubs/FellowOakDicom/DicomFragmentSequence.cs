// Stands in for fo-dicom (not served): the Pixel Data attribute as frames: fragments held (or read) as byte buffers,
// the basic offset table read from a file, and frames pulled from a callback while writing. In an encapsulated
// transfer syntax each frame is written as one fragment (PS3.5 A.4); in a native one the frames follow each other.
using FellowOakDicom.IO.Buffer;

namespace FellowOakDicom
{
    /// <summary>
    /// Pixel data held as fragments (one per frame when written here).
    /// </summary>
    public class DicomFragmentSequence : DicomItem
    {
        public DicomFragmentSequence(DicomTag tag) : base(tag)
        {
        }

        public override DicomVR ValueRepresentation => DicomVR.OB;

        /// <summary>The basic offset table as read from a file.</summary>
        public IList<uint> OffsetTable { get; } = new List<uint>();

        public IList<IByteBuffer> Fragments { get; } = new List<IByteBuffer>();

        /// <summary>Frames pulled while writing, after <see cref="Fragments"/>: numbered from 1; null ends the pixel data.</summary>
        internal Func<int, Stream> FrameSource { get; set; }

        internal int FrameSourceCount { get; set; }

        internal override DicomItem Clone()
        {
            var clone = new DicomFragmentSequence(Tag) { FrameSource = FrameSource, FrameSourceCount = FrameSourceCount };
            foreach (uint offset in OffsetTable)
            {
                clone.OffsetTable.Add(offset);
            }
            foreach (IByteBuffer fragment in Fragments)
            {
                clone.Fragments.Add(fragment);
            }
            return clone;
        }
    }
}
