// Stands in for fo-dicom (not served): the stream a command or data set is written into on an association; it cuts
// the bytes into P-DATA-TF PDUs of one PDV each, no longer than the peer accepts, the last one marked (PS3.8 9.3.5, E.2).
using System.Buffers.Binary;

namespace FellowOakDicom.Network
{
    internal class PDataTFStream : Stream
    {
        private readonly Stream m_Network;

        private readonly byte m_ContextID;

        private readonly bool m_IsCommand;

        private readonly byte[] m_Buffer;

        private readonly Func<long, bool> m_Sent;

        private int m_Count;

        /// <param name="sent">Told the bytes of each PDU sent; false stops sending (the association is then aborted).</param>
        public PDataTFStream(Stream network, byte contextID, bool isCommand, int maxPdvDataLength, Func<long, bool> sent)
        {
            m_Network = network;
            m_ContextID = contextID;
            m_IsCommand = isCommand;
            m_Buffer = new byte[maxPdvDataLength];
            m_Sent = sent;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                if (m_Count == m_Buffer.Length)
                {
                    SendPdv(false);
                }
                int part = Math.Min(count, m_Buffer.Length - m_Count);
                Buffer.BlockCopy(buffer, offset, m_Buffer, m_Count, part);
                m_Count += part;
                offset += part;
                count -= part;
            }
        }

        /// <summary>Sends what is left as the last fragment.</summary>
        public void Complete() => SendPdv(true);

        private void SendPdv(bool last)
        {
            var header = new byte[12];
            header[0] = 0x04;
            BinaryPrimitives.WriteUInt32BigEndian(header.AsSpan(2), (uint)m_Count + 6);
            BinaryPrimitives.WriteUInt32BigEndian(header.AsSpan(6), (uint)m_Count + 2);
            header[10] = m_ContextID;
            header[11] = (byte)((m_IsCommand ? 1 : 0) | (last ? 2 : 0));
            m_Network.Write(header, 0, header.Length);
            m_Network.Write(m_Buffer, 0, m_Count);
            int sent = m_Count;
            m_Count = 0;
            if (m_Sent != null && !m_Sent(sent))
            {
                throw new DicomAssociationAbortedException("Sending was stopped");
            }
        }

        public override bool CanRead => false;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        public override long Length => throw new NotSupportedException();

        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
