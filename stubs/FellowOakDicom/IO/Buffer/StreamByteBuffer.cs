// Stands in for fo-dicom (not served): StreamByteBuffer, a part of a stream read when its bytes are asked for.
namespace FellowOakDicom.IO.Buffer
{
    /// <summary>
    /// The bytes of a part of a stream, read on demand.
    /// </summary>
    public class StreamByteBuffer : IByteBuffer
    {
        private readonly Stream m_Stream;

        private readonly long m_Position;

        public StreamByteBuffer(Stream stream, long position, long size)
        {
            m_Stream = stream;
            m_Position = position;
            Size = size;
        }

        public long Size { get; }

        public byte[] Data
        {
            get
            {
                using var memory = new MemoryStream((int)Size);
                CopyToStream(memory);
                return memory.ToArray();
            }
        }

        public void CopyToStream(Stream stream)
        {
            var chunk = new byte[(int)Math.Min(Size, 1 << 20)];
            lock (m_Stream)
            {
                m_Stream.Position = m_Position;
                for (long left = Size; left > 0;)
                {
                    int read = m_Stream.Read(chunk, 0, (int)Math.Min(left, chunk.Length));
                    if (read <= 0)
                    {
                        throw new DicomIoException($"Only {Size - left} of {Size} bytes could be read");
                    }
                    stream.Write(chunk, 0, read);
                    left -= read;
                }
            }
        }
    }
}
