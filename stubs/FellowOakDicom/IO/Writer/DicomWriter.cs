// Stands in for fo-dicom (not served): the encoder of Part-10 files and data sets (PS3.5 7, A.4; PS3.10 7): preamble,
// file meta group with its group length, explicit or implicit VR little endian, defined lengths (patched in afterwards
// where the stream can seek, calculated before otherwise) or undefined ones with delimiters, encapsulated pixel data
// with its basic offset table and the extended offset table, frames pulled from the callback while they are written.
using FellowOakDicom.IO.Buffer;
using System.Text;

namespace FellowOakDicom.IO.Writer
{
    internal class DicomWriter
    {
        private const uint c_UndefinedLength = 0xFFFFFFFF;

        private readonly Stream m_Stream;

        private readonly BinaryWriter m_Writer;

        private readonly DicomWriteOptions m_Options;

        private DicomTransferSyntax m_Syntax;

        private DicomWriteLengthCalculator m_Calculator;

        /// <summary>The data set being written; its image pixel module tells the VR of native pixel data.</summary>
        private DicomDataset m_Dataset;

        /// <summary>Where the extended offset tables' values were written, to be filled in after the pixel data.</summary>
        private readonly Dictionary<DicomEOT, long> m_EOTPositions = new Dictionary<DicomEOT, long>();

        public DicomWriter(Stream stream, DicomWriteOptions options)
        {
            m_Stream = stream;
            m_Writer = new BinaryWriter(stream, Encoding.ASCII, true);
            m_Options = options ?? DicomWriteOptions.Default;
        }

        /// <summary>Writes a Part-10 file: preamble, "DICM", the file meta group, the data set in its transfer syntax.</summary>
        public void WriteFile(DicomFileMetaInformation meta, DicomDataset dataset)
        {
            m_Writer.Write(new byte[128]);
            m_Writer.Write(Encoding.ASCII.GetBytes("DICM"));
            WriteGroup(meta, DicomTransferSyntax.ExplicitVRLittleEndian);
            WriteDataset(dataset, dataset.InternalTransferSyntax);
        }

        /// <summary>Writes a group (file meta information, command set) led by its group length.</summary>
        public void WriteGroup(DicomDataset group, DicomTransferSyntax syntax)
        {
            var body = new MemoryStream();
            new DicomWriter(body, m_Options).WriteDataset(group, syntax);
            Use(syntax);
            var length = new DicomTag(group.First().Tag.Group, 0x0000);
            WriteElement(new DicomElement(length, DicomVR.UL, DicomValueConverter.Encode(DicomVR.UL, new object[] { (uint)body.Length })));
            body.WriteTo(m_Stream);
            m_Writer.Flush();
        }

        public void WriteDataset(DicomDataset dataset, DicomTransferSyntax syntax)
        {
            Use(syntax);
            WriteItems(dataset);
            m_Writer.Flush();
        }

        private void Use(DicomTransferSyntax syntax)
        {
            if (syntax.IsBigEndian)
            {
                throw new DicomTSException($"{syntax} is not written by this implementation");
            }
            m_Syntax = syntax;
            m_Calculator = new DicomWriteLengthCalculator(syntax, m_Options);
        }

        private void WriteItems(DicomDataset dataset)
        {
            DicomDataset outer = m_Dataset;
            m_Dataset = dataset;
            foreach (DicomItem item in dataset.Where(i => i.Tag.Element != 0x0000).ToList())
            {
                switch (item)
                {
                    case DicomFragmentSequence pixelData:
                        WritePixelData(pixelData);
                        break;
                    case DicomSequence sequence:
                        WriteSequence(sequence);
                        break;
                    case DicomElement element:
                        WriteElement(element);
                        break;
                }
            }
            m_Dataset = outer;
        }

