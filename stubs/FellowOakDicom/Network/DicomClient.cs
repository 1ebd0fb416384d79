// Stands in for fo-dicom (not served): DicomClient, an SCU over TCP (PS3.8 9): it requests an association with the
// presentation contexts its requests need (A-ASSOCIATE-RQ; AC or RJ), sends each request's command and data set as
// P-DATA-TF PDVs no longer than the peer accepts, reads each response, and releases the association (A-RELEASE);
// after an error it aborts it (A-ABORT).
using FellowOakDicom.IO.Reader;
using FellowOakDicom.IO.Writer;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;

namespace FellowOakDicom.Network
{
    public class DicomClient
    {
        /// <summary>The longest PDU this client receives.</summary>
        private const uint c_MaxPduLength = 65536;

        private const string c_ApplicationContextName = "1.2.840.10008.3.1.1.1";

        /// <summary>Milliseconds to wait for the peer.</summary>
        private const int c_Timeout = 60000;

        private readonly List<DicomRequest> m_Requests = new List<DicomRequest>();

        private readonly string m_Host;

        private readonly int m_Port;

        private readonly string m_CallingAe;

        private readonly string m_CalledAe;

        public DicomClient(string host, int port, string callingAe, string calledAe)
        {
            m_Host = host;
            m_Port = port;
            m_CallingAe = callingAe;
            m_CalledAe = calledAe;
        }

        /// <summary>Presentation contexts proposed besides those the requests need.</summary>
        public List<DicomPresentationContext> AdditionalPresentationContexts { get; } = new List<DicomPresentationContext>();

        /// <summary>Told the bytes of each PDU of a request's data set once sent; answering false aborts the association.</summary>
        public Func<DicomRequest, long, bool> DataSent { get; set; }

        public void AddRequest(DicomRequest request) => m_Requests.Add(request);

        /// <summary>Sends the requests added on one association, then releases it.</summary>
        public void Send()
        {
            List<DicomRequest> requests = m_Requests.ToList();
            m_Requests.Clear();
            List<DicomPresentationContext> contexts = ProposeContexts(requests);

            using var client = new TcpClient { ReceiveTimeout = c_Timeout, SendTimeout = c_Timeout, NoDelay = true };
            client.Connect(m_Host, m_Port);
            using NetworkStream network = client.GetStream();
            bool associated = false;
            try
            {
                uint peerMaxPduLength = Associate(network, contexts);
                associated = true;
                int maxPdvData = (int)Math.Min(peerMaxPduLength == 0 ? c_MaxPduLength : peerMaxPduLength, 1 << 20) - 6;
                ushort messageID = 0;
                foreach (DicomRequest request in requests)
                {
                    request.MessageID = ++messageID;
                    Perform(network, request, contexts, maxPdvData);
                }
                WritePdu(network, 0x05, new byte[4]);
                (byte type, _) = ReadPdu(network);
                if (type != 0x06)
                {
                    throw new DicomNetworkException($"PDU type {type:X2} came in answer to A-RELEASE-RQ");
                }
            }
            catch (Exception) when (associated)
            {
                try
                {
                    WritePdu(network, 0x07, new byte[4]);
                }
                catch (Exception)
                {
                    // the connection is gone already
                }
                throw;
            }
        }

        private List<DicomPresentationContext> ProposeContexts(List<DicomRequest> requests)
        {
            var contexts = new List<DicomPresentationContext>(AdditionalPresentationContexts);
            foreach (DicomRequest request in requests)
            {
                if (!contexts.Any(c => c.AbstractSyntax == request.SOPClassUID && request.TransferSyntaxes.All(c.TransferSyntaxes.Contains)))
                {
                    contexts.Add(new DicomPresentationContext(request.SOPClassUID, request.TransferSyntaxes.ToArray()));
                }
            }
            if (contexts.Count > 128)
            {
                throw new DicomNetworkException("An association holds at most 128 presentation contexts");
            }
            for (int i = 0; i < contexts.Count; i++)
            {
                contexts[i].ID = (byte)(2 * i + 1);
                contexts[i].Result = 2;
                contexts[i].AcceptedTransferSyntax = null;
            }
            return contexts;
        }

