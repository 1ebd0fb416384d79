/*
 * Declares access to a DICOM private block. Setters address an element by a byte within the block,
 * getters take an int code, and MergeTo copies values into a dataset.
 */
using System;

using _fenlaVik.VRs;

namespace _fenlaVik.Interfaces
{
    public interface IDcmPrivateBlock
    {
		void Set(byte ElementWithinBlock, double Value, VRs.VRs VR, bool DeepCopy = false);
		void Set<T>(Byte ElementWithinBlock, T Value, VRs.VRs VR, bool DeepCopy = false);
		bool Exists(int ElemCode);
		T GetWithValueType<T>(int ElemCode);
		T GetWithSingleValueType<T>(int ElemCode);
		T Get<T>(Int32 ElemCode);
		IDcmSequence GetWrappedSequence(int ElemCode);
		void MergeTo(IDcmDataSet Target, bool DeepCopy = false);
		T[] GetValues<T>(int ElemCode);
		Keyword GetKeyword(Byte Element);
    }
}
