/*
 * Declares a DICOM sequence as an indexed list of datasets that can be added, removed, cleared and
 * cloned shallowly or deeply.
 */
namespace _fenlaVik.Interfaces
{
    public interface IDcmSequence
    {
        void Add(IDcmDataSet Item, bool DeepCopy = false);
        int Count { get; }
        object Clone();
        object Clone(bool Deep);
        void Clear();
        IDcmDataSet this[int index] { get; }
        bool Remove(IDcmDataSet Item);
        int GetCount();
        ulong OverEstimatedSize { get; set; } 
    }
}
