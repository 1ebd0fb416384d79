// Stands in for fo-dicom (not served): DicomSequence, an SQ attribute holding item data sets. Items given as a lazy
// enumeration are pulled while the sequence is written (or when Items is first asked for), so that very long
// sequences need not be held in memory.
namespace FellowOakDicom
{
    /// <summary>
    /// A sequence of item data sets.
    /// </summary>
    public class DicomSequence : DicomItem
    {
        private readonly List<DicomDataset> m_Items = new List<DicomDataset>();

        private IEnumerable<DicomDataset> m_Pending;

        public DicomSequence(DicomTag tag, params DicomDataset[] items) : base(tag)
        {
            m_Items.AddRange(items);
        }

        public DicomSequence(DicomTag tag, IEnumerable<DicomDataset> items) : base(tag)
        {
            if (items is ICollection<DicomDataset>)
            {
                m_Items.AddRange(items);
            }
            else
            {
                m_Pending = items;
            }
        }

        public override DicomVR ValueRepresentation => DicomVR.SQ;

        public IList<DicomDataset> Items
        {
            get
            {
                if (m_Pending != null)
                {
                    m_Items.AddRange(TakePending());
                }
                return m_Items;
            }
        }

        /// <summary>Items given as a lazy enumeration have not been pulled yet.</summary>
        internal bool IsPending => m_Pending != null;

        /// <summary>
        /// The items to write: a lazy enumeration is handed out once, and is not kept.
        /// </summary>
        internal IEnumerable<DicomDataset> ItemsToWrite => m_Pending != null ? TakePending() : m_Items;

        private IEnumerable<DicomDataset> TakePending()
        {
            var pending = m_Pending;
            m_Pending = null;
            return pending;
        }

        internal override DicomItem Clone() => new DicomSequence(Tag, Items.Select(item => item.Clone()).ToList());
    }
}
