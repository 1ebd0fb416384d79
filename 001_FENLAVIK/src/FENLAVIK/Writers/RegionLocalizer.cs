/*
 * Builds and reads a DICOM instance that carries tile maps for each zoom level, plus private
 * attribute blocks describing the slide. In writing mode, event callbacks register zoom instances
 * and report frame metadata. A background actor thread, woken through a manual-reset event, turns
 * that metadata into one shared OptimizedMap per zoom level, keyed by the level's total row count.
 * Join ends the thread, and WriteInstance then serialises the maps from largest to smallest. In
 * reading mode, the dataset constructor checks the region map block and loads the private
 * properties, and GetOptimizedCustomMap decodes or derives maps on demand. m_MapSync guards the
 * tables shared by callbacks, the actor thread and Join.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using _fenlaVik.AbstarctionFW;
using _fenlaVik.Interfaces;
using _fenlaVik.MapHandlers;
using _fenlaVik.VRs;
using static _fenlaVik.MapHandlers.OptimizedMap;

namespace _fenlaVik
{
    /// <summary>
    /// Wraps the location in a Slide.
    /// </summary>
    internal class RegionLocalizer : WSIImageBase
    {
        /// <summary>
        /// Index, counted from the largest zoom level downwards, of the one extra level that
        /// OnNewZoomInstanceAttached asks to keep a complete map for, besides level 0. The writing
        /// constructor clamps it to the last available level. With 6 zoom level sizes, 6 - 1 = 5 is
        /// below 9 and becomes the index; with 12 sizes the index stays 9.
        /// </summary>
        internal const int c_MiniZoomlevelSizeIndexNeededByViewer = 9;

        //Tags, Group numbers
        //"CALVONOR REGION MAPS" Private Attribute's members
        internal const int c_RegionMapGroup = 0x0029;
        /// <summary>
        /// Element offsets inside the region map private block. The sequence element holds one item
        /// per distinct zoom level: WriteInstance writes them largest first, and
        /// GetOptimizedCustomMap and DifferentlySizedZoomLevelCount index them by zoom level.
        /// </summary>
        internal const int c_RegionMapsSequenceElement = 0x10;
        /// <summary>
        /// WriteInstance always writes 2 here, as IS text.
        /// </summary>
        internal const int c_MapRegionsVersion = 0x01;
        /// <summary>
        /// Only a nonzero sample count is written. Readers take the brightfield count when it is
        /// nonzero and the fluorescent count otherwise, as GetLimitedTemporalCustomMapByUnknownData
        /// does.
        /// </summary>
        internal const int c_BrightfieldSamplesPerPixel = 0x02; //varying members, depending on brightfield or fluorescent scan
        internal const int c_FluorescentSamplesPerPixel = 0x03; //”
        /// <summary>
        /// Stored as FD, a double; the reading constructor truncates it to a ulong byte count.
        /// </summary>
        internal const int c_ApproximatedSlideSize = 0x04;
        /// <summary>
        /// The reading constructor throws unless this is exactly GZIP or UNCOMPRESSED, while
        /// WriteInstance always writes GZIP.
        /// </summary>
        internal const int c_MapRegionsStreamCompressionMethodElement = 0x05; //Enumerated value:
                                                                              //a) GZIP – the stream under “MAP REGIONS” attribute is compressed by GZIP
                                                                              //b) UNCOMPRESSED – the stream under “MAP REGIONS” attribute is uncompressed (for debug purposes only)
        internal const int c_TileframeOrderElement = 0x06; //Enumerated value:
                                                           //a) MORTON– the tiles are arranged in the “Morton” space-filling curve
                                                           //b) ROW_COLUMN – the tiles are arranged in rows and columns
                                                           //Defines how the tiles are arranged in the “MAP REGIONS” data stream.

        internal const string c_RegionMaps = "CALVONOR REGION MAPS";
        /// <summary>
        /// Static, so every instance shares it: the writing constructor clears it and OnError sets
        /// it, which leaves the outcome of the most recent run visible through the type alone.
        /// </summary>
        public static bool ErrorDuringCreate;

        /// <summary>
        /// True unless the parameterless constructor ran. When false, GetOptimizedCustomMap builds
        /// tiled-full maps from the supplied scan data instead of decoding a stored sequence.
        /// </summary>
        internal bool HasMapFile { get; } = true;

        //"CALVONOR GENERAL PROPERTIES" Proprietary Data Element elements
        internal const int c_GeneralPropsGroup = 0x002B;
        internal const string c_GeneralProps = "CALVONOR GENERAL PROPERTIES";
        /// <summary>
        /// Offsets within the general properties block. MergeProprietaryGeneralProperties writes
        /// each element only when its matching Is flag in CommonImageData is set, and
        /// ReadProprietaryGeneralProperties sets that flag whenever the element exists.
        /// </summary>
        internal const int c_SlideOriginalSource = 0x01;
        internal const int c_SlideIsConfocal = 0x11;
        internal const int c_CompressionFactor = 0x21;
        internal const int c_DiskPosition = 0x31;
        internal const int c_FocusMap = 0x41;
        internal const int c_FocusLimit = 0x51;
        internal const int c_FocusLimitLO = 0x52;
        internal const int c_FocusLimitUP = 0x53;
        internal const int c_FlatFieldCorrection = 0x61;
        internal const int c_CompensationAlg = 0x71;
        internal const int c_ExtendedFocusAlg = 0x81;
        internal const int c_SlideIsDoubleWide = 0x91;

        //"CALVONOR PYRAMID PROPERTIES" Proprietary Data Element elements
        internal const int c_PyramidPropsGroup = 0x002D;
        internal const string c_PyramidProps = "CALVONOR PYRAMID PROPERTIES";
        /// <summary>
        /// Booleans in this block are written with bool.ToString as True or False text and read
        /// back with bool.Parse, so both sides must keep that spelling. The gamma value is a DS
        /// string limited to 16 characters.
        /// </summary>
        internal const int c_Sqrt2Resized = 0x01;
        internal const int c_Sharpened = 0x02;
        internal const int c_GammaApplied = 0x03;
        internal const int c_GammaValue = 0x04;

        //"CALVONOR CHANNEL PROPERTIES" Proprietary Data Element elements
        //Multiplicity 1 or 3, depending on the existance of FLUORESCENT_SAMPLES_PER_PIXEL
        internal const int c_ChannelPropsGroup = 0x002F;
        internal const string c_ChannelProps = "CALVONOR CHANNEL PROPERTIES";
        /// <summary>
        /// c_Channels holds a sequence with one item per channel. Every other offset in this group
        /// is looked up inside each item's own private block, not at the top level.
        /// </summary>
        internal const int c_Channels = 0x01;
        internal const int c_ZDiff = 0x11;
        internal const int c_XDiff = 0x12;
        internal const int c_YDiff = 0x13;
        internal const int c_FilterRealPosition = 0x21;
        internal const int c_IsMasterFilter = 0x22;
        internal const int c_StoringChannelNumber = 0x23;
        internal const int c_ExposurePercentage = 0x31;
        internal const int c_ExcitationPercentage = 0x32;
        internal const int c_DigitalGain = 0x41;
        internal const int c_ConfocalGain = 0x42;
        internal const int c_ZStackStepCount = 0x51;
        internal const int c_FirstZStackLevel = 0x52;
        internal const int c_ExtendedStepSize = 0x53;
        internal const int c_ExtendedStepCount = 0x54;
        internal const int c_ExposureTime = 0x61;
        internal const int c_ExcitationBandwidth = 0x71;
        internal const int c_EmissionBandwidth = 0x72;
        internal const int c_Active = 0x81;
        internal const int c_Modify = 0x82;
        internal const int c_Threshold = 0x91;
        internal const int c_RatioOfFovsContainingSample = 0xA1;
        internal const int c_AverageOfFocusQualityWithinNonemptyFovs = 0xA2;
        internal const int c_AverageOfFocusQualityWithinWholeSlide = 0xA3;

        //"CALVONOR SCAN INFORMATION PROPERTIES" Proprietary Data Element elements
        internal const int c_ScanInfoPropsGroup = 0x0031;
        internal const string c_ScanInfoProps = "CALVONOR SCAN INFORMATION PROPERTIES";
        /// <summary>
        /// Offsets within the scan information block. Numeric members are stored as IS or DS text
        /// and parsed back with int.Parse or double.Parse, so malformed text makes reading throw
        /// FormatException.
        /// </summary>
        internal const int c_ObjectiveName = 0x01;
        internal const int c_ObjectiveMagnification = 0x02;
        internal const int c_OptovarSize = 0x11;
        internal const int c_AdapterSize = 0x12;
        internal const int c_CameraType = 0x21;
        internal const int c_CameraRealBitdepth = 0x22;
        internal const int c_SlidePositionX = 0x31;
        internal const int c_SlidePositionY = 0x32;
        internal const int c_FluorSlideIndividuallyExpTime = 0x41;
        internal const int c_FluorSlideScanningAlgorithm = 0x51;
        internal const int c_FluorSlideFocusPlaneFindingStep = 0x61;
        internal const int c_FluorSlideFocusmapCreatingStep = 0x62;
        internal const int c_FluorSlideMaximumExposureTime = 0x71;
        internal const int c_FluorSlideFocusingType = 0x81;
        internal const int c_FluorSlideDoNotScanEmptyFovs = 0x91;
        internal const int c_FluorSlideMultispectralScanning = 0xA1;
        internal const int c_SlideContent = 0xB1;
        internal const int c_CameraImageDivisionsPerSide = 0xC1;
        internal const int c_PhysicalMagnify = 0xD1;
        internal const int c_TmaCoreFindingStat = 0xE1;
        internal const int c_ScannedFOVCount = 0xF1;
        internal const int c_ScannerCameraType = 0xF2;
        internal const int c_ObjectguideMaxHysteresisX = 0xF3;
        internal const int c_ObjectguideMaxHysteresisY = 0xF4;
        internal const int c_CameraRotation = 0xF5;
        internal const int c_IccProfileColorScheme = 0xF6;
        internal const int c_IccProfileWhitePoint = 0xF7;
        internal const int c_IccProfileGamma = 0xF8;
        internal const int c_BarcodeAnonymized = 0xFA;

        //"CALVONOR OVERVIEW IMAGE PROPERTIES" Proprietary Data Element elements
        internal const int c_OverviewPropsGroup = 0x0033;
        internal const string c_OverviewProps = "CALVONOR OVERVIEW IMAGE PROPERTIES";
        /// <summary>
        /// Corners of the preview and barcode regions, each written as IS text and parsed back as
        /// int.
        /// </summary>
        internal const int c_WholeSlidePreviewRoiLeft = 0x01;
        internal const int c_WholeSlidePreviewRoiTop = 0x02;
        internal const int c_WholeSlidePreviewRoiRight = 0x03;
        internal const int c_WholeSlidePreviewRoiBottom = 0x04;
        internal const int c_WholeSlideBarcodeRoiLeft = 0x11;
        internal const int c_WholeSlideBarcodeRoiTop = 0x12;
        internal const int c_WholeSlideBarcodeRoiRight = 0x13;
        internal const int c_WholeSlideBarcodeRoiBottom = 0x14;

        //"CALVONOR SCANMAP PROPERTIES" Proprietary Data Element elements
        internal const int c_ScanmapPropsGroup = 0x0035;
        internal const string c_ScanmapProps = "CALVONOR SCANMAP PROPERTIES";
        /// <summary>
        /// Offset and size of the original scan map, written as UL and read back as uint with no
        /// text conversion.
        /// </summary>
        internal const int c_OriginalScanmapROIOffsetXPixels = 0x01;
        internal const int c_OriginalScanmapROIOffsetYPixels = 0x02;
        internal const int c_OriginalScanmapWidthPixels = 0x03;
        internal const int c_OriginalScanmapHeightPixels = 0x04;

        //"CALVONOR COMPRESSION PROPERTIES" Proprietary Data Element elements
        internal const int c_CompressionPropsGroup = 0x0037;
        internal const string c_CompressionProps = "CALVONOR COMPRESSION PROPERTIES";
        /// <summary>
        /// Original compression type and factor, written as SL and read back as int.
        /// </summary>
        internal const int c_OriginalCompressionType = 0x01;
        internal const int c_OriginalCompressionFactor = 0x02;

        //"CALVONOR HISTOGRAM PROPERTIES" Proprietary Data Element elements
        //Multiplicity 2 ( + 1 optional)
        internal const int c_HistogramGroup = 0x0039;
        internal const string c_HistogramProps = "CALVONOR HISTOGRAM PROPERTIES";
        /// <summary>
        /// The module element holds a one-item sequence that wraps the standard histogram sequence
        /// built by WriteHistogramData.
        /// </summary>
        internal const int c_HistogramModule = 0x01;
        internal const int c_HistogramData = 0x02;

        /// <summary>
        /// Number of attached zoom instances whose frame metadata is not yet complete.
        /// OnNewZoomInstanceAttached increments it and OnAllFramesMetadataAdded decrements it, both
        /// through Interlocked because they run on caller threads. The actor thread keeps looping
        /// while the count is above zero.
        /// </summary>
        private int m_RemainingZoomLevelNumber;
        internal static int c_MinTileCountToProcess = 100;
        /// <summary>
        /// Largest frame count per XY plane seen so far among instances whose frames are all
        /// reported; a map that raises it decides m_TileframeOrder.
        /// </summary>
        ulong m_MaxTileCount;

        /// <summary>
        /// Maps each zoom level's TotalRows to the UID of the first instance attached for that
        /// level. As a SortedList it enumerates in ascending row count, which WriteInstance
        /// reverses so the largest level comes first.
        /// </summary>
        private SortedList<uint, string> m_TotalRowsToFirstConcatInstance = new SortedList<uint, string>();
        /// <summary>
        /// One TotalCols entry per distinct zoom level, appended in attach order. WriteInstance
        /// sorts the list descending so that index j pairs with the j-th largest TotalRows.
        /// </summary>
        private List<uint> m_TotalCols = new List<uint>();
        /// <summary>
        /// Set once, by the first Join. It is volatile because ThreadProc reads it to decide
        /// whether another pass is needed.
        /// </summary>
        private volatile bool m_IsWaitingForUs;
        /// <summary>
        /// Set by OnError or Cancel. It stops tile forwarding, ends the actor loop and makes Join
        /// throw.
        /// </summary>
        private bool m_Error;
        /// <summary>
        /// Set by Stop. It ends the actor loop and makes Join skip WriteInstance, without deleting
        /// files or throwing.
        /// </summary>
        private bool m_Stopped;
        /// <summary>
        /// Started only by the writing constructor; the other constructors leave it null, so Join
        /// is valid only on instances built for writing.
        /// </summary>
        private Thread m_Thread;

        /// <summary>
        /// Tells the actor thread that work may be pending. ThreadProc resets it under m_MapSync
        /// right after waking, so a WakeUp that arrives during a pass sets it again and causes one
        /// more pass.
        /// </summary>
        private ManualResetEvent m_ThreadExecutionEvent = new ManualResetEvent(false);
        /// <summary>
        /// Taken from the stored compression method when reading, and passed to each OptimizedMap
        /// that decodes a stored map.
        /// </summary>
        private bool m_AreMapsGZipCompressed;
        /// <summary>
        /// Transfer syntax that Join passes to WriteInstance; the writing constructor fixes it to
        /// JPEG 2000 lossless.
        /// </summary>
        private string m_TransferSyntax;

        /// <summary>
        /// Maps every instance UID, including later concatenation parts, to the OptimizedMap of its
        /// zoom level, so several keys can share one map. Guarded by m_MapSync.
        /// </summary>
        private SortedList<string, OptimizedMap> m_Maps = new SortedList<string, OptimizedMap>();

        /// <summary>
        /// UIDs of instances whose frame metadata is complete; the values are not used. Event
        /// callbacks add to it and the actor thread reads and drains it, which is why a concurrent
        /// dictionary is used.
        /// </summary>
        private ConcurrentDictionary<string, string> m_InstancesWithAllFramesGot = new ConcurrentDictionary<string, string>();
        private ITarget m_RegionLocalizerTarget;
        private IDcmDataSet m_OptimizedMapsInstance;
        /// <summary>
        /// Cache of maps by zoom level for the reading path, created lazily by
        /// GetOptimizedCustomMap. Smaller zoom-level keys hold larger maps.
        /// </summary>
        private SortedList<int, OptimizedMap> m_OptimizedMaps;
        /// <summary>
        /// Sequence from the region map block of the dataset being read; it stays null on instances
        /// created for writing.
        /// </summary>
        private IDcmSequence m_MapsDataSequence;
        /// <summary>
        /// Tile arrangement. When reading it comes from the stored enumerated value; when writing
        /// the actor thread chooses it from the largest completed map.
        /// </summary>
        private Orders m_TileframeOrder;
        private bool m_IsTiledFull;
        private uint m_WishedThumbnailWidth;
        private uint m_WishedThumbnailHeight;
        /// <summary>
        /// Clamped copy of c_MiniZoomlevelSizeIndexNeededByViewer. It stays 0 when no init data is
        /// given, and then only level 0 asks for a complete map.
        /// </summary>
        private int m_MiniZoomlevelSizeIndexNeededByViewer;
        /// <summary>
        /// Lock for m_Maps, the row and column tables and the stop and wait flags. Callbacks, the
        /// actor thread and Join all take it.
        /// </summary>
        private object m_MapSync = new object();
        /// <summary>
        /// Starts signalled, so Join does not wait unless WaitForStandardLocalizerIsDone has reset
        /// it; OnStandardLocalizerDone sets it again.
        /// </summary>
        private ManualResetEvent m_StandardLocalizerDoneEvent = new ManualResetEvent(true);
        /// <summary>
        /// Path returned by the target after writing; CleanUp deletes the file at this path.
        /// </summary>
        private string m_LocalizerFilePath;
        private ushort m_BrightfieldSamplesPerPixel;
        private ushort m_FluorescentSamplesPerPixel;
        private int m_HistogramCount;
        /// <summary>
        /// Byte total. When reading it comes from the stored value; when writing it sums
        /// OnSlideSizePartAvailable calls and this instance's own size.
        /// </summary>
        private ulong m_AccumulatedApproximatedSlideSize;

        /// <summary>
        /// Reading constructor for a stored maps dataset. Sample counts and slide size are copied
        /// only when present. The compression method and the tile order are mandatory, and an
        /// unknown value throws DicomMicroscopyPrivateContentException before any private
        /// properties are read. No actor thread is started.
        /// </summary>
        public RegionLocalizer(IDcmDataSet OptimizedMapsInstance)
        {
            m_OptimizedMapsInstance = OptimizedMapsInstance;
            // Every element read below is looked up in the region map block of the given dataset.
            IDcmPrivateBlock Block = __WrapperFactory.Instance.NewDcmPrivateBlock(c_RegionMaps, c_RegionMapGroup, OptimizedMapsInstance, true);
            if (Block.Exists(c_BrightfieldSamplesPerPixel))
            {
                m_BrightfieldSamplesPerPixel = Block.GetWithValueType<ushort>(c_BrightfieldSamplesPerPixel);
            }
            if (Block.Exists(c_FluorescentSamplesPerPixel))
            {
                m_FluorescentSamplesPerPixel = Block.GetWithValueType<ushort>(c_FluorescentSamplesPerPixel);
            }
            if (Block.Exists(c_ApproximatedSlideSize))
            {
                // The double is cast to ulong, which drops any fraction: 1234.9 becomes 1234.
                m_AccumulatedApproximatedSlideSize = (ulong)Block.GetWithValueType<double>(c_ApproximatedSlideSize);
            }

            string CompressionMethod = Block.GetWithValueType<string>(c_MapRegionsStreamCompressionMethodElement);
            // Rejects a missing, empty or unknown value, so later map decoding never has to guess
            // the compression.
            if (string.IsNullOrEmpty(CompressionMethod) || (CompressionMethod != "GZIP" && CompressionMethod != "UNCOMPRESSED"))
            {
                throw new DicomMicroscopyPrivateContentException(string.Format("The private attribute ({0:X4}, xx{1:2}) stating whether the maps are compressed is mandatory and its enumerated value has to be GZIP or UNCOMPRESSED!", c_RegionMapGroup, c_MapRegionsStreamCompressionMethodElement));
            }
            // Any value that passed the check above and is not GZIP is UNCOMPRESSED.
            m_AreMapsGZipCompressed = CompressionMethod == "GZIP";

            string TilesOrder = Block.GetWithValueType<string>(c_TileframeOrderElement);
            if (string.IsNullOrEmpty(TilesOrder) || (TilesOrder != "MORTON" && TilesOrder != "ROW_COLUMN"))
            {
                throw new DicomMicroscopyPrivateContentException(string.Format("The private attribute ({0:X4}, xx{1:2}) stating in which order the tiles are arranged is mandatory and its enumerated value has to be MORTON or ROW_COLUMN!", c_RegionMapGroup, c_TileframeOrderElement));
            }
            // The check above leaves only these two values, so one of these branches always runs.
            if (TilesOrder == "MORTON")
            {
                m_TileframeOrder = Orders.Morton;
            }
            else if (TilesOrder == "ROW_COLUMN")
            {
                m_TileframeOrder = Orders.NormalXY;
            }

            // Kept for GetOptimizedCustomMap, which reads the item whose index equals the
            // requested zoom level.
            m_MapsDataSequence = Block.GetWrappedSequence(c_RegionMapsSequenceElement);

            // Replaces CommonImageData with data read from the optional private blocks;
            // GetMRXSProprietaryProperties returns it.
            ReadMRXSProprietaryProperties(OptimizedMapsInstance);
        }

        #region DICOM template methods

        #endregion DICOM template methods

        #region MRXS proprietary data

        /// <summary>
        /// It returns the read common data in the case of extracting thumbnail.
        /// </summary>
        /// <returns></returns>
        internal CommonWSIMetadata GetMRXSProprietaryProperties()
        {
            // Filled by ReadMRXSProprietaryProperties in the reading constructor; other
            // constructors leave whatever the base class holds.
            return CommonImageData;
        }

        #endregion MRXS proprietary data

        /// <summary>
        /// Writing constructor. It sets the instance up as a derived, resampled thumbnail written
        /// in JPEG 2000 lossless, derives samples per pixel from the optical setup and finally
        /// starts the actor thread that builds the maps.
        /// </summary>
        internal RegionLocalizer(CommonWSIMetadata CommonData, LocalizerInitData LocalizerInitData, int ZStackCountWithExtendedPlain, int InstanceNumber = int.MinValue) : base(CommonData, null, InstanceNumber, TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.JPEG2000LosslessOnly])
        {
            // Clears the shared static flag for the new run before any failure can be reported.
            ErrorDuringCreate = false;
            // Kept in a field because Join passes it to WriteInstance long after construction.
            m_TransferSyntax = TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.JPEG2000LosslessOnly];
            SetDefaultImageType(ImageOriginTypes.DERIVED, ImageFlavorTypes.THUMBNAIL, DerivedPixelTypes.RESAMPLED);
            // Passed to every CreateMap call the actor thread makes.
            m_IsTiledFull = CommonData.IsTiledFull;
            if (LocalizerInitData != null)
            {
                m_WishedThumbnailWidth = LocalizerInitData.WishedWidth;
                m_WishedThumbnailHeight = LocalizerInitData.WishedHeight;
                // ZoomLevelSizesCount - 1 is the last valid level index, so the viewer level is
                // clamped to it; the constant has worked numbers.
                m_MiniZoomlevelSizeIndexNeededByViewer = LocalizerInitData.ZoomLevelSizesCount - 1 < c_MiniZoomlevelSizeIndexNeededByViewer ? (int)LocalizerInitData.ZoomLevelSizesCount - 1 : c_MiniZoomlevelSizeIndexNeededByViewer;
            }

            // Brightfield slides are written as RGB, with one histogram per colour component.
            if (CommonData.OpticalData.GetIsBrightfieldSlideDuringWriting())
            {
                m_BrightfieldSamplesPerPixel = 3; //3 for RGB
                m_HistogramCount = 3;
            }
            else
            {
                bool IsMasterOpticalPath;
                // Only the out flag is used. A master optical path gives one sample per pixel;
                // otherwise there are three.
                CommonData.GetMaxAllowedOpticalPathReferencesPerFrameNumber(out IsMasterOpticalPath); //for fluor always 1 or 3
                m_FluorescentSamplesPerPixel = (ushort)(IsMasterOpticalPath ? 1 : 3);
                // One histogram per sample of every optical path: 4 optical paths with 3 samples
                // each give 12.
                m_HistogramCount = OpticalData.Count * m_FluorescentSamplesPerPixel;
            }

            // Started last so ThreadProc sees every field set. The thread blocks on
            // m_ThreadExecutionEvent until a callback or Join calls WakeUp.
            m_Thread = new Thread(ThreadProc);
            m_Thread.Name = "RegionLocalizer's actor thread";
            m_Thread.Start();
        }

        /// <summary>
        /// Sets HasMapFile to false and reads nothing. No maps dataset or actor thread exists, so
        /// the tiled-full branch of GetOptimizedCustomMap builds maps from scan data, and
        /// DifferentlySizedZoomLevelCount and FocusKindCount return 0.
        /// </summary>
        internal RegionLocalizer()
        {
            HasMapFile = false;

        }

        /// <summary>
        /// Method for writing the Instance (waits the writing to end and with the ImageArray object.)
        /// </summary>
        /// <param name="TransferSyntax"></param>
        /// <returns>Path of the written file.</returns>
        internal string WriteInstance(string TransferSyntax)
        {
            // Refreshes the base data, Rows, Columns and optical paths in DataSet before any
            // private block is merged into it.
            PrepareWriting();
            // Descending column totals line up with the descending row totals built below, so each
            // zoom level's map is merged with its own width.
            m_TotalCols.Sort();
            m_TotalCols.Reverse();
            // Builds the region map block from scratch: version 2, the single nonzero sample
            // count, GZIP and the chosen tile order.
            IDcmPrivateBlock RegionMaps = __WrapperFactory.Instance.NewDcmPrivateBlock(c_RegionMaps, c_RegionMapGroup);
            RegionMaps.Set(c_MapRegionsVersion, 2, VRs.VRs.IS);
            // On instances built for writing, the constructor sets only one of the two counts, so
            // exactly one of these elements appears.
            if (m_BrightfieldSamplesPerPixel != 0)
            {
                RegionMaps.Set(c_BrightfieldSamplesPerPixel, m_BrightfieldSamplesPerPixel, VRs.VRs.US);
            }
            if (m_FluorescentSamplesPerPixel != 0)
            {
                RegionMaps.Set(c_FluorescentSamplesPerPixel, m_FluorescentSamplesPerPixel, VRs.VRs.US);
            }
            RegionMaps.Set(c_MapRegionsStreamCompressionMethodElement, "GZIP", VRs.VRs.CS);
            // Writes the order the actor thread settled on; any other value leaves the order
            // element out.
            if (m_TileframeOrder == Orders.Morton)
            {
                RegionMaps.Set(c_TileframeOrderElement, "MORTON", VRs.VRs.CS);
            }
            else if (m_TileframeOrder == Orders.NormalXY)
            {
                RegionMaps.Set(c_TileframeOrderElement, "ROW_COLUMN", VRs.VRs.CS);
            }

            IDcmSequence Sequence = __WrapperFactory.Instance.NewDcmSequence(RegionMaps.GetKeyword(c_RegionMapsSequenceElement));
            // Fills both arrays from the end, reversing the ascending SortedList so index 0 holds
            // the largest TotalRows. With rows 10000, 20000 and 40000, Maps[0] is the 40000-row
            // level and Maps[2] the 10000-row level.
            KeyValuePair<string, OptimizedMap>[] Maps = new KeyValuePair<string, OptimizedMap>[m_TotalRowsToFirstConcatInstance.Count];
            uint[] RowNums = new uint[m_TotalRowsToFirstConcatInstance.Count];
            int i = m_TotalRowsToFirstConcatInstance.Count - 1;
            foreach (KeyValuePair<uint, string> Row in m_TotalRowsToFirstConcatInstance)
            {
                OptimizedMap Map;
                // m_Maps is shared with callbacks, so each lookup takes the lock.
                lock (m_MapSync)
                {
                    Map = m_Maps[Row.Value];
                }
                Maps[i] = new KeyValuePair<string, OptimizedMap>(Row.Value, Map);
                RowNums[i--] = Row.Key;
            }
            // Each zoom level becomes one sequence item, merged with its own row and column
            // totals, largest level first.
            for (int j = 0; j < Maps.Length; j++)
            {
                KeyValuePair<string, OptimizedMap> MapAndInstanceId = Maps[j];
                IDcmDataSet TempFC = __WrapperFactory.Instance.NewDcmDataSet();
                MapAndInstanceId.Value.MergeTo(TempFC, RowNums[j], m_TotalCols[j]);
                Sequence.Add(TempFC);
            }
            RegionMaps.Set(c_RegionMapsSequenceElement, Sequence, VRs.VRs.SQ);
            // A zero placeholder is written first so that the block measured through Size1 already
            // contains the FD element. FD values have a fixed 8-byte length, so replacing 0 with
            // the real total afterwards does not change the measured size.
            RegionMaps.Set(c_ApproximatedSlideSize, 0d, VRs.VRs.FD);
            IDcmDataSet Size1 = __WrapperFactory.Instance.NewDcmDataSet();
            RegionMaps.MergeTo(Size1);
            // Adds this instance's DataSet size changes and the measured block size to the parts
            // already reported through OnSlideSizePartAvailable.
            m_AccumulatedApproximatedSlideSize += DataSet.AccumulatedSizeChanges + Size1.AccumulatedSizeChanges;
            RegionMaps.Set(c_ApproximatedSlideSize, System.Convert.ToDouble(m_AccumulatedApproximatedSlideSize), VRs.VRs.FD);

            // Merged only after the final size has been set, so DataSet carries the real total.
            RegionMaps.MergeTo(DataSet);

            // The private property blocks are merged after the region map block.
            MergeMRXSProprietaryProperties();

            // Without a target nothing is written and null is returned, which leaves nothing for
            // CleanUp to delete.
            if (m_RegionLocalizerTarget != null)
            {
                // Writes the image through the target, using the instance's flavour, number and
                // UID; the returned path becomes m_LocalizerFilePath in Join.
                return m_RegionLocalizerTarget.Write(Image, -2, TransferSyntax, ImageFlavorType.ToString(), InstanceNumber, InstanceUID, -1, "", true);
            }
            return null;
        }

        /// <summary>
        /// Complete only after Join has waited on m_StandardLocalizerDoneEvent and WriteInstance
        /// has added this instance's own size.
        /// </summary>
        internal ulong GetAccumulatedApproximatedSlideSize()
        {
            return m_AccumulatedApproximatedSlideSize;
        }

        /// <summary>
        /// Returns the map for a zoom level and caches it in m_OptimizedMaps. Tiled-full slides
        /// without a map file get a map built from the supplied samples, optical paths, z-stack
        /// data and scan map. Otherwise the stored sequence item is decoded. When that item holds
        /// no map, the map is derived from the nearest cached larger level, or from a freshly
        /// decoded level 0. Returns null when the level lies outside the stored sequence.
        /// </summary>
        internal OptimizedMap GetOptimizedCustomMap(int ZoomLevel, ushort samplesPerPixel, bool IsTiledFull, IDcmSequence StoredOpticalPaths, uint ScannedZStackCount, float FocalPlaneDistance, TDHScanmap ScanMap)
        {
            if (m_OptimizedMaps == null)
            {
                m_OptimizedMaps = new SortedList<int, OptimizedMap>();
            }
            // A cached level is returned as it is, so the other arguments of a later call for the
            // same level are ignored.
            if (m_OptimizedMaps.ContainsKey(ZoomLevel))
            {
                return m_OptimizedMaps[ZoomLevel];
            }
            OptimizedMap custommap;
            if (IsTiledFull && !HasMapFile)
            {
                m_OptimizedMaps[ZoomLevel] = custommap = new OptimizedMap(samplesPerPixel, StoredOpticalPaths, ScannedZStackCount, FocalPlaneDistance, ScanMap);
            }
            else
            {
                // Zoom levels are sequence indices, so a level at or beyond Count has no stored
                // item.
                if (ZoomLevel >= m_MapsDataSequence.Count)
                {
                    return null;
                }
                bool MapExists;
                OptimizedMap Map = new OptimizedMap(m_OptimizedMapsInstance, m_AreMapsGZipCompressed, m_TileframeOrder, m_MapsDataSequence[ZoomLevel], samplesPerPixel, ScanMap, out MapExists);
                if (!MapExists)
                {
                    // Searches downward for the nearest cached level, which is the smallest larger
                    // map. For ZoomLevel 3 with levels 0 and 1 cached, level 1 is used with a
                    // difference of 2 steps.
                    int j = ZoomLevel - 1;
                    for (; j >= 0; j--)
                    {
                        if (m_OptimizedMaps.ContainsKey(j))
                        {
                            Map.CreateFromLargerMap(m_OptimizedMaps[j], ZoomLevel - j, ScanMap);
                            break;
                        }
                    }
                    // No cached larger level exists, so level 0 is decoded without a scan map and
                    // the whole difference of ZoomLevel steps is applied. Map_0 itself is not
                    // cached.
                    if (j < 0)
                    {
                        OptimizedMap Map_0 = new OptimizedMap(m_OptimizedMapsInstance, m_AreMapsGZipCompressed, m_TileframeOrder, m_MapsDataSequence[0], samplesPerPixel, null, out MapExists);
                        Map.CreateFromLargerMap(Map_0, ZoomLevel, ScanMap);
                    }
                }
                // Stored and derived maps are both cached under the requested level.
                m_OptimizedMaps[ZoomLevel] = custommap = Map;
            }
            return custommap;
        }

        /// <summary>
        /// Joins and meanwhile kills the RegionLocalizer actor thread.
        /// </summary>
        internal void Join()
        {
            // Only the first caller sets m_IsWaitingForUs and later writes the instance. Repeated
            // calls still wait for the thread and check the error flag again.
            bool IsFirstJoin = false;
            lock (m_MapSync)
            {
                if (!m_IsWaitingForUs)
                {
                    IsFirstJoin = true;
                    m_IsWaitingForUs = true;
                }
            }
            // Wakes the thread so it sees m_IsWaitingForUs. Once no zoom instances remain, it
            // makes its final CreateMap pass and exits.
            WakeUp();
            // Returns once ThreadProc has finished, either after its final pass or after an error
            // or Stop.
            m_Thread.Join();
            m_StandardLocalizerDoneEvent.WaitOne(); //AccumulatedSize is unable to work without it
            lock (m_MapSync)
            {
                // Writing is skipped after an error or Stop, so m_LocalizerFilePath stays unset.
                if (IsFirstJoin && !m_Error && !m_Stopped)
                {
                    m_LocalizerFilePath = WriteInstance(m_TransferSyntax);
                }
            }
            // Deletes the written file, if any, before throwing.
            if (m_Error)
            {
                CleanUp();
                throw new Exception("RegionLocalizer creation failed.");
            }
        }

        /// <summary>
        /// Ensures the AccumulatedApproximatedSlideSize property is not accessed while 
        /// WSI instances are being written, only after.
        /// </summary>
        internal void WaitForStandardLocalizerIsDone()
        {
            // Resets the event that Join waits on; OnStandardLocalizerDone must follow, or Join
            // blocks.
            m_StandardLocalizerDoneEvent.Reset();
        }

        internal void OnStandardLocalizerDone()
        {
            // Releases a Join that is waiting on the event.
            m_StandardLocalizerDoneEvent.Set();
        }

        internal void OnSlideSizePartAvailable(ulong InstanceSize)
        {
            // Serialises concurrent additions to the running total, using the event object as the
            // lock.
            lock (m_StandardLocalizerDoneEvent)
            {
                m_AccumulatedApproximatedSlideSize += InstanceSize;
            }
        }

        internal void OnFrameAdded(object sender, FrameAddedEventArgs e)
        {
        }

        /// <summary>
        /// Copies the reported frame reference fields and forwards them to the map registered for
        /// the referenced instance UID. That UID must already be registered through
        /// OnNewZoomInstanceAttached or OnNewConcatenationInstanceStarted, or the lookup throws
        /// KeyNotFoundException. Frames that arrive after an error or Stop are dropped.
        /// </summary>
        internal void OnFrameMetadataAddedForMap(object sender, FrameMetadataAddedEventArgs e)
        {

            //e.ReferencedSOPInstanceUID is the name of the description in the bigger image
            MultiResolutionNavigationModule.FrameReference newframe = new MultiResolutionNavigationModule.FrameReference();
            newframe.ReferencedSOPInstanceUID = e.ReferencedSOPInstanceUID;
            newframe.ReferencedFrameNumber = e.ReferencedFrameNumber;
            newframe.ZOffsetinSlideCoordinateSystem = e.ZOffsetinSlideCoordinateSystem;
            newframe.OpticalPathIdentifier = e.OpticalPathIdentifier;
            newframe.TopLeftColOfVolFrame = e.TopLeftColOfVolumeFrame;
            newframe.TopLeftRowOfVolFrame = e.TopLeftRowOfVolumeFrame;
            newframe.IsFillerTile = e.IsFillerTile;
            // Holding the lock keeps the lookup and OnNewTile from racing with new registrations
            // or with the actor thread's snapshot.
            lock (m_MapSync)
            {
                if (!m_Error && !m_Stopped)
                {
                    m_Maps[e.ReferencedSOPInstanceUID].OnNewTile(newframe);
                }
            }
        }

        internal void OnFrameMetadataAddedForThumbnail(object sender, FrameMetadataAddedEventArgs e)
        {
            MultiResolutionNavigationModule.FrameReference newframe = new MultiResolutionNavigationModule.FrameReference();
            newframe.ZOffsetinSlideCoordinateSystem = e.ZOffsetinSlideCoordinateSystem;
            newframe.OpticalPathIdentifier = e.OpticalPathIdentifier;
            newframe.SamplesperPixel = e.SamplesperPixel;
            newframe.TopLeftColOfVolFrame = e.TopLeftColOfVolumeFrame;
            newframe.TopLeftRowOfVolFrame = e.TopLeftRowOfVolumeFrame;
        }

        /// <summary>
        /// Marks an instance complete for the actor thread, counts one zoom instance as done and
        /// wakes the thread so it can choose the tile order and build the map.
        /// </summary>
        internal void OnAllFramesMetadataAdded(object sender, AllFramesMetadataAddedEventArgs e)
        {
            // TryAdd ignores a duplicate UID, but the counter below is still decremented on every
            // call.
            m_InstancesWithAllFramesGot.TryAdd(e.SOPInstanceUID, null);
            Interlocked.Decrement(ref m_RemainingZoomLevelNumber);
            WakeUp();
        }

        /// <summary>
        /// Finds the map through the level's TotalRows, records this instance's frame count and
        /// extended-focus flag, then wakes the actor thread. The TotalRows must already be
        /// registered, or the lookup throws KeyNotFoundException.
        /// </summary>
        internal void OnAllInstanceFramesMetadataAdded(object sender, AllInstanceFramesMetadataAddedEventArgs e)
        {
            lock (m_MapSync)
            {
                m_Maps[m_TotalRowsToFirstConcatInstance[e.TotalRows]].SetInstanceTileCount(e.SOPInstanceUID, e.IsExtendedFocus, e.NumberOfFrames);
            }
            WakeUp();
        }

        /// <summary>
        /// Only for call outside of the actor thread.
        /// </summary>
        /// <param name="InstanceUID"></param>
        /// <param name="TotalCols"></param>
        /// <param name="TotalRows"></param>
        internal void OnNewZoomInstanceAttached(string InstanceUID, uint TotalCols, uint TotalRows, ushort ColNum, ushort LinNum, bool IsExtendedFocus)
        {
            // Counted before the lock so the actor thread keeps looping until this instance's
            // OnAllFramesMetadataAdded arrives.
            Interlocked.Increment(ref m_RemainingZoomLevelNumber);

            lock (m_MapSync)
            {
                // A TotalRows already seen means another instance of an existing zoom level, which
                // shares that level's map and leaves the level bookkeeping unchanged.
                if (m_TotalRowsToFirstConcatInstance.ContainsKey(TotalRows))
                {
                    OptimizedMap M = m_Maps[m_TotalRowsToFirstConcatInstance[TotalRows]];
                    // SortedList.Add throws ArgumentException if this UID is already registered.
                    m_Maps.Add(InstanceUID, M);
                    return;
                }

                // First instance of a new zoom level: creates its map and records the level's row
                // and column totals.
                m_Maps.Add(InstanceUID, new OptimizedMap(ColNum, LinNum, this));
                m_TotalRowsToFirstConcatInstance.Add(TotalRows, InstanceUID);
                m_TotalCols.Add(TotalCols);

                // Recomputes the flags of every level, because a new level can shift the indices.
                // Sorted descending, index 0 is the largest level. With viewer index 1 and rows
                // 40000, 20000 and 10000, the 40000 and 20000 levels ask for complete maps and the
                // 10000 level does not.
                List<uint> TotalRowNums = new List<uint>(m_TotalRowsToFirstConcatInstance.Keys);
                TotalRowNums.Sort(Comparer<uint>.Create((c1, c2) => c2.CompareTo(c1)));
                for (int i = 0; i < TotalRowNums.Count; i++)
                {
                    uint RowNum = TotalRowNums[i];
                    m_Maps[m_TotalRowsToFirstConcatInstance[RowNum]].SetNeedCompleteMapStored(i == 0 || (i == m_MiniZoomlevelSizeIndexNeededByViewer));
                }
            }
        }

        /// <summary>
        /// Registers another concatenation part of an already attached zoom level under the same
        /// map. The level must have been attached first, or the TotalRows lookup throws
        /// KeyNotFoundException. It does not change m_RemainingZoomLevelNumber.
        /// </summary>
        internal void OnNewConcatenationInstanceStarted(string InstanceUID, uint TotalRows, ushort ColNum, ushort LinNum, bool IsExtendedFocus)
        {
            lock (m_MapSync)
            {
                string ConcatInstanceId = m_TotalRowsToFirstConcatInstance[TotalRows];
                OptimizedMap OptMap = m_Maps[ConcatInstanceId];
                m_Maps.Add(InstanceUID, OptMap);
            }

        }

        /// <summary>
        /// Sets the manual-reset event, so ThreadProc runs one more pass; a call made during a pass
        /// is not lost.
        /// </summary>
        internal void WakeUp()
        {
            m_ThreadExecutionEvent.Set();
        }

        /// <summary>
        /// Ends the actor loop without marking an error, so Join skips writing and does not throw.
        /// </summary>
        internal void Stop()
        {
            lock (m_MapSync)
            {
                m_Stopped = true;
            }
            WakeUp();
        }

        /// <summary>
        /// Marks the run as failed, in the static flag as well, deletes any written file and wakes
        /// the thread so it exits; a later Join throws.
        /// </summary>
        internal void OnError()
        {
            m_Error = true;
            ErrorDuringCreate = true;
            CleanUp();
            WakeUp();
        }

        /// <summary>
        /// Same as OnError, except that the static ErrorDuringCreate is left untouched.
        /// </summary>
        internal void Cancel()
        {
            m_Error = true;
            CleanUp();
            WakeUp();
        }

        /// <summary>
        /// Must be set before Join, or WriteInstance writes nothing.
        /// </summary>
        internal void SetTarget(ITarget RegionLocalizerTarget)
        {
            m_RegionLocalizerTarget = RegionLocalizerTarget;
        }

        #region Accessors for thumbnail metadata extraction
        /// <summary>
        /// It handles the different zoomlevels count.
        /// </summary>
        internal uint DifferentlySizedZoomLevelCount
        {
            // Zero when no maps dataset was read; otherwise the number of items in the stored
            // sequence.
            get
            {
                if (m_OptimizedMapsInstance == null)
                {
                    return 0;
                }
                return (uint)m_MapsDataSequence.Count;
            }
        }

        internal uint FocusKindCount
        {
            // Takes the count from the lowest cached zoom level, or else from a temporary level-0
            // map that is decoded and not kept.
            get
            {
                if (m_OptimizedMapsInstance == null)
                {
                    return 0;
                }
                if ((m_OptimizedMaps != null) && (m_OptimizedMaps.Count > 0))
                {
                    return m_OptimizedMaps.First().Value.FocusKindCount;
                }
                else
                {
                    return GetLimitedTemporalCustomMapByUnknownData().FocusKindCount;
                }
            }
        }

        internal Orders GetTileframeOrder()
        {
            return m_TileframeOrder;
        }

        /// <summary>
        /// Level 0 is the largest zoom level; when it is not cached, a temporary map is decoded for
        /// this call only.
        /// </summary>
        internal string GetOneOfLargestZoomimagesUID()
        {
            OptimizedMap Map;
            if (m_OptimizedMaps == null || !m_OptimizedMaps.TryGetValue(0, out Map))
            {
                Map = GetLimitedTemporalCustomMapByUnknownData();
            }
            return Map.GetOneOfExtendedOrZStackImagesUID();
        }

        /// <summary>
        /// Uses the cached map for the level or a temporary decoded one, and returns null when the
        /// level lies beyond the stored sequence.
        /// </summary>
        internal string[] GetZoomInstanceUIDs(int Zoomlevel)
        {
            OptimizedMap Map;
            if (m_OptimizedMaps == null || !m_OptimizedMaps.TryGetValue(Zoomlevel, out Map))
            {
                Map = GetLimitedTemporalCustomMapByUnknownData(Zoomlevel);
            }
            if (Map == null)
            {
                return null;
            }
            return Map.GetExtendedAndZStackInstancesUIDs();
        }


        #endregion Accessors for thumbnail metadata extraction


        /// <summary>
        /// Runs the base preparation, rewrites Rows and Columns and merges all optical paths into
        /// DataSet; WriteInstance calls it first.
        /// </summary>
        protected override void PrepareWriting()
        {
            base.PrepareWriting();
            RemoveUnnecessarilyAddedData();
            OpticalData.MergeAllOpticalPathsTo(DataSet);
        }



        /// <summary>
        /// Adds one named histogram per array (hist0, hist1 and so on), each with first value 0,
        /// last value Length - 1 and a bin count of Length kept to 16 bits; 256 bins give 0, 255
        /// and 256. The block is merged only when at least one histogram was added, and the result
        /// is always true.
        /// </summary>
        public bool WriteHistogramData(uint[][] aHistograms)
        {
            Histogram dcmSQItem = new Histogram();
            for (int i = 0; i < aHistograms.Length; i++)
            {
                String aName = "hist";
                aName += i.ToString();

                dcmSQItem.AddUnSignedHistogram(aHistograms[i], aName, 0, (ushort)(aHistograms[i].Length - 1), (ushort)(aHistograms[i].Length & 0xFFFF));
            }
            // An empty input array leaves DataSet without a histogram block.
            if (dcmSQItem.dcmSequenceHistogram.GetCount() > 0)
            {
                IDcmPrivateBlock HistogramProps = __WrapperFactory.Instance.NewDcmPrivateBlock(c_HistogramProps, c_HistogramGroup);
                IDcmSequence Sequence = __WrapperFactory.Instance.NewDcmSequence(HistogramProps.GetKeyword(c_HistogramModule));
                IDcmDataSet M = __WrapperFactory.Instance.NewDcmDataSet();
                M.Set(Keyword.HistogramSequence, dcmSQItem.dcmSequenceHistogram);
                Sequence.Add(M);
                HistogramProps.Set(c_HistogramModule, Sequence, VRs.VRs.SQ);
                HistogramProps.MergeTo(DataSet);
            }
            return true;
        }

        public bool WriteHistogramData(ulong[][] aHistograms)
        {
            return true;
        }

        /// <summary>
        /// Decodes a map for a zoom level from the stored sequence with the available samples per
        /// pixel, then removes it from the cache, so the result is temporary. IsTiledFull is passed
        /// as false, so stored data is used rather than scan data. The callers in this class invoke
        /// it only for levels that are not already cached.
        /// </summary>
        private OptimizedMap GetLimitedTemporalCustomMapByUnknownData(int Zoomlevel = 0)
        {
            // The brightfield count if it is set, otherwise the fluorescent count.
            ushort samplesPerPixel = m_BrightfieldSamplesPerPixel == 0 ? m_FluorescentSamplesPerPixel : m_BrightfieldSamplesPerPixel;
            OptimizedMap Result = GetOptimizedCustomMap(Zoomlevel, samplesPerPixel, false, null, 0, 0, null);
            m_OptimizedMaps.Remove(Zoomlevel);
            return Result;
        }

        /// <summary>
        /// Merges the private blocks into DataSet in a fixed order. Every block except the channel
        /// block is merged only when at least one of its flags is set.
        /// </summary>
        private void MergeMRXSProprietaryProperties()
        {
            MergeProprietaryGeneralProperties();
            MergeProprietaryPyramidProperties();
            MergeProprietaryChannelProperties();
            MergeProprietaryScanInfoProperties();
            MergeProprietaryOverviewProperties();
            MergeProprietaryDicomHackScanMapProperties();
            MergeProprietaryDicomHackCompressionProperties();
        }

        /// <summary>
        /// Each original scan map value whose flag is set is written as UL.
        /// </summary>
        private void MergeProprietaryDicomHackScanMapProperties()
        {
            IDcmPrivateBlock ScanmapProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_ScanmapProps, c_ScanmapPropsGroup);
            if (CommonImageData.IsOriginalScanmapROIOffsetXPixels)
            {
                ScanmapProperties.Set(c_OriginalScanmapROIOffsetXPixels, CommonImageData.OriginalScanmapROIOffsetXPixels, VRs.VRs.UL);
            }
            if (CommonImageData.IsOriginalScanmapROIOffsetYPixels)
            {
                ScanmapProperties.Set(c_OriginalScanmapROIOffsetYPixels, CommonImageData.OriginalScanmapROIOffsetYPixels, VRs.VRs.UL);
            }
            if (CommonImageData.IsOriginalScanmapWidthPixels)
            {
                ScanmapProperties.Set(c_OriginalScanmapWidthPixels, CommonImageData.OriginalScanmapWidthPixels, VRs.VRs.UL);
            }
            if (CommonImageData.IsOriginalScanmapHeightPixels)
            {
                ScanmapProperties.Set(c_OriginalScanmapHeightPixels, CommonImageData.OriginalScanmapHeightPixels, VRs.VRs.UL);
            }
            // Lists the same flags as the Set branches above; a new element needs a term here too,
            // or a block holding only that element is never merged.
            if (CommonImageData.IsOriginalScanmapROIOffsetXPixels || CommonImageData.IsOriginalScanmapROIOffsetYPixels || CommonImageData.IsOriginalScanmapWidthPixels || CommonImageData.IsOriginalScanmapHeightPixels)
            {
                ScanmapProperties.MergeTo(DataSet);
            }
        }

        /// <summary>
        /// Both compression values are written as signed 32-bit SL.
        /// </summary>
        private void MergeProprietaryDicomHackCompressionProperties()
        {
            IDcmPrivateBlock CompressionProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_CompressionProps, c_CompressionPropsGroup);
            if (CommonImageData.IsOriginalCompressionType)
            {
                CompressionProperties.Set(c_OriginalCompressionType, CommonImageData.OriginalCompressionType, VRs.VRs.SL);
            }
            if (CommonImageData.IsOriginalCompressionFactor)
            {
                CompressionProperties.Set(c_OriginalCompressionFactor, CommonImageData.OriginalCompressionFactor, VRs.VRs.SL);
            }
            // Same pattern: the block reaches DataSet only if either flag is set.
            if (CommonImageData.IsOriginalCompressionType || CommonImageData.IsOriginalCompressionFactor)
            {
                CompressionProperties.MergeTo(DataSet);
            }
        }

        /// <summary>
        /// The compression factor and disk position are turned into IS text with ToString; the
        /// other values are passed to Set as they are.
        /// </summary>
        private void MergeProprietaryGeneralProperties()
        {
            IDcmPrivateBlock GeneralProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_GeneralProps, c_GeneralPropsGroup);
            if (CommonImageData.IsSlideOriginalSource)
            {
                GeneralProperties.Set(c_SlideOriginalSource, CommonImageData.SlideOriginalSource, VRs.VRs.LO);
            }
            if (CommonImageData.IsSlideIsConfocal)
            {
                GeneralProperties.Set(c_SlideIsConfocal, CommonImageData.SlideIsConfocal, VRs.VRs.ST);
            }
            if (CommonImageData.IsCompressionFactor)
            {
                GeneralProperties.Set(c_CompressionFactor, CommonImageData.CompressionFactor.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsDiskPosition)
            {
                GeneralProperties.Set(c_DiskPosition, CommonImageData.DiskPosition.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsFocusMap)
            {
                GeneralProperties.Set(c_FocusMap, CommonImageData.FocusMap, VRs.VRs.LO);
            }
            if (CommonImageData.IsFocusLimit)
            {
                GeneralProperties.Set(c_FocusLimit, CommonImageData.FocusLimit, VRs.VRs.LO);
            }
            if (CommonImageData.IsFocusLimitLO)
            {
                GeneralProperties.Set(c_FocusLimitLO, CommonImageData.FocusLimitLO, VRs.VRs.IS);
            }
            if (CommonImageData.IsFocusLimitUP)
            {
                GeneralProperties.Set(c_FocusLimitUP, CommonImageData.FocusLimitUP, VRs.VRs.IS);
            }
            if (CommonImageData.IsFlatFieldCorrection)
            {
                GeneralProperties.Set(c_FlatFieldCorrection, CommonImageData.FlatFieldCorrection, VRs.VRs.LO);
            }
            if (CommonImageData.IsCompensationAlg)
            {
                GeneralProperties.Set(c_CompensationAlg, CommonImageData.CompensationAlg, VRs.VRs.LO);
            }
            if (CommonImageData.IsExtendedFocusAlg)
            {
                GeneralProperties.Set(c_ExtendedFocusAlg, CommonImageData.ExtendedFocusAlg, VRs.VRs.LO);
            }
            if (CommonImageData.IsSlideIsDoubleWide)
            {
                GeneralProperties.Set(c_SlideIsDoubleWide, CommonImageData.SlideIsDoubleWide, VRs.VRs.ST);
            }
            // Kept in step with the Set branches above: a new element needs a term here too, or a
            // block holding only that element is never merged.
            if (CommonImageData.IsSlideOriginalSource || CommonImageData.IsSlideIsConfocal || CommonImageData.IsCompressionFactor || CommonImageData.IsDiskPosition || CommonImageData.IsFocusMap || CommonImageData.IsFocusLimit || CommonImageData.IsFocusLimitLO || CommonImageData.IsFocusLimitUP || CommonImageData.IsFlatFieldCorrection || CommonImageData.IsCompensationAlg || CommonImageData.IsExtendedFocusAlg || CommonImageData.IsSlideIsDoubleWide)
            {
                GeneralProperties.MergeTo(DataSet);
            }
        }

        /// <summary>
        /// Booleans become True or False text, and gamma becomes a DS string trimmed to 16
        /// characters with invariant formatting.
        /// </summary>
        private void MergeProprietaryPyramidProperties()
        {
            IDcmPrivateBlock PyramidProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_PyramidProps, c_PyramidPropsGroup);
            if (CommonImageData.IsSqrt2Resized)
            {
                PyramidProperties.Set(c_Sqrt2Resized, CommonImageData.Sqrt2Resized.ToString(), VRs.VRs.ST);
            }
            if (CommonImageData.IsSharpened)
            {
                PyramidProperties.Set(c_Sharpened, CommonImageData.Sharpened, VRs.VRs.LO);
            }
            if (CommonImageData.IsGammaApplied)
            {
                PyramidProperties.Set(c_GammaApplied, CommonImageData.GammaApplied.ToString(), VRs.VRs.ST);
            }
            if (CommonImageData.IsGammaValue)
            {
                PyramidProperties.Set(c_GammaValue, TypeHelper.FitInto16Chars(CommonImageData.GammaValue.ToString(CultureInfo.InvariantCulture)), VRs.VRs.DS);
            }
            // Lists the four pyramid flags, matching the Set branches above.
            if (CommonImageData.IsSqrt2Resized || CommonImageData.IsSharpened || CommonImageData.IsGammaApplied || CommonImageData.IsGammaValue)
            {
                PyramidProperties.MergeTo(DataSet);
            }
        }

        /// <summary>
        /// Builds one sequence item per channel from CommonImageData.ChannelProperties, each
        /// holding its own private block with the values set for that channel. Unlike the other
        /// blocks, this one is always merged, with an empty sequence when there are no channels.
        /// </summary>
        private void MergeProprietaryChannelProperties()
        {
            IDcmPrivateBlock ChannelProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_ChannelProps, c_ChannelPropsGroup);
            IDcmSequence ChannelsSequence = __WrapperFactory.Instance.NewDcmSequence(ChannelProperties.GetKeyword(c_Channels));
            foreach (MRXSProprietaryChannelData Channel in CommonImageData.ChannelProperties)
            {
                // This local DataSet hides the inherited one inside the loop, so each item is
                // built in a fresh dataset; after the loop, DataSet again means the instance's own
                // dataset.
                IDcmDataSet DataSet = __WrapperFactory.Instance.NewDcmDataSet();
                IDcmPrivateBlock CurrChannelProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_ChannelProps, c_ChannelPropsGroup);
                if (Channel.IsZDiff)
                {
                    // DS values use the invariant culture so the decimal separator is a dot, and
                    // are cut to the 16-character DS limit.
                    CurrChannelProperties.Set(c_ZDiff, TypeHelper.FitInto16Chars(Channel.ZDiff.ToString(CultureInfo.InvariantCulture)), VRs.VRs.DS);
                }
                if (Channel.IsXDiff)
                {
                    CurrChannelProperties.Set(c_XDiff, TypeHelper.FitInto16Chars(Channel.XDiff.ToString(CultureInfo.InvariantCulture)), VRs.VRs.DS);
                }
                if (Channel.IsYDiff)
                {
                    CurrChannelProperties.Set(c_YDiff, TypeHelper.FitInto16Chars(Channel.YDiff.ToString(CultureInfo.InvariantCulture)), VRs.VRs.DS);
                }
                if (Channel.IsFilterRealPosition)
                {
                    CurrChannelProperties.Set(c_FilterRealPosition, Channel.FilterRealPosition.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsIsMasterFilter)
                {
                    CurrChannelProperties.Set(c_IsMasterFilter, Channel.IsMasterFilter.ToString(), VRs.VRs.ST);
                }
                if (Channel.IsStoringChannelNumber)
                {
                    CurrChannelProperties.Set(c_StoringChannelNumber, Channel.StoringChannelNumber.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsExposurePercentage)
                {
                    CurrChannelProperties.Set(c_ExposurePercentage, Channel.ExposurePercentage.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsExcitationPercentage)
                {
                    CurrChannelProperties.Set(c_ExcitationPercentage, Channel.ExcitationPercentage.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsDigitalGain)
                {
                    CurrChannelProperties.Set(c_DigitalGain, Channel.DigitalGain.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsConfocalGain)
                {
                    CurrChannelProperties.Set(c_ConfocalGain, TypeHelper.FitInto16Chars(Channel.ConfocalGain.ToString(CultureInfo.InvariantCulture)), VRs.VRs.DS);
                }
                if (Channel.IsZStackStepCount)
                {
                    CurrChannelProperties.Set(c_ZStackStepCount, Channel.ZStackStepCount.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsFirstZStackLevel)
                {
                    CurrChannelProperties.Set(c_FirstZStackLevel, Channel.FirstZStackLevel.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsExtendedStepSize)
                {
                    CurrChannelProperties.Set(c_ExtendedStepSize, Channel.ExtendedStepSize.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsExtendedStepCount)
                {
                    CurrChannelProperties.Set(c_ExtendedStepCount, Channel.ExtendedStepCount.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsExposureTime)
                {
                    CurrChannelProperties.Set(c_ExposureTime, Channel.ExposureTime.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsExcitationBandwidth)
                {
                    CurrChannelProperties.Set(c_ExcitationBandwidth, Channel.ExcitationBandwidth.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsEmissionBandwidth)
                {
                    CurrChannelProperties.Set(c_EmissionBandwidth, Channel.EmissionBandwidth.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsActive)
                {
                    CurrChannelProperties.Set(c_Active, Channel.Active, VRs.VRs.ST);
                }
                if (Channel.IsModify)
                {
                    CurrChannelProperties.Set(c_Modify, Channel.Modify, VRs.VRs.ST);
                }
                if (Channel.IsThreshold)
                {
                    CurrChannelProperties.Set(c_Threshold, Channel.Threshold.ToString(), VRs.VRs.IS);
                }
                if (Channel.IsRatioOfFovsContainingSample)
                {
                    CurrChannelProperties.Set(c_RatioOfFovsContainingSample, TypeHelper.FitInto16Chars(Channel.RatioOfFovsContainingSample.ToString(CultureInfo.InvariantCulture)), VRs.VRs.DS);
                }
                if (Channel.IsAverageOfFocusQualityWithinNonemptyFovs)
                {
                    CurrChannelProperties.Set(c_AverageOfFocusQualityWithinNonemptyFovs, TypeHelper.FitInto16Chars(Channel.AverageOfFocusQualityWithinNonemptyFovs.ToString(CultureInfo.InvariantCulture)), VRs.VRs.DS);
                }
                if (Channel.IsAverageOfFocusQualityWithinWholeSlide)
                {
                    CurrChannelProperties.Set(c_AverageOfFocusQualityWithinWholeSlide, TypeHelper.FitInto16Chars(Channel.AverageOfFocusQualityWithinWholeSlide.ToString(CultureInfo.InvariantCulture)), VRs.VRs.DS);
                }
                // The item's private block is merged into the item dataset before the item joins
                // the sequence.
                CurrChannelProperties.MergeTo(DataSet);
                ChannelsSequence.Add(DataSet);
            }
            ChannelProperties.Set(c_Channels, ChannelsSequence, VRs.VRs.SQ);
            // Here DataSet is the inherited instance dataset again.
            ChannelProperties.MergeTo(DataSet);
        }

        /// <summary>
        /// Writes every scan information value whose flag is set, turning integers into IS text and
        /// the camera rotation into DS text.
        /// </summary>
        private void MergeProprietaryScanInfoProperties()
        {
            IDcmPrivateBlock ScanInfoProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_ScanInfoProps, c_ScanInfoPropsGroup);
            if (CommonImageData.IsObjectiveName)
            {
                ScanInfoProperties.Set(c_ObjectiveName, CommonImageData.ObjectiveName, VRs.VRs.LO);
            }
            if (CommonImageData.IsObjectiveMagnification)
            {
                ScanInfoProperties.Set(c_ObjectiveMagnification, CommonImageData.ObjectiveMagnification, VRs.VRs.LO);
            }
            if (CommonImageData.IsOptovarSize)
            {
                ScanInfoProperties.Set(c_OptovarSize, CommonImageData.OptovarSize, VRs.VRs.LO);
            }
            if (CommonImageData.IsAdapterSize)
            {
                ScanInfoProperties.Set(c_AdapterSize, CommonImageData.AdapterSize, VRs.VRs.LO);
            }
            if (CommonImageData.IsCameraType)
            {
                ScanInfoProperties.Set(c_CameraType, CommonImageData.CameraType, VRs.VRs.LO);
            }
            if (CommonImageData.IsCameraRealBitDepth)
            {
                ScanInfoProperties.Set(c_CameraRealBitdepth, CommonImageData.CameraRealBitDepth.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsSlidePositionX)
            {
                ScanInfoProperties.Set(c_SlidePositionX, CommonImageData.SlidePositionX.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsSlidePositionY)
            {
                ScanInfoProperties.Set(c_SlidePositionY, CommonImageData.SlidePositionY.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsFluorSlideIndividuallyExpTime)
            {
                ScanInfoProperties.Set(c_FluorSlideIndividuallyExpTime, CommonImageData.FluorSlideIndividuallyExpTime.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsFluorSlideScanningAlgorithm)
            {
                ScanInfoProperties.Set(c_FluorSlideScanningAlgorithm, CommonImageData.FluorSlideScanningAlgorithm.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsFluorSlideFocusPlaneFindingStep)
            {
                ScanInfoProperties.Set(c_FluorSlideFocusPlaneFindingStep, CommonImageData.FluorSlideFocusPlaneFindingStep.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsFluorSlideFocusmapCreatingStep)
            {
                ScanInfoProperties.Set(c_FluorSlideFocusmapCreatingStep, CommonImageData.FluorSlideFocusmapCreatingStep.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsFluorSlideMaximumExposureTime)
            {
                ScanInfoProperties.Set(c_FluorSlideMaximumExposureTime, CommonImageData.FluorSlideMaximumExposureTime.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsFluorSlideFocusingType)
            {
                ScanInfoProperties.Set(c_FluorSlideFocusingType, CommonImageData.FluorSlideFocusingType.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsFluorSlideDoNotScanEmptyFovs)
            {
                ScanInfoProperties.Set(c_FluorSlideDoNotScanEmptyFovs, CommonImageData.FluorSlideDoNotScanEmptyFovs, VRs.VRs.ST);
            }
            if (CommonImageData.IsFluorSlideMultispectralScanning)
            {
                ScanInfoProperties.Set(c_FluorSlideMultispectralScanning, CommonImageData.FluorSlideMultispectralScanning, VRs.VRs.ST);
            }
            if (CommonImageData.IsSlideContent)
            {
                ScanInfoProperties.Set(c_SlideContent, CommonImageData.SlideContent, VRs.VRs.LO);
            }
            if (CommonImageData.IsCameraImageDivisionsPerSide)
            {
                ScanInfoProperties.Set(c_CameraImageDivisionsPerSide, CommonImageData.CameraImageDivisionsPerSide.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsPhysicalMagnify)
            {
                ScanInfoProperties.Set(c_PhysicalMagnify, CommonImageData.PhysicalMagnify, VRs.VRs.ST);
            }
            if (CommonImageData.IsTmaCoreFindingStat)
            {
                ScanInfoProperties.Set(c_TmaCoreFindingStat, CommonImageData.TmaCoreFindingStat, VRs.VRs.LO);
            }
            if (CommonImageData.IsScannedFOVCount)
            {
                ScanInfoProperties.Set(c_ScannedFOVCount, CommonImageData.ScannedFOVCount.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsScannerCameraType)
            {
                ScanInfoProperties.Set(c_ScannerCameraType, CommonImageData.ScannerCameraType, VRs.VRs.LO);
            }
            if (CommonImageData.IsObjectguideMaxHysteresisX)
            {
                ScanInfoProperties.Set(c_ObjectguideMaxHysteresisX, CommonImageData.ObjectguideMaxHysteresisX.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsObjectguideMaxHysteresisY)
            {
                ScanInfoProperties.Set(c_ObjectguideMaxHysteresisY, CommonImageData.ObjectguideMaxHysteresisY.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsCameraRotation)
            {
                ScanInfoProperties.Set(c_CameraRotation, TypeHelper.FitInto16Chars(CommonImageData.CameraRotation.ToString(CultureInfo.InvariantCulture)), VRs.VRs.DS);
            }
            if (CommonImageData.IsIccProfileColorScheme)
            {
                ScanInfoProperties.Set(c_IccProfileColorScheme, CommonImageData.IccProfileColorScheme.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsIccProfileWhitePoint)
            {
                ScanInfoProperties.Set(c_IccProfileWhitePoint, CommonImageData.IccProfileWhitePoint.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsIccProfileGamma)
            {
                ScanInfoProperties.Set(c_IccProfileGamma, CommonImageData.IccProfileGamma.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsBarcodeAnonymized)
            {
                ScanInfoProperties.Set(c_BarcodeAnonymized, CommonImageData.BarcodeAnonymized, VRs.VRs.PN);
            }

            // Lists the same flags as the Set branches above; a new element needs a term here too,
            // or a block holding only that element is never merged.
            if (CommonImageData.IsObjectiveName || CommonImageData.IsObjectiveMagnification || CommonImageData.IsOptovarSize ||
                CommonImageData.IsAdapterSize || CommonImageData.IsCameraType || CommonImageData.IsCameraRealBitDepth ||
                CommonImageData.IsSlidePositionX || CommonImageData.IsSlidePositionY || CommonImageData.IsFluorSlideIndividuallyExpTime ||
                CommonImageData.IsFluorSlideFocusPlaneFindingStep || CommonImageData.IsFluorSlideFocusmapCreatingStep || CommonImageData.IsFluorSlideMaximumExposureTime ||
                CommonImageData.IsFluorSlideFocusingType || CommonImageData.IsFluorSlideDoNotScanEmptyFovs || CommonImageData.IsFluorSlideMultispectralScanning || CommonImageData.IsSlideContent ||
                CommonImageData.IsFluorSlideScanningAlgorithm || CommonImageData.IsCameraImageDivisionsPerSide || CommonImageData.IsPhysicalMagnify || CommonImageData.IsTmaCoreFindingStat ||
                CommonImageData.IsScannedFOVCount || CommonImageData.IsScannerCameraType || CommonImageData.IsObjectguideMaxHysteresisX || CommonImageData.IsObjectguideMaxHysteresisY || CommonImageData.IsCameraRotation || CommonImageData.IsIccProfileColorScheme || CommonImageData.IsIccProfileWhitePoint || CommonImageData.IsIccProfileGamma || CommonImageData.IsBarcodeAnonymized)
            {
                ScanInfoProperties.MergeTo(DataSet);
            }
        }

        private void MergeProprietaryOverviewProperties()
        {
            // Every preview and barcode corner is written as IS text.
            IDcmPrivateBlock OverviewProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_OverviewProps, c_OverviewPropsGroup);
            if (CommonImageData.IsWholeSlidePreviewRoiLeft)
            {
                OverviewProperties.Set(c_WholeSlidePreviewRoiLeft, CommonImageData.WholeSlidePreviewRoiLeft.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsWholeSlidePreviewRoiTop)
            {
                OverviewProperties.Set(c_WholeSlidePreviewRoiTop, CommonImageData.WholeSlidePreviewRoiTop.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsWholeSlidePreviewRoiRight)
            {
                OverviewProperties.Set(c_WholeSlidePreviewRoiRight, CommonImageData.WholeSlidePreviewRoiRight.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsWholeSlidePreviewRoiBottom)
            {
                OverviewProperties.Set(c_WholeSlidePreviewRoiBottom, CommonImageData.WholeSlidePreviewRoiBottom.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsWholeSlideBarcodeRoiLeft)
            {
                OverviewProperties.Set(c_WholeSlideBarcodeRoiLeft, CommonImageData.WholeSlideBarcodeRoiLeft.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsWholeSlideBarcodeRoiTop)
            {
                OverviewProperties.Set(c_WholeSlideBarcodeRoiTop, CommonImageData.WholeSlideBarcodeRoiTop.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsWholeSlideBarcodeRoiRight)
            {
                OverviewProperties.Set(c_WholeSlideBarcodeRoiRight, CommonImageData.WholeSlideBarcodeRoiRight.ToString(), VRs.VRs.IS);
            }
            if (CommonImageData.IsWholeSlideBarcodeRoiBottom)
            {
                OverviewProperties.Set(c_WholeSlideBarcodeRoiBottom, CommonImageData.WholeSlideBarcodeRoiBottom.ToString(), VRs.VRs.IS);
            }

            // Lists the eight corner flags, matching the Set branches above.
            if (CommonImageData.IsWholeSlidePreviewRoiLeft || CommonImageData.IsWholeSlidePreviewRoiTop || CommonImageData.IsWholeSlidePreviewRoiRight || CommonImageData.IsWholeSlidePreviewRoiBottom || CommonImageData.IsWholeSlideBarcodeRoiLeft || CommonImageData.IsWholeSlideBarcodeRoiTop || CommonImageData.IsWholeSlideBarcodeRoiRight || CommonImageData.IsWholeSlideBarcodeRoiBottom)
            {
                OverviewProperties.MergeTo(DataSet);
            }
        }

        /// <summary>
        /// Replaces CommonImageData with a new object and fills it from each optional private block
        /// of the dataset. A block missing from the dataset leaves its values and flags at their
        /// defaults.
        /// </summary>
        private void ReadMRXSProprietaryProperties(IDcmDataSet OptimizedMapsInstance)
        {
            CommonImageData = new CommonWSIMetadata();
            ReadProprietaryGeneralProperties(OptimizedMapsInstance);
            ReadProprietaryPyramidProperties(OptimizedMapsInstance);
            ReadProprietaryChannelProperties(OptimizedMapsInstance);
            ReadProprietaryScanInfoProperties(OptimizedMapsInstance);
            ReadProprietaryOverviewProperties(OptimizedMapsInstance);
            ReadProprietaryDicomHackScanMapProperties(OptimizedMapsInstance);
            ReadProprietaryDicomHackCompressionProperties(OptimizedMapsInstance);
        }

        private void ReadProprietaryDicomHackScanMapProperties(IDcmDataSet OptimizedMapsInstance)
        {
            // With false, the lookup returns null when the group is absent, which ends the method
            // without setting any flag.
            IDcmPrivateBlock OverviewProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_ScanmapProps, c_ScanmapPropsGroup, OptimizedMapsInstance, false);
            if (OverviewProperties == null)
            {
                return;
            }
            if (OverviewProperties.Exists(c_OriginalScanmapROIOffsetXPixels))
            {
                CommonImageData.IsOriginalScanmapROIOffsetXPixels = true;
                CommonImageData.OriginalScanmapROIOffsetXPixels = OverviewProperties.GetWithSingleValueType<uint>(c_OriginalScanmapROIOffsetXPixels);
            }
            if (OverviewProperties.Exists(c_OriginalScanmapROIOffsetYPixels))
            {
                CommonImageData.IsOriginalScanmapROIOffsetYPixels = true;
                CommonImageData.OriginalScanmapROIOffsetYPixels = OverviewProperties.GetWithSingleValueType<uint>(c_OriginalScanmapROIOffsetYPixels);
            }
            if (OverviewProperties.Exists(c_OriginalScanmapWidthPixels))
            {
                CommonImageData.IsOriginalScanmapWidthPixels = true;
                CommonImageData.OriginalScanmapWidthPixels = OverviewProperties.GetWithSingleValueType<uint>(c_OriginalScanmapWidthPixels);
            }
            if (OverviewProperties.Exists(c_OriginalScanmapHeightPixels))
            {
                CommonImageData.IsOriginalScanmapHeightPixels = true;
                CommonImageData.OriginalScanmapHeightPixels = OverviewProperties.GetWithSingleValueType<uint>(c_OriginalScanmapHeightPixels);
            }
        }

        private void ReadProprietaryDicomHackCompressionProperties(IDcmDataSet OptimizedMapsInstance)
        {
            // Both values are read as int directly, with no text parsing.
            IDcmPrivateBlock CompressionProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_CompressionProps, c_CompressionPropsGroup, OptimizedMapsInstance, false);
            if (CompressionProperties == null)
            {
                return;
            }
            if (CompressionProperties.Exists(c_OriginalCompressionType))
            {
                CommonImageData.IsOriginalCompressionType = true;
                CommonImageData.OriginalCompressionType = CompressionProperties.GetWithSingleValueType<int>(c_OriginalCompressionType);
            }
            if (CompressionProperties.Exists(c_OriginalCompressionFactor))
            {
                CommonImageData.IsOriginalCompressionFactor = true;
                CommonImageData.OriginalCompressionFactor = CompressionProperties.GetWithSingleValueType<int>(c_OriginalCompressionFactor);
            }
        }

        /// <summary>
        /// Sets each flag together with its value. IS values are parsed with int.Parse under the
        /// current culture.
        /// </summary>
        private void ReadProprietaryGeneralProperties(IDcmDataSet OptimizedMapsInstance)
        {
            IDcmPrivateBlock GeneralProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_GeneralProps, c_GeneralPropsGroup, OptimizedMapsInstance, false);
            if (GeneralProperties == null)
            {
                return;
            }
            if (GeneralProperties.Exists(c_SlideOriginalSource))
            {
                CommonImageData.IsSlideOriginalSource = true;
                CommonImageData.SlideOriginalSource = GeneralProperties.GetWithSingleValueType<string>(c_SlideOriginalSource);
            }
            if (GeneralProperties.Exists(c_SlideIsConfocal))
            {
                CommonImageData.IsSlideIsConfocal = true;
                CommonImageData.SlideIsConfocal = GeneralProperties.GetWithValueType<string>(c_SlideIsConfocal);
            }
            if (GeneralProperties.Exists(c_CompressionFactor))
            {
                CommonImageData.IsCompressionFactor = true;
                // IS text is parsed, so a non-numeric stored value throws FormatException.
                CommonImageData.CompressionFactor = int.Parse(GeneralProperties.GetWithValueType<string>(c_CompressionFactor));
            }
            if (GeneralProperties.Exists(c_DiskPosition))
            {
                CommonImageData.IsDiskPosition = true;
                CommonImageData.DiskPosition = int.Parse(GeneralProperties.GetWithValueType<string>(c_DiskPosition));
            }
            if (GeneralProperties.Exists(c_FocusMap))
            {
                CommonImageData.IsFocusMap = true;
                CommonImageData.FocusMap = GeneralProperties.GetWithSingleValueType<string>(c_FocusMap);
            }
            if (GeneralProperties.Exists(c_FocusLimit))
            {
                CommonImageData.IsFocusLimit = true;
                CommonImageData.FocusLimit = GeneralProperties.GetWithSingleValueType<string>(c_FocusLimit);
            }
            if (GeneralProperties.Exists(c_FocusLimitLO))
            {
                CommonImageData.IsFocusLimitLO = true;
                CommonImageData.FocusLimitLO = int.Parse(GeneralProperties.GetWithValueType<string>(c_FocusLimitLO));
            }
            if (GeneralProperties.Exists(c_FocusLimitUP))
            {
                CommonImageData.IsFocusLimitUP = true;
                CommonImageData.FocusLimitUP = int.Parse(GeneralProperties.GetWithValueType<string>(c_FocusLimitUP));
            }
            if (GeneralProperties.Exists(c_FlatFieldCorrection))
            {
                CommonImageData.IsFlatFieldCorrection = true;
                CommonImageData.FlatFieldCorrection = GeneralProperties.GetWithSingleValueType<string>(c_FlatFieldCorrection);
            }
            if (GeneralProperties.Exists(c_CompensationAlg))
            {
                CommonImageData.IsCompensationAlg = true;
                CommonImageData.CompensationAlg = GeneralProperties.GetWithSingleValueType<string>(c_CompensationAlg);
            }
            if (GeneralProperties.Exists(c_ExtendedFocusAlg))
            {
                CommonImageData.IsExtendedFocusAlg = true;
                CommonImageData.ExtendedFocusAlg = GeneralProperties.GetWithSingleValueType<string>(c_ExtendedFocusAlg);
            }
            if (GeneralProperties.Exists(c_SlideIsDoubleWide))
            {
                CommonImageData.IsSlideIsDoubleWide = true;
                CommonImageData.SlideIsDoubleWide = GeneralProperties.GetWithSingleValueType<string>(c_SlideIsDoubleWide);
            }
        }

        /// <summary>
        /// True or False text is parsed with bool.Parse, matching what
        /// MergeProprietaryPyramidProperties writes; gamma is parsed with the invariant culture.
        /// </summary>
        private void ReadProprietaryPyramidProperties(IDcmDataSet OptimizedMapsInstance)
        {
            IDcmPrivateBlock PyramidProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_PyramidProps, c_PyramidPropsGroup, OptimizedMapsInstance, false);
            if (PyramidProperties == null)
            {
                return;
            }
            if (PyramidProperties.Exists(c_Sqrt2Resized))
            {
                CommonImageData.IsSqrt2Resized = true;
                CommonImageData.Sqrt2Resized = bool.Parse(PyramidProperties.GetWithValueType<string>(c_Sqrt2Resized));
            }
            if (PyramidProperties.Exists(c_Sharpened))
            {
                CommonImageData.IsSharpened = true;
                CommonImageData.Sharpened = PyramidProperties.GetWithSingleValueType<string>(c_Sharpened);
            }
            if (PyramidProperties.Exists(c_GammaApplied))
            {
                CommonImageData.IsGammaApplied = true;
                CommonImageData.GammaApplied = bool.Parse(PyramidProperties.GetWithValueType<string>(c_GammaApplied));
            }
            if (PyramidProperties.Exists(c_GammaValue))
            {
                CommonImageData.IsGammaValue = true;
                CommonImageData.GammaValue = double.Parse(PyramidProperties.GetWithValueType<string>(c_GammaValue), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Reads the channel sequence item by item. Each item gets its own private block lookup,
        /// with true passed, and yields one channel data object appended in sequence order.
        /// </summary>
        private void ReadProprietaryChannelProperties(IDcmDataSet OptimizedMapsInstance)
        {
            IDcmPrivateBlock ChannelProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_ChannelProps, c_ChannelPropsGroup, OptimizedMapsInstance, false);
            if (ChannelProperties == null)
            {
                return;
            }
            if (ChannelProperties.Exists(c_Channels))
            {
                IDcmSequence ChannelsSequence = ChannelProperties.GetWrappedSequence(c_Channels);
                for (int k = 0; k < ChannelsSequence.Count; k++)
                {
                    // The outer variable is reused for the item's block, since the top-level block
                    // is no longer needed once the sequence has been taken.
                    ChannelProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_ChannelProps, c_ChannelPropsGroup, ChannelsSequence[k], true);
                    MRXSProprietaryChannelData Channel = new MRXSProprietaryChannelData();
                    if (ChannelProperties.Exists(c_ZDiff))
                    {
                        Channel.IsZDiff = true;
                        Channel.ZDiff = double.Parse(ChannelProperties.GetWithValueType<string>(c_ZDiff), CultureInfo.InvariantCulture);
                    }
                    if (ChannelProperties.Exists(c_XDiff))
                    {
                        Channel.IsXDiff = true;
                        Channel.XDiff = double.Parse(ChannelProperties.GetWithValueType<string>(c_XDiff), CultureInfo.InvariantCulture);
                    }
                    if (ChannelProperties.Exists(c_YDiff))
                    {
                        Channel.IsYDiff = true;
                        Channel.YDiff = double.Parse(ChannelProperties.GetWithValueType<string>(c_YDiff), CultureInfo.InvariantCulture);
                    }
                    if (ChannelProperties.Exists(c_FilterRealPosition))
                    {
                        Channel.IsFilterRealPosition = true;
                        Channel.FilterRealPosition = int.Parse(ChannelProperties.GetWithValueType<string>(c_FilterRealPosition));
                    }
                    if (ChannelProperties.Exists(c_IsMasterFilter))
                    {
                        Channel.IsIsMasterFilter = true;
                        Channel.IsMasterFilter = bool.Parse(ChannelProperties.GetWithValueType<string>(c_IsMasterFilter));
                    }
                    if (ChannelProperties.Exists(c_StoringChannelNumber))
                    {
                        Channel.IsStoringChannelNumber = true;
                        Channel.StoringChannelNumber = int.Parse(ChannelProperties.GetWithValueType<string>(c_StoringChannelNumber));
                    }
                    if (ChannelProperties.Exists(c_ExposurePercentage))
                    {
                        Channel.IsExposurePercentage = true;
                        Channel.ExposurePercentage = int.Parse(ChannelProperties.GetWithValueType<string>(c_ExposurePercentage));
                    }
                    if (ChannelProperties.Exists(c_ExcitationPercentage))
                    {
                        Channel.IsExcitationPercentage = true;
                        Channel.ExcitationPercentage = int.Parse(ChannelProperties.GetWithValueType<string>(c_ExcitationPercentage));
                    }
                    if (ChannelProperties.Exists(c_DigitalGain))
                    {
                        Channel.IsDigitalGain = true;
                        Channel.DigitalGain = int.Parse(ChannelProperties.GetWithValueType<string>(c_DigitalGain));
                    }
                    if (ChannelProperties.Exists(c_ConfocalGain))
                    {
                        Channel.IsConfocalGain = true;
                        Channel.ConfocalGain = double.Parse(ChannelProperties.GetWithValueType<string>(c_ConfocalGain), CultureInfo.InvariantCulture);
                    }
                    if (ChannelProperties.Exists(c_ZStackStepCount))
                    {
                        Channel.IsZStackStepCount = true;
                        Channel.ZStackStepCount = int.Parse(ChannelProperties.GetWithValueType<string>(c_ZStackStepCount));
                    }
                    if (ChannelProperties.Exists(c_FirstZStackLevel))
                    {
                        Channel.IsFirstZStackLevel = true;
                        Channel.FirstZStackLevel = int.Parse(ChannelProperties.GetWithValueType<string>(c_FirstZStackLevel));
                    }
                    if (ChannelProperties.Exists(c_ExtendedStepSize))
                    {
                        Channel.IsExtendedStepSize = true;
                        Channel.ExtendedStepSize = int.Parse(ChannelProperties.GetWithValueType<string>(c_ExtendedStepSize));
                    }
                    if (ChannelProperties.Exists(c_ExtendedStepCount))
                    {
                        Channel.IsExtendedStepCount = true;
                        Channel.ExtendedStepCount = int.Parse(ChannelProperties.GetWithValueType<string>(c_ExtendedStepCount));
                    }
                    if (ChannelProperties.Exists(c_ExposureTime))
                    {
                        Channel.IsExposureTime = true;
                        Channel.ExposureTime = int.Parse(ChannelProperties.GetWithValueType<string>(c_ExposureTime));
                    }
                    if (ChannelProperties.Exists(c_ExcitationBandwidth))
                    {
                        Channel.IsExcitationBandwidth = true;
                        Channel.ExcitationBandwidth = int.Parse(ChannelProperties.GetWithValueType<string>(c_ExcitationBandwidth));
                    }
                    if (ChannelProperties.Exists(c_EmissionBandwidth))
                    {
                        Channel.IsEmissionBandwidth = true;
                        Channel.EmissionBandwidth = int.Parse(ChannelProperties.GetWithValueType<string>(c_EmissionBandwidth));
                    }
                    if (ChannelProperties.Exists(c_Active))
                    {
                        Channel.IsActive = true;
                        Channel.Active = ChannelProperties.GetWithValueType<string>(c_Active);
                    }
                    if (ChannelProperties.Exists(c_Modify))
                    {
                        Channel.IsModify = true;
                        Channel.Modify = ChannelProperties.GetWithValueType<string>(c_Modify);
                    }
                    if (ChannelProperties.Exists(c_Threshold))
                    {
                        Channel.IsThreshold = true;
                        Channel.Threshold = int.Parse(ChannelProperties.GetWithValueType<string>(c_Threshold));
                    }
                    if (ChannelProperties.Exists(c_RatioOfFovsContainingSample))
                    {
                        Channel.IsRatioOfFovsContainingSample = true;
                        Channel.RatioOfFovsContainingSample = double.Parse(ChannelProperties.GetWithValueType<string>(c_RatioOfFovsContainingSample), CultureInfo.InvariantCulture);
                    }
                    if (ChannelProperties.Exists(c_AverageOfFocusQualityWithinNonemptyFovs))
                    {
                        Channel.IsAverageOfFocusQualityWithinNonemptyFovs = true;
                        Channel.AverageOfFocusQualityWithinNonemptyFovs = double.Parse(ChannelProperties.GetWithValueType<string>(c_AverageOfFocusQualityWithinNonemptyFovs), CultureInfo.InvariantCulture);
                    }
                    if (ChannelProperties.Exists(c_AverageOfFocusQualityWithinWholeSlide))
                    {
                        Channel.IsAverageOfFocusQualityWithinWholeSlide = true;
                        Channel.AverageOfFocusQualityWithinWholeSlide = double.Parse(ChannelProperties.GetWithValueType<string>(c_AverageOfFocusQualityWithinWholeSlide), CultureInfo.InvariantCulture);
                    }
                    CommonImageData.ChannelProperties.Add(Channel);
                }
            }
        }

        /// <summary>
        /// Same pattern as the other readers: each element that exists sets its flag, with IS text
        /// parsed by int.Parse and the camera rotation by double.Parse with the invariant culture.
        /// </summary>
        private void ReadProprietaryScanInfoProperties(IDcmDataSet OptimizedMapsInstance)
        {
            IDcmPrivateBlock ScanInfoProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_ScanInfoProps, c_ScanInfoPropsGroup, OptimizedMapsInstance, false);
            if (ScanInfoProperties == null)
            {
                return;
            }
            if (ScanInfoProperties.Exists(c_ObjectiveName))
            {
                CommonImageData.IsObjectiveName = true;
                CommonImageData.ObjectiveName = ScanInfoProperties.GetWithSingleValueType<string>(c_ObjectiveName);
            }
            if (ScanInfoProperties.Exists(c_ObjectiveMagnification))
            {
                CommonImageData.IsObjectiveMagnification = true;
                CommonImageData.ObjectiveMagnification = ScanInfoProperties.GetWithSingleValueType<string>(c_ObjectiveMagnification);
            }
            if (ScanInfoProperties.Exists(c_OptovarSize))
            {
                CommonImageData.IsOptovarSize = true;
                CommonImageData.OptovarSize = ScanInfoProperties.GetWithSingleValueType<string>(c_OptovarSize);
            }
            if (ScanInfoProperties.Exists(c_AdapterSize))
            {
                CommonImageData.IsAdapterSize = true;
                CommonImageData.AdapterSize = ScanInfoProperties.GetWithSingleValueType<string>(c_AdapterSize);
            }
            if (ScanInfoProperties.Exists(c_CameraType))
            {
                CommonImageData.IsCameraType = true;
                CommonImageData.CameraType = ScanInfoProperties.GetWithSingleValueType<string>(c_CameraType);
            }
            if (ScanInfoProperties.Exists(c_CameraRealBitdepth))
            {
                CommonImageData.IsCameraRealBitDepth = true;
                CommonImageData.CameraRealBitDepth = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_CameraRealBitdepth));
            }
            if (ScanInfoProperties.Exists(c_SlidePositionX))
            {
                CommonImageData.IsSlidePositionX = true;
                CommonImageData.SlidePositionX = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_SlidePositionX));
            }
            if (ScanInfoProperties.Exists(c_SlidePositionY))
            {
                CommonImageData.IsSlidePositionY = true;
                CommonImageData.SlidePositionY = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_SlidePositionY));
            }
            if (ScanInfoProperties.Exists(c_FluorSlideIndividuallyExpTime))
            {
                CommonImageData.IsFluorSlideIndividuallyExpTime = true;
                CommonImageData.FluorSlideIndividuallyExpTime = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_FluorSlideIndividuallyExpTime));
            }
            if (ScanInfoProperties.Exists(c_FluorSlideScanningAlgorithm))
            {
                CommonImageData.IsFluorSlideScanningAlgorithm = true;
                CommonImageData.FluorSlideScanningAlgorithm = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_FluorSlideScanningAlgorithm));
            }
            if (ScanInfoProperties.Exists(c_FluorSlideFocusPlaneFindingStep))
            {
                CommonImageData.IsFluorSlideFocusPlaneFindingStep = true;
                CommonImageData.FluorSlideFocusPlaneFindingStep = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_FluorSlideFocusPlaneFindingStep));
            }
            if (ScanInfoProperties.Exists(c_FluorSlideFocusmapCreatingStep))
            {
                CommonImageData.IsFluorSlideFocusmapCreatingStep = true;
                CommonImageData.FluorSlideFocusmapCreatingStep = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_FluorSlideFocusmapCreatingStep));
            }
            if (ScanInfoProperties.Exists(c_FluorSlideMaximumExposureTime))
            {
                CommonImageData.IsFluorSlideMaximumExposureTime = true;
                CommonImageData.FluorSlideMaximumExposureTime = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_FluorSlideMaximumExposureTime));
            }
            if (ScanInfoProperties.Exists(c_FluorSlideFocusingType))
            {
                CommonImageData.IsFluorSlideFocusingType = true;
                CommonImageData.FluorSlideFocusingType = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_FluorSlideFocusingType));
            }
            if (ScanInfoProperties.Exists(c_FluorSlideDoNotScanEmptyFovs))
            {
                CommonImageData.IsFluorSlideDoNotScanEmptyFovs = true;
                CommonImageData.FluorSlideDoNotScanEmptyFovs = ScanInfoProperties.GetWithValueType<string>(c_FluorSlideDoNotScanEmptyFovs);
            }
            if (ScanInfoProperties.Exists(c_FluorSlideMultispectralScanning))
            {
                CommonImageData.IsFluorSlideMultispectralScanning = true;
                CommonImageData.FluorSlideMultispectralScanning = ScanInfoProperties.GetWithValueType<string>(c_FluorSlideMultispectralScanning);
            }
            if (ScanInfoProperties.Exists(c_SlideContent))
            {
                CommonImageData.IsSlideContent = true;
                CommonImageData.SlideContent = ScanInfoProperties.GetWithSingleValueType<string>(c_SlideContent);
            }
            if (ScanInfoProperties.Exists(c_CameraImageDivisionsPerSide))
            {
                CommonImageData.IsCameraImageDivisionsPerSide = true;
                CommonImageData.CameraImageDivisionsPerSide = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_CameraImageDivisionsPerSide));
            }
            if (ScanInfoProperties.Exists(c_PhysicalMagnify))
            {
                CommonImageData.IsPhysicalMagnify = true;
                CommonImageData.PhysicalMagnify = ScanInfoProperties.GetWithValueType<string>(c_PhysicalMagnify);
            }
            if (ScanInfoProperties.Exists(c_TmaCoreFindingStat))
            {
                CommonImageData.IsTmaCoreFindingStat = true;
                CommonImageData.TmaCoreFindingStat = ScanInfoProperties.GetWithSingleValueType<string>(c_TmaCoreFindingStat);
            }
            if (ScanInfoProperties.Exists(c_ScannedFOVCount))
            {
                CommonImageData.IsScannedFOVCount = true;
                CommonImageData.ScannedFOVCount = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_ScannedFOVCount));
            }
            if (ScanInfoProperties.Exists(c_ScannerCameraType))
            {
                CommonImageData.IsScannerCameraType = true;
                CommonImageData.ScannerCameraType = ScanInfoProperties.GetWithSingleValueType<string>(c_ScannerCameraType);
            }
            if (ScanInfoProperties.Exists(c_ObjectguideMaxHysteresisX))
            {
                CommonImageData.IsObjectguideMaxHysteresisX = true;
                CommonImageData.ObjectguideMaxHysteresisX = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_ObjectguideMaxHysteresisX));
            }
            if (ScanInfoProperties.Exists(c_ObjectguideMaxHysteresisY))
            {
                CommonImageData.IsObjectguideMaxHysteresisY = true;
                CommonImageData.ObjectguideMaxHysteresisY = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_ObjectguideMaxHysteresisY));
            }
            if (ScanInfoProperties.Exists(c_CameraRotation))
            {
                CommonImageData.IsCameraRotation = true;
                CommonImageData.CameraRotation = double.Parse(ScanInfoProperties.GetWithValueType<string>(c_CameraRotation), CultureInfo.InvariantCulture);
            }
            if (ScanInfoProperties.Exists(c_IccProfileColorScheme))
            {
                CommonImageData.IsIccProfileColorScheme = true;
                CommonImageData.IccProfileColorScheme = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_IccProfileColorScheme));
            }
            if (ScanInfoProperties.Exists(c_IccProfileWhitePoint))
            {
                CommonImageData.IsIccProfileWhitePoint = true;
                CommonImageData.IccProfileWhitePoint = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_IccProfileWhitePoint));
            }
            if (ScanInfoProperties.Exists(c_IccProfileGamma))
            {
                CommonImageData.IsIccProfileGamma = true;
                CommonImageData.IccProfileGamma = int.Parse(ScanInfoProperties.GetWithValueType<string>(c_IccProfileGamma));
            }
            if (ScanInfoProperties.Exists(c_BarcodeAnonymized))
            {
                CommonImageData.IsBarcodeAnonymized = true;
                CommonImageData.BarcodeAnonymized = ScanInfoProperties.GetWithValueType<string>(c_BarcodeAnonymized);
            }
        }

        private void ReadProprietaryOverviewProperties(IDcmDataSet OptimizedMapsInstance)
        {
            // Each corner is stored as IS text and parsed back with int.Parse.
            IDcmPrivateBlock OverviewProperties = __WrapperFactory.Instance.NewDcmPrivateBlock(c_OverviewProps, c_OverviewPropsGroup, OptimizedMapsInstance, false);
            if (OverviewProperties == null)
            {
                return;
            }
            if (OverviewProperties.Exists(c_WholeSlidePreviewRoiLeft))
            {
                CommonImageData.IsWholeSlidePreviewRoiLeft = true;
                CommonImageData.WholeSlidePreviewRoiLeft = int.Parse(OverviewProperties.GetWithValueType<string>(c_WholeSlidePreviewRoiLeft));
            }
            if (OverviewProperties.Exists(c_WholeSlidePreviewRoiTop))
            {
                CommonImageData.IsWholeSlidePreviewRoiTop = true;
                CommonImageData.WholeSlidePreviewRoiTop = int.Parse(OverviewProperties.GetWithValueType<string>(c_WholeSlidePreviewRoiTop));
            }
            if (OverviewProperties.Exists(c_WholeSlidePreviewRoiRight))
            {
                CommonImageData.IsWholeSlidePreviewRoiRight = true;
                CommonImageData.WholeSlidePreviewRoiRight = int.Parse(OverviewProperties.GetWithValueType<string>(c_WholeSlidePreviewRoiRight));
            }
            if (OverviewProperties.Exists(c_WholeSlidePreviewRoiBottom))
            {
                CommonImageData.IsWholeSlidePreviewRoiBottom = true;
                CommonImageData.WholeSlidePreviewRoiBottom = int.Parse(OverviewProperties.GetWithValueType<string>(c_WholeSlidePreviewRoiBottom));
            }
            if (OverviewProperties.Exists(c_WholeSlideBarcodeRoiLeft))
            {
                CommonImageData.IsWholeSlideBarcodeRoiLeft = true;
                CommonImageData.WholeSlideBarcodeRoiLeft = int.Parse(OverviewProperties.GetWithValueType<string>(c_WholeSlideBarcodeRoiLeft));
            }
            if (OverviewProperties.Exists(c_WholeSlideBarcodeRoiTop))
            {
                CommonImageData.IsWholeSlideBarcodeRoiTop = true;
                CommonImageData.WholeSlideBarcodeRoiTop = int.Parse(OverviewProperties.GetWithValueType<string>(c_WholeSlideBarcodeRoiTop));
            }
            if (OverviewProperties.Exists(c_WholeSlideBarcodeRoiRight))
            {
                CommonImageData.IsWholeSlideBarcodeRoiRight = true;
                CommonImageData.WholeSlideBarcodeRoiRight = int.Parse(OverviewProperties.GetWithValueType<string>(c_WholeSlideBarcodeRoiRight));
            }
            if (OverviewProperties.Exists(c_WholeSlideBarcodeRoiBottom))
            {
                CommonImageData.IsWholeSlideBarcodeRoiBottom = true;
                CommonImageData.WholeSlideBarcodeRoiBottom = int.Parse(OverviewProperties.GetWithValueType<string>(c_WholeSlideBarcodeRoiBottom));
            }
        }

        /// <summary>
        /// Actor loop. On each wake-up it snapshots m_Maps, lets every map handle its new tiles,
        /// picks the tile order from the largest completed map and builds maps. It repeats while
        /// zoom instances are outstanding or Join has not been called, and exits at once after an
        /// error or Stop.
        /// </summary>
        private void ThreadProc()
        {
            bool IsWorkToDo;
            do
            {
                // Blocks until WakeUp; the event stays set until it is reset below.
                m_ThreadExecutionEvent.WaitOne();
                KeyValuePair<string, OptimizedMap>[] MapsToProcess;
                lock (m_MapSync)
                {
                    // Reset inside the lock, after waking, so any WakeUp from this point triggers
                    // another pass.
                    m_ThreadExecutionEvent.Reset();
                    // The snapshot is taken under the lock, so callbacks can keep registering
                    // instances while tiles are processed outside it. A map shared by several
                    // concatenation instances appears once per UID.
                    MapsToProcess = m_Maps.ToArray();
                    if (m_Error || m_Stopped)
                    {
                        // Leaves the loop without building maps, so Join skips writing.
                        break;
                    }
                    // False only on the pass after Join once every attached zoom instance has
                    // reported all its frames; that pass is the last.
                    IsWorkToDo = m_RemainingZoomLevelNumber > 0 || !m_IsWaitingForUs;
                }
                foreach (KeyValuePair<string, OptimizedMap> IdAndMap in MapsToProcess)
                {
                    // ProcessNewTiles runs for every snapshot entry, completed or not.
                    IdAndMap.Value.ProcessNewTiles(true);
                    // Only instances whose frames are all reported take part in choosing the
                    // order.
                    if (m_InstancesWithAllFramesGot.ContainsKey(IdAndMap.Key))
                    {
                        // The completed map with the most frames per XY plane decides the order,
                        // across passes as well. With maps of 12 and 48 frames, the 48-frame map's
                        // order wins whichever is seen first.
                        if (IdAndMap.Value.GetOrder() == Orders.Morton && m_MaxTileCount < IdAndMap.Value.GetNumberOfFramesInOneXYPlane())
                        {
                            m_MaxTileCount = IdAndMap.Value.GetNumberOfFramesInOneXYPlane();
                            m_TileframeOrder = Orders.Morton;
                        }
                        else if (IdAndMap.Value.GetOrder() == Orders.NormalXY && m_MaxTileCount < IdAndMap.Value.GetNumberOfFramesInOneXYPlane())
                        {
                            m_MaxTileCount = IdAndMap.Value.GetNumberOfFramesInOneXYPlane();
                            m_TileframeOrder = Orders.NormalXY;
                        }
                        else if (IdAndMap.Value.GetOrder() == Orders.NotDecided && m_MaxTileCount < IdAndMap.Value.GetNumberOfFramesInOneXYPlane()) //corner case of 1x2 map
                        {
                            m_MaxTileCount = IdAndMap.Value.GetNumberOfFramesInOneXYPlane();
                            m_TileframeOrder = Orders.NotDecided;
                        }
                    }
                }
                foreach (KeyValuePair<string, OptimizedMap> IdAndMap in MapsToProcess)
                {
                    // Short-circuit: on the final pass every map in the snapshot is built and
                    // TryRemove is never called. On earlier passes, TryRemove takes the UID out of
                    // the completed set so it is not weighed again.
                    if (!IsWorkToDo || (m_InstancesWithAllFramesGot.TryRemove(IdAndMap.Key, out string Dummy) && Dummy != null))
                    {

                        // An order outside the three known values counts as a failure and ends the
                        // thread through OnError.
                        if (m_TileframeOrder != Orders.NormalXY && m_TileframeOrder != Orders.Morton && m_TileframeOrder != Orders.NotDecided)
                        {
                            OnError();
                            return;
                        }
                        else if (m_TileframeOrder == Orders.NotDecided)
                        {
                            // An undecided order is stored as NormalXY, so later maps and
                            // WriteInstance use row-column order.
                            m_TileframeOrder = Orders.NormalXY;
                        }
                        // Every zoom level is built with the single order chosen across all
                        // levels.
                        IdAndMap.Value.CreateMap(m_TileframeOrder, m_IsTiledFull);
                    }
                }
            }
            while (IsWorkToDo);
        }

        private void RemoveUnnecessarilyAddedData()
        {
            // Writes the class's Rows and Columns into DataSet as unsigned values, replacing what
            // the base preparation left.
            DataSet.Set(Keyword.Rows, (uint)Rows);
            DataSet.Set(Keyword.Columns, (uint)Columns);
        }

        private void CleanUp()
        {
            // Deletes the written file if a path was recorded; any exception from File.Delete is
            // swallowed, so OnError, Cancel and Join can call this without a guard.
            try
            {
                if (!string.IsNullOrEmpty(m_LocalizerFilePath))
                {
                    File.Delete(m_LocalizerFilePath);
                }
            }
            catch
            {
            }
        }

        private double AdaptXRatioToY(double SizeRatioY)
        {
            // Multiplies the input by column spacing over row spacing: with spacings 0.25 and 0.5
            // and an input of 2, the result is 1.
            return (PixelMeasuresData.AdjacentColPixelSpacing / PixelMeasuresData.AdjacentRowPixelSpacing) * SizeRatioY;
        }
        private double AdaptYRatioToX(double SizeRatioX)
        {
            // Multiplies the input by column spacing over row spacing: with spacings 0.5 and 0.25
            // and an input of 3, the result is 6.
            return (PixelMeasuresData.AdjacentColPixelSpacing / PixelMeasuresData.AdjacentRowPixelSpacing) * SizeRatioX;
        }
    }
}
