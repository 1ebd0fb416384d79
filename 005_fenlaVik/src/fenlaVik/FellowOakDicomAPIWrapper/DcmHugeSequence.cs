#region Import
using _fenlaVik;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using FellowOakDicom;
using System;
using System.Collections.Generic;
#endregion

#nullable enable

namespace FellowOakDicomAPIWrapper
{
    /// <summary>
    /// Allows for a theoretically unlimited number of items, using a callback function to provide them on the fly; the downside is that items
    /// are not stored in this object and are not accessible through the index conventions of <see cref="DcmSequence"/>
    /// </summary>
    public class DcmHugeSequence : DcmSequence, IDcmHugeSequence
    {
        private ItemGetterCallbackType m_ExternalMetaFrameGetter;
        private DataGetterCallbackType m_ExternalMetaDataGetter;
       
        private int m_NotStoredCount;

        /// <inheritdoc cref="IDcmSequence.GetEnumerator"/>
        public IEnumerator<DicomDataset> GetEnumerator()
        {
            bool LastItem;
            do
            {
                bool IsStored;
                // The first argument is true while no item has been counted yet. Count covers
                // in-memory items and items counted as not stored. On this path, items reported as
                // stored are not added to the in-memory sequence, unlike MyEnumerator.
                DcmDataSet DataSet = m_ExternalMetaFrameGetter(Count == 0, out IsStored, out LastItem) as DcmDataSet;
                // A null item is accepted only together with LastItem; it then ends the
                // enumeration without being yielded. A null before the last item throws.
                if (DataSet != null)
                {
                    DataSet.AddParent(this);
                    // Each yielded item adds its size to this sequence and its parents. Every pass
                    // over the enumerator calls the callback again, so counts and sizes grow with
                    // each pass.
                    OnSizeIncreased(DataSet.AccumulatedSizeChanges);
                    if (!IsStored)
                        m_NotStoredCount++;
                }
                else if (!LastItem)
                    throw new InvalidOperationException("The item can only be null on concatenation boundary!");
                else
                    break;
                yield return DataSet;
            } while (!LastItem);
        }

        /// <inheritdoc cref="IDcmSequence.MyEnumerator"/>
        public IEnumerable<DicomDataset> MyEnumerator
        {
            get
            {
                bool LastItem;
                do
                {
                    bool IsStored;
                    DcmDataSet DataSet = m_ExternalMetaFrameGetter(Count == 0, out IsStored, out LastItem) as DcmDataSet;
                    if (DataSet != null)
                    {
                        DataSet.AddParent(this);
                        OnSizeIncreased(DataSet.AccumulatedSizeChanges);
                        // Stored items go into the wrapped sequence, which makes them reachable
                        // through the indexer and InMemoryCount. Items that are not stored are
                        // only counted.
                        if (!IsStored)
                            m_NotStoredCount++;
                        else
                            AddToInternalSequence(DataSet);
                    }
                    else if (!LastItem)
                        throw new InvalidOperationException("The item can only be null on concatenation boundary!");
                    else
                        break;
                    yield return DataSet;
                } while (!LastItem);
            }
        }

        /// <summary>
        /// Enumerate through whole file
        /// </summary>
        public IEnumerable<PerFrameFunctionalGroupSequence> PFEnumerator
        {
            get
            {
                bool LastItem;
                do
                {
                    bool IsStored;
                    // This path uses the data getter, which only the DataGetterCallbackType
                    // constructor sets. Items here are neither parented nor sized.
                    IFunctionalGroupsDataType DataSet = m_ExternalMetaDataGetter(Count == 0, out IsStored, out LastItem);

                    if (DataSet != null)
                    {
                        if (!IsStored)
                            m_NotStoredCount++;
                    }
                    else if (!LastItem)
                        throw new InvalidOperationException("The item can only be null on concatenation boundary!");
                    else
                        break;

                    // A negative identifier becomes an empty string.
                    string OpticalPath = DataSet.OpticalPathIdentifier >= 0 ? DataSet.OpticalPathIdentifier.ToString() : "";

                    PerFrameFunctionalGroupSequence NextItem =
                        new PerFrameFunctionalGroupSequence(DataSet.XOffsetinSlideCoordinateSystemAsString,
                                                     DataSet.YOffsetinSlideCoordinateSystemAsString,
                                                     DataSet.ZOffsetinSlideCoordinateSystemAsString,
                                                     DataSet.ColumnPositionInTotalImagePixelMatrix,
                                                     DataSet.RowPositionInTotalImagePixelMatrix,
                                                     OpticalPath);
                    
                    yield return NextItem;
                } while (!LastItem);
            }
        }

