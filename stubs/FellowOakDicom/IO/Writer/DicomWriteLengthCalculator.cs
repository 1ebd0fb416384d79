// Stands in for fo-dicom (not served): DicomWriteLengthCalculator, the number of bytes an item takes when written
// in a transfer syntax with given options (the same encoding DicomWriter produces).
namespace FellowOakDicom.IO.Writer
{
    public class DicomWriteLengthCalculator
    {
        private readonly DicomTransferSyntax m_Syntax;

        private readonly DicomWriteOptions m_Options;

        public DicomWriteLengthCalculator(DicomTransferSyntax syntax, DicomWriteOptions options)
        {
            m_Syntax = syntax;
            m_Options = options ?? DicomWriteOptions.Default;
        }

        /// <summary>The bytes of the item, header included.</summary>
        public uint Calculate(DicomItem item) => checked((uint)Length(item));

        internal long Length(DicomItem item)
        {
            switch (item)
            {
                case DicomSequence sequence:
                    return HeaderLength(DicomVR.SQ) + ValueLength(sequence);
                case DicomFragmentSequence fragments when m_Syntax.IsEncapsulated:
                    long frames = fragments.Fragments.Sum(f => 8 + Even(f.Size));
                    bool offsets = !m_Options.OmitBOT && !m_Options.GenerateExtendedOffsetTable && fragments.FrameSource == null;
                    return HeaderLength(DicomVR.OB) + 8 + (offsets ? 4L * fragments.Fragments.Count : 0) + frames + 8;
                case DicomFragmentSequence fragments:
                    return HeaderLength(DicomVR.OB) + Even(fragments.Fragments.Sum(f => f.Size));
                case DicomElement element:
                    return HeaderLength(element.ValueRepresentation) + Even(element.Buffer.Size);
                default:
                    throw new DicomDataException($"Unknown item {item}");
            }
        }

        /// <summary>The bytes of a sequence's value: its items with their headers and delimiters.</summary>
        internal long ValueLength(DicomSequence sequence)
        {
            long length = m_Options.ExplicitLengthSequences ? 0 : 8;
            foreach (DicomDataset item in sequence.Items)
            {
                length += 8 + DatasetLength(item) + (m_Options.ExplicitLengthSequenceItems ? 0 : 8);
            }
            return length;
        }

        /// <summary>The bytes of a data set's attributes (group lengths are not written).</summary>
        internal long DatasetLength(DicomDataset dataset) => dataset.Where(i => i.Tag.Element != 0).Sum(Length);

        private int HeaderLength(DicomVR vr) => !m_Syntax.IsExplicitVR || vr.Is16BitLength ? 8 : 12;

        private static long Even(long length) => length + (length & 1);
    }
}
