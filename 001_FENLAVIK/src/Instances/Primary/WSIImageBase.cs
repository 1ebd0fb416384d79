/*
 * Holds the dataset of a whole-slide microscopy image instance and the logic its concrete image
 * kinds share. The constructor checks the common metadata and clones it into a new dataset,
 * assigns an instance number and creates an empty shared functional group item. It also decides
 * from the transfer syntax whether incoming frames carry JPEG or JPEG 2000 wrappers to strip.
 * Frames pass through RemoveJPEGHeaders before Image.Import, and PrepareWriting then fills module
 * attributes, the image type and shared pixel measures in a fixed order. Concatenation members
 * track which piece of a split instance is being written, and most properties read or write
 * dataset attributes directly.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using _fenlaVik.VRs;

namespace _fenlaVik
{
    public class WSIImageBase : CompositeInstance
    {
        /// <summary>
        /// Compared with the dataset's photometric interpretation to decide whether greyscale
        /// presentation attributes are written.
        /// </summary>
        public const string c_GreyscalePhotometricInterpretation = "MONOCHROME2";
        /// <summary>
        /// Concatenation members are numbered from 1, while the first member's frame offset is 0
        /// because no frames precede it.
        /// </summary>
        public const ushort c_FirstInConcatenationNumber = 1;
        public const int c_FirstInstanceNumber = 1;
        public const ushort c_FirstConcatenationFrameOffsetNumber = 0;
        protected bool aw = false;
        /// <summary>
        /// Set together with the next flag only by CheckIfJPEGHeaderRemovalNeeded; at most one of
        /// the two is ever true.
        /// </summary>
        private bool m_IsJFIFRemovalNeeded = false;
        private bool m_IsJP2RemovalNeeded = false;
        /// <summary>
        /// Set only through SetEfficientSoUsableLocalizer, because the setter is private.
        /// </summary>
        internal RegionLocalizer EfficientSoUsableLocalizer
        {
            get;
            private set;
        }
        public bool HasExtendedFocus
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "Kep because of symmetrical appearence for the get")]
            private get;
            set;
        }
        public bool IsAllowedSkippingFrameContentMacro { get; set; }
        /// <summary>
        /// Number of fractional digits used when pixel measures are merged into the shared
        /// functional group; the main constructor sets it to 15.
        /// </summary>
        public virtual int PixelSizeFractionalDigitNumber { get; set; }
        internal WSIImageBase()
        {

        }
        /// <summary>
        /// Order matters here. The metadata is checked before use, and the slide label is
        /// complemented on the common metadata before its dataset is cloned. The instance number is
        /// set only after DataSet exists, because the InstanceNumber setter writes into it.
        /// </summary>
        internal WSIImageBase(CommonWSIMetadata BaseData, WholeSlideMicroscopyImageData ImageData = null, int InstanceNumber = int.MinValue, string OverWriteTransferSyntax = null)
        {
            PixelSizeFractionalDigitNumber = 15;
            BaseData.CheckDataset();
            CommonImageData = BaseData;
            ComplementSlideLabelModule(CommonImageData);
            DataSet = BaseData.CloneDataset(true,OverWriteTransferSyntax);
            InitSOPCommonModuleAttrs();
            InitMultiFrameFunctionalGroupsModuleAttrs(InstanceNumber);
            if (ImageData != null)
            {
                WholeSlideMicroscopyImageData = ImageData;

            }
            CreateSharedFunctionalGroup();
            // The header handling is chosen from BaseData's transfer syntax.
            CheckIfJPEGHeaderRemovalNeeded(BaseData.TransferSyntax);
        }

        internal string StudyDescription
        {
            get
            {
                return DataSet.Get<string>(Keyword.StudyDescription);
            }
        }

        /// <summary>
        /// Only stores the three values; they reach the dataset when SetImageTypeAttr runs during
        /// PrepareWriting.
        /// </summary>
        internal void SetDefaultImageType(ImageOriginTypes OriginType, ImageFlavorTypes FlavorType, DerivedPixelTypes DerivedPixelType = DerivedPixelTypes.NONE)
        {
            ImageFlavorType = FlavorType;
            ImageOriginType = OriginType;
            this.DerivedPixelType = DerivedPixelType;
        }
        public VRs.WSITransferSyntaxes TransferSyntax
        {
            get
            {
                // Maps the dataset's original transfer syntax string back to its enum value
                // through a lookup table.
                return TypeHelper.WSIUsableTransferSyntaxesMapperToEnumsTable[DataSet.OriginalTS];
            }
        }

        internal ImageFlavorTypes ImageFlavorType { get; set; }

        internal WholeSlideMicroscopyImageData WholeSlideMicroscopyImageData
        {
            get;
            set;
        }


        /// <summary>
        /// Expects at least six values in the attribute. Each is parsed with the invariant culture,
        /// so a dot is the decimal separator whatever the machine's locale.
        /// </summary>
        internal double[] ImageOrientationSlide
        {
            get
            {
                double[] lOrientation = new double[6];
                string[] OrientationStr = DataSet.GetValues<string>(Keyword.ImageOrientationSlide);
                for (int n = 0; n < 6; n++)
                {
                    lOrientation[n] = double.Parse(OrientationStr[n], CultureInfo.InvariantCulture);
                }

                return lOrientation;


            }

        }

        public ushort BitsStored
        {
            get
            {
                return DataSet.Get<ushort>(Keyword.BitsStored);
            }

        }
        public ushort SamplesperPixel
        {
            get
            {
                return DataSet.Get<ushort>(Keyword.SamplesPerPixel);
            }
        }
        public ushort Rows
        {
            get
            {
                return DataSet.Get<ushort>(Keyword.Rows);
            }
        }
        public ushort Columns
        {
            get
            {
                return DataSet.Get<ushort>(Keyword.Columns);
            }
        }

        public string PhotometricInterpretation
        {
            get
            {
                return DataSet.Get<string>(Keyword.PhotometricInterpretation);
            }

        }

        public ImageOriginTypes ImageOriginType { get; set; }
        public DerivedPixelTypes DerivedPixelType { get; set; }

        public uint TotalPixelMatrixColumns
        {
            get
            {
                return DataSet.Get<uint>(Keyword.TotalPixelMatrixColumns);
            }
            internal set
            {
                DataSet.Set(Keyword.TotalPixelMatrixColumns, value);
            }
        }
        public uint TotalPixelMatrixRows
        {
            get
            {
                return DataSet.Get<uint>(Keyword.TotalPixelMatrixRows);
            }
            internal set
            {
                DataSet.Set(Keyword.TotalPixelMatrixRows, value);
            }
        }
        /// <summary>
        /// Lock object; OnNewConcatInstanceStarted holds it while incrementing
        /// InConcatenationNumber.
        /// </summary>
        protected internal object m_DataSetSyncForMetaItemThreadObj = new object();

        /// <summary>
        /// Parses the raw AcquisitionDateTime value (tag 0008,002A) field by field and returns it
        /// as a Windows file time in UTC, with microseconds added as 100-nanosecond ticks. When the
        /// attribute is absent it returns 0 with both offsets 0. OffsetOfThisSystemInMinutes
        /// reports the current offset of the running machine, not of the acquisition.
        /// </summary>
        public long GetAcquisitionDateTime(out int OffsetFromUTCInMinutes, out int OffsetOfThisSystemInMinutes)
        {
            OffsetFromUTCInMinutes = 0;
            OffsetOfThisSystemInMinutes = 0;
            if (!DataSet.ContainsTag(0x8, 0x2a))
            {
                return 0;
            }

            var AcquisitionTimeArray = (byte[])DataSet.GetRawData(Keyword.AcquisitionDateTime);

            string strDA = System.Text.Encoding.ASCII.GetString(AcquisitionTimeArray);
            // Only the year is required. Each later two-digit field keeps its default (month and
            // day 1, time parts 0) when the string ends, or when a sign or whitespace stands at
            // its position.
            int nYears = int.Parse(strDA.Substring(0, 4));
            int nMonths = 1;
            if ((strDA.Length > 4) && (((strDA[4] != '+') && (strDA[4] != '-')) && !char.IsWhiteSpace(strDA[4])))
            {
                nMonths = int.Parse(strDA.Substring(4, 2));
            }
            int nDay = 1;
            if ((strDA.Length > 6) && (((strDA[6] != '+') && (strDA[6] != '-')) && !char.IsWhiteSpace(strDA[6])))
            {
                nDay = int.Parse(strDA.Substring(6, 2));
            }
            int nHour = 0;
            if ((strDA.Length > 8) && (((strDA[8] != '+') && (strDA[8] != '-')) && !char.IsWhiteSpace(strDA[8])))
            {
                nHour = int.Parse(strDA.Substring(8, 2));
            }
            int nMinute = 0;
            if ((strDA.Length > 10) && (((strDA[10] != '+') && (strDA[10] != '-')) && !char.IsWhiteSpace(strDA[10])))
            {
                nMinute = int.Parse(strDA.Substring(10, 2));
            }
            int nSeconds = 0;
            if ((strDA.Length > 12) && (((strDA[12] != '+') && (strDA[12] != '-')) && !char.IsWhiteSpace(strDA[12])))
            {
                nSeconds = int.Parse(strDA.Substring(12, 2));
            }
            int nUSeconds = 0;
            int nTimezonePos = -1;
            // A zone sign is looked for only from index 14 on. A sign at an earlier position only
            // ends the field parsing above, and the offset then comes from TimezoneOffsetFromUTC.
            if (strDA.Length > 14)
            {
                nTimezonePos = strDA.IndexOfAny(new char[] { '+', '-' }, 14);
            }
            // Fraction digits run from index 15 to just before the zone sign, or to the last digit
            // when there is no zone. Example: .123 gives three digits, so 123 is multiplied by 10
            // three times, giving 123000 microseconds.
            if ((strDA.Length > 14) && (strDA[14] == '.'))
            {
                int nLast = nTimezonePos - 1;
                if (nTimezonePos == -1)
                {
                    for (int n = (strDA.Length - 1); n >= 15; n--)
                    {
                        if (char.IsDigit(strDA[n]))
                        {
                            nLast = n;
                            break;
                        }
                    }
                }
                int lPicoSecondDigits = nLast - 14;
                nUSeconds = int.Parse(strDA.Substring(15, lPicoSecondDigits));
                for (int n = 0; n < (6 - lPicoSecondDigits); n++)
                {
                    nUSeconds *= 10;
                }
            }

            if (nTimezonePos != -1)
            {
                // The zone is a sign, two hour digits and two minute digits, and the minutes take
                // the sign of the hours. Example: -0130 gives -1 hour and 30 minutes, so -60 - 30
                // = -90.
                int nHours = int.Parse(strDA.Substring(nTimezonePos, 3));
                int nMins = int.Parse(strDA.Substring(nTimezonePos + 3, 2));
                OffsetFromUTCInMinutes = nHours * 60 + nMins * ((nHours < 0) ? -1 : 1);
            }
            else if (!GetTimezoneOffsetFromUTCInMinutes(out OffsetFromUTCInMinutes))
            {
                // int.MinValue signals that no offset is known, and it is returned to the caller
                // as is.
                OffsetFromUTCInMinutes = int.MinValue;
            }
            // Offsets outside -840 to +720 minutes are replaced by 0 only for this conversion; the
            // out value keeps what was parsed, or int.MinValue.
            DateTimeOffset dTOclaimed = new DateTimeOffset(nYears, nMonths, nDay, nHour, nMinute, nSeconds, 0, TimeSpan.FromMinutes(((OffsetFromUTCInMinutes < -840) || (OffsetFromUTCInMinutes > 720)) ? 0 : OffsetFromUTCInMinutes));

            DateTime strDU = DateTime.UtcNow;
            // Local time minus UTC time gives this machine's current offset, e.g. 60 minutes for a
            // zone one hour east of UTC.
            var strDT = DateTime.Now - strDU;
            OffsetOfThisSystemInMinutes = (int)strDT.TotalMinutes;

            // ToFileTime counts 100-nanosecond ticks, so each microsecond adds 10.
            return dTOclaimed.UtcDateTime.ToFileTime() + 10 * nUSeconds;
        }

        public double AcquisitionDuration
        {
            get
            {
                // Tag 0018,9073 is Acquisition Duration; without it the duration reads as 0.
                if (!DataSet.ContainsTag(0x18, 0x9073))
                {
                    return 0;
                }
                return DataSet.Get<double>(Keyword.AcquisitionDuration);
            }
        }

        /// <summary>
        /// Returns false with offset 0 when the attribute is null or empty. Otherwise it reads the
        /// same sign, hours and minutes layout as the zone in GetAcquisitionDateTime, e.g. +0530
        /// becomes 5 * 60 + 30 = 330.
        /// </summary>
        public bool GetTimezoneOffsetFromUTCInMinutes(out int OffsetFromUTCInMinutes)
        {
            string strTimezoneOffsetFromUTC = DataSet.Get<string>(Keyword.TimezoneOffsetFromUTC);
            if (String.IsNullOrEmpty(strTimezoneOffsetFromUTC))
            {
                OffsetFromUTCInMinutes = 0;
                return false;
            }

            int nHours = int.Parse(strTimezoneOffsetFromUTC.Substring(0, 3));
            int nMins = int.Parse(strTimezoneOffsetFromUTC.Substring(3, 2));
            OffsetFromUTCInMinutes = nHours * 60 + nMins * ((nHours < 0) ? -1 : 1);
            return true;
        }

        public double AdjacentColPixelSpacing
        {
            get
            {
                return this.PixelMeasuresData.AdjacentColPixelSpacing;
            }
        }
        public double AdjacentRowPixelSpacing
        {
            get
            {
                return this.PixelMeasuresData.AdjacentRowPixelSpacing;
            }
        }
        public double SliceThickness
        {
            get
            {
                return this.PixelMeasuresData.SliceThickness;
            }

        }
        internal PixelMeasuresData PixelMeasuresData { get; set; }


        internal string FrameofReferenceUID
        {
            get
            {
                return DataSet.Get<string>(Keyword.FrameOfReferenceUID);
            }

        }

        internal string PositionReferenceIndicator
        {
            get
            {
                return DataSet.Get<string>(Keyword.PositionReferenceIndicator);
            }
        }
        protected internal ulong AccumulatedApproximatedSize { get; set; } = 0;



        protected internal int NumberOfFrames
        {
            get
            {
                // Read back as a string attribute, so the value is parsed on each read.
                return int.Parse(DataSet.Get<string>(Keyword.NumberOfFrames));
            }
            set
            {
                if ((value < 0) || (value > int.MaxValue))
                    throw new ArgumentException("Invalid number of frames");
                DataSet.Set(Keyword.NumberOfFrames, value);
            }

        }
        protected internal int InstanceNumber
        {
            get
            {
                return int.Parse(DataSet.Get<string>(Keyword.InstanceNumber));
            }
            set
            {
                // Instance numbers start at c_FirstInstanceNumber, so zero and negative values are
                // rejected.
                if (value < 1)
                    throw new ArgumentException("Instance Number cannot be less than " + c_FirstInstanceNumber.ToString());
                DataSet.Set(Keyword.InstanceNumber, value);
            }

        }

        protected internal _fenlaVik.Interfaces.IDcmSequence SharedFunctionalGroupsSequence { get; private set; }

        protected internal _fenlaVik.Interfaces.IDcmSequence PerFrameFunctionalGroupsSequence { get; set; }

        private _fenlaVik.Interfaces.IDcmSequence DimensionOrganizationSequence
        {
            get
            {
                return DataSet.GetWrappedSequence(Keyword.DimensionOrganizationSequence);
            }
        }

        private _fenlaVik.Interfaces.IDcmSequence DimensionIndexSequence
        {
            get
            {
                return DataSet.GetWrappedSequence(Keyword.DimensionIndexSequence);
            }
        }

        protected internal uint ConcatenationFrameOffsetNumber
        {
            get
            {
                return DataSet.Get<uint>(Keyword.ConcatenationFrameOffsetNumber);
            }
            set { DataSet.Set(Keyword.ConcatenationFrameOffsetNumber, value); }
        }
        protected internal string ConcatenationUID
        {
            get
            {
                return DataSet.Get<string>(Keyword.ConcatenationUID);
            }
            set { DataSet.Set(Keyword.ConcatenationUID, value); }
        }
        protected internal string SOPInstanceUIDofConcatenationSource
        {
            get
            {
                return DataSet.Get<string>(Keyword.SOPInstanceUIDOfConcatenationSource);
            }
            set { DataSet.Set(Keyword.SOPInstanceUIDOfConcatenationSource, value); }
        }

        protected internal ushort InConcatenationNumber
        {
            get
            {
                return DataSet.Get<ushort>(Keyword.InConcatenationNumber);
            }
            set
            {
                DataSet.Set(Keyword.InConcatenationNumber, value);
            }
        }

        protected internal CommonWSIMetadata CommonImageData
        {
            get;
            set;
        }

        protected internal OpticalPathsCommonData OpticalData
        {
            get
            {
                return CommonImageData.OpticalData;

            }
            // Creates empty common metadata on first use, so optical data can be assigned before
            // any other metadata exists.
            set
            {
                if (CommonImageData == null)
                {
                    CommonImageData = new CommonWSIMetadata();
                }
                CommonImageData.OpticalData = value;
            }
        }

        /// <summary>
        /// Validates a functional group's optical path IDs against the defined paths. With several
        /// paths the first ID must not be negative; with one path or none it must not exceed 0.
        /// Every ID must then be below the path count and appear only once. For example, IDs 0, 2,
        /// 2 against three paths give the set {0, 2}, whose size 2 is less than 3, so it throws.
        /// </summary>
        protected internal void CheckOpticalData(FunctionalGroupsData FunctionalGroupsData)
        {
            if (CommonImageData.OpticalData.Count > 1)
            {
                if (FunctionalGroupsData.OpticalPathIdentificationSequence[0] < 0)
                {
                    throw new DicomWSIWriterException("The optical path was not specified although there were more paths predefined!", Errors.OpticalPathDataInconsistencyError);
                }
            }
            else
            {
                if (FunctionalGroupsData.OpticalPathIdentificationSequence[0] > 0)
                {
                    throw new DicomWSIWriterException("When only one optical path is defined then only 0 is allowed as the explicitly defined optical path ID!", Errors.OpticalPathDataInconsistencyError);
                }
            }
            // The set is a shared field, so it is cleared before each check to drop the IDs left
            // from the previous call.
            m_RedundancyChecker.Clear();
            foreach (int n in FunctionalGroupsData.OpticalPathIdentificationSequence)
            {
                if (n >= CommonImageData.OpticalData.Count)
                {
                    throw new DicomWSIWriterException("The optical path ID given is invalid!", Errors.OpticalPathDataInconsistencyError);
                }
                m_RedundancyChecker.Add(n);
            }
            if (m_RedundancyChecker.Count < FunctionalGroupsData.OpticalPathIdentificationSequence.Length)
            {
                throw new DicomWSIWriterException("The same optical path ID was referenced more times!", Errors.OpticalPathDataInconsistencyError);
            }
        }

        private System.Collections.Generic.SortedSet< int> m_RedundancyChecker = new System.Collections.Generic.SortedSet<int>();



        private string PresentationLUTShape
        {
            set { DataSet.Set<string>(Keyword.PresentationLUTShape, value); }
        }

        private double RescaleIntercept
        {
            set { DataSet.Set(Keyword.RescaleIntercept, value); }
        }

        private double RescaleSlope
        {
            set { DataSet.Set(Keyword.RescaleSlope, value); }
        }

        private string VolumetricProperties
        {
            set { DataSet.Set<string>(Keyword.VolumetricProperties, value); }
        }

        private DateTime ContentDate
        {
            set { DataSet.Set(Keyword.ContentDate, value); }
        }

        private DateTime ContentTime
        {
            set { DataSet.Set(Keyword.ContentTime, value); }
        }

        internal protected _fenlaVik.Interfaces.IDcmDataSet Image
        {
            get
            {
                return DataSet;
            }
        }

        protected internal ISource Source { get; set; }

        /// <summary>
        /// Strips any JPEG or JPEG 2000 wrapper, then imports the frame with the given geometry and
        /// encoding parameters.
        /// </summary>
        protected internal void UseFrameProps(ByteStream Frame, int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string strPhotometricInterpretation, VRs.WSITransferSyntaxes eTransferSyntax, float OriginalCompression, string InputCompressionType = null)
        {
            string pictureType;
            var lstrm = RemoveJPEGHeaders(Frame, out pictureType);
            Image.Import(lstrm, lWidth, lHeight, lBitDepth, lChannelsPerImage, strPhotometricInterpretation, eTransferSyntax, OriginalCompression, InputCompressionType);
        }

        /// <summary>
        /// Content date and time are set first. Only a non-concatenated instance or the first
        /// member of a concatenation then merges the pixel measures into shared group item 0 and
        /// stores the sequence; later members skip both.
        /// </summary>
        protected internal virtual void SetMultiframeFunctionalGroupsModuleAttrs()
        {
            SetDataCreationStartTime();
            if ((ConcatenationUID == null) || (InConcatenationNumber == 1))
            {
                PixelMeasuresData.MergeAttrsTo(SharedFunctionalGroupsSequence[0], PixelSizeFractionalDigitNumber);
                DataSet.Set(Keyword.SharedFunctionalGroupsSequence, SharedFunctionalGroupsSequence);
            }

        }

        /// <summary>
        /// Runs in a fixed order: module attributes first, then the shared functional group, then
        /// the image type, which writes into item 0 of that group; ColorSpace is removed last.
        /// </summary>
        protected virtual void PrepareWriting()
        {
            SetGeneralImageModuleAttrs();
            SetWholeSlideMicroscopyImageModuleAttrs();
            SetMultiframeFunctionalGroupsModuleAttrs();
            SetImageTypeAttr();
            RemoveNegligibleAttrs();
        }

        /// <summary>
        /// Gives every dimension organization a fresh UID and rewrites the dimension index items to
        /// match. The loop runs backward, so removing a duplicate does not shift items still to be
        /// visited, and the last occurrence of a UID is kept. Example: UIDs A, B, A become a new A'
        /// at index 2 and B' at index 1, and the A at index 0 is dropped, leaving B', A'.
        /// </summary>
        protected internal void ChangeDimensionOrganizationUIDs()
        {
            var lEncounteredOldUIDs = new SortedDictionary<string, string>();
            for (int n = DimensionOrganizationSequence.Count - 1; n >= 0; n--)
            {
                var lCurDO = DimensionOrganizationSequence[n];
                string lCurrentUID = lCurDO.Get<string>(Keyword.DimensionOrganizationUID);
                if (lEncounteredOldUIDs.ContainsKey(lCurrentUID))
                {
                    DimensionOrganizationSequence.Remove(lCurDO);
                    continue;
                }

                string lNewUID = TypeHelper.GetNewDicomUID();
                lEncounteredOldUIDs[lCurrentUID] = lNewUID;
                lCurDO.Set(Keyword.DimensionOrganizationUID, lNewUID);
            }
            if (DimensionIndexSequence != null)
            {
                for (int n = 0; n < DimensionIndexSequence.Count; n++)
                {
                    var lCurDI = DimensionIndexSequence[n];
                    string lCurrentUID = lCurDI.Get<string>(Keyword.DimensionOrganizationUID);
                    // Each index item must refer to a UID seen in the organization loop, otherwise
                    // the dictionary lookup throws KeyNotFoundException.
                    lCurDI.Set(Keyword.DimensionOrganizationUID, lEncounteredOldUIDs[lCurrentUID]);
                }

            }
        }

        /// <summary>
        /// Makes the barcode and label text appear together. When only one is set, the other
        /// becomes an empty string; when both or neither are set, nothing changes.
        /// </summary>
        private void ComplementSlideLabelModule(CommonWSIMetadata BaseData)
        {
            if (BaseData.BarCode != null)
            {
                if (BaseData.LabelText == null)
                {
                    BaseData.LabelText = "";
                }
            }
            else if (BaseData.LabelText != null)
            {
                BaseData.BarCode = "";
            }
        }

        /// <summary>
        /// Builds the value as origin\PRIMARY\flavor\derived pixel type, e.g.
        /// ORIGINAL\PRIMARY\LABEL\NONE, and throws NotImplementedException for any enum value
        /// outside the listed cases. The same string is written as ImageType and as FrameType in a
        /// one-item sequence on the shared functional group.
        /// </summary>
        private void SetImageTypeAttr()
        {
            string tValue = null;

            switch (ImageOriginType)
            {
                case ImageOriginTypes.ORIGINAL:
                case ImageOriginTypes.DERIVED:
                    tValue = ImageOriginType.ToString();
                    break;
                default:
                    throw new NotImplementedException("Unhandled image origin type");
            }
            tValue += @"\PRIMARY\";

            switch (ImageFlavorType)
            {
                case ImageFlavorTypes.LABEL:
                case ImageFlavorTypes.OVERVIEW:
                case ImageFlavorTypes.THUMBNAIL:
                case ImageFlavorTypes.LOCALIZER:
                case ImageFlavorTypes.WHOLE_SLIDE_IMAGE:
                case ImageFlavorTypes.VOLUME:
                    tValue += ImageFlavorType.ToString();
                    break;
                default:
                    throw new NotImplementedException("Unhandled image flavor");
            }
            tValue += @"\";

            switch (DerivedPixelType)
            {
                case DerivedPixelTypes.NONE:
                case DerivedPixelTypes.RESAMPLED:
                    tValue += DerivedPixelType.ToString();
                    break;
                default:
                    throw new NotImplementedException("Unhandled derived pixel type");
            }

            CS newTypeCS = new CS(tValue);
            DataSet.Set<string>(Keyword.ImageType, (string)newTypeCS);
            _fenlaVik.Interfaces.IDcmDataSet lIT = __WrapperFactory.Instance.NewDcmDataSet();
            lIT.Set<string>(Keyword.FrameType, (string)newTypeCS);
            _fenlaVik.Interfaces.IDcmSequence litSeqType = __WrapperFactory.Instance.NewDcmSequence(Keyword.WholeSlideMicroscopyImageFrameTypeSequence);
            litSeqType.Add(lIT);
            // Requires item 0 of the shared functional groups sequence, which the constructor
            // creates or ReadFromDataset reads.
            SharedFunctionalGroupsSequence[0].Set(Keyword.WholeSlideMicroscopyImageFrameTypeSequence, litSeqType);
        }

        private void SetGeneralImageModuleAttrs()
        {
        }

        /// <summary>
        /// Merges the image-specific data if given, then fills fixed values. Multi-sample pixels
        /// get planar configuration 0, and MONOCHROME2 gets an identity presentation LUT with
        /// rescale intercept 0 and slope 1.
        /// </summary>
        private void SetWholeSlideMicroscopyImageModuleAttrs()
        {
            if (WholeSlideMicroscopyImageData != null)
                WholeSlideMicroscopyImageData.MergeAttrsTo(DataSet);

            VolumetricProperties = "VOLUME";
            if (SamplesperPixel > 1)
                DataSet.Set<UInt16>(Keyword.PlanarConfiguration, 0);

            if (DataSet.Get<string>(Keyword.PhotometricInterpretation) == c_GreyscalePhotometricInterpretation)
            {
                PresentationLUTShape = "IDENTITY";

                RescaleIntercept = 0.0;
                RescaleSlope = 1.0;
            }
        }

        private void InitMultiFrameFunctionalGroupsModuleAttrs(int InstanceNumber = int.MinValue)
        {
            // Values below 1, including the default int.MinValue, fall back to automatic numbering
            // from the common metadata.
            if (InstanceNumber >= 1)
            {
                this.InstanceNumber = InstanceNumber;
            }
            else
            {
                this.InstanceNumber = CommonImageData.GetNextInstanceNumber();
            }
        }

        private void SetDataCreationStartTime()
        {
            if ((ConcatenationUID == null) || (InConcatenationNumber == c_FirstInConcatenationNumber))
            {
                // Date and time come from the same DateTime.Now reading, so they describe one
                // moment; within a concatenation only the first member sets them.
                ContentDate = ContentTime = DateTime.Now;
            }
        }

        protected internal void OnSizeLimitReached()
        {
            CreateDataForFirstConcatenationInstance();
        }

        /// <summary>
        /// Starts a concatenation only once. The first call creates the source and concatenation
        /// UIDs, sets member number 1 and frame offset 0, and returns true; later calls return
        /// false and change nothing.
        /// </summary>
        protected internal bool CreateDataForFirstConcatenationInstance()
        {
            if (ConcatenationUID == null)
            {
                SOPInstanceUIDofConcatenationSource = TypeHelper.GetNewDicomUID();
                ConcatenationUID = TypeHelper.GetNewDicomUID();
                InConcatenationNumber = c_FirstInConcatenationNumber;
                ConcatenationFrameOffsetNumber = c_FirstConcatenationFrameOffsetNumber;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each new member gets its own instance UID and the next concatenation number. For a true
        /// multi-frame image the per-frame metadata is cleared, and the frame offset becomes the
        /// overall count written so far. For example, after 500 frames the second member starts at
        /// offset 500 with zero frames.
        /// </summary>
        protected internal string OnNewConcatInstanceStarted(bool IsTrueMultiFrame, uint OverallFrameWrittenCount)
        {
            InstanceUID = TypeHelper.GetNewDicomUID();
            lock (m_DataSetSyncForMetaItemThreadObj)
            {
                InConcatenationNumber++;
            }
            if (IsTrueMultiFrame)
            {
                ClearPerFrameMetadata();

                ConcatenationFrameOffsetNumber = OverallFrameWrittenCount;
                NumberOfFrames = 0;
            }
            return InstanceUID;
        }

        protected internal void CheckInstanceNumberCreation(int InstanceNumber)
        {
            // Explicit numbers of 1 or more are refused while automatic numbering is on.
            if (CommonImageData.AutomaticInstanceNumberCreation && InstanceNumber >= c_FirstInstanceNumber)
            {
                throw new InvalidOperationException("Automatic Instance Number Creation and giving them explicitly cannot be mixed!");
            }
        }

        protected internal void ClearPerFrameMetadata()
        {
            if (PerFrameFunctionalGroupsSequence != null)
            {
                PerFrameFunctionalGroupsSequence.Clear();
            }
        }
        /// <summary>
        /// Rebuilds the shared functional group and pixel measures from a dataset that already
        /// holds them. It requires item 0 with a PixelMeasuresSequence. A single pixel spacing
        /// value is used for both rows and columns, and numbers are parsed with the invariant
        /// culture.
        /// </summary>
        protected internal void ReadFromDataset()
        {
            SharedFunctionalGroupsSequence = DataSet.GetWrappedSequence(Keyword.SharedFunctionalGroupsSequence);
            var lSharedFGMacro = SharedFunctionalGroupsSequence[0].GetWrappedSequence(Keyword.PixelMeasuresSequence)[0];
            var lstrPixelSpacingAttr = lSharedFGMacro.GetValues<string>(Keyword.PixelSpacing);
            double lPixelSpacingRows = double.Parse(lstrPixelSpacingAttr[0], CultureInfo.InvariantCulture);
            double lPixelSpacingColumns = (lstrPixelSpacingAttr.Length > 1) ? double.Parse(lstrPixelSpacingAttr[1], CultureInfo.InvariantCulture) : lPixelSpacingRows;
            double lSliceThickness = double.Parse(lSharedFGMacro.Get<string>(Keyword.SliceThickness), CultureInfo.InvariantCulture);
            PixelMeasuresData = new PixelMeasuresData(lPixelSpacingRows, lPixelSpacingColumns, lSliceThickness);
        }

        private void CreateSharedFunctionalGroup()
        {
            // One empty item is added so later steps can write into
            // SharedFunctionalGroupsSequence[0].
            SharedFunctionalGroupsSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.SharedFunctionalGroupsSequence);
            var lSharedFGDataSet = __WrapperFactory.Instance.NewDcmDataSet();
            SharedFunctionalGroupsSequence.Add(lSharedFGDataSet);
        }

        private void RemoveNegligibleAttrs()
        {
            DataSet.Remove(Keyword.ColorSpace);
        }

        /// <summary>
        /// Baseline and extended JPEG syntaxes mark the JFIF header for removal, and the JPEG 2000
        /// and JPIP group marks the JP2 wrapper. Any other syntax clears both flags.
        /// </summary>
        private void CheckIfJPEGHeaderRemovalNeeded(String TransferSyntax)
        {
            if (
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.Tsjpeg]) ||
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.TsjpegBaselineProcess2And4]) ||
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.TsjpegExtProcess3And5typeRetired]) ||
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.TsjpegSpectralSelectNonhPNProcess6And8typeRetired]) ||
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.TsjpegFULLnSPECTRALnonHIERARCHICALNonHPnPROCESS7nANDnBOTH10nRETIRED]) ||
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.TsjpegFULLnSPECTRALnonHIERARCHICALPROCESS7nANDnBOTH9nRETIRED])
                )
            {
                m_IsJFIFRemovalNeeded = true;
                m_IsJP2RemovalNeeded = false;
            }
            else if
                (
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.Tsjpeg2000MC]) ||
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.Tsjpeg2000Lossless]) ||
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.Tsjpeg2000]) ||
                (TransferSyntax == TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.TsjpipEXT])
                )
            {
                m_IsJFIFRemovalNeeded = false;
                m_IsJP2RemovalNeeded = true;
            }
            else
            {
                m_IsJFIFRemovalNeeded = false;
                m_IsJP2RemovalNeeded = false;
            }
        }

        protected internal ByteStream RemoveJPEGHeaders(ByteStream JPEGPicture)
        {
            string lfmt;
            return RemoveJPEGHeaders(JPEGPicture, out lfmt);
        }

        /// <summary>
        /// A stream starting with 0xFF 0xD8 is handled as JPEG even when the transfer syntax did
        /// not ask for it, and Format is then JPEG. On the JPEG 2000 path Format comes from
        /// RemoveJP2Header, and it stays null when the stream is returned unchanged.
        /// </summary>
        protected internal ByteStream RemoveJPEGHeaders(ByteStream JPEGPicture, out string Format)
        {
            Format = null;
            bool lIsJfif = (JPEGPicture.Length >= 2) && (JPEGPicture[0] == 0xff) && (JPEGPicture[1] == 0xd8);
            if ((m_IsJFIFRemovalNeeded) || lIsJfif)
            {
                Format = "JPEG";
                return RemoveJFIFHeader(JPEGPicture);
            }
            if (m_IsJP2RemovalNeeded)
            {
                return RemoveJP2Header(JPEGPicture, out Format);
            }
            return JPEGPicture;
        }

        /// <summary>
        /// Expects the JPEG start marker at bytes 0-1, followed by an APP0 segment whose big-endian
        /// length at bytes 4-5 counts its own two length bytes. Anything shorter or different is
        /// returned unchanged. The stream is modified in place.
        /// </summary>
        private static ByteStream RemoveJFIFHeader(ByteStream JPEGPicture)
        {
            if ((JPEGPicture.Length < 6) || (JPEGPicture[2] != 0xff) || (JPEGPicture[3] != 0xe0))
            {
                return JPEGPicture;
            }
            long SegmentLength = (JPEGPicture[4] << 8) | JPEGPicture[5];
            // Example: a length of 16 puts the next marker at 4 + 16 = 20, so the start marker is
            // copied to bytes 18-19, just in front of it.
            long NextSegment = 4 + SegmentLength;
            long APP0StartOffset = NextSegment - 2;
            if ((NextSegment + 1) >= JPEGPicture.Length)
            {
                return JPEGPicture;
            }
            if ((JPEGPicture[NextSegment] == 0xff) && (JPEGPicture[NextSegment + 1] == 0xe0))
            {
                // A second APP0 segment is skipped as well. With a length of 10 read at bytes
                // 22-23, the offset grows by 12 to 30, two bytes before the next marker at 32.
                long Ptr = NextSegment + 2;
                if ((Ptr + 1) >= JPEGPicture.Length)
                {
                    return JPEGPicture;
                }
                SegmentLength = (JPEGPicture[Ptr] << 8) | JPEGPicture[Ptr + 1];
                APP0StartOffset += SegmentLength + 2;
            }
            if ((APP0StartOffset < 0) || ((APP0StartOffset + 1) >= JPEGPicture.Length))
            {
                return JPEGPicture;
            }
            // Copies the two start bytes over the last two bytes of the skipped part and passes
            // that position to SetCheatOffset.
            JPEGPicture[APP0StartOffset] = JPEGPicture[0];
            JPEGPicture[APP0StartOffset + 1] = JPEGPicture[1];
            JPEGPicture.SetCheatOffset(APP0StartOffset);
            return JPEGPicture;
        }

        /// <summary>
        /// When the first 12 bytes do not match the expected signature, the stream is treated as a
        /// raw codestream: Format is J2K and nothing changes. Otherwise boxes are walked from
        /// offset 12 by their length fields. A zero length stops the walk with the stream
        /// unchanged, and a length of 1 throws.
        /// </summary>
        private static ByteStream RemoveJP2Header(ByteStream JPEGPicture, out string Format)
        {
            Format = null;
            bool lIsContained = (JPEGPicture.Length >= 12) && (JPEGPicture[0] == 0) && (JPEGPicture[1] == 0) && (JPEGPicture[2] == 0) && (JPEGPicture[3] == 0xC)
                 && (JPEGPicture[4] == 0x6a) && (JPEGPicture[5] == 0x50) && (JPEGPicture[6] == 0x20) && (JPEGPicture[7] == 0x20)
                 && (JPEGPicture[8] == 0x0D) && (JPEGPicture[9] == 0x0A) && (JPEGPicture[10] == 0x87) && (JPEGPicture[11] == 0x0A);

            if (!lIsContained)
            {
                Format = "J2K";
                return JPEGPicture;
            }
            long pos = 12;
            long boxLength;
            long nextpos;

            do
            {
                boxLength = GetBoxLength(JPEGPicture, pos);

                if (boxLength == 0)
                {
                    return JPEGPicture;
                }
                if (boxLength == 1)
                {
                    throw new InvalidOperationException("Huge JPEG2000 streams are not supported!");
                }

                long boxTypePos = pos + 4;
                if ((boxTypePos + 4) > JPEGPicture.Length)
                {
                    throw new InvalidOperationException("Image stream is broken!");
                }
                //QUARKXPRESS has written it wrong. It has used "jp2h" instead of "jp2c" in its JP2K header;
                if ((JPEGPicture[boxTypePos] == 0x6a) | (JPEGPicture[boxTypePos + 1] == 0x70) | (JPEGPicture[boxTypePos + 2] == 0x32) | (JPEGPicture[boxTypePos + 3] == 0x68))
                {
                    Format = "J2K";
                    // The offset passed on is pos + boxLength + 8, which lies past the matching
                    // box and past the 8-byte length and type header of the box that follows.
                    if ((boxTypePos + boxLength + 4) > JPEGPicture.Length)
                    {
                        throw new InvalidOperationException("Image stream is broken!");
                    }
                    JPEGPicture.SetCheatOffset(boxTypePos + boxLength + 4);
                    return JPEGPicture;
                }

                nextpos = pos + boxLength;
                pos = nextpos;

            } while (nextpos < JPEGPicture.Length);
            // Reaching the end without a match returns the stream unchanged, with Format still
            // null.
            return JPEGPicture;
        }

        /// <summary>
        /// Reads four bytes at Pos as a big-endian number, weighting them 16777216, 65536, 256 and
        /// 1, so bytes 00 00 00 0C give 12. Throws when fewer than four bytes remain.
        /// </summary>
        private static long GetBoxLength(ByteStream JPEGPicture, long Pos)
        {
            if (JPEGPicture.Length < (Pos + 4))
            {
                throw new InvalidOperationException("Image stream is broken!");
            }
            long lMultipier = 16777216; //0x1000000;
            long lRet = 0;
            for (long n = Pos; n < (Pos + 4); n++)
            {
                lRet += lMultipier * JPEGPicture[n];
                lMultipier = lMultipier / 256;
            }
            return lRet;
        }

        /// <summary>
        /// Reads and writes the instance UID of the underlying dataset; OnNewConcatInstanceStarted
        /// replaces it for each concatenation member.
        /// </summary>
        public string InstanceUID
        {
            get
            {
                return Image.InstanceUID;
            }
            set
            {
                Image.InstanceUID = value;
            }

        }

        internal void SetEfficientSoUsableLocalizer(RegionLocalizer EfficientSoUsableLocalizer)
        {
            this.EfficientSoUsableLocalizer = EfficientSoUsableLocalizer;
        }



        /// <summary>
        /// True only when Manufacturer equals one fixed manufacturer string.
        /// </summary>
        public bool IsOwn
        {
            get
            {
                return Manufacturer == "CALVONOR Kft.";
            }
        }
        /// <summary>
        /// True only for the dimension organization type TILED_FULL; a missing attribute gives
        /// false.
        /// </summary>
        public bool IsTiledFull
        {
            get
            {
                string lTTL = DataSet.Get<string>(Keyword.DimensionOrganizationType);
                return (lTTL != null) && (lTTL == "TILED_FULL");
            }
        }

    }
}
