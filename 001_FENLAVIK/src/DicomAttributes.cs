using _fenlaVik.Interfaces;
using System.Collections.Generic;

namespace _fenlaVik
{
    /// <summary>
    /// Base class for Dicom Attributes, should be implemented for all new group.
    /// </summary>
    public class DicomAttributes
    {
        protected internal SortedDictionary<Keyword, object> Attributes { get; set; }

        /// <summary>
        /// Merges Dicom Attributes to the Dataset.
        /// </summary>
        /// <param name="Dataset"> Dataset to which merges.</param>
        internal virtual void MergeAttrsTo(IDcmDataSet Dataset)
        {
            MergeAttrsTo(Dataset, Dataset, Attributes);
        }

        internal static void MergeAttrsTo(IDcmDataSet DicomDataset, IDcmDataSet TopLevel, IDictionary<Keyword, object> Dataset)
        {
            foreach (var Entry in Dataset)
            {
                if (Entry.Value is IList<IDictionary<Keyword, object>>)
                {
                    IDcmSequence Sequence = __WrapperFactory.Instance.NewDcmSequence(Entry.Key);
                    foreach (var SequenceItem in (Entry.Value as IList<IDictionary<Keyword, object>>))
                    {
                        IDcmDataSet DataSetItem = __WrapperFactory.Instance.NewDcmDataSet();
                        DataSetItem.DataSetWithSpecificCharacterSet = TopLevel;
                        MergeAttrsTo(DataSetItem, TopLevel, SequenceItem);

                        Sequence.Add(DataSetItem, false);
                    }
                    DicomDataset.Set(Entry.Key, Sequence, false);
                }
                else
                {
                    DicomDataset.Set(Entry.Key, Entry.Value, false);
                }
            }
        }

        /// <summary>
        /// Constructor, only the child class can initialize the dictionary.
        /// </summary>
        protected DicomAttributes()
        {
            Attributes = new SortedDictionary<Keyword, object>();
        }
    }
}
