// Stands in for fo-dicom (not served): DicomEOT, an Extended Offset Table (Lengths) element (7FE0,0001/0002) reserved
// with room for a number of frames and filled in by the writer once the frames are written.
using FellowOakDicom.IO.Buffer;
using System.Buffers.Binary;

namespace FellowOakDicom
{
    /// <summary>
    /// A placeholder for the Extended Offset Table or its Lengths: one 64-bit value per frame.
    /// </summary>
    public class DicomEOT : DicomElement
    {
        public DicomEOT(DicomTag tag, uint frames) : base(tag, DicomVR.OV, new MemoryByteBuffer(new byte[frames * 8L]))
        {
        }

        private DicomEOT(DicomTag tag, IByteBuffer buffer) : base(tag, DicomVR.OV, buffer)
        {
        }

        internal int Frames => (int)(Buffer.Size / 8);

        internal void SetValues(ulong[] values)
        {
            var data = new byte[Buffer.Size];
            for (int i = 0; i < values.Length && i < Frames; i++)
            {
                BinaryPrimitives.WriteUInt64LittleEndian(data.AsSpan(i * 8), values[i]);
            }
            Buffer = new MemoryByteBuffer(data);
        }

        internal override DicomItem Clone() => new DicomEOT(Tag, Buffer);
    }
}