        /// <summary>A-ASSOCIATE-RQ (PS3.8 9.3.2); returns the peer's maximum PDU length (0: unlimited).</summary>
        private uint Associate(Stream network, List<DicomPresentationContext> contexts)
        {
            var request = new MemoryStream();
            request.Write(new byte[] { 0x00, 0x01, 0x00, 0x00 });
            request.Write(AETitle(m_CalledAe));
            request.Write(AETitle(m_CallingAe));
            request.Write(new byte[32]);
            WriteItem(request, 0x10, Encoding.ASCII.GetBytes(c_ApplicationContextName));
            foreach (DicomPresentationContext context in contexts)
            {
                var item = new MemoryStream();
                item.Write(new byte[] { context.ID, 0, 0, 0 });
                WriteItem(item, 0x30, Encoding.ASCII.GetBytes(context.AbstractSyntax));
                foreach (DicomTransferSyntax syntax in context.TransferSyntaxes)
                {
                    WriteItem(item, 0x40, Encoding.ASCII.GetBytes(syntax.UID.UID));
                }
                WriteItem(request, 0x20, item.ToArray());
            }
            var userInformation = new MemoryStream();
            var maxLength = new byte[4];
            BinaryPrimitives.WriteUInt32BigEndian(maxLength, c_MaxPduLength);
            WriteItem(userInformation, 0x51, maxLength);
            WriteItem(userInformation, 0x52, Encoding.ASCII.GetBytes(DicomImplementation.ClassUID));
            WriteItem(userInformation, 0x55, Encoding.ASCII.GetBytes(DicomImplementation.Version));
            WriteItem(request, 0x50, userInformation.ToArray());
            WritePdu(network, 0x01, request.ToArray());

            (byte type, byte[] answer) = ReadPdu(network);
            switch (type)
            {
                case 0x02:
                    return ReadAssociateAccept(answer, contexts);
                case 0x03:
                    throw new DicomAssociationRejectedException(answer[1] == 1, (DicomRejectReason)((answer[2] << 8) | answer[3]));
                case 0x07:
                    throw new DicomAssociationAbortedException($"The association request was aborted (source {answer[2]}, reason {answer[3]})");
                default:
                    throw new DicomNetworkException($"PDU type {type:X2} came in answer to A-ASSOCIATE-RQ");
            }
        }

        /// <summary>A-ASSOCIATE-AC (PS3.8 9.3.3): the results of the presentation contexts and the peer's maximum PDU length.</summary>
        private static uint ReadAssociateAccept(byte[] answer, List<DicomPresentationContext> contexts)
        {
            uint maxLength = 0;
            foreach (var (type, data) in ReadItems(answer, 68))
            {
                if (type == 0x21)
                {
                    DicomPresentationContext context = contexts.FirstOrDefault(c => c.ID == data[0]);
                    if (context == null)
                    {
                        continue;
                    }
                    context.Result = data[2];
                    foreach (var (subType, uid) in ReadItems(data, 4))
                    {
                        if (subType == 0x40 && context.IsAccepted)
                        {
                            context.AcceptedTransferSyntax = DicomTransferSyntax.Parse(Encoding.ASCII.GetString(uid).Trim(' ', '\0'));
                        }
                    }
                }
                else if (type == 0x50)
                {
                    foreach (var (subType, value) in ReadItems(data, 0))
                    {
                        if (subType == 0x51 && value.Length == 4)
                        {
                            maxLength = BinaryPrimitives.ReadUInt32BigEndian(value);
                        }
                    }
                }
            }
            return maxLength;
        }

