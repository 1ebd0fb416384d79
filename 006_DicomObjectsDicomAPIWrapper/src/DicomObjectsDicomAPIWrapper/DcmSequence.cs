/*
 * Presents a DicomObjects dataset collection as a sequence of DcmDataSet items and keeps an
 * over-estimate of its encoded size in step with its items and parents. It either owns its items,
 * holding each both in m_Items and in the base collection, or wraps a library collection, in which
 * case count, indexing and Clear go to that collection. Adding or removing items links or unlinks
 * them and passes the size change to every parent DcmDataSet, so sizes stay summed up the tree.
 */
using _fenlaVik.Interfaces;
using DicomObjects;
using System;
using System.Collections.Generic;

namespace DicomObjectsDicomAPIWrapper
{
    public class DcmSequence : DicomObjects.DicomDataSetCollection, IDcmSequence
    {
        /// <summary>
        /// Size of an empty sequence; Init sets it and Clear restores it.
        /// </summary>
        const ulong c_OverEstimatedAttributeOverheadSize = 16;//for each attributes

        public DcmSequence()
        {
            Init();
        }

        public void Add(IDcmDataSet Item, bool DeepCopy = false)
        {
            // Items must be DcmDataSet; with DeepCopy the clone, not the caller's object, is
            // stored and linked.
            DcmDataSet DItem = (Item as DcmDataSet);
            if (DeepCopy)
                DItem = DItem.Clone(true) as DcmDataSet;
            m_Items.Add(DItem);
            base.Add(DItem);
            DItem.AddParent(this);
            // The item's accumulated size is added here and passed to every parent.
            OnSizeIncreased(DItem.AccumulatedSizeChanges);
        }

        /// <summary>
        /// Virtual so that derived sequences can report more items than are held; internal loops
        /// use GetCount instead.
        /// </summary>
        public virtual int Count
        {
            get { CheckState(); return GetCount(); }
        }

        public virtual IDcmDataSet this[int Index]
        {
            get
            {
                CheckState();
                if (m_WrappedSQ != null)
                {
                    // In wrapping mode each access makes a new DcmDataSet wrapper, so two reads of
                    // one index return different objects.
                    IDcmDataSet Result = new DcmDataSet(
                        ExceptionUtilities.Try(() => m_WrappedSQ[Index])
                        );
                    return Result;
                }
                return m_Items[Index];
            }
        }

        public override object Clone()
        {
            return Clone(false);
        }

        public override object Clone(bool Deep)
        {
            // A shallow clone shares the item list, the parents and the wrapped collection with
            // this one.
            if (!Deep)
                return MemberwiseClone();

            DcmSequence Result = new DcmSequence();
            DeepCopyTo(Result);
            return Result;
        }

        public bool Remove(IDcmDataSet Item)
        {
            CheckState();
            // The item is told first, and the size is subtracted only when it was actually found
            // in m_Items.
            Item.OnDeletedFrom(this);
            bool removed = m_Items.Remove(Item);
            if (removed)
            {
                base.Remove(Item as DcmDataSet);
                OnSizeDecreased(Item.AccumulatedSizeChanges);
            }
            return removed;
        }
        internal DcmSequence(DicomObjects.DicomDataSetCollection WrappedSQ)
        {
            m_WrappedSQ = WrappedSQ;
            Init();
        }

        public ulong OverEstimatedSize { get; set; }


        internal void AddParent(DcmDataSet Parent)
        {
            if (Parent != null)
            {
                // The parent list is created on first use, and a null parent is ignored.
                if (m_Parents == null)
                    m_Parents = new List<DcmDataSet>();
                m_Parents.Add(Parent);
            }
        }

        internal void OnDeletedFrom(DcmDataSet FormerParent)
        {
            m_Parents.Remove(FormerParent);
        }

        /// <summary>
        /// Size changes by the same amount in this sequence and in each direct parent.
        /// </summary>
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

        public virtual void Clear()
        {
            if (m_WrappedSQ != null)
            {
                m_WrappedSQ.Clear();
            }
            else
            {
                // Reverse order lets RemoveAt drop the last entry at each step without shifting
                // the others.
                for (int i = GetCount() - 1; i >= 0; --i)
                {
                    m_Items[i].OnDeletedFrom(this);
                    m_Items.RemoveAt(i);
                }
                m_Items.Clear();
                base.Clear();
            }
            // All size above the baseline is taken off the parents: a size of 116 passes 100 up
            // and leaves 16.
            OnSizeDecreased(OverEstimatedSize - c_OverEstimatedAttributeOverheadSize);
            OverEstimatedSize = c_OverEstimatedAttributeOverheadSize;

        }

        protected internal void DeepCopyTo(DcmSequence NewSequence)
        {
            NewSequence.OverEstimatedSize = OverEstimatedSize;
            // Each item is added through Add as a deep clone, so every clone gets the new sequence
            // as its parent.
            for (int i = 0; i < GetCount(); ++i)
                NewSequence.Add(this[i], true);
        }

        private void Init()
        {
            OverEstimatedSize = c_OverEstimatedAttributeOverheadSize;
        }

        private void CheckState()
        {
        }

        private void IncreaseParentSize(ulong SizeDiff)
        {
            if (m_Parents != null)
                foreach (var parent in m_Parents)
                    parent.OnSizeIncreased(SizeDiff);
        }

        private void DecreaseParentSize(ulong SizeDiff)
        {
            if (m_Parents != null)
                foreach (var parent in m_Parents)
                    parent.OnSizeDecreased(SizeDiff);
        }

        /// <summary>
        /// Non-virtual, so overrides of Count in derived sequences do not change the Clear and
        /// DeepCopyTo loops.
        /// </summary>
        public int GetCount()
        {
            if (m_WrappedSQ != null)
                return m_WrappedSQ.Count;
            return m_Items.Count;
        }
        List<DcmDataSet> m_Parents;
        List<IDcmDataSet> m_Items = new List<IDcmDataSet>();
        /// <summary>
        /// Set only by the internal wrapping constructor; while it is set, m_Items stays empty.
        /// </summary>
        DicomObjects.DicomDataSetCollection m_WrappedSQ;
    }
}
