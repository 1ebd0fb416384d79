/*
 * Builds and reads DICOM private blocks, where a creator string in slot (group, 0x10–0xFF)
 * reserves the elements of that block. One path collects values into a private dataset under block
 * 0x10, then MergeTo writes a creator string and those values into a target under a forced or
 * first free block code. The other path finds an existing creator in a dataset and reads elements
 * through the block code it found. The two paths fill different fields: the reading methods rely
 * on the lookup constructor, and MergeTo relies on the other two constructors.
 */
using DicomObjects;
using _fenlaVik;
using System;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System.Globalization;

namespace DicomObjectsDicomAPIWrapper
{
    public class DcmPrivateBlock : IDcmPrivateBlock
    {
        public bool IsCreatorFound { get; private set; } = true;

        private DcmDataSet m_Representation = new DcmDataSet();
        public DcmPrivateBlock(string PrivateIdentificationCode, int Group, byte ForcedBlockCode)
        {
            // Block codes below 0x10 fall outside the range that private creators may occupy.
            if (ForcedBlockCode < 0x10)
                throw new ArgumentException("The block code of the private creator cannot be less than 0x10!");
            m_IsBlockCodeForced = true;
            m_ForcedBlockCode = ForcedBlockCode;
            Init(PrivateIdentificationCode,Group);
        }

        public DcmPrivateBlock(string PrivateIdentificationCode, int Group)
        {
            Init(PrivateIdentificationCode, Group);
        }

        public DcmPrivateBlock(string Creator, int Group, IDcmDataSet ContainingDataset, bool IsMandatory = true)
        {
            // Scans creator slots 0x10 to 0xFF, and the first exact match wins, so later
            // duplicates are ignored.
            for (int i = 0x10; i <= 0xff; ++i)
            {
                if (ContainingDataset.Get<string>(Group, i) == Creator)
                {
                    m_ContainingDataset = ContainingDataset as DcmDataSet;
                    m_Group = Group;
                    m_BlockCode = i;
                    return;
                }
            }
            // When the creator is not mandatory, the object survives only as a flag, and the
            // factory turns it into null.
            IsCreatorFound = false;
            if (IsMandatory)
                throw new ArgumentException("Wished creator not found");
        }

        public void Set(byte ElementWithinBlock, double Value, _fenlaVik.VRs.VRs VR, bool DeepCopy = false)
        {
            // Invariant culture keeps '.' as the decimal separator whatever the thread culture is,
            // and FitInto16Chars then shortens the text.
            Set(ElementWithinBlock, Value.ToString(CultureInfo.InvariantCulture).FitInto16Chars(), VR, DeepCopy);
        }

        public void Set<T>(byte ElementWithinBlock, T Value, _fenlaVik.VRs.VRs VR, bool DeepCopy = false)
        {
            // Element 0x1000 | n places the value in block 0x10, so n = 0x05 gives 0x1005; MergeTo
            // later passes the real block code to MergeDataset.
            m_Representation.Set<T>(m_Group, 0x1000 | ElementWithinBlock, Value, DeepCopy, VR.ToString());
            m_Representation.SetVR(m_Group, 0x1000 | ElementWithinBlock, VR);
        }

        public bool Exists(int ElemCode)
        {
            // Element (block << 8) | code, so block 0x11 and code 0x05 give 0x1105. Library
            // exceptions are translated by ExceptionUtilities.Try.
            return ExceptionUtilities.Try(() => m_ContainingDataset[m_Group, (m_BlockCode << 8) | ElemCode].Exists);
        }

        public T GetWithValueType<T>(int ElemCode)
        {
            // Returns the first entry of an array value.
            return ExceptionUtilities.Try(() => (m_ContainingDataset[m_Group,(m_BlockCode << 8) | ElemCode].Value as T[])[0]);
        }
        public T GetWithSingleValueType<T>(int ElemCode)
        {
            return ExceptionUtilities.Try(() => (T)m_ContainingDataset[m_Group, (m_BlockCode << 8) | ElemCode].Value);
        }

        public T Get<T>(int ElemCode)
        {
            return ExceptionUtilities.Try(() => (T)m_ContainingDataset[m_Group, (m_BlockCode << 8) | ElemCode].Value);
        }

        public T[] GetValues<T>(int ElemCode)
        {
            return ExceptionUtilities.Try(() => (T[])m_ContainingDataset[m_Group, (m_BlockCode << 8) | ElemCode].Value);
        }

        public IDcmSequence GetWrappedSequence(int ElemCode)
        {
            return new DcmSequence(m_ContainingDataset[m_Group, (m_BlockCode << 8) | ElemCode].Value as DicomObjects.DicomDataSetCollection);
        }

        public void MergeTo(IDcmDataSet Target, bool DeepCopy = false)
        {
            byte TargetPrivateBlock;
            var DcmTarget = Target as DcmDataSet;

            // A forced code is refused when the target already has a creator element at that slot.
            if (m_IsBlockCodeForced)
            {
                if (DcmTarget.ContainsTag(m_Group, m_ForcedBlockCode))
                    throw new ArgumentException("The private block is already reserved with a code of " + m_ForcedBlockCode);
                TargetPrivateBlock = m_ForcedBlockCode;
            }
            else
            {
                // Otherwise the lowest free slot from 0x10 upward is taken, and throws when all
                // 240 slots are used.
                int i = 0x10;
                for (; i <= 0xff; ++i)
                    if (!DcmTarget.ContainsTag(m_Group, i))
                        break;
                if (i > 0xff)
                    throw new InvalidOperationException("No free reservable private block found!");
                TargetPrivateBlock = (byte)i;
            }
            // Writes the creator string that reserves the block before the values are merged into
            // it.
            Target.Set(m_Group, TargetPrivateBlock, m_PrivateIdentificationCode, DeepCopy);
            DcmDataSet.MergeDataset(m_Representation, DcmTarget, DeepCopy, TargetPrivateBlock);
        }

        public Keyword GetKeyword(byte Element)
        {
            // Puts the group in the upper 16 bits and the element in block 0x10: group 0x0029 with
            // element 0x05 gives 0x00291005.
            return (Keyword)(m_Group << 16 | 0x1000 | Element);
        }

        private void Init(string PrivateIdentificationCode, int Group)
        {
            // Private groups are odd-numbered in DICOM; the upper check rejects 0xFFFF and above.
            if ((Group & 1) == 0)
                throw new ArgumentException("The group ID has to be odd!");
            if (Group < 0x9 || Group >= 0xFFFF)
                throw new ArgumentException("The range of Group IDs has to fall between 0x9 and 0xFFFD!");
            m_PrivateIdentificationCode = PrivateIdentificationCode;
            m_Group = Group;
        }

        /// <summary>
        /// Set only by the lookup constructor.
        /// </summary>
        DicomObjects.DicomDataSet m_ContainingDataset;
        int m_Group;
        string m_PrivateIdentificationCode;
        bool m_IsBlockCodeForced;
        byte m_ForcedBlockCode;
        /// <summary>
        /// Block code found by the lookup constructor, separate from m_ForcedBlockCode.
        /// </summary>
        int m_BlockCode;
    }

}
