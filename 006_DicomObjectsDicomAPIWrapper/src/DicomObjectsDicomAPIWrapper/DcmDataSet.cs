using System;
using System.Collections.Generic;
using _fenlaVik.VRs;
using _fenlaVik;
using _fenlaVik.Interfaces;
using System.Drawing;

using System.IO;
using System.Globalization;

namespace DicomObjectsDicomAPIWrapper
{
    /// <summary>
    /// Wraps a DicomObjects data set or image and tracks its overestimated size.
    /// </summary>
    public class DcmDataSet : IDcmDataSet
    {
        /// <summary>
        /// ByteSize of Tag + VR + Length
        /// </summary>
        private const ulong c_OverEstimatedAttributeOverheadSize = /*Tag*/4 + /*VR*/4 + /*Length*/8;

        /// <summary>
        /// The underlying DataSet held by us.
        /// </summary>
        private DicomObjects.DicomDataSet m_WrappedDataset;

        /// <summary>
        /// The underlying Image held by us.
        /// </summary>
        private DicomObjects.DicomImage m_WrappedDicomImage;

        /// <summary>
        /// for storing the parent object
        /// </summary>
        private List<IDcmSequence> m_Parents;

        /// <summary>
        /// C'tor
        /// </summary>
        public DcmDataSet()
        {
            // Init runs first, so the size starts at one attribute overhead of 16 bytes.
            Init();
            ExceptionUtilities.WrapException(() =>
            {
                m_WrappedDataset = new DicomObjects.DicomDataSet();
            });
        }

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="WrappedDataset"></param>
        public DcmDataSet(DicomObjects.DicomDataSet WrappedDataset)
        {
            Init();
            // The caller's dataset is held by reference, not copied. m_WrappedDicomImage stays
            // null, so the DicomImage conversion yields null.
            m_WrappedDataset = WrappedDataset;
        }

        /// <summary>
        /// C'tor
        /// </summary>
        public DcmDataSet(string FileName)
        {
            ExceptionUtilities.WrapException(() =>
            {
                m_WrappedDicomImage = new DicomObjects.DicomImage(FileName);
            });
            // Both fields point to the image's own dataset, so Dataset and the DicomDataSet
            // conversion see the same attributes.
            m_WrappedDataset = m_WrappedDicomImage.DataSet; ;
        }

        /// <summary>
        /// C'tor
        /// </summary>
        public DcmDataSet(WSITransferSyntaxes TransferSyntax)
        {
            Init();

            ExceptionUtilities.WrapException(() =>
            {
                m_WrappedDicomImage = new DicomObjects.DicomImage();
            });
            // As in the file constructor, the dataset field and the image share one dataset.
            m_WrappedDataset = m_WrappedDicomImage.DataSet; ;
        }

        public void TurnOffValidation()
        {
            // An image-backed wrapper is checked first, matching the Dataset property.
            if (m_WrappedDicomImage != null)
            {
                //DataSet.DataSet has the same instance as DataSet of the image.
                m_WrappedDicomImage.DataSet.ValidationTypes = DicomObjects.Enums.ValidationTypes.NoValidation;
            }
            else if (m_WrappedDataset != null)
            {
                m_WrappedDataset.ValidationTypes = DicomObjects.Enums.ValidationTypes.NoValidation;
            }
        }

        /// <summary>
        /// Validate the given dataset with the current dataset features
        /// </summary>
        public IDcmDataSet DataSetWithSpecificCharacterSet
        {
            set
            {
                // Only a DcmDataSet is usable here; any other IDcmDataSet becomes null through the
                // "as" cast.
                Dataset.ValidationDataSet = value as DcmDataSet;
            }
        }

        /// <summary>
        /// The TS this dataset has been parsed with (for DcmDataSet2Dataset Assistants)
        /// </summary>
        public string OriginalTS { get { return m_WrappedDataset.OriginalTS; } }

