/*
 * Wraps a fo-dicom DicomDataset, and the DicomFile it came from when one was opened, behind
 * IDcmDataSet. It can create empty datasets for a chosen transfer syntax, open files whole or only
 * up to a stop tag, read and write attribute values, add compressed frames, and save to disk. Set
 * and Remove keep a running byte estimate in AccumulatedSizeChanges and push every change to the
 * parent sequences registered through AddParent, so an enclosing sequence's estimate follows its
 * items. Pixel data arrives either one frame per Import call or lazily through the SetPixelData
 * callback, which is only read when Write calls PrepareImage. PrepareImage also adds any
 * DcmHugeSequence that Set held aside, before the write options are built from the frame count.
 */
using _fenlaVik;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using FellowOakDicom;
using FellowOakDicom.IO.Buffer;
using FellowOakDicom.IO.Writer;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Enumeration;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using FellowOakDicom.Imaging;

namespace FellowOakDicomAPIWrapper
{
    public class DcmDataSet : IDcmDataSet
    {
        /// <summary>
        /// Created only by the constructor that opens a whole file; its Handle goes to
        /// DicomFile.Open, and Dispose disposes it and clears the field.
        /// </summary>
        private UnmanagedFileLoader handleDcmFile;

        /// <summary>
        /// Fixed per-attribute header estimate. It is the starting value of AccumulatedSizeChanges
        /// in Init, and Set adds it once for each new attribute that is not a sequence.
        /// </summary>
        private const ulong c_OverEstimatedAttributeOverheadSize = 16;

        private FellowOakDicom.DicomDataset m_WrappedDataset;
        /// <summary>
        /// Null for datasets built in memory until Write creates a DicomFile around
        /// m_WrappedDataset; OriginalTS, FilePath and the DicomFile conversion all depend on
        /// whether it is set.
        /// </summary>
        private FellowOakDicom.DicomFile m_WrappedDicomImage;
        /// <summary>
        /// Running size estimate in bytes, kept up to date by Set, Remove and the OnSize methods.
        /// It starts at 16 after Init; the constructors that open a file skip Init, so there it
        /// starts at 0.
        /// </summary>
        public ulong AccumulatedSizeChanges { get; private set; }

        /// <summary>
        /// Sequences that contain this dataset and must hear of its size changes; created lazily on
        /// the first AddParent, so it stays null for a dataset that was never placed in a sequence.
        /// </summary>
        private List<IDcmSequence> m_Parents;

        /// <summary>
        /// Created once by the first SetPixelData call; PrepareImage fills it with frames from
        /// m_GetData.
        /// </summary>
        private DicomPixelData m_DicomPixelData;
        private int m_FrameCounter;

        /// <summary>
        /// A huge sequence given to Set is kept here with its tag instead of being added to the
        /// dataset; PrepareImage turns it into a real DicomSequence at write time. Only one is
        /// held, so a later one replaces it.
        /// </summary>
        private DcmHugeSequence m_HugeSequence;
        private FellowOakDicom.DicomTag m_HugeTag;

        /// <summary>
        /// Frame source from SetPixelData, called with a frame index. When it is non-null,
        /// PrepareImage asks it for NUMBER_OF_FRAMES frames.
        /// </summary>
        private Func<int, Stream>m_GetData;

        public DcmDataSet()
        {
            Init();
            // The default dataset uses JPEG Baseline (Process 1) as its internal transfer syntax,
            // the same as WSITransferSyntaxes.JPEGBaseline in the enum constructor.
            ExceptionUtilities.WrapException(()=>m_WrappedDataset = new DicomDataset(DicomTransferSyntax.JPEGProcess1), DicomTransferSyntax.JPEGProcess1.ToString());
        }

        /// <summary>
        /// Opens the file through the loader's handle and forwards readPixelData to fo-dicom. The
        /// wrapped dataset is the file's own Dataset, so edits go into the DicomFile that Write
        /// later saves.
        /// </summary>
        public DcmDataSet(string FileName, bool readPixelData = true)
        {
            handleDcmFile = new UnmanagedFileLoader(FileName);
            ExceptionUtilities.WrapException(() => m_WrappedDicomImage = FellowOakDicom.DicomFile.Open(FileName, readPixelData, 16384, handleDcmFile.Handle), FileName);
            m_WrappedDataset = m_WrappedDicomImage.Dataset;
        }

        /// <summary>
        /// Reads only the part of the file before a chosen top-level tag, without a file loader.
        /// </summary>
        public DcmDataSet(string FileName, Keyword TagToStopAt)
        {
            // The Keyword value packs group and element into one uint, so it converts straight to
            // a DicomTag. Parsing stops at the first tag at or past that value, but only at
            // sequence depth 0: with (7FE0,0010) as the stop tag, a nested item tag never stops
            // the read, while the top-level Pixel Data tag does.
            Func<ParseState, bool> closure = delegate (ParseState state)
            {
                return state.Tag.CompareTo((DicomTag)(uint)TagToStopAt) >= 0 && state.SequenceDepth == 0;
            };

            ExceptionUtilities.WrapException(() => m_WrappedDicomImage = FellowOakDicom.DicomFile.Open(FileName, Encoding.UTF8, closure, FileReadOption.Default, 16384, (SafeFileHandle)null), FileName);
            m_WrappedDataset = m_WrappedDicomImage.Dataset;
        }

        public DcmDataSet(WSITransferSyntaxes TransferSyntax)
        {
            Init();
            // Maps the four supported enum values to fo-dicom transfer syntaxes; any other value
            // throws NotImplementedException before a dataset is assigned.
            if (TransferSyntax == WSITransferSyntaxes.JPEGBaseline)
            {
                ExceptionUtilities.WrapException(() => m_WrappedDataset = new DicomDataset(DicomTransferSyntax.JPEGProcess1), DicomTransferSyntax.JPEGProcess1.ToString());
            }
            else if (TransferSyntax == WSITransferSyntaxes.JPEG2000Lossless)
            {
                ExceptionUtilities.WrapException(() => m_WrappedDataset = new DicomDataset(DicomTransferSyntax.JPEG2000Lossless), DicomTransferSyntax.JPEG2000Lossless.ToString());
            }
            else if (TransferSyntax == WSITransferSyntaxes.JPEG2000Lossy)
            {
                ExceptionUtilities.WrapException(() => m_WrappedDataset = new DicomDataset(DicomTransferSyntax.JPEG2000Lossy), DicomTransferSyntax.JPEG2000Lossy.ToString());
            }
            else if (TransferSyntax == WSITransferSyntaxes.ExplicitVRLittleEndian)
            {
                ExceptionUtilities.WrapException(() => m_WrappedDataset = new DicomDataset(DicomTransferSyntax.ExplicitVRLittleEndian), DicomTransferSyntax.ExplicitVRLittleEndian.ToString());
            }
            else
            {
                throw new NotImplementedException("This transfer syntax is not implemented yet.");
            }
        }

