namespace _fenlaVik.Interfaces
{
    public interface IDcmHugeSequence
    {
        int Count { get; }
        object Clone(bool Deep);
        /// <summary>
        /// Items may sit in caches or on disk, so this can differ from Count.
        /// </summary>
        int InMemoryCount { get; }

        /// <summary>
        /// Clears all items (In caches and on disk), and set the offset of the final stream after all 
        /// items to be at the end of the file defined by <see cref="IDcmDataSet.FilePath"/>
        /// </summary>
        void Clear(); 
    }
}