        private void WriteHeader(DicomTag tag, DicomVR vr, uint length)
        {
            m_Writer.Write(tag.Group);
            m_Writer.Write(tag.Element);
            if (m_Syntax.IsExplicitVR)
            {
                m_Writer.Write(Encoding.ASCII.GetBytes(vr.Code));
                if (vr.Is16BitLength)
                {
                    if (length > ushort.MaxValue)
                    {
                        throw new DicomDataException($"The value of {tag} is too long ({length} bytes) for {vr}");
                    }
                    m_Writer.Write((ushort)length);
                    return;
                }
                m_Writer.Write((ushort)0);
            }
            m_Writer.Write(length);
        }

        private void WriteItemHeader(DicomTag tag, uint length)
        {
            m_Writer.Write(tag.Group);
            m_Writer.Write(tag.Element);
            m_Writer.Write(length);
        }

        private void WriteElement(DicomElement element)
        {
            long size = element.Buffer.Size;
            WriteHeader(element.Tag, element.ValueRepresentation, checked((uint)(size + (size & 1))));
            if (element is DicomEOT eot && m_Options.GenerateExtendedOffsetTable && m_Stream.CanSeek)
            {
                m_EOTPositions[eot] = m_Stream.Position;
            }
            element.Buffer.CopyToStream(m_Stream);
            if ((size & 1) != 0)
            {
                m_Writer.Write(element.ValueRepresentation.PaddingValue);
            }
        }

        private void WriteSequence(DicomSequence sequence)
        {
            bool defined = m_Options.ExplicitLengthSequences;
            WriteHeader(sequence.Tag, DicomVR.SQ, !defined ? c_UndefinedLength : m_Stream.CanSeek ? 0 : checked((uint)m_Calculator.ValueLength(sequence)));
            long start = m_Stream.CanSeek ? m_Stream.Position : 0;
            foreach (DicomDataset item in sequence.ItemsToWrite)
            {
                WriteSequenceItem(item);
            }
            if (!defined)
            {
                WriteItemHeader(DicomTag.SequenceDelimitationItem, 0);
            }
            else if (m_Stream.CanSeek)
            {
                PatchLength(start);
            }
        }

        private void WriteSequenceItem(DicomDataset item)
        {
            bool defined = m_Options.ExplicitLengthSequenceItems;
            WriteItemHeader(DicomTag.Item, !defined ? c_UndefinedLength : m_Stream.CanSeek ? 0 : checked((uint)m_Calculator.DatasetLength(item)));
            long start = m_Stream.CanSeek ? m_Stream.Position : 0;
            WriteItems(item);
            if (!defined)
            {
                WriteItemHeader(DicomTag.ItemDelimitationItem, 0);
            }
            else if (m_Stream.CanSeek)
            {
                PatchLength(start);
            }
        }

        /// <summary>Writes the length of the value that began at <paramref name="start"/> into the 4 bytes before it.</summary>
        private void PatchLength(long start)
        {
            long end = m_Stream.Position;
            m_Stream.Position = start - 4;
            m_Writer.Write(checked((uint)(end - start)));
            m_Stream.Position = end;
        }

