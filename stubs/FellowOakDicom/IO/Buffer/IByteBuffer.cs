// Stands in for fo-dicom (not served): IByteBuffer, the bytes of a value or fragment, in memory or read on demand.
namespace FellowOakDicom.IO.Buffer
{
    /// <summary>
    /// A source of bytes.
    /// </summary>
    public interface IByteBuffer
    {
        /// <summary>The bytes (read on demand where the buffer stands for a part of a stream).</summary>
        byte[] Data { get; }

        long Size { get; }

        /// <summary>Copies the bytes to a stream without holding them all in memory.</summary>
        void CopyToStream(Stream stream);
    }
}