        /// <summary>Sends a request's command and data set on its presentation context and hands its response over.</summary>
        private void Perform(Stream network, DicomRequest request, List<DicomPresentationContext> contexts, int maxPdvData)
        {
            DicomPresentationContext context = contexts.FirstOrDefault(c => c.IsAccepted && c.AbstractSyntax == request.SOPClassUID &&
                                                                             request.TransferSyntaxes.Contains(c.AcceptedTransferSyntax));
            if (context == null)
            {
                if (contexts.Any(c => c.IsAccepted && c.AbstractSyntax == request.SOPClassUID))
                {
                    throw new DicomTSException($"The peer accepted {request.SOPClassUID} in none of: {string.Join(", ", request.TransferSyntaxes)}");
                }
                throw new DicomASException($"The peer did not accept the abstract syntax {request.SOPClassUID}");
            }

            var command = new PDataTFStream(network, context.ID, true, maxPdvData, null);
            new DicomWriter(command, null).WriteGroup(request.CreateCommand(), DicomTransferSyntax.ImplicitVRLittleEndian);
            command.Complete();
            if (request.HasDataset)
            {
                var data = new PDataTFStream(network, context.ID, false, maxPdvData, bytes => DataSent?.Invoke(request, bytes) ?? true);
                request.WriteDataset(data, context.AcceptedTransferSyntax);
                data.Complete();
            }

            DicomDataset response = ReadCommand(network);
            if (!response.TryGetSingleValue(DicomTag.MessageIDBeingRespondedTo, out ushort respondedTo) || respondedTo != request.MessageID)
            {
                throw new DicomNetworkException($"A response to message {respondedTo} came instead of one to message {request.MessageID}");
            }
            request.OnResponseReceived?.Invoke(request, new DicomResponse(response));
        }

        /// <summary>Reads P-DATA-TF PDUs until a whole command has come (PS3.8 9.3.5).</summary>
        private static DicomDataset ReadCommand(Stream network)
        {
            var command = new MemoryStream();
            while (true)
            {
                (byte type, byte[] pdu) = ReadPdu(network);
                if (type == 0x07)
                {
                    throw new DicomAssociationAbortedException($"The peer aborted the association (source {pdu[2]}, reason {pdu[3]})");
                }
                if (type != 0x04)
                {
                    throw new DicomNetworkException($"PDU type {type:X2} came where a response was expected");
                }
                for (int offset = 0; offset + 6 <= pdu.Length;)
                {
                    int length = (int)BinaryPrimitives.ReadUInt32BigEndian(pdu.AsSpan(offset));
                    byte header = pdu[offset + 5];
                    if ((header & 1) != 0)
                    {
                        command.Write(pdu, offset + 6, length - 2);
                    }
                    offset += 4 + length;
                    if ((header & 3) == 3)
                    {
                        command.Position = 0;
                        return new DicomReader(command).ReadDataset(DicomTransferSyntax.ImplicitVRLittleEndian);
                    }
                }
            }
        }

        private static byte[] AETitle(string title)
        {
            if (string.IsNullOrWhiteSpace(title) || title.Length > 16)
            {
                throw new DicomNetworkException($"'{title}' is not an AE title (1 to 16 characters)");
            }
            return Encoding.ASCII.GetBytes(title.PadRight(16));
        }

        private static void WriteItem(Stream stream, byte type, byte[] data)
        {
            var header = new byte[4];
            header[0] = type;
            BinaryPrimitives.WriteUInt16BigEndian(header.AsSpan(2), (ushort)data.Length);
            stream.Write(header);
            stream.Write(data);
        }

        private static IEnumerable<(byte Type, byte[] Data)> ReadItems(byte[] data, int offset)
        {
            while (offset + 4 <= data.Length)
            {
                int length = BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(offset + 2));
                yield return (data[offset], data.AsSpan(offset + 4, Math.Min(length, data.Length - offset - 4)).ToArray());
                offset += 4 + length;
            }
        }

        private static void WritePdu(Stream network, byte type, byte[] body)
        {
            var header = new byte[6];
            header[0] = type;
            BinaryPrimitives.WriteUInt32BigEndian(header.AsSpan(2), (uint)body.Length);
            network.Write(header);
            network.Write(body);
        }

        private static (byte Type, byte[] Body) ReadPdu(Stream network)
        {
            var header = new byte[6];
            try
            {
                network.ReadExactly(header);
                uint length = BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(2));
                if (length > (1 << 26))
                {
                    throw new DicomNetworkException($"A PDU of {length} bytes is beyond reason");
                }
                var body = new byte[length];
                network.ReadExactly(body);
                return (header[0], body);
            }
            catch (EndOfStreamException e)
            {
                throw new DicomNetworkException("The peer closed the connection", e);
            }
        }
    }
}