        /// <summary>
        /// For casting between wrapped sequences
        /// </summary>
        /// <param name="Tag"></param>
        /// <returns></returns>
        public IDcmSequence GetWrappedSequence(Keyword Tag)
        {
            // The attribute's value must be a DicomDataSetCollection, or the cast throws
            // InvalidCastException.
            return new DcmSequence((DicomObjects.DicomDataSetCollection)Dataset[Tag].Value);
        }

        /// <summary>
        /// The Instance UI of this DataSet
        /// </summary>
        public string InstanceUID
        {
            get
            {
                if (m_WrappedDicomImage != null)
                    return m_WrappedDicomImage.InstanceUID;
                else
                    return m_WrappedDataset.InstanceUID;
            }
            set
            {
                if (m_WrappedDicomImage != null)
                    m_WrappedDicomImage.InstanceUID = value;
                else
                    m_WrappedDataset.InstanceUID = value;
            }
        }

        /// <summary>Sets the value of the attribute with the given group and element.</summary>
        /// <remarks>
        /// The size change of this dataset is tracked and propagated to the parent sequences.
        /// Doubles are written as strings of at most 16 characters.
        /// </remarks>
        /// <param name="Group">The group number of the DICOM tag.</param>
        /// <param name="Element">The element number of the DICOM tag.</param>
        /// <param name="Value">An object to which to set the tag's value.</param>
        /// <param name="DeepCopy">Whether the value is copied.</param>
        /// <param name="VR">An explicit VR, or null.</param>
        public void Set<T>(int Group, int Element, T Value, bool DeepCopy = false, string VR = null)
        {
            //Extract old size iff existent
            bool Existing = false;
            // A null current value is treated as a new attribute: for a non-sequence, the 16-byte
            // tag/VR/length overhead is charged. Otherwise the old raw size is measured before it
            // is replaced.
            if (Dataset[Group, Element].Value == null)
            {
                Existing = true;
            }
            else if (Dataset[Group, Element].Value is DcmSequence)
            {
                //Will decrease my size by [StoredAttributeSize] + c_fSequenceOverhead
                (Dataset[Group, Element].Value as DcmSequence).OnDeletedFrom(this);
            }


            //Is it a sequence to be set 
            bool IsSequence = Value is DcmSequence;
            // A DcmHugeSequence is stored through its enumerator instead of the sequence object
            // itself.
            DcmHugeSequence tmpHugeSeq = Value as DcmHugeSequence;
            ulong OldSize = 0;

            //Actual element required an adjustment in size
            if (Existing == true)
            {
                //Determine overhead for [Group,Element] tag size +  value length
                if (!IsSequence)
                    AccumulatedSizeChanges += c_OverEstimatedAttributeOverheadSize;
            }
            else//Get size of existing element
            {
                OldSize = GetAttrSize(Group, Element, Dataset[Group, Element].Value);
            }

            if (Value is DcmSequence)
            {
                //Set a deep or shallow copy of the new dataset per input parameter
                DcmSequence tmpSq = DeepCopy ? (Value as DcmSequence).Clone(Deep: true) as DcmSequence : Value as DcmSequence;

                ExceptionUtilities.WrapException(
                    tmpHugeSeq != null ?
                    (Action)(() =>
                      Dataset.Add(Group, Element, "SQ",
                      tmpHugeSeq.MyEnumerator)) :
                    (Action)(() => { Dataset.Add(Group, Element, "SQ", tmpSq);
                  }));

                // The sequence actually stored (the clone when DeepCopy is set) is linked to this
                // dataset, not the caller's instance.
                tmpSq.AddParent(this);
            }
            else if (DeepCopy)
            {
                if (Value is Array)
                    ExceptionUtilities.WrapException(() => { Dataset.Add(Group, Element, ((Array)((object)Value)).Clone()); });
                else
                    ExceptionUtilities.WrapException(() => { Dataset.Add(Group, Element, Value); });
            }
            else
            {
                if (VR != null)
                    ExceptionUtilities.WrapException(() => { Dataset.Add(Group, Element, VR, Value); });
                else if (Value is double)
                {
                    // The round trip through current-culture ToString and Parse keeps the value.
                    // Formatting with the invariant culture then forces '.' as the decimal
                    // separator before the text is cut to 16 characters.
                    var str = TypeHelper.FitInto16Chars(double.Parse(Value.ToString()).ToString(CultureInfo.InvariantCulture));
                    ExceptionUtilities.WrapException(() => { Dataset.Add(Group, Element, str); });
                }
                else if (Value is double[])
                {
                    // Each element gets the same invariant, 16-character formatting as a single
                    // double. A float or float[] falls through to the generic Add.
                    double[] arr = (Value as double[]);
                    string[] strArr = new string[arr.Length];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        strArr[i] = TypeHelper.FitInto16Chars(arr[i].ToString(CultureInfo.InvariantCulture));
                    }
                    ExceptionUtilities.WrapException(() => { Dataset.Add(Group, Element, strArr); });
                }
                else
                    ExceptionUtilities.WrapException(() => { Dataset.Add(Group, Element, Value); });
            }

