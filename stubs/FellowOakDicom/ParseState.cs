// Stands in for fo-dicom (not served): ParseState, where the reader stands when it asks the stop predicate.
namespace FellowOakDicom
{
    /// <summary>
    /// The tag about to be read and how deep in sequences it lies (0 at the top level).
    /// </summary>
    public class ParseState
    {
        public ParseState(DicomTag tag, int sequenceDepth)
        {
            Tag = tag;
            SequenceDepth = sequenceDepth;
        }

        public DicomTag Tag { get; }

        public int SequenceDepth { get; }
    }
}
