// Stands in for fo-dicom (not served): DicomDatasetExtensions.Clone, a deep copy of a data set.
namespace FellowOakDicom
{
    public static class DicomDatasetExtensions
    {
        /// <summary>
        /// Copies the data set with its sequences' items; values and fragments, which are not changed in place, are shared.
        /// </summary>
        public static DicomDataset Clone(this DicomDataset dataset)
        {
            var clone = new DicomDataset(dataset.InternalTransferSyntax);
            foreach (DicomItem item in dataset)
            {
                clone.AddOrUpdate(item.Clone());
            }
            return clone;
        }
    }
}