        /// <inheritdoc cref="IDcmSequence.Count"/>
        public override int Count
        {
            get
            {
                // Items counted as not stored have no in-memory copy, so Count can exceed what the
                // indexer reaches.
                return base.Count + m_NotStoredCount;
            }
        }

        /// <summary>
        /// Gets the item at the specified index; only the items stored in memory are accessible
        /// </summary>
        /// <param name="Index">the index of the item to be accessed</param>
        public override IDcmDataSet this[int Index]
        {
            get
            {
                // Only the upper bound is checked here; a negative index is left to the base
                // indexer.
                if (Index > base.Count - 1)
                    throw new ArgumentException("The index given was greater than the number of items stored in memory!");
                return base[Index];
            }
        }

        /// <inheritdoc cref="IDcmSequence.Clone()"/>
        public override object Clone(bool Deep)
        {
            // A shallow copy shares the item lists, the wrapped sequence and the parents with this
            // instance.
            if (!Deep)
                return this.MemberwiseClone();
            // The tag goes through uint and int to rebuild the Keyword. Both callbacks are then
            // shared, so the clone draws items from the same source.
            DcmHugeSequence ClonedSequence = new DcmHugeSequence((Keyword)(int)(uint)m_WrappedSQ.Tag);
            DeepCopyTo(ClonedSequence);
            ClonedSequence.m_NotStoredCount = m_NotStoredCount;
            ClonedSequence.m_ExternalMetaFrameGetter = m_ExternalMetaFrameGetter;
            ClonedSequence.m_ExternalMetaDataGetter = m_ExternalMetaDataGetter;
            return ClonedSequence;
        }

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="MetaFrameGetter">Callback function to get the sequence elements, given the totals and current progress of the wanted sequence</param>
        /// <param name="tag">The tag as which the wanted sequence is to be stored</param>
        public DcmHugeSequence(ItemGetterCallbackType MetaFrameGetter, Keyword tag)
            : base(tag)
        {
            // Only the item getter is set; PFEnumerator needs the data getter from the other
            // constructor.
            m_ExternalMetaFrameGetter = MetaFrameGetter;
        }

        public DcmHugeSequence(DataGetterCallbackType MetaDataGetter, Keyword tag)
            : base(tag)
        {
            // Only the data getter is set; GetEnumerator and MyEnumerator need the item getter.
            m_ExternalMetaDataGetter = MetaDataGetter;
        }

        /// <inheritdoc cref="IDcmHugeSequence.InMemoryCount"/>
        public int InMemoryCount
        {
            get
            {
                return base.Count;
            }
        }

        /// <inheritdoc cref="IDcmSequence.Clear()"/>
        public override void Clear()
        {
            base.Clear();
            // Items that are not stored exist only as this counter, so resetting it is all that
            // clears them.
            m_NotStoredCount = 0;
        }

        /// <summary>
        /// Clone uses this constructor and assigns the callbacks afterwards.
        /// </summary>
        private DcmHugeSequence(Keyword tag)
            : base(tag)
        {
        }
    }

    /// <summary>
    /// Fellow-Oak DICOM Implementation of DICOM private block
    /// </summary>
    public class DcmPrivateBlock : IDcmPrivateBlock
    {
        private DicomDataset? m_ContainingDataset;

        private int m_Group;

        private string m_PrivateIdentificationCode;

        private string m_PrivateCreator;

        private bool m_IsBlockCodeForced = false;

        private byte m_ForcedBlockCode;

        private int m_BlockCode;

        /// <inheritdoc/>
        public bool IsCreatorFound { get; private set; } = true;