        /// <summary>
        /// Encapsulated pixel data (PS3.5 A.4): the basic offset table (computed for held frames; reserved and filled in for
        /// pulled ones where the stream can seek; else, or when omitted or replaced by the extended offset table, empty),
        /// one fragment per frame, the sequence delimiter; then the extended offset table is filled in.
        /// </summary>
        private void WritePixelData(DicomFragmentSequence pixelData)
        {
            if (!m_Syntax.IsEncapsulated)
            {
                WriteNativePixelData(pixelData);
                return;
            }
            WriteHeader(pixelData.Tag, DicomVR.OB, c_UndefinedLength);

            bool held = pixelData.FrameSource == null;
            int entries = m_Options.OmitBOT || m_Options.GenerateExtendedOffsetTable ? 0
                : held ? pixelData.Fragments.Count
                : m_Stream.CanSeek ? (int)Math.Max(m_Options.ForceBOT, pixelData.Fragments.Count + pixelData.FrameSourceCount) : 0;
            WriteItemHeader(DicomTag.Item, (uint)(4 * entries));
            long tableAt = m_Stream.CanSeek ? m_Stream.Position : 0;
            if (held)
            {
                ulong offset = 0;
                for (int i = 0; i < entries; i++)
                {
                    m_Writer.Write(OffsetOf(i, offset));
                    offset += 8 + (ulong)Even(pixelData.Fragments[i].Size);
                }
            }
            else
            {
                m_Writer.Write(new byte[4 * entries]);
            }

            var offsets = new List<ulong>();
            var lengths = new List<ulong>();
            ulong position = 0;
            foreach (IByteBuffer frame in Frames(pixelData))
            {
                long size = frame.Size;
                offsets.Add(position);
                lengths.Add((ulong)Even(size));
                WriteItemHeader(DicomTag.Item, checked((uint)Even(size)));
                frame.CopyToStream(m_Stream);
                if ((size & 1) != 0)
                {
                    m_Writer.Write((byte)0);
                }
                position += 8 + (ulong)Even(size);
            }
            WriteItemHeader(DicomTag.SequenceDelimitationItem, 0);

            long end = m_Stream.CanSeek ? m_Stream.Position : 0;
            if (!held && entries > 0)
            {
                m_Stream.Position = tableAt;
                for (int i = 0; i < entries && i < offsets.Count; i++)
                {
                    m_Writer.Write(OffsetOf(i, offsets[i]));
                }
            }
            foreach (var (eot, at) in m_EOTPositions)
            {
                eot.SetValues((eot.Tag == DicomTag.ExtendedOffsetTable ? offsets : lengths).ToArray());
                m_Stream.Position = at;
                eot.Buffer.CopyToStream(m_Stream);
            }
            m_EOTPositions.Clear();
            if (m_Stream.CanSeek)
            {
                m_Stream.Position = end;
            }
        }

        /// <summary>Native pixel data: the frames one after another as one OB or OW value.</summary>
        private void WriteNativePixelData(DicomFragmentSequence pixelData)
        {
            bool patch = pixelData.FrameSource != null && m_Stream.CanSeek;
            List<IByteBuffer> frames = patch ? null : Frames(pixelData).ToList();
            long size = patch ? 0 : frames.Sum(f => f.Size);
            DicomVR vr = m_Dataset.TryGetSingleValue(DicomTag.BitsAllocated, out int bits) && bits > 8 ? DicomVR.OW : DicomVR.OB;
            WriteHeader(pixelData.Tag, vr, checked((uint)Even(size)));
            long start = m_Stream.CanSeek ? m_Stream.Position : 0;
            size = 0;
            foreach (IByteBuffer frame in frames ?? Frames(pixelData))
            {
                frame.CopyToStream(m_Stream);
                size += frame.Size;
            }
            if ((size & 1) != 0)
            {
                m_Writer.Write((byte)0);
            }
            if (patch)
            {
                PatchLength(start);
            }
        }

        /// <summary>The held frames, then those pulled from the callback (numbered from 1) until it gives null.</summary>
        private static IEnumerable<IByteBuffer> Frames(DicomFragmentSequence pixelData)
        {
            foreach (IByteBuffer fragment in pixelData.Fragments.ToList())
            {
                yield return fragment;
            }
            for (int number = 1; pixelData.FrameSource != null && number <= pixelData.FrameSourceCount; number++)
            {
                Stream frame = pixelData.FrameSource(number);
                if (frame == null)
                {
                    yield break;
                }
                if (frame.CanSeek)
                {
                    yield return new StreamByteBuffer(frame, frame.Position, frame.Length - frame.Position);
                }
                else
                {
                    var memory = new MemoryStream();
                    frame.CopyTo(memory);
                    yield return new MemoryByteBuffer(memory.ToArray());
                }
            }
        }

        private static uint OffsetOf(int frame, ulong offset)
        {
            if (offset > uint.MaxValue)
            {
                throw new DicomBOTException($"The basic offset table cannot hold the offset of frame {frame + 1} ({offset} bytes)");
            }
            return (uint)offset;
        }

        private static long Even(long length) => length + (length & 1);
    }
}
