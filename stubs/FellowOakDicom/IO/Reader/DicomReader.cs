// Stands in for fo-dicom (not served): the parser of Part-10 files and data sets (PS3.5 7, A.4; PS3.10 7): the file
// meta group, explicit or implicit VR little endian, defined and undefined lengths, nested sequences, encapsulated
// pixel data as fragments; it can stop before a tag, skip pixel data, and leave large values in the file.
using FellowOakDicom.IO.Buffer;
using System.Text;

namespace FellowOakDicom.IO.Reader
{
    internal class DicomReader
    {
        private const uint c_UndefinedLength = 0xFFFFFFFF;

        private readonly Stream m_Stream;

        private readonly BinaryReader m_Reader;

        private readonly bool m_ReadPixelData;

        private readonly Func<ParseState, bool> m_Stop;

        private readonly long m_LargeObjectSize;

        private DicomTransferSyntax m_Syntax = DicomTransferSyntax.ExplicitVRLittleEndian;

        private bool m_IsExplicitVR = true;

        private bool m_Stopped;

        /// <param name="largeObjectSize">Values longer than this are read from the stream when asked for (it must stay open).</param>
        public DicomReader(Stream stream, bool readPixelData = true, Func<ParseState, bool> stop = null, long largeObjectSize = long.MaxValue)
        {
            m_Stream = stream;
            m_Reader = new BinaryReader(stream, Encoding.ASCII, true);
            m_ReadPixelData = readPixelData;
            m_Stop = stop;
            m_LargeObjectSize = largeObjectSize;
        }

        /// <summary>Reads the preamble and the file meta group, leaving the stream at the data set.</summary>
        public DicomFileMetaInformation ReadMeta()
        {
            var prefix = new byte[132];
            if (m_Stream.Read(prefix, 0, prefix.Length) != prefix.Length || Encoding.ASCII.GetString(prefix, 128, 4) != "DICM")
            {
                throw new DicomFileException("Not a DICOM Part-10 file: no DICM prefix");
            }
            var meta = new DicomFileMetaInformation();
            try
            {
                while (m_Stream.Position < m_Stream.Length && PeekGroup() == 0x0002)
                {
                    ReadElement(meta, -1);
                }
            }
            catch (EndOfStreamException e)
            {
                throw new DicomReaderException("The file ends inside the file meta information", e);
            }
            if (!meta.Contains(DicomTag.TransferSyntaxUID))
            {
                throw new DicomFileException("The file meta information names no transfer syntax");
            }
            return meta;
        }

        /// <summary>Reads a Part-10 file.</summary>
        public (DicomFileMetaInformation Meta, DicomDataset Dataset) ReadFile()
        {
            DicomFileMetaInformation meta = ReadMeta();
            return (meta, ReadDataset(meta.TransferSyntax));
        }

        /// <summary>Reads a data set in a transfer syntax up to the end of the stream (or the stop predicate).</summary>
        public DicomDataset ReadDataset(DicomTransferSyntax syntax)
        {
            if (syntax.IsBigEndian)
            {
                throw new DicomTSException($"{syntax} is not read by this implementation");
            }
            m_Syntax = syntax;
            m_IsExplicitVR = syntax.IsExplicitVR;
            var dataset = new DicomDataset(syntax);
            try
            {
                ReadItems(dataset, m_Stream.Length, 0);
            }
            catch (EndOfStreamException e)
            {
                throw new DicomReaderException("The data set ends inside an element", e);
            }
            return dataset;
        }

        private ushort PeekGroup()
        {
            ushort group = m_Reader.ReadUInt16();
            m_Stream.Position -= 2;
            return group;
        }