            //Set new size of actual element
            ulong NewSize = GetAttrSize(Group, Element, Value);

            // NewSize reads the raw data now stored for the tag, so it must be taken after the
            // Add. The subtraction always runs larger minus smaller so the ulong never wraps.
            // Example: old 10 bytes, new 4 bytes, so the dataset and its parents shrink by 6.
            if (NewSize > OldSize)
            {
                //Propapagte size changes of this sub dataset across the whole data set tree
                ulong SizeDiff = NewSize - OldSize;
                AccumulatedSizeChanges += SizeDiff;
                IncreaseParentSize(SizeDiff);
            }
            else
            {
                //Propapagte size changes of this sub dataset across the whole data set tree 
                ulong SizeDiff = OldSize - NewSize;
                AccumulatedSizeChanges -= SizeDiff;
                DecreaseParentSize(SizeDiff);
            }
        }

        /// <summary>
        /// The Keyword packs the group in the high 16 bits and the element in the low 16. Example:
        /// 0x7FE00010 gives group 0x7FE0, element 0x0010. The uint cast keeps groups of 0x8000 and
        /// above from sign-extending.
        /// </summary>
        public void Set(Keyword Tag, double Value, bool DeepCopy = false) { Set((int)((uint)Tag >> 16), (int)Tag & 0xFFFF, Value, DeepCopy, null); }
        public void Set(Keyword Tag, double[] Values, bool DeepCopy = false) { Set((int)((uint)Tag >> 16), (int)Tag & 0xFFFF, Values, DeepCopy, null); }
        public void Set(Keyword Tag, float Value, bool DeepCopy = false) { Set((int)((uint)Tag >> 16), (int)Tag & 0xFFFF, Value, DeepCopy, null); }
        public void Set(Keyword Tag, float[] Values, bool DeepCopy = false) { Set((int)((uint)Tag >> 16), (int)Tag & 0xFFFF, Values, DeepCopy, null); }
        public void Set<T>(Keyword Tag, T Value, bool DeepCopy = false) { Set((int)((uint)Tag >> 16), (int)Tag & 0xFFFF, Value, DeepCopy, null); }
        /// <summary>
        /// These are plain casts, not conversions, so the stored type must match T exactly; for
        /// example, a boxed int cannot be read as long.
        /// </summary>
        public T Get<T>(Keyword Tag) { return (T)Dataset[Tag].Value; }
        public T[] GetValues<T>(Keyword tag) { return (T[])(Dataset[tag].Value); }
        public T Get<T>(int Group, int Tag) { return (T)Dataset[Group, Tag].Value; }