        /// <summary>
        /// Keeps a reference to the given dataset instead of copying it, so changes made through
        /// this wrapper or through the caller's DicomDataset are seen by both. No DicomFile is
        /// attached.
        /// </summary>
        public DcmDataSet(DicomDataset WrappedDataset)
        {
            Init();
            m_WrappedDataset = WrappedDataset;
        }

        /// <summary>
        /// Used by Clone to build a wrapper on a fo-dicom transfer syntax object directly.
        /// </summary>
        private DcmDataSet(DicomTransferSyntax dicomTransferSyntax)
        {
            Init();
            ExceptionUtilities.WrapException(() => m_WrappedDataset = new DicomDataset(dicomTransferSyntax), dicomTransferSyntax.ToString());
        }

        private void Init()
        {
            AccumulatedSizeChanges = c_OverEstimatedAttributeOverheadSize;
        }

        public void TurnOffValidation()
        {
        }

        private DicomDataset Dataset { get { return m_WrappedDataset; } }

        private ulong GetAttrSize<T>(ExtendedKeyword Group, ExtendedKeyword Element, T Value)
        {
            return GetAttrSize<T>((int)Group, (int)Element, Value);
        }

        /// <summary>
        /// Size of one attribute for the size accounting. A DcmSequence value reports its own
        /// OverEstimatedSize. Any other value is measured by the bytes currently stored under the
        /// tag, not by Value, so the same call gives the old size before an update and the new size
        /// after it.
        /// </summary>
        private ulong GetAttrSize<T>(int Group, int Element, T Value)
        {
            if (Value is DcmSequence)
            {
                return (Value as DcmSequence).OverEstimatedSize;
            }
            else
            {
                return GetAttrSize(GetRawData(new DicomTag((ushort)Group, (ushort)Element)), Value);
            }
        }

        private ulong GetAttrSize<T>(Keyword Tag, T Value)
        {
            // Splits the packed Keyword: 0x00280010 gives group 0x0028 and element 0x0010.
            return GetAttrSize((int)Tag >> 16, (int)Tag & 0xFFFF, Value);
        }

        private ulong GetAttrSize<T>(byte[] ArrayValue, T Value)
        {
            if (Value is DcmSequence)
            {
                return (Value as DcmSequence).OverEstimatedSize;
            }

            // A tag with no raw bytes counts as size 0.
            if (ArrayValue == null) 
            { 
                return 0; 
            }

            return (ulong)ArrayValue.Length;
        }

        public IDcmDataSet DataSetWithSpecificCharacterSet
        {
            // Assigning any value only runs Dataset.Validate(); the value assigned is not stored.
            set
            {
                // Character sets are converted whenever necessary automatically
                Dataset.Validate();
            }
        }

        public string OriginalTS 
        {
            get
            {
                string ts = null;
                // Without an opened file, the dataset's internal transfer syntax is mapped to the
                // matching TypeHelper constant, and any syntax not listed throws
                // NotImplementedException.
                if (m_WrappedDicomImage == null)
                {
                    ExceptionUtilities.WrapException(() =>
                    {
                        if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEGProcess1) // JPEG Baseline lossy
                        {
                            ts = TypeHelper.JPEGBaseline;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEGProcess14) //JPEG Lossless nonhierarchical
                        {
                            ts = TypeHelper.JPEGLossless;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEGProcess14SV1) //JPEG Lossless nonhierarchical, First-order prediction(default transfer syntax for Lossless JPEG Image Compression)
                        {
                            ts = TypeHelper.JPEGLosslessFirstOrder;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEG2000Lossless) //JPEG 2000 Image Compression (Lossless Only)
                        {
                            ts = TypeHelper.JPEG2000Lossless;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEG2000Lossy) //JPEG 2000 Image Compression 
                        {
                            ts = TypeHelper.JPEG2000Lossy;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEG2000Part2MultiComponentLosslessOnly) //JPEG 2000 Part 2 Multi-component Image Compression(Lossless Only)
                        {
                            ts = TypeHelper.JPEG2000Part2MulticomponentImageCompressionLosslessOnly;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEG2000Part2MultiComponent) //JPEG 2000 Part 2 Multi-component Image Compression
                        {
                            ts = TypeHelper.JPEG2000Part2MulticomponentImageCompression;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEGProcess2_4) //JPEG Extended (Process 2 & 4)
                        {
                            ts = TypeHelper.JPEGExtended;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPIPReferenced) //JPIP Referenced
                        {
                            ts = TypeHelper.JPIPReferenced;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.ExplicitVRLittleEndian)
                        {
                            ts = TypeHelper.ExplicitVRLittleEndian;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.ImplicitVRLittleEndian)
                        {
                            ts = TypeHelper.ImplicitVRLittleEndian;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.ExplicitVRBigEndian)
                        {
                            ts = TypeHelper.ExplicitVRBigEndian;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEGLSLossless)
                        {
                            ts = TypeHelper.JPEGLSLossless;
                        }
                        else if (Dataset.InternalTransferSyntax == DicomTransferSyntax.JPEGLSNearLossless)
                        {
                            ts = TypeHelper.JPEGLSLossy;
                        }
                        else
                        {
                            throw (new NotImplementedException("Only currently meaningful transfer syntaxes are supported by this library!"));
                        }
                    }, Dataset.InternalTransferSyntax.ToString());
                    return ts;
                }
                // For an opened file, the transfer syntax UID in the file meta information is
                // preferred; when the meta information has no TransferSyntaxUID, the dataset's
                // internal syntax UID is used.
                ExceptionUtilities.WrapException(() => ts = m_WrappedDicomImage.FileMetaInfo.Contains(DicomTag.TransferSyntaxUID) ? m_WrappedDicomImage.FileMetaInfo.TransferSyntax.UID.UID : m_WrappedDicomImage.Dataset.InternalTransferSyntax.UID.UID, null);

                return ts;
            }
        }

