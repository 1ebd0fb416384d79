// Stands in for fo-dicom (not served): MemoryByteBuffer, bytes held in memory.
namespace FellowOakDicom.IO.Buffer
{
    /// <summary>
    /// Bytes held in memory.
    /// </summary>
    public class MemoryByteBuffer : IByteBuffer
    {
        public MemoryByteBuffer(byte[] data)
        {
            Data = data ?? Array.Empty<byte>();
        }

        public byte[] Data { get; }

        public long Size => Data.Length;

        public void CopyToStream(Stream stream) => stream.Write(Data, 0, Data.Length);
    }
}