        /// <summary>
        /// Access to the wrapped DicomObjects.DicomDataSet
        /// </summary>
        /// <param name="Dataset"></param>
        /// <returns></returns>
        public static implicit operator DicomObjects.DicomDataSet(DcmDataSet Dataset) { return Dataset.m_WrappedDataset; }

        /// <summary>
        /// Access to the wrapped DicomObjects.DicomImage
        /// </summary>
        /// <param name="Dataset"></param>
        /// <returns></returns>
        public static implicit operator DicomObjects.DicomImage(DcmDataSet Dataset) { return Dataset.m_WrappedDicomImage; }

        /// <summary>
        /// return the PatientID
        /// </summary>
        /// <returns></returns>
        public string PatientID()
        {
            return Dataset.PatientID;
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the Dispose method is called.
        /// </summary>
        public void Dispose()
        {
            // Only an image-backed wrapper disposes anything; a wrapped DicomDataSet is left to
            // its owner.
            if (m_WrappedDicomImage != null)
                m_WrappedDicomImage.Dispose();
        }

        /// <summary>
        /// Import an image
        /// </summary>
        /// <param name="Image"></param>
        public void Import(System.Drawing.Image Image)
        {
            ExceptionUtilities.WrapException(() =>
            {
                m_WrappedDicomImage.Import(Image);
            });
        }

        /// <summary>
        /// Imports an image from a compressed tile. 
        /// </summary>
        /// <param name="CompressedTile">compressed image from tile</param>
        /// <param name="lWidth"></param>
        /// <param name="lHeight"></param>
        /// <param name="lBitDepth"></param>
        /// <param name="lChannelsPerImage"></param>
        /// <param name="photometricInterpretation"></param>
        /// <param name="eTransferSyntax"></param>
        /// <param name="OriginalCompression">original compression rate</param>
        /// <param name="InputCompressionType"></param>
        public void Import(System.IO.Stream CompressedTile, int lWidth, int lHeight, Int64 lBitDepth,
                      Int64 lChannelsPerImage, string photometricInterpretation,
                      WSITransferSyntaxes eTransferSyntax,  float OriginalCompression, string InputCompressionType)
        {
            string format;
            // JPEG baseline maps to "JPEG" and both JPEG 2000 syntaxes map to "J2K". Any other
            // syntax throws before the image is touched.
            if (eTransferSyntax == WSITransferSyntaxes.JPEG_BASELINE_1)
                format = "JPEG";
            else if (eTransferSyntax == WSITransferSyntaxes.JPEG2K
                  || eTransferSyntax == WSITransferSyntaxes.JPEG2K_LOSSLESS)
                format = "J2K";
            else
                throw new NotImplementedException("Import image with transfer syntax is not supported: " + TypeHelper.WSIUsableTransferSyntaxesTable[eTransferSyntax]);

            ExceptionUtilities.WrapException(() =>
            {
                m_WrappedDicomImage.Import(CompressedTile, format);
            });
        }

        /// <summary>
        /// converts an image and sets it using the given parameter
        /// </summary>
        /// <param name="TransferSyntax">Compression Method</param>
        /// <param name="GetData"></param>
        public void SetPixelData(string TransferSyntax, Func<int,Stream> GetData)
        {
            ExceptionUtilities.WrapException(() =>
            {
                m_WrappedDicomImage.SetPixelData(TransferSyntax, GetData);
            });
        }

        /// <summary>
        /// Returns a stream to the pixel data for manual decompression of an image.
        /// </summary>
        /// <param name="Frame"></param>
        /// <returns></returns>
        public System.IO.Stream GetPixelStream(int Frame)
        {
            return ExceptionUtilities.Try<System.IO.Stream>(() =>
            {
                var image = m_WrappedDicomImage.DataSet.GetPixelStream(Frame);
                // When no pixel stream is available, the frame's original pixel data is used
                // instead.
                if (image == null)
                {
                    string transferSyntax;
                    var originalPixels = m_WrappedDicomImage.DataSet.OriginalPixelData(Frame, out transferSyntax);
                    byte[] originalBytes = originalPixels as byte[];
                    if (originalBytes == null)
                    {
                        ushort[] originalUShorts = originalPixels as ushort[];
                        // Only byte[] and ushort[] pixel data are handled; any other array type
                        // returns null to the caller.
                        if (originalUShorts == null)
                            return null; // Not supported.

                        // Each ushort becomes two bytes, low byte first. Example: 0x1234 becomes
                        // 0x34, 0x12.
                        originalBytes = new byte[originalUShorts.Length * 2];
                        for (int i = 0; i < originalUShorts.Length; i++)
                        {
                            int pos = i * 2;
                            originalBytes[pos] = (byte)(originalUShorts[i] & 0x00FF);
                            originalBytes[pos + 1] = (byte)((originalUShorts[i] & 0xFF00) >> 8);
                        }
                    }
                    image = new System.IO.MemoryStream(originalBytes);
                }

                return image;
            });
        }

        /// <summary>
        /// clears cache
        /// </summary>
        public void ClearCaches()
        {
            ExceptionUtilities.WrapException(() => {
                m_WrappedDicomImage.ClearCaches();
            });
        }

        /// <summary>
        /// An array showing the dataset View
        /// </summary>
        public System.Array RawPixels
        {
            get
            {
                return ExceptionUtilities.Try<System.Array>(() =>
                    {
                        return m_WrappedDicomImage.RawPixels;
                    });
            }
        }

        /// <summary>
        /// The size of the image
        /// </summary>
        public System.Drawing.Size Size
        {
            get
            {
                return m_WrappedDicomImage.Size;

            }
        }

        /// <summary>
        /// Wrapper for writing dataset
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="TransferSyntax"></param>
        /// <param name="OmitBOT"></param>
        /// <param name="ExplicitLengthSequences"></param>
        public void Write(string FileName, String TransferSyntax, bool OmitBOT, bool ExplicitLengthSequences)
        {
            ExceptionUtilities.WrapException(() => {

                // This always writes the image's dataset, so the wrapper must hold a DicomImage.
                m_WrappedDicomImage.DataSet.Write(
                    FileName,
                    TransferSyntax,
                    100,
                    new DicomObjects.DicomDataSet(),
                    SetWriteBehaviours(OmitBOT, ExplicitLengthSequences)
                    );
            });
        }

        /// <summary>
        /// Unlike the association's settings, OmitBOT here controls seekable output, and
        /// ExplicitLengthSequences is inverted into the implicit-length flags.
        /// </summary>
        private DicomObjects.WriteBehaviours SetWriteBehaviours(bool OmitBOT, bool ExplicitLengthSequences)
        {
            return new DicomObjects.WriteBehaviours
            {
                AllowOddLengths = true,
                ChangeLossyUIDs = false,
                SeekableBotHandling = OmitBOT ? DicomObjects.Enums.BasicOffsetTableHandling.EmptyBasicOffsetTable : DicomObjects.Enums.BasicOffsetTableHandling.CreateBasicOffsetTable,
                ImplicitSequenceItemLength = !ExplicitLengthSequences,
                ImplicitSequenceLength = !ExplicitLengthSequences
            };
        }

        #region Private Functions

        /// <summary>
        /// Sets the VR for a given attribute
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Tag"></param>
        /// <param name="VR"></param>
        internal void SetVR(int Group, int Tag, _fenlaVik.VRs.VRs VR)
        {
            Dataset[Group, Tag].VR = TypeHelper.VRMapperTable[VR];
        }

        /// <summary>
        /// Clone Method
        /// </summary>
        public virtual Object Clone(bool Deep, string TransferSyntax = null)
        {
            // A shallow clone shares the wrapped dataset, the image and the parent list with the
            // original.
            if (!Deep)
                return MemberwiseClone();

            var newobj = new DcmDataSet();
            // The size is taken from the source, not from the Set calls that the merge into tmp
            // performs.
            newobj.AccumulatedSizeChanges = AccumulatedSizeChanges;

            // It doesn't matter whether or not we have a DcmDataSet or a DcmImage; we operate directly on the underlying dataset in both cases.
            var self = m_WrappedDicomImage != null ? m_WrappedDicomImage.DataSet : m_WrappedDataset;

            var tmp = new DcmDataSet();
            // MergeDataset copies attribute by attribute into a fresh wrapper, whose dataset then
            // replaces the one newobj created.
            MergeDataset(self, tmp, true);

            if (m_WrappedDicomImage != null)
            {
                newobj.m_WrappedDicomImage = ExceptionUtilities.Try<DicomObjects.DicomImage>(() =>
                {
                    return new DicomObjects.DicomImage();
                });
                // The image and the dataset field are given the same merged dataset, so both views
                // stay in step.
                newobj.m_WrappedDicomImage.DataSet = tmp.m_WrappedDataset;
                newobj.m_WrappedDataset = tmp.m_WrappedDataset;
            }
            else
            {
                newobj.m_WrappedDataset = tmp.m_WrappedDataset;
            }

            // The validation dataset is assigned, not merged.
            newobj.m_WrappedDataset.ValidationDataSet = self.ValidationDataSet;

            return newobj;
        }

        /// <summary>
        /// Merges a DicomDataset into a DcmDataset
        /// </summary>
        /// <param name="Dataset"></param>
        /// <param name="Target"></param>
        /// <param name="Deep"></param>
        /// <param name="PrivateBlockId"></param>
        internal static void MergeDataset(DicomObjects.DicomDataSet Dataset, DcmDataSet Target, bool Deep = false, int PrivateBlockId = 0)
        {
            foreach (DicomObjects.DicomAttribute attr in Dataset)
            {
                // handle copying of [priv.group:0xXX] [priv.elem:0x0010] tag blocks used to identify which private tags are still valid. These are the only allowed non-zero private groups and are necessary for writing Private Files.
                int priv16tag = ((attr.Group & 1) != 0 && PrivateBlockId != 0) ? ((PrivateBlockId << 8) | (attr.Element & 0xff)) : attr.Element;

                if (attr.Value is IEnumerator<DicomObjects.DicomDataSet>)
                    throw new NotImplementedException("MergeDataset for DcmHugeSequence is not implemented yet.");
                else if (attr.Value is DcmSequence)
                    Target.Set(attr.Group, priv16tag, (attr.Value as DcmSequence).Clone(Deep) as DcmSequence, Deep);
                else if (attr.Value is DicomObjects.DicomDataSetCollection)
                    Target.Set(attr.Group, priv16tag, (attr.Value as DicomObjects.DicomDataSetCollection).Clone(Deep) as DicomObjects.DicomDataSetCollection, Deep);
                else if (attr.Value == null || attr.RawData == null)
                    Target.Set(attr.Group, attr.Element, (byte[])null, Deep);
                else if (attr.Value is DateTime)
                    Target.Set(attr.Group, priv16tag, Deep ? attr.RawData.Clone() : attr.Value, Deep);
                else if (IsBinaryVR(attr))
                    Target.Set(attr.Group, priv16tag, attr.Value, Deep, attr.VR);
                else if ((attr.Group & 1) == 1 && priv16tag == 0x10)
                    Target.Set(attr.Group, priv16tag, attr.Value, Deep);
                else
                    Target.Set(attr.Group, priv16tag, Deep ? attr.RawData.Clone() : attr.RawData, Deep);

                // Private attributes get their source VR reapplied after Set.
                if ((attr.Group & 1) != 0)
                    Target.SetVR(attr.Group, priv16tag, attr.VR);
            }
        }

        /// <summary>
        /// Check whether a dataset contains a specified tag
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Element"></param>
        /// <returns></returns>
        public bool ContainsTag(int Group, int Element)
        {
            if (m_WrappedDicomImage != null)
            {
                // An image-backed wrapper asks the attribute whether it exists. A dataset-backed
                // one counts an attribute with a null value as absent.
                if (m_WrappedDicomImage.DataSet[Group, Element] == null) { return false; }
                return m_WrappedDicomImage.DataSet[Group, Element].Exists;
            }
            else
                return m_WrappedDataset[Group, Element].Value != null;
        }

        /// <summary>
        /// Sets the VR for a given attribute
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Element"></param>
        /// <param name="VR"></param>
        internal void SetVR(int Group, int Element, string VR)
        {
            if (m_WrappedDicomImage != null)
                m_WrappedDicomImage.DataSet[Group, Element].VR = VR;
            else
                m_WrappedDataset[Group, Element].VR = VR;
        }

        /// <summary>
        /// accessor for the accumulated size change vby _this_ sub dataset and its children
        /// </summary>
        public ulong AccumulatedSizeChanges { get; private set; }

        /// <summary>
        /// Adds the Parent Sequence of this DataSet to the List
        /// </summary>
        /// <param name="Parent"></param>
        internal void AddParent(DcmSequence Parent)
        {
            if (Parent != null)
            {
                if (m_Parents == null)
                    m_Parents = new List<IDcmSequence>();

                m_Parents.Add(Parent);
            }
        }

        /// <summary>
        /// Returns the raw data of the attribute
        /// </summary>
        /// <param name="Tag"></param>
        /// <returns></returns>
        public System.Array GetRawData(Keyword Tag)
        {
            System.Array raw = null;
            ExceptionUtilities.WrapException(() =>
            {
                raw = Dataset[Tag].RawData;
            });
            return raw;
        }

        /// <summary>
        /// Remove the DicomElement specified from this dataset
        /// Size Decrease has to be propagated
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Element"></param>
        public void Remove(ExtendedKeyword Group, ExtendedKeyword Element)
        {
            // The sequence is unlinked and the size measured before removal, because the raw data
            // is gone once the attribute is removed.
            if (Dataset[(int)Group, (int)Element].Value is DcmSequence)
            {
                //Will decrease my size by [StoredAttributeSize] + c_fSequenceOverhead
                (Dataset[(int)Group, (int)Element].Value as DcmSequence).OnDeletedFrom(this);
            }

            //Get size of to be deleted element
            ulong SizeDecrease = GetAttrSize(Group, Element, Dataset[(int)Group, (int)Element].Value);
            ExceptionUtilities.WrapException(() =>
            {
                Dataset.Remove((int)Group, (int)Element);
            });

            //Own and parents
            OnSizeDecreased(SizeDecrease);
        }

        /// <summary>
        /// Remove the DicomElement specified from this dataset
        /// Size Decrease has to be propagated
        /// </summary>
        /// <param name="Tag"></param>
        public void Remove(Keyword Tag)
        {
            // The order is the same as in the group/element overload: unlink, measure, then
            // remove.
            if (Dataset[Tag].Value is DcmSequence)
            {
                //Will decrease my size by [StoredAttributeSize] + c_fSequenceOverhead
                (Dataset[Tag].Value as DcmSequence).OnDeletedFrom(this);
            }

            //Get size of to be deleted element
            ulong SizeDecrease = GetAttrSize(Tag, Dataset[Tag].Value);
            ExceptionUtilities.WrapException(() => { Dataset.Remove(Tag); });

            //Own and parents
            OnSizeDecreased(SizeDecrease);
        }

        /// <summary>
        /// Is called when the dataset raising the call is about to remove itself from this Ds
        /// via IDcmSq.Remove(IDcmDs)
        /// </summary>
        /// <param name="FormerParent"></param>
        public void OnDeletedFrom(IDcmSequence FormerParent)
        {
            // m_Parents is created only in AddParent, so this requires a parent to have been added
            // before.
            m_Parents.Remove(FormerParent);
        }

        /// <summary>
        /// called to notify a size decrease
        /// </summary>
        /// <param name="SizeDecrement"></param>
        internal void OnSizeDecreased(ulong SizeDecrement)
        {
            // The decrement must not exceed the tracked total, because ulong subtraction would
            // wrap around.
            AccumulatedSizeChanges -= SizeDecrement;
            DecreaseParentSize(SizeDecrement);
        }

        /// <summary>
        /// Called to notify a size increase
        /// </summary>
        /// <param name="SizeIncrement"></param>
        internal void OnSizeIncreased(ulong SizeIncrement)
        {
            AccumulatedSizeChanges += SizeIncrement;
            IncreaseParentSize(SizeIncrement);
        }

        #endregion Private Functions

        #region Helpers

        private static bool IsBinaryVR(DicomObjects.DicomAttribute attr)
        {
            // Attributes with these VRs are copied with their VR passed explicitly to Set.
            return attr.VR == TypeHelper.VRMapperTable[_fenlaVik.VRs.VRs.SQ] ||
                attr.VR == TypeHelper.VRMapperTable[_fenlaVik.VRs.VRs.OB] ||
                attr.VR == TypeHelper.VRMapperTable[_fenlaVik.VRs.VRs.OF] ||
                attr.VR == TypeHelper.VRMapperTable[_fenlaVik.VRs.VRs.OW] ||
                attr.VR == TypeHelper.VRMapperTable[_fenlaVik.VRs.VRs.UN] ||
                attr.VR == TypeHelper.VRMapperTable[_fenlaVik.VRs.VRs.OT] ||
                attr.VR == TypeHelper.VRMapperTable[_fenlaVik.VRs.VRs.FL];
        }

        private void Init()
        {
            // 16 bytes: 4 for the tag, 4 for the VR and 8 for the length.
            AccumulatedSizeChanges = c_OverEstimatedAttributeOverheadSize;
        }

        private DicomObjects.DicomDataSet Dataset
        {
            get
            {
                // An image's dataset takes precedence over the dataset field whenever an image is
                // held.
                if (m_WrappedDicomImage != null)
                    return m_WrappedDicomImage.DataSet;
                else
                    return m_WrappedDataset;
            }
        }

        private ulong GetAttrSize<T>(ExtendedKeyword Group, ExtendedKeyword Element, T Value)
        { return GetAttrSize((int)Group, (int)Element, Value); }

        private ulong GetAttrSize<T>(int Group, int Element, T Value)
        { return GetAttrSize((Dataset[Group, Element].RawData as byte[]), Value); }

        private ulong GetAttrSize<T>(DicomObjects.Enums.Keyword Tag, T Value)
        { return GetAttrSize((Dataset[Tag].RawData as byte[]), Value); }

        private ulong GetAttrSize<T>(byte[] ArrayValue, T Value)
        {
            // A sequence counts as its overestimated size, and anything else as its raw byte
            // length. Example: 6 raw bytes count as 6; raw data that is not a byte[] counts as 0.
            if (Value is DcmSequence)
                return (Value as DcmSequence).OverEstimatedSize;
            else if (ArrayValue == null)
                return 0;
            else
                return (ulong)ArrayValue.Length;
        }

        private void IncreaseParentSize(ulong SizeDiff)
        {
            // AddParent only accepts DcmSequence, so these casts hold.
            if (m_Parents != null)
                foreach (var parent in m_Parents)
                    ((DcmSequence)parent).OnSizeIncreased(SizeDiff);
        }

        private void DecreaseParentSize(ulong SizeDiff)
        {
            if (m_Parents != null)
                foreach (var parent in m_Parents)
                    ((DcmSequence)parent).OnSizeDecreased(SizeDiff);
        }
        #endregion Helpers

    }
}