        public IDcmSequence GetWrappedSequence(Keyword Tag)
        {
            // Returns null when the tag is absent; otherwise it builds a new DcmSequence wrapper
            // on each call.
            if (ContainsTag(Tag))
            {
                DcmSequence seq = null;
                ExceptionUtilities.WrapException(() => seq = new DcmSequence(Dataset.GetSequence((DicomTag)(uint)Tag)), Tag.ToString());
                return seq;
            }
            return null;
        }

        public string InstanceUID
        {
            get
            {
                // The SOP Instance UID getter goes through ExceptionUtilities.Try; the setter adds
                // the tag or replaces its value.
                return ExceptionUtilities.Try<string>(() => m_WrappedDataset.GetSingleValue<string>(DicomTag.SOPInstanceUID), null);
            }
            set
            {
                ExceptionUtilities.WrapException(() => m_WrappedDataset.AddOrUpdate<string>(DicomTag.SOPInstanceUID, value), DicomTag.SOPInstanceUID.ToString());
            }
        }

        /// <summary>
        /// Central writer for every Set overload and for MergeDataset. It checks whether the tag
        /// exists, records the old size, stores the value by its kind (sequence, deep copy,
        /// Keyword, null, array or scalar), then measures the new size and passes the difference to
        /// AccumulatedSizeChanges and the parents. Example: an existing tag holding 10 bytes
        /// updated to a 14-byte value gives oldSize 10 and newSize 14, so 4 is added.
        /// </summary>
        public void Set<T>(int Group, int Element, T Value, bool DeepCopy = false, string VR = null)
        {
            DicomTag tag = new DicomTag((ushort)Group, (ushort)Element);
            bool AddAction = false;
            DicomSequence seq;
            if (!ContainsTag(tag))
            {
                AddAction = true;
            }
            else
            {
                Dataset.TryGetSequence(tag, out seq);
            }

            bool bIsSeq = (Value is DcmSequence);
            DcmHugeSequence hugeSeq = Value as DcmHugeSequence;

            // Manage size changes
            ulong oldSize = 0;
            // A new non-sequence attribute gets the 16-byte overhead here, and later its whole new
            // size, because oldSize stays 0.
            if (!AddAction)
            {
                // For a sequence value, both oldSize and newSize come from Value's
                // OverEstimatedSize rather than from what is stored.
                oldSize = GetAttrSize(Group, Element, Value);
            }
            else if (!bIsSeq) // Sequences track their own size
            {
                AccumulatedSizeChanges += c_OverEstimatedAttributeOverheadSize;
            }

            if (Value is DcmSequence)
            {
                // With DeepCopy the dataset stores a clone, and the parent link below is made on
                // that clone, not on the caller's sequence.
                var seq1 = (DcmSequence)(DeepCopy ? (Value as DcmSequence).Clone(true) : Value as DcmSequence);
                if (hugeSeq != null)
                {
                    // Not added to the dataset now; PrepareImage builds and adds it just before
                    // writing.
                    m_HugeSequence = hugeSeq;
                    m_HugeTag = tag;
                }
                else
                {
                    DicomSequence aDS = (DicomSequence)seq1;
                    ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate(aDS), (aDS == null) ? null : aDS.Tag.ToString());
                }
                // Registers this dataset as the sequence's parent, so later size changes in the
                // sequence can reach this dataset.
                ExceptionUtilities.WrapException(() => seq1.AddParent(this), tag.ToString());
            }
            else if (DeepCopy)
            {
                if (Value is Array)
                {
                    // Arrays are stored as object arrays, letting fo-dicom convert each element by
                    // the tag's dictionary VR.
                    ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate<object>(tag, ((Array)(object)Value).Cast<object>().ToArray()), tag.ToString());
                }
                else
                {
                    ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate<T>(tag, Value), tag.ToString());
                }
            }
            else // Reassignment should be fine
            {
                if (Value is Keyword)
                {
                    // A Keyword value is stored as a DicomTag element: 0x00280010 becomes
                    // (0028,0010).
                    uint aTag = (uint)(object)Value;
                    ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate<DicomTag>(tag, new DicomTag((ushort)(aTag >> 16), (ushort)(aTag & 0xFFFF))), tag.ToString());
                }
                else
                {
                    if (Value == null)
                    {
                        ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate<T>(tag, Value), tag.ToString());
                    }
                    else
                    {
                        Type valueType = Value.GetType();
                        // A VR string, as passed by MergeDataset, is parsed into a DicomVR; with
                        // null, fo-dicom picks the VR for the tag.
                        DicomVR vr = (VR == null) ? null : DicomVR.Parse(VR);
                        if (valueType.IsArray)
                        {
                            // The generic helper is called with the value's runtime type rather
                            // than T, so AddOrUpdate sees the real element type even when T is
                            // object or an interface. The helpers are looked up by name, so
                            // renaming them makes GetMethod return null and this line fail.
                            // Exceptions thrown inside Invoke arrive wrapped in
                            // TargetInvocationException.
                            MethodInfo methodInfo = typeof(DcmDataSet).GetMethod("InvokeAddOrUpdateArray",
                                                                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase);

                            // An object[] goes through the object-array helper, which casts each
                            // element to the element type before storing.
                            if (valueType.GetElementType() == typeof(object)) {
                                methodInfo = typeof(DcmDataSet).GetMethod("InvokeAddOrUpdateObjectArray",
                                                                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
                            }

                            methodInfo = methodInfo.MakeGenericMethod(valueType.GetElementType());
                            methodInfo.Invoke(this, [vr, tag, Value]);
                        } else
                        {
                            MethodInfo methodInfo = typeof(DcmDataSet).GetMethod("InvokeAddOrUpdate",
                                                                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase);

                            methodInfo = methodInfo.MakeGenericMethod(valueType);
                            methodInfo.Invoke(this, [vr, tag, Value]);
                        }
                    }
                }
            }

            // Manage size changes
            ulong newSize = GetAttrSize(Group, Element, Value);
            // The arithmetic is unsigned, so the larger size is always subtracted from the other.
            // Equal sizes take the else branch with a change of 0.
            if (newSize > oldSize)
            {
                ulong sizeInc = (newSize - oldSize);
                AccumulatedSizeChanges += sizeInc;
                IncreaseParentSize(sizeInc);
            }
            else
            {
                ulong sizeDec = (oldSize - newSize);
                AccumulatedSizeChanges -= sizeDec;
                DecreaseParentSize(sizeDec);
            }
        }

        /// <summary>
        /// With no VR, fo-dicom picks the VR from the tag; otherwise the given VR is used.
        /// </summary>
        private void InvokeAddOrUpdate<T>(DicomVR vr, DicomTag tag, T Value)
        {
            if (vr == null)
            {
                ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate<T>(tag, Value), tag.ToString());
            }
            else
            {
                ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate<T>(vr, tag, Value), tag.ToString());
            }
        }
        private void InvokeAddOrUpdateArray<T>(DicomVR vr, DicomTag tag, T[] Values)
        {
            if (vr == null)
            {
                ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate<T>(tag, Values), tag.ToString());
            }
            else
            {
                ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate<T>(vr, tag, Values), tag.ToString());
            }
        }

        private void InvokeAddOrUpdateObjectArray<T>(DicomVR vr, DicomTag tag, object[] Values)
        {
            // Each element is cast to T, so an element of another type throws
            // InvalidCastException.
            T[] array = Values.Select(x => (T)x).ToArray();

            InvokeAddOrUpdateArray<T>(vr, tag, array);
        }

        public void Set(Keyword Tag, double Value, bool DeepCopy = false)
        {
            // Doubles are stored as text written with the invariant culture, so the decimal
            // separator is always '.', and then passed through TypeHelper.FitInto16Chars; DICOM
            // limits a DS value to 16 characters.
            string valueStr = TypeHelper.FitInto16Chars(Value.ToString(CultureInfo.InvariantCulture));
            Set<string>((int)Tag >> 16, (int)Tag & 0xFFFF, valueStr, DeepCopy);
        }

        public void Set(Keyword Tag, double[] Value, bool DeepCopy = false)
        {
            string[] valueStr = new string[Value.Length];

            for (int i = 0; i < Value.Length; i++)
            {
                valueStr[i] = TypeHelper.FitInto16Chars(Value[i].ToString(CultureInfo.InvariantCulture));
            }
            Set<string[]>((int)Tag >> 16, (int)Tag & 0xFFFF, valueStr, DeepCopy);
        }

        public void Set(Keyword Tag, float Value, bool DeepCopy = false)
        {
            // Unlike the double overloads, float text is stored as ToString produces it, without
            // FitInto16Chars.
            string valueStr = (Value.ToString(CultureInfo.InvariantCulture));
            Set<string>((int)Tag >> 16, (int)Tag & 0xFFFF, valueStr, DeepCopy);
        }

        public void Set(Keyword Tag, float[] Value, bool DeepCopy = false)
        {
            string[] valueStr = new string[Value.Length];

            for (int i = 0; i < Value.Length; i++)
            {
                valueStr[i] = (Value[i].ToString(CultureInfo.InvariantCulture));
            }
            Set<string[]>((int)Tag >> 16, (int)Tag & 0xFFFF, valueStr, DeepCopy);
        }

        public void Set<T>(Keyword Tag, T Value, bool DeepCopy = false)
        {
            Set<T>((int)Tag >> 16, (int)Tag & 0xFFFF, Value, DeepCopy);
        }

        public T Get<T>(Keyword Tag)
        {
            // Requests for IDcmSequence return a new wrapper, or null when the tag is absent; all
            // other types read value index 0.
            if (typeof(T) == typeof(IDcmSequence))
            {
                return (T)GetWrappedSequence(Tag);
            }
            T value;
            // The success flag of TryGetValue is ignored, so a missing or unconvertible tag
            // returns whatever the out parameter holds after the failed try.
            Dataset.TryGetValue<T>((DicomTag)(uint)Tag, 0, out value);
            return value;
        }

        public T[] GetValues<T>(Keyword tag)
        {
            T[] values;
            Dataset.TryGetValues<T>((DicomTag)(uint)tag, out values);
            return values;
        }

        public T Get<T>(int Group, int Element)
        {
            T value;
            Dataset.TryGetValue<T>(new DicomTag((ushort)Group, (ushort)Element), 0, out value);
            return value;
        }

        /// <summary>
        /// Returns the wrapped dataset itself, so changes made through the DicomDataset are seen by
        /// this wrapper.
        /// </summary>
        public static implicit operator DicomDataset(DcmDataSet Dataset)
        {
            return Dataset.m_WrappedDataset;
        }

        /// <summary>
        /// Null for in-memory datasets until Write has created the DicomFile.
        /// </summary>
        public static implicit operator DicomFile(DcmDataSet Dataset)
        {
            return Dataset.m_WrappedDicomImage;
        }

        public string PatientID()
        {
            string patient;
            Dataset.TryGetString(DicomTag.PatientID, out patient);
            return patient;
        }

        public void Remove(ExtendedKeyword Group, ExtendedKeyword Element)
        {
            ulong oldSize = 0;
            DicomTag tag = new DicomTag((ushort)Group, (ushort)Element);
            // Nothing happens for an absent tag. Otherwise the size that will be removed is
            // measured first: a sequence by fo-dicom's write-length calculator under the dataset's
            // transfer syntax, any other item by its raw byte length. After the removal that
            // amount goes to OnSizeDecreased and on to the parents.
            if (ContainsTag(tag))
            {
                DicomSequence seq = null;
                if (Dataset.TryGetSequence(tag, out seq))
                {
                    oldSize = new DicomWriteLengthCalculator(Dataset.InternalTransferSyntax, DicomWriteOptions.Default).Calculate(seq);
                }
                else
                {
                    oldSize = GetDicomItemLength(tag);
                }
                ExceptionUtilities.WrapException(() => Dataset.Remove(tag), tag.ToString());
                OnSizeDecreased(oldSize);
            }
        }

        public void Remove(Keyword Tag)
        {
            ulong oldSize = 0;
            if (ContainsTag(Tag))
            {
                DicomSequence seq = null;
                if (Dataset.TryGetSequence((DicomTag)(uint)Tag, out seq))
                {
                    oldSize = new DicomWriteLengthCalculator(Dataset.InternalTransferSyntax, DicomWriteOptions.Default).Calculate(seq);
                }
                else
                {
                    oldSize = GetDicomItemLength((DicomTag)(uint)Tag);
                }
                ExceptionUtilities.WrapException(() => Dataset.Remove((DicomTag)(uint)Tag), Tag.ToString());
                OnSizeDecreased(oldSize);
            }
        }

        /// <summary>
        /// Drops the reference to the opened file and disposes the file loader; the wrapped dataset
        /// stays usable.
        /// </summary>
        public void Dispose()
        {
            m_WrappedDicomImage = null;
            if (handleDcmFile!= null)
            {
                handleDcmFile.Dispose();
                handleDcmFile = null;
            }
        }

        /// <summary>
        /// Adds one compressed tile as a frame. On the first call, when BitsAllocated is still
        /// absent, it also writes the image pixel description and the lossy-compression attributes.
        /// A non-positive OriginalCompression with a lossy target syntax means that the ratio has
        /// to be computed from the tile size.
        /// </summary>
        public void Import(Stream CompressedTile, int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string photometricInterpretation, WSITransferSyntaxes eTransferSyntax, float OriginalCompression, string InputCompressionType)
        {
            int roundingAccuracyForCompressionRatio = 2;
            int roundingAccuracyForCompressionRatioUnCompressed = 2;
            float originalCompressionCopy = OriginalCompression;

            if (OriginalCompression <= 0)
            {
                if ((eTransferSyntax == WSITransferSyntaxes.JPEG2000Lossy) ||
                        (eTransferSyntax == WSITransferSyntaxes.JPEGBaseline) ||
                        (eTransferSyntax == WSITransferSyntaxes.JPEGLSLossless) ||
                        (eTransferSyntax == WSITransferSyntaxes.JPEGLSNearLossless) ||
                        (eTransferSyntax == WSITransferSyntaxes.None))
                {
                    // calculate real compression ratio
                    originalCompressionCopy = (((((lWidth & 0x00000003) > 0) ? ((lWidth & ~0x00000003) + 0x00000004) : lWidth) * (((int)lBitDepth) / 8) * (int)lChannelsPerImage * lHeight) / (float)CompressedTile.Length);
                    // An input of 0 means no earlier lossy step: the ratio is only kept at 7
                    // decimals. A negative input gives an earlier ratio, which is made positive
                    // here.
                    if (OriginalCompression == 0)
                    {
                        roundingAccuracyForCompressionRatio = 7;
                    }
                    else
                    {
                        OriginalCompression = -OriginalCompression;
                    }
                    roundingAccuracyForCompressionRatioUnCompressed = 7;
                }
            }

            // The pixel description and compression attributes are written only once, because
            // fo-dicom's Add is used and later Imports for more frames find BitsAllocated already
            // present.
            if (!ContainsTag(DicomTag.BitsAllocated))
            {
                List<double> compressionValues = new List<double>();
                List<string> compressionMethods = new List<string>();
                string lossyCompression = "00";

                // A non-zero OriginalCompression records an earlier lossy step, listed first, with
                // its method named by InputCompressionType (case-insensitive). JPEGXR maps to
                // ISO_29199_5, JPEG2000 to ISO_15444_1, and anything else, including null or
                // empty, to ISO_10918_1.
                if (OriginalCompression != 0)
                {
                    lossyCompression = "01";
                    compressionValues.Add(Math.Round(OriginalCompression, roundingAccuracyForCompressionRatio));

                    if (InputCompressionType != null && InputCompressionType.Length > 0 && InputCompressionType.ToUpper() == "JPEGXR")
                    {
                        compressionMethods.Add("ISO_29199_5");
                    }
                    else if (InputCompressionType != null && InputCompressionType.Length > 0 && InputCompressionType.ToUpper() == "JPEG2000")
                    {
                        compressionMethods.Add("ISO_15444_1");
                    }
                    else
                    {
                        compressionMethods.Add("ISO_10918_1");
                    }
                }
                // Adds the method of this dataset's own encoding. JPEG2000Lossless adds none, and
                // any syntax other than these three throws, so Import cannot be used on an
                // Explicit VR Little Endian dataset.
                if (m_WrappedDataset.InternalTransferSyntax == DicomTransferSyntax.JPEGProcess1 /*JPEG Baseline*/)
                {
                    compressionMethods.Add("ISO_10918_1");
                }
                else if (m_WrappedDataset.InternalTransferSyntax == DicomTransferSyntax.JPEG2000Lossy /*JPEG 2000*/)
                { 
                    compressionMethods.Add("ISO_15444_1");
                }
                else if (m_WrappedDataset.InternalTransferSyntax == DicomTransferSyntax.JPEG2000Lossless)
                {   
                    // Do nothing
                }
                else
                {
                    // Not implemented
                    throw new NotImplementedException("Import image with transfer syntax is not supported: " + m_WrappedDataset.InternalTransferSyntax?.ToString());
                }

                // The (ushort) casts keep only the low 16 bits, so a width of 70000 would be
                // stored as 4464.
                ExceptionUtilities.WrapException(() => m_WrappedDataset.Add(DicomTag.Rows, (ushort)lHeight), DicomTag.Rows.ToString());
                ExceptionUtilities.WrapException(() => m_WrappedDataset.Add(DicomTag.Columns, (ushort)lWidth), DicomTag.Columns.ToString());
                Add0x28Tags((int)lBitDepth, 0 /*Bit per pixel are unsigned*/, (int)lChannelsPerImage, 0, photometricInterpretation);
                // A lossy target syntax always sets LossyImageCompression to 01 and appends the
                // computed ratio after any earlier one. The lossless syntax writes ratio and
                // method only when an earlier lossy step was given.
                if (m_WrappedDataset.InternalTransferSyntax != DicomTransferSyntax.JPEG2000Lossless)
                {
                    lossyCompression = "01";
                    compressionValues.Add(Math.Round(originalCompressionCopy, roundingAccuracyForCompressionRatioUnCompressed));

                    ExceptionUtilities.WrapException(() => m_WrappedDataset.Add(DicomTag.LossyImageCompressionRatio, compressionValues.ToArray()), DicomTag.LossyImageCompressionRatio.ToString());
                    ExceptionUtilities.WrapException(() => m_WrappedDataset.Add(DicomTag.LossyImageCompressionMethod, compressionMethods.ToArray()), DicomTag.LossyImageCompressionMethod.ToString());
                }
                else
                {
                    if (OriginalCompression != 0)
                    {
                        ExceptionUtilities.WrapException(() => m_WrappedDataset.Add(DicomTag.LossyImageCompressionRatio, compressionValues.ToArray()), DicomTag.LossyImageCompressionRatio.ToString());
                        ExceptionUtilities.WrapException(() => m_WrappedDataset.Add(DicomTag.LossyImageCompressionMethod, compressionMethods.ToArray()), DicomTag.LossyImageCompressionMethod.ToString());
                    }
                }
                ExceptionUtilities.WrapException(() => m_WrappedDataset.Add(DicomTag.LossyImageCompression, lossyCompression), DicomTag.LossyImageCompression.ToString());
            }

            StreamByteBuffer byteBuffer = new StreamByteBuffer(CompressedTile, 0, CompressedTile.Length);

            DicomPixelData pixelData1 = null;
            ExceptionUtilities.WrapException(() => pixelData1 = DicomPixelData.Create(m_WrappedDataset, true), "DicomPixelData.Create");
            // DICOM values must have an even length, so an odd-sized tile gets one OB padding byte
            // added to a copied array before it becomes a frame.
            if ((byteBuffer.Size & 1) != 0)
            {
                byte[] data = byteBuffer.Data;
                System.Array.Resize(ref data, data.Length + 1);
                data[^1] = DicomVR.OB.PaddingValue;
                ExceptionUtilities.WrapException(() => pixelData1.AddFrame(new FellowOakDicom.IO.Buffer.MemoryByteBuffer(data)), "dicomPixelData.AddFrame");
            }
            else
            {
                ExceptionUtilities.WrapException(() => pixelData1.AddFrame(byteBuffer), "dicomPixelData.AddFrame");
            }
        }

        /// <summary>
        /// Only the first call has any effect: it creates the pixel data element and keeps the
        /// frame callback. Frames are pulled later, in PrepareImage.
        /// </summary>
        public void SetPixelData(string TransferSyntax, Func<int, Stream> GetData)
        {
            if (m_DicomPixelData == null)
            {
                ExceptionUtilities.WrapException(() => m_DicomPixelData = DicomPixelData.Create(m_WrappedDataset, true), "DicomPixelData.Create");
                m_FrameCounter = 0;

                m_GetData = GetData;
            }
        }

        public Stream GetPixelStream(int Frame)
        {
            Stream pixelStream = null;
            ExceptionUtilities.WrapException(() =>
            {
                var PixelData = DicomPixelData.Create(m_WrappedDataset, false);
                // Frame is 1-based: Frame 1 reads fo-dicom frame index 0.
                pixelStream = new MemoryStream(PixelData.GetFrame(Frame - 1).Data);
            }, "DicomPixelData.Create");
            return pixelStream;
        }

        /// <summary>
        /// Write the data set to a DICOM file.
        /// </summary>
        /// <param name="FileName">The name of the file to store the DICOM file</param>
        public void Write(String FileName, string TransferSyntax, bool OmitBOT, bool bUseExtendedOffsetTable, bool ExplicitLengthSequences)
        {
            // PrepareImage must run before the save: it adds the held huge sequence and the
            // callback frames, and its frame count sets ForceBOT.
            int maxFrames = PrepareImage();

            if (m_WrappedDicomImage == null)
            {
                // In-memory datasets get a DicomFile here, so after Write the DicomFile conversion
                // and FilePath no longer give null.
                ExceptionUtilities.WrapException(() => m_WrappedDicomImage = new FellowOakDicom.DicomFile(m_WrappedDataset), "DicomFile");
            }

            ExceptionUtilities.WrapException(() => m_WrappedDicomImage.Save(FileName, SetWriteBehaviours(maxFrames, OmitBOT, bUseExtendedOffsetTable, ExplicitLengthSequences)), FileName);
        }

        public string FilePath
        {
            // Null for datasets that were neither opened from a file nor written.
            get { return m_WrappedDicomImage?.File?.Name; }
        }

        /// <summary>
        /// Copies every top-level item of Dataset into Target through Set, choosing the value type
        /// by VR and tag.
        /// </summary>
        internal static void MergeDataset(DicomDataset Dataset, DcmDataSet Target, bool Deep = false, int PrivateBlockId = 0)
        {
            foreach (DicomItem item in Dataset)
            {
                // For odd (private) groups with a non-zero PrivateBlockId, the element is moved
                // into that block: block 0x10 and element 0x1234 give (0x10 << 8) | 0x34 = 0x1034.
                // Standard groups keep their element.
                var aTag = ((int)(((item.Tag.Group & 0x1) != 0 && PrivateBlockId != 0) ? ((uint)PrivateBlockId << 8) | (item.Tag.Element & 0xFF) : item.Tag.Element));
                if (item.ValueRepresentation == DicomVR.SQ)
                {
                    // Sequences are wrapped and cloned, deeply when Deep is set, so Target does
                    // not share them with the source dataset.
                    Target.Set<DcmSequence>(item.Tag.Group, aTag, new DcmSequence(Dataset.GetSequence(item.Tag)).Clone(Deep) as DcmSequence, Deep);
                }
                else if (IsBinaryVR(item.ValueRepresentation))
                {
                    // Binary VRs are copied as raw bytes with their VR code, so the original
                    // encoding is kept.
                    Target.Set<byte[]>(item.Tag.Group, aTag, Dataset.GetValues<byte>(item.Tag), Deep, item.ValueRepresentation.Code);
                }
                else if (((item.Tag.Group & 0x1) == 1) && (aTag == 0x0010))
                {
                    Target.Set<string[]>(item.Tag.Group, aTag, Dataset.GetValues<string>(item.Tag), Deep);
                }
                else if (((item.Tag.Group == 0x0029) && (aTag == 0x1070)) || ((item.Tag.Group == 0x0029) && (aTag == 0x1071)))
                {
                    Target.Set<byte[]>(item.Tag.Group, aTag, Dataset.GetValues<byte>(item.Tag), Deep, item.ValueRepresentation.Code);
                }
                else
                {
                    Target.Set<string[]>(item.Tag.Group, aTag, Dataset.GetValues<string>(item.Tag), Deep, item.ValueRepresentation.Code);
                }
                if ((item.Tag.Group & 0x1) != 0)
                {
                    Target.SetVR(item.Tag.Group, aTag, item.ValueRepresentation);
                }
            }
        }

        /// <summary>
        /// Runs just before saving and returns the number of frames added from the callback, or 0
        /// when SetPixelData was never called.
        /// </summary>
        internal int PrepareImage()
        {
            int ret = 0;

            if (m_HugeSequence != null)
            {
                // The Referenced Image Navigation Sequence takes its DicomDataset items from
                // MyEnumerator; any other huge sequence takes PerFrameFunctionalGroupSequence
                // items from PFEnumerator. OfType silently drops items of other types.
                if (m_HugeTag== DicomTag.ReferencedImageNavigationSequenceRETIRED)
                {
                    var items = m_HugeSequence.MyEnumerator.OfType<DicomDataset>();
                    var hs = new DicomSequence(m_HugeTag, items);
                    ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate(hs), m_HugeTag.ToString());
                }
                else
                {
                    var items = m_HugeSequence.PFEnumerator.OfType<PerFrameFunctionalGroupSequence>();
                    var hs = new DicomSequence(m_HugeTag, items);
                    ExceptionUtilities.WrapException(() => Dataset.AddOrUpdate(hs), m_HugeTag.ToString());
                }

            }

            if (m_GetData != null)
            {
                // The frame count comes from NUMBER_OF_FRAMES, which must be set before Write
                // whenever a frame callback is used; a missing value gives whatever Get<int>
                // returns for a missing tag.
                ret = this.Get<int>(Keyword.NUMBER_OF_FRAMES);
                m_DicomPixelData.AddFrames(m_GetData, ret);
                m_DicomPixelData.NumberOfFrames = ret;
            }
            return ret;
        }

        public virtual Object Clone(Boolean Deep, string TransferSyntax = null)
        {
            // A shallow clone shares the wrapped dataset, file, parents and pixel state with the
            // original.
            if (!Deep)
            {
                return this.MemberwiseClone();
            }
            else
            {
                DcmDataSet clonedData = null;
                if (TransferSyntax != null)
                {
                    ExceptionUtilities.WrapException(() =>
                    {
                        // With a TransferSyntax UID, the deep clone is transcoded from the current
                        // internal syntax. The UID must also be a key of
                        // WSIUsableTransferSyntaxesMapperToEnumsTable, which gives the enum for
                        // the new wrapper.
                        var transcoder = new FellowOakDicom.Imaging.Codec.DicomTranscoder(m_WrappedDataset.InternalTransferSyntax, FellowOakDicom.DicomTransferSyntax.Parse(TransferSyntax), null, null);
                        clonedData = new DcmDataSet(TypeHelper.WSIUsableTransferSyntaxesMapperToEnumsTable[TransferSyntax]);
                        clonedData.m_WrappedDataset = transcoder.Transcode(m_WrappedDataset);
                    }, TransferSyntax);
                }
                else
                {
                    ExceptionUtilities.WrapException(() =>
                    {
                        clonedData = new DcmDataSet(m_WrappedDataset.InternalTransferSyntax);
                        // Without a TransferSyntax, the dataset is cloned under its current
                        // syntax.
                        clonedData.m_WrappedDataset = m_WrappedDataset.Clone();
                    }, "DicomDatasetExtensions.Clone");
                }
                // The clone copies the size estimate and the reference to the held huge sequence,
                // so both datasets add that same sequence when written. Parents, the opened file,
                // the loader and the pixel callback are not copied.
                clonedData.AccumulatedSizeChanges = this.AccumulatedSizeChanges;

                clonedData.m_HugeSequence = this.m_HugeSequence;
                clonedData.m_HugeTag = this.m_HugeTag;
                return clonedData;
            }
        }
        public bool ContainsTag(int Group, int Element)
        {
            return ContainsTag(new DicomTag((ushort)Group, (ushort)Element));
        }

        private bool ContainsTag(DicomTag tag)
        {
            // All ContainsTag overloads end here, with the check run through
            // ExceptionUtilities.Try.
            return ExceptionUtilities.Try<bool>(() => Dataset.Contains(tag), null);
        }

        public bool ContainsTag(Keyword Tag)
        {
            return ContainsTag(((DicomTag)(uint)Tag));
        }

        public void ClearCaches()
        {
        }

        public string GetDicomVR(Keyword Tag)
        {
            return GetDicomVR((DicomTag)(uint)Tag);
        }

        public string GetDicomVR(int Group, int Element)
        {
            return GetDicomVR(new DicomTag((ushort)Group, (ushort)Element));
        }

        private string GetDicomVR(DicomTag tag)
        {
            // Returns the VR code string reported by fo-dicom for the tag.
            return ExceptionUtilities.Try<string>(() => Dataset.GetDicomVR(tag), null);
        }

        // Used by the Keywords module if VR is not specified
        internal void SetVR(int Group, int Tag, DicomVR VR)
        {
        }

        // Used by the Keywords module if VR is not specified
        internal void SetVR(int Group, int Element, string VR)
        {
        }

        internal void AddParent(DcmSequence Parent)
        {
            // A null parent is ignored. Adding the same parent twice makes it get every size
            // change twice.
            if (Parent != null)
            {
                if (m_Parents == null)
                {
                    m_Parents = new List<IDcmSequence>();
                }
                m_Parents.Add(Parent);
            }
        }

        public System.Drawing.Size Size
        {
            get
            {
                int width = 0, height = 0;
                ExceptionUtilities.WrapException(() =>
                {
                    // Width and height come from fo-dicom's pixel data view of the dataset's Rows
                    // and Columns.
                    var PixelData = DicomPixelData.Create(m_WrappedDataset, false);
                    width = PixelData.Width; height = PixelData.Height;
                }, "DicomPixelData.Create");

                return new System.Drawing.Size(width, height);
            }
        }

        public System.Array RawPixels
        {
            get
            {
                System.Array pixelSamples = null;
                ExceptionUtilities.WrapException(() =>
                {
                    // Returns null when there is no Pixel Data element; otherwise it returns the
                    // bytes of the first frame only.
                    if (m_WrappedDataset.Contains(DicomTag.PixelData))
                    {
                        var PixelData = DicomPixelData.Create(m_WrappedDataset, false);
                        pixelSamples = PixelData.GetFrame(0).Data;
                    }
                }, "DicomPixelData.Create");
                return pixelSamples;
            }
        }

        public System.Array GetRawData(Keyword Tag)
        {
            return GetRawData((DicomTag)(uint)Tag);
        }

        private byte[] GetRawData(DicomTag Tag)
        {
            byte[] raw = null;
            ExceptionUtilities.WrapException(() =>
            {
                // Reads the tag's value as bytes, as fo-dicom converts it. GetAttrSize and Remove
                // use this for their byte counts.
                raw = Dataset.GetValues<byte>(Tag);
            }, Tag.ToString());

            return raw;
        }

        private ulong GetDicomItemLength(DicomTag Tag)
        {
            var item = GetRawData(Tag);
            // Takes the byte length of the raw value.
            return (ulong)item.Length;
        }

        /// <summary>
        /// Lowers this dataset's estimate and passes the same amount to every parent; Remove uses
        /// it after an item is removed.
        /// </summary>
        internal void OnSizeDecreased(ulong SizeDecrement)
        {
            AccumulatedSizeChanges -= SizeDecrement;

            DecreaseParentSize(SizeDecrement);
        }

        internal void OnSizeIncreased(ulong SizeIncrement)
        {
            AccumulatedSizeChanges += SizeIncrement;

            IncreaseParentSize(SizeIncrement);
        }

        /// <summary>
        /// Each parent is cast to DcmSequence, which holds because AddParent only accepts
        /// DcmSequence instances.
        /// </summary>
        private void IncreaseParentSize(ulong SizeDiff)
        {
            if (m_Parents != null)
            {
                foreach (var item in m_Parents)
                {
                    ((DcmSequence)item).OnSizeIncreased(SizeDiff);
                }
            }
        }

        private void DecreaseParentSize(ulong SizeDiff)
        {
            if (m_Parents != null)
            {
                foreach (var item in m_Parents)
                {
                    ((DcmSequence)item).OnSizeDecreased(SizeDiff);
                }
            }
        }

        public void OnDeletedFrom(IDcmSequence FormerParent)
        {
            // Throws NullReferenceException if no parent was ever added, because m_Parents is
            // created only by AddParent.
            m_Parents.Remove(FormerParent);
        }
        private DicomDataset PrepareEOT(DicomDataset dataset, DicomWriteOptions options)
        {
            // Adds Extended Offset Table and Extended Offset Table Lengths elements sized for
            // ForceBOT frames. Because this runs only when the extended table was requested, the
            // exception means the frame count is 0, as when no SetPixelData callback supplied
            // frames.
            if (options.GenerateExtendedOffsetTable && options.ForceBOT > 0)
            {
                dataset.AddOrUpdate(new DicomEOT(DicomTag.ExtendedOffsetTable, options.ForceBOT));
                dataset.AddOrUpdate(new DicomEOT(DicomTag.ExtendedOffsetTableLengths, options.ForceBOT));
            }
            else
            {
                throw new DicomBOTException($"Cannot create Extended Offset Table: {options.GenerateExtendedOffsetTable}{options.ForceBOT}{dataset.Contains(DicomTag.ExtendedOffsetTable)}");
            }

            return dataset;
        }

        /// <summary>
        /// Maps Write's flags onto fo-dicom write options. ForceBOT is set to the frame count from
        /// PrepareImage, and an extended offset table also changes the wrapped dataset before the
        /// save.
        /// </summary>
        private DicomWriteOptions SetWriteBehaviours(int maxFrame, bool OmitBOT, bool bUseExtendedOffsetTable, bool ExplicitLengthSequences)
        {
            DicomWriteOptions writeOption = new DicomWriteOptions();
            writeOption.ExplicitLengthSequences = ExplicitLengthSequences;
            writeOption.ExplicitLengthSequenceItems = ExplicitLengthSequences;
            writeOption.ForceBOT = (uint)maxFrame;
            writeOption.OmitBOT = OmitBOT;
            writeOption.GenerateExtendedOffsetTable = bUseExtendedOffsetTable;
            if (bUseExtendedOffsetTable)
            {
                m_WrappedDataset = PrepareEOT(m_WrappedDataset, writeOption);
            }

            return writeOption;
        }

        /// <summary>
        /// Writes the pixel description using fo-dicom's Add, which is why Import calls it only
        /// when BitsAllocated is absent. BitsStored equals BitsAllocated and HighBit is one less,
        /// so 8 bits give HighBit 7; Planar Configuration is written only for more than one sample
        /// per pixel.
        /// </summary>
        private void Add0x28Tags(int BitsAllocated, int PixelRepresentation, int SamplesPerPixel, int PlanarConfiguration, string PhotometricInterpretation)
        {
            m_WrappedDataset.Add(DicomTag.BitsAllocated, (ushort)BitsAllocated);
            m_WrappedDataset.Add(DicomTag.BitsStored, (ushort)BitsAllocated);
            m_WrappedDataset.Add(DicomTag.HighBit, (ushort)(BitsAllocated - 1));
            m_WrappedDataset.Add(DicomTag.PixelRepresentation, (ushort)PixelRepresentation);
            m_WrappedDataset.Add(DicomTag.SamplesPerPixel, (ushort)SamplesPerPixel);
            if (SamplesPerPixel > 1)
            {
                m_WrappedDataset.Add(DicomTag.PlanarConfiguration, (ushort)PlanarConfiguration);
            }
            m_WrappedDataset.Add(DicomTag.PhotometricInterpretation, PhotometricInterpretation);
        }

        private static bool IsBinaryVR(DicomVR attr)
        {
            // The VR's name is compared with TypeHelper's name for each binary VR; MergeDataset
            // copies these VRs as raw bytes.
            return (attr.Name == TypeHelper.VRMapperTable[VRs.OB] ||
                    attr.Name == TypeHelper.VRMapperTable[VRs.OD] ||
                    attr.Name == TypeHelper.VRMapperTable[VRs.OF] ||
                    attr.Name == TypeHelper.VRMapperTable[VRs.OW] ||
                    attr.Name == TypeHelper.VRMapperTable[VRs.UN] ||
                    attr.Name == TypeHelper.VRMapperTable[VRs.OL] ||
                    attr.Name == TypeHelper.VRMapperTable[VRs.UV] ||
                    attr.Name == TypeHelper.VRMapperTable[VRs.OV]);
        }
    }
}
