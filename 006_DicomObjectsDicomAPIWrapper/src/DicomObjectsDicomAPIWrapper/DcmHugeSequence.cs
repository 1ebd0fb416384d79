/*
 * Serves a sequence whose items are pulled one at a time from an external callback instead of all
 * being held in memory, while still reporting a total Count. Enumerating asks the callback for
 * each next item, links that item to this sequence as its parent and pushes its size up the parent
 * chain. Items returned with the callback's out flag false are tallied in m_NotStoredCount. Count
 * adds that tally to the in-memory items inherited from DcmSequence, but indexing and deep copying
 * reach only the in-memory ones. Clear resets both.
 */
using _fenlaVik.Interfaces;
using DicomObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using _fenlaVik.VRs;


namespace DicomObjectsDicomAPIWrapper
{
    public class DcmHugeSequence : DcmSequence, IEnumerable<DicomObjects.DicomDataSet>, IDcmHugeSequence
    {
        /// <summary>
        /// Supplies every item during enumeration; a shallow or deep clone keeps a reference to the
        /// same callback.
        /// </summary>
        private ItemGetterCallbackType m_ExternalMetaFrameGetter;
        /// <summary>
        /// Counts items handed out whose out flag came back false; Count adds this to the stored
        /// items.
        /// </summary>
        private int m_NotStoredCount = 0;

        /// <summary>
        /// Every step invokes the callback, so items already enumerated are never replayed from
        /// memory.
        /// </summary>
        public IEnumerator<DicomObjects.DicomDataSet> GetEnumerator()
        {
            bool dummy = false;
            bool lastItem = false;
            while (true)
            {
                // The first argument is true only while Count is zero, that is, before any item
                // has been stored or counted.
                DcmDataSet nextMetaFrame = m_ExternalMetaFrameGetter.Invoke(Count == 0, out dummy, ref lastItem) as DcmDataSet;
                if (nextMetaFrame != null)
                {
                    nextMetaFrame.AddParent(this);
                    OnSizeIncreased(nextMetaFrame.AccumulatedSizeChanges);
                    if (!dummy)
                        ++m_NotStoredCount;
                }
                else
                {
                    // A null item is accepted only when the callback has also set lastItem;
                    // otherwise enumeration stops with an exception.
                    if (!lastItem)
                        throw new InvalidOperationException("The item can only be null on concatenation boundary!");
                    yield break;
                }
                yield return nextMetaFrame;
                // When lastItem comes back set together with a real item, that item is still
                // yielded before the loop ends.
                if (lastItem)
                    yield break;
            }
        }

        /// <summary>
        /// Runs the same loop as GetEnumerator but as a property, and each access starts a new run
        /// of callback calls.
        /// </summary>
        public IEnumerable<DicomObjects.DicomDataSet> MyEnumerator
        {
            get
            {
                bool dummy = false;
                bool lastItem = false;
                while (true)
                {
                    DcmDataSet nextMetaFrame = m_ExternalMetaFrameGetter.Invoke(Count == 0, out dummy, ref lastItem) as DcmDataSet;
                    if (nextMetaFrame != null)
                    {
                        nextMetaFrame.AddParent(this);
                        OnSizeIncreased(nextMetaFrame.AccumulatedSizeChanges);
                        if (!dummy)
                            ++m_NotStoredCount;
                    }
                    else
                    {
                        if (!lastItem)
                            throw new InvalidOperationException("The item can only be null on concatenation boundary!");
                        yield break;
                    }
                    yield return nextMetaFrame;
                    if (lastItem)
                        yield break;
                }
            }
        }

        public override int Count
        {
            get { return base.Count + m_NotStoredCount; }
        }

        public override IDcmDataSet this[int Index]
        {
            get
            {
                // Only in-memory items can be reached: with 3 stored, index 3 throws even when
                // Count is larger.
                if (Index > base.Count - 1)
                    throw new ArgumentException("The index given was greater than the number of items stored in memory!");
                return base[Index];
            }
        }

        public override object Clone(bool Deep)
        {
            if (!Deep)
                return MemberwiseClone();
            DcmHugeSequence Result = new DcmHugeSequence();
            DeepCopyTo(Result);
            // The deep copy carries over the not-stored tally and shares the same callback.
            Result.m_NotStoredCount = m_NotStoredCount;
            Result.m_ExternalMetaFrameGetter = m_ExternalMetaFrameGetter;
            return Result;
        }


        public DcmHugeSequence(ItemGetterCallbackType MetaFrameGetter, _fenlaVik.Keyword tag)
        {
            m_ExternalMetaFrameGetter = MetaFrameGetter;
        }

        /// <summary>
        /// Items actually held, excluding the not-stored tally.
        /// </summary>
        public int InMemoryCount
        {
            get { return base.Count; }
        }

        public override void Clear()
        {
            base.Clear();
            m_NotStoredCount = 0;
        }

        /// <summary>
        /// Used only by Clone, which fills the fields itself.
        /// </summary>
        private DcmHugeSequence()
        {
        }
    }
}