        private DcmDataSet m_Representation = new DcmDataSet();

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="PrivateIdentificationCode">The (since dicom 3.0) unique code identifying the block's creator</param>
        /// <param name="Group">The wanted group</param>
        /// <param name="ForcedBlockCode">The wanted rank of the block within the group; cannot be less than 0x10</param>
        public DcmPrivateBlock(string PrivateIdentificationCode, int Group, byte ForcedBlockCode)
        {
            // In DICOM, elements 0x00-0x0F of a private group are not private creator slots, so
            // block codes start at 0x10.
            if (ForcedBlockCode < 0x10)
                throw new ArgumentException("The block code of the private creator cannot be less than 0x10!");

            m_IsBlockCodeForced = true;
            m_ForcedBlockCode = ForcedBlockCode;
            Init(PrivateIdentificationCode, Group);
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="PrivateIdentificationCode">The (since dicom 3.0) unique code identifying the block's creator</param>
        /// <param name="Group">The wanted group</param>
        public DcmPrivateBlock(string PrivateIdentificationCode, int Group)
        {
            Init(PrivateIdentificationCode, Group);
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="Creator">The creator ASCII string identifying the wanted private block</param>
        /// <param name="Group">The wanted group's ID</param>
        /// <param name="ContainingDataset">The dataset to be searched for the specified creator code</param>
        /// <param name="IsMandatory">In case the creator code is not found, this flags sets the behavior of
        /// the constructor to throwing an exception or finishing the job and setting <see cref="IsCreatorFound"/> to false </param>
        public DcmPrivateBlock(string Creator, int Group, IDcmDataSet ContainingDataset, bool IsMandatory = true)
        {
            //search the specified group for the wanted creator string, beginning from the lowest rank
            for (int i = 16; i <= 0xFF; i++)
                if (ContainingDataset.Get<string>(Group, i) == Creator)
                {
                    // The first matching code from 0x10 upward wins, so the same creator at a
                    // higher code is never bound.
                    m_ContainingDataset = ContainingDataset as DcmDataSet;
                    m_Group = Group;
                    m_BlockCode = i;
                    m_PrivateCreator = Creator;
                    return;
                }
            // When the creator is not mandatory, group, block code and dataset keep their
            // defaults.
            IsCreatorFound = false;
            if (IsMandatory)
                throw new ArgumentException("Wished creator not found");
        }

        /// <inheritdoc cref="IDcmPrivateBlock.Set(byte, string, VRs)"/>
        public void Set(byte ElementWithinBlock, double Value, VRs VR, bool DeepCopy = false)
        {
            // The invariant culture keeps '.' as the decimal separator whatever the thread culture
            // is, before the text is fitted to 16 characters.
            Set<string>(ElementWithinBlock, Value.ToString(System.Globalization.CultureInfo.InvariantCulture).FitInto16Chars(), VR, DeepCopy);
        }

        /// <inheritdoc cref="IDcmPrivateBlock.Set(byte, string, VRs)"/>
        public void Set<T>(byte ElementWithinBlock, T Value, VRs VR, bool DeepCopy = false)
        {
            // Elements are staged in block 0x10 whatever block code is used in the end, so element
            // 0x05 is kept as (gggg,1005). MergeTo moves them under the reserved code.
            m_Representation.Set<T>(m_Group, 0x1000 | ElementWithinBlock, Value, DeepCopy, VR.ToString());
        }

        public bool Exists(int ElemCode)
        {
            // The element number combines the block code and the element within the block. For
            // example, block 0x11 and ElemCode 0x05 give 0x1105. ElemCode has to stay within
            // 0x00-0xFF or it overlaps the block code bits.
            return ExceptionUtilities.Try(() =>
                m_ContainingDataset.Contains(new DicomTag((ushort)m_Group, (ushort)((m_BlockCode << 8) | ElemCode), m_PrivateCreator))
            );
        }

        /// <inheritdoc cref="IDcmPrivateBlock.GetWithValueType"/>
        public T GetWithValueType<T>(int ElemCode)
        {
            return ExceptionUtilities.Try(() =>
                m_ContainingDataset.GetValue<T>(new DicomTag((ushort)m_Group, (ushort)((m_BlockCode << 8) | ElemCode), m_PrivateCreator), 0)
            );
        }

        /// <inheritdoc cref="IDcmPrivateBlock.GetWithSingleValueType"/>
        public T GetWithSingleValueType<T>(int ElemCode)
        {
            return GetWithValueType<T>(ElemCode);
        }

        public T Get<T>(int ElemCode)
        {
            return ExceptionUtilities.Try(() =>
                m_ContainingDataset.GetValue<T>(new DicomTag((ushort)m_Group, (ushort)(m_BlockCode << 8 | ElemCode), m_PrivateCreator), 0)
            );
        }

        /// <inheritdoc cref="IDcmPrivateBlock.GetValues"/>
        public T[] GetValues<T>(int ElemCode)
        {
            return ExceptionUtilities.Try(() =>
                m_ContainingDataset.GetValues<T>(new DicomTag((ushort)m_Group, (ushort)(m_BlockCode << 8 | ElemCode), m_PrivateCreator))
            );
        }

        /// <inheritdoc cref="IDcmPrivateBlock.GetWrappedSequence"/>
        public IDcmSequence GetWrappedSequence(int ElemCode)
        {
            return (IDcmSequence)ExceptionUtilities.Try(() =>
                new DcmSequence(m_ContainingDataset.GetSequence(new DicomTag((ushort)m_Group, (ushort)(m_BlockCode << 8 | ElemCode), m_PrivateCreator)))
            );
        }

        /// <inheritdoc cref="IDcmPrivateBlock.MergeTo(IDcmDataSet, bool)"/>
        public void MergeTo(IDcmDataSet Target, bool DeepCopy = false)
        {
            byte BlockCode;
            DcmDataSet TargetDataset = Target as DcmDataSet;

            if (m_IsBlockCodeForced)
            {
                // A forced code is never shared. Any creator element already present at that code
                // rejects the merge, even one with the same creator string.
                if (TargetDataset.ContainsTag(m_Group, m_ForcedBlockCode))
                    throw new ArgumentException("The private block is already reserved with a code of " + m_ForcedBlockCode.ToString());
                BlockCode = m_ForcedBlockCode;
            }
            else
            {
                //search for the first unused block code
                int i = 0x10;
                // Block codes are scanned upward from 0x10, and the first code without a creator
                // element is taken. For example, with 0x10 and 0x11 present, 0x12 is used.
                for (; i <= 0xFF; i++)
                {
                    if (!TargetDataset.ContainsTag(m_Group, i))
                        break;
                }
                //if all the possible block codes have been discovered to be used, throw an exception
                if (i > 0xFF)
                    throw new InvalidOperationException("No free reservable private block found!");

                // i reaches 0x100 only when every code from 0x10 to 0xFF is taken, and the check
                // above throws before this cast could wrap.
                BlockCode = (byte)i;
            }
            //capture the wanted block code into the element designated for it
            Target.Set(m_Group, BlockCode, m_PrivateIdentificationCode, DeepCopy);
            // The elements were staged under block 0x10 (see Set<T>). MergeDataset receives the
            // block code actually reserved here, so they end up in the same block as the creator
            // element written just above.
            DcmDataSet.MergeDataset(m_Representation, TargetDataset, DeepCopy, BlockCode);
        }

        /// <inheritdoc cref="IDcmPrivateBlock.GetKeyword(byte)"/>
        public Keyword GetKeyword(byte Element)
        {
            // This uses the same layout as the elements staged in Set<T>: group 0x0029 and element
            // 0x05 give 0x00291005.
            return (Keyword)((m_Group << 16) | 0x1000 | Element);
        }

        private void Init(string PrivateIdentificationCode, int Group)
        {
            // DICOM private groups are odd-numbered. Together with the bounds below, only odd
            // groups from 0x9 to 0xFFFD get through.
            if ((Group & 0x1) == 0)
                throw new ArgumentException("The group ID has to be odd!");
            if (Group < 9 || Group >= 0xFFFF)
                throw new ArgumentException("The range of Group IDs has to fall between 0x9 and 0xFFFD!");
            m_PrivateIdentificationCode = PrivateIdentificationCode;
            m_Group = Group;
        }
    }

    /// <summary>
    /// Fellow-Oak implementation of IDcmSequence
    /// </summary>
    public class DcmSequence : IDcmSequence
    {
        // Represents a DICOM sequence (SQ).
        /// <summary>
        /// Assumed overhead of an attribute within a sequence
        /// </summary>
        private const ulong c_OverEstimatedAttributeOverheadSize = 16L;

        private List<DcmDataSet>? m_Parents;

        /// <summary>
        /// In most cases where a Sequence is required but runtime actions won't allow for the construction of such an object,
        /// a list of datasets is easier and quicker to use and have the actual Sequence object built at the last minute.
        /// Unless a fellow-oak only functionality is required.  
        /// </summary>
        private List<DcmDataSet> m_Items = new List<DcmDataSet>();

        protected DicomSequence? m_WrappedSQ;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="tag">The tag under which the sequence is to be stored</param>
        public DcmSequence(Keyword tag)
        {
            m_WrappedSQ = new DicomSequence((DicomTag)(uint)(int)tag);
            Init();
        }

        /// <summary>
        /// add an item to the sequence
        /// </summary>
        /// <param name="Item">the dataset to be added</param>
        /// <param name="DeepCopy">ignore the Item that has been passed and make a totally independent copy instead</param>
        public void Add(IDcmDataSet Item, bool DeepCopy = false)
        {
            DcmDataSet aDataSet = Item as DcmDataSet;
            if (DeepCopy)
                aDataSet = aDataSet.Clone(true) as DcmDataSet;
            // The item is kept in both lists because GetCount and the indexer prefer the wrapped
            // sequence when it exists.
            m_Items.Add(aDataSet);
            if (m_WrappedSQ != null)
                ExceptionUtilities.WrapException(() => m_WrappedSQ.Items.Add(aDataSet));
            aDataSet.AddParent(this);
            // The item's accumulated size is added here and to every parent of this sequence.
            OnSizeIncreased(aDataSet.AccumulatedSizeChanges);
        }

        /// <summary>
        /// Gets the items' count
        /// </summary>
        public virtual int Count
        {
            get
            {
                CheckState();
                return GetCount();
            }
        }

        /// <summary>
        /// Gets the item at the specified index
        /// </summary>
        /// <param name="Index">the index of the item to be accessed</param>
        /// <returns>The item at the specified index</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when nothing is found at the specified index</exception>
        public virtual IDcmDataSet this[int Index]
        {
            get
            {
                CheckState();
                // When a wrapped sequence exists, a new wrapper is built on every call, so the
                // returned object is not the instance passed to Add.
                if (m_WrappedSQ != null)
                    return new DcmDataSet(ExceptionUtilities.Try(() => m_WrappedSQ.Items[Index]) as DicomDataset);
                else
                    return m_Items[Index];
            }
        }

        public object Clone()
        {
            return Clone(false);
        }

        /// <summary>
        /// Clone the sequence
        /// </summary>
        /// <param name="Deep">Create an independent copy (shares no internal pointer to the source, maintains
        /// immutability also for OriginalDataset)</param>
        /// <returns>The copy</returns>
        public virtual object Clone(bool Deep)
        {
            if (!Deep)
                return this.MemberwiseClone();
            DcmSequence ClonedSequence = new DcmSequence((Keyword)(uint)m_WrappedSQ.Tag);
            DeepCopyTo(ClonedSequence);
            return ClonedSequence;
        }

        public bool Remove(IDcmDataSet Item)
        {
            CheckState();
            // The item is detached from this sequence before removal, whatever the result.
            Item.OnDeletedFrom(this);
            bool Result = m_Items.Remove(Item as DcmDataSet);
            // The wrapped list is removed from first in the expression, so that removal runs even
            // when m_Items already returned true. The size is decreased once if either list held
            // the item.
            if (m_WrappedSQ != null)
                Result = m_WrappedSQ.Items.Remove(Item as DcmDataSet) || Result;
            if (Result)
                OnSizeDecreased(Item.AccumulatedSizeChanges);
            return Result;
        }

        /// <summary>
        /// If this sequence is not already used (no requirement for further changes) build the internal DicomSequence for further use
        /// </summary>
        internal void BuildWrappedSequence(DicomTag tag)
        {
            if (m_WrappedSQ != null)
                return;

            // The second null test inside the lock keeps two callers from both building the
            // sequence.
            lock (m_Items)
            {
                if (m_WrappedSQ != null)
                    return;
                ExceptionUtilities.WrapException(() =>
                {
                    m_WrappedSQ = new DicomSequence(tag);
                    foreach (DcmDataSet Item in m_Items)
                        m_WrappedSQ.Items.Add(Item);
                }
                );
            }
        }

        internal DcmSequence(DicomSequence WrappedSQ)
        {
            m_WrappedSQ = WrappedSQ;
            Init();
        }

        /// <summary>
        /// Used for determination of the sequence's original size when this object is to be serialized into a DICOM stream
        /// </summary>
        public ulong OverEstimatedSize { get; set; }

        #region Internal

        internal void AddParent(DcmDataSet Parent)
        {
            if (Parent != null)
            {
                // The parent list is created under a static lock shared by all sequences;
                // additions then lock the list itself.
                if (m_Parents == null)
                    lock (l)
                    {
                        if (m_Parents == null)
                            m_Parents = new List<DcmDataSet>();
                    }
                lock (m_Parents)
                    m_Parents.Add(Parent);
            }
        }

        internal void OnDeletedFrom(DcmDataSet FormerParent)
        {
            m_Parents.Remove(FormerParent);
        }

        internal void OnSizeDecreased(ulong SizeDecrement)
        {
            OverEstimatedSize -= SizeDecrement;
            DecreaseParentSize(SizeDecrement);
        }

        internal void OnSizeIncreased(ulong SizeIncrement)
        {
            OverEstimatedSize += SizeIncrement;
            IncreaseParentSize(SizeIncrement);
        }

        /// <summary>
        /// Clear counter intuitivly removes all elements
        /// </summary>
        public virtual void Clear()
        {
            if (m_WrappedSQ != null)
                m_WrappedSQ.Items.Clear();
            m_Items.Clear();
            // Everything above the fixed 16-byte overhead is taken off the parents, then the size
            // is reset to that overhead. For example, a size of 1040 lowers each parent by 1024.
            OnSizeDecreased(OverEstimatedSize - c_OverEstimatedAttributeOverheadSize);
            OverEstimatedSize = c_OverEstimatedAttributeOverheadSize;
        }

        /// <summary>
        /// Allows this object to be used wherever a DicomSequence is required
        /// </summary>
        public static implicit operator DicomSequence(DcmSequence Sequence)
        {
            // This returns the wrapped sequence itself, so changes made through it bypass this
            // wrapper's size and parent tracking.
            return (DicomSequence)Sequence.m_WrappedSQ;
        }

        protected internal void AddToInternalSequence(DcmDataSet dcmDataSet)
        {
            ExceptionUtilities.WrapException(() => m_WrappedSQ.Items.Add(dcmDataSet));
        }

        protected internal void DeepCopyTo(DcmSequence NewSequence)
        {
            NewSequence.OverEstimatedSize = OverEstimatedSize;
            // every item of the wrapped sequence, through the wrapper it was added with where there is one
            var added = new Dictionary<DicomDataset, DcmDataSet>();
            // Each dataset added through a wrapper maps back to that wrapper, so the copy clones
            // the wrapper rather than a fresh one over the same dataset. TryAdd keeps the first
            // wrapper when a dataset was added twice.
            foreach (DcmDataSet item in m_Items)
                added.TryAdd(item, item);
            // DeepCopy true makes every item of the copy independent of this sequence.
            foreach (DicomDataset item in m_WrappedSQ.Items)
                NewSequence.Add(added.TryGetValue(item, out DcmDataSet wrapper) ? wrapper : new DcmDataSet(item), DeepCopy: true);
        }

        #endregion Internal

        #region Private

        private void Init()
        {
            // The size starts at the fixed per-attribute overhead, which Clear also returns to.
            OverEstimatedSize = c_OverEstimatedAttributeOverheadSize;
        }

        private void CheckState()
        {
        }

        private void IncreaseParentSize(ulong SizeDiff)
        {
            if (m_Parents != null)
                foreach (var p in m_Parents)
                    p.OnSizeIncreased(SizeDiff);
        }

        private void DecreaseParentSize(ulong SizeDiff)
        {
            if (m_Parents != null)
                foreach (var p in m_Parents)
                    p.OnSizeDecreased(SizeDiff);
        }

        public int GetCount()
        {
            // The wrapped sequence takes precedence whenever it exists.
            if (m_WrappedSQ != null)
                return m_WrappedSQ.Items.Count;
            else
                return m_Items.Count;
        }

        #endregion Private

        private static object l = new object();
    }
}