        /// <summary>Reads attributes up to <paramref name="end"/> or an item delimitation item.</summary>
        private void ReadItems(DicomDataset dataset, long end, int depth)
        {
            while (!m_Stopped && m_Stream.Position < end)
            {
                if (!ReadElement(dataset, depth))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Reads one attribute into the data set; false at an item delimitation item or where the stop predicate ends reading
        /// (asked at sequence depth 0 and deeper, not in the file meta group, read at depth -1).
        /// </summary>
        private bool ReadElement(DicomDataset dataset, int depth)
        {
            var tag = new DicomTag(m_Reader.ReadUInt16(), m_Reader.ReadUInt16());
            if (tag == DicomTag.ItemDelimitationItem)
            {
                m_Reader.ReadUInt32();
                return false;
            }
            if (depth >= 0 && m_Stop != null && m_Stop(new ParseState(tag, depth)))
            {
                m_Stopped = true;
                m_Stream.Position -= 4;
                return false;
            }
            DicomVR vr;
            uint length;
            if (m_IsExplicitVR)
            {
                string code = Encoding.ASCII.GetString(m_Reader.ReadBytes(2));
                if (!DicomVR.TryParse(code, out vr))
                {
                    throw new DicomReaderException($"Unknown VR '{code}' at {tag}");
                }
                if (vr.Is16BitLength)
                {
                    length = m_Reader.ReadUInt16();
                }
                else
                {
                    m_Reader.ReadUInt16();
                    length = m_Reader.ReadUInt32();
                }
            }
            else
            {
                vr = tag.DictionaryVR;
                length = m_Reader.ReadUInt32();
            }

            if (tag == DicomTag.PixelData && length == c_UndefinedLength)
            {
                ReadFragments(dataset, tag);
            }
            else if (vr == DicomVR.SQ || length == c_UndefinedLength)
            {
                // an undefined length UN value is a sequence in implicit VR little endian (PS3.5 6.2.2)
                bool explicitVR = m_IsExplicitVR;
                m_IsExplicitVR &= vr == DicomVR.SQ;
                ReadSequence(dataset, tag, length, depth);
                m_IsExplicitVR = explicitVR;
            }
            else if (tag == DicomTag.PixelData && !m_ReadPixelData)
            {
                Skip(length);
            }
            else
            {
                dataset.AddOrUpdate(new DicomElement(tag, vr, ReadValue(length)));
            }
            return true;
        }

        private void ReadSequence(DicomDataset dataset, DicomTag tag, uint length, int depth)
        {
            var sequence = new DicomSequence(tag);
            long end = length == c_UndefinedLength ? long.MaxValue : m_Stream.Position + length;
            while (!m_Stopped && m_Stream.Position < end)
            {
                var itemTag = new DicomTag(m_Reader.ReadUInt16(), m_Reader.ReadUInt16());
                uint itemLength = m_Reader.ReadUInt32();
                if (itemTag == DicomTag.SequenceDelimitationItem)
                {
                    break;
                }
                if (itemTag != DicomTag.Item)
                {
                    throw new DicomReaderException($"{itemTag} found where an item of {tag} was expected");
                }
                var item = new DicomDataset(m_Syntax);
                ReadItems(item, itemLength == c_UndefinedLength ? long.MaxValue : m_Stream.Position + itemLength, depth + 1);
                sequence.Items.Add(item);
            }
            dataset.AddOrUpdate(sequence);
        }

        private void ReadFragments(DicomDataset dataset, DicomTag tag)
        {
            var pixelData = new DicomFragmentSequence(tag);
            for (bool offsetTable = true; ; offsetTable = false)
            {
                var itemTag = new DicomTag(m_Reader.ReadUInt16(), m_Reader.ReadUInt16());
                uint length = m_Reader.ReadUInt32();
                if (itemTag == DicomTag.SequenceDelimitationItem)
                {
                    break;
                }
                if (itemTag != DicomTag.Item)
                {
                    throw new DicomReaderException($"{itemTag} found where a pixel data fragment was expected");
                }
                if (offsetTable)
                {
                    for (uint i = 0; i < length / 4; i++)
                    {
                        pixelData.OffsetTable.Add(m_Reader.ReadUInt32());
                    }
                }
                else if (m_ReadPixelData)
                {
                    pixelData.Fragments.Add(ReadValue(length));
                }
                else
                {
                    Skip(length);
                }
            }
            if (m_ReadPixelData)
            {
                dataset.AddOrUpdate(pixelData);
            }
        }

        private IByteBuffer ReadValue(uint length)
        {
            if (length > m_LargeObjectSize && m_Stream.CanSeek)
            {
                var buffer = new StreamByteBuffer(m_Stream, m_Stream.Position, length);
                Skip(length);
                return buffer;
            }
            byte[] data = m_Reader.ReadBytes((int)length);
            if (data.Length != length)
            {
                throw new EndOfStreamException();
            }
            return new MemoryByteBuffer(data);
        }

        private void Skip(uint length)
        {
            if (m_Stream.CanSeek)
            {
                m_Stream.Position += length;
            }
            else
            {
                var buffer = new byte[81920];
                for (long left = length; left > 0;)
                {
                    int read = m_Stream.Read(buffer, 0, (int)Math.Min(left, buffer.Length));
                    if (read <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    left -= read;
                }
            }
        }
    }
}
