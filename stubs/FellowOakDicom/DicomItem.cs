// Stands in for fo-dicom (not served): DicomItem, the base of everything a data set holds (element, sequence, pixel fragments).
namespace FellowOakDicom
{
    /// <summary>
    /// An attribute of a data set.
    /// </summary>
    public abstract class DicomItem
    {
        protected DicomItem(DicomTag tag)
        {
            Tag = tag;
        }

        public DicomTag Tag { get; }

        public abstract DicomVR ValueRepresentation { get; }

        /// <summary>A copy that shares nothing changeable with this item.</summary>
        internal abstract DicomItem Clone();

        public override string ToString() => $"{Tag} {ValueRepresentation}";
    }
}
