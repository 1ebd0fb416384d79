using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;

namespace _fenlaVik;

/// <summary>
/// Represents a zoom level image of a whole slide image. It either reads a zoom level from a source or collects the
/// frame metadata of a zoom level and writes it as one or more (concatenated) DICOM instances to an <see cref="ITarget">target</see>.
/// <para>The frame metadata can be pushed frame by frame (<see cref="AddFrameMetadata(FunctionalGroupsData)">AddFrameMetadata</see>)
/// or pulled through the callbacks given to the writer. If <see cref="MaxAllowedInstanceSize">MaxAllowedInstanceSize</see> is set,
/// the frames are split into concatenation instances when the limit is reached.</para>
/// </summary>
public class WSIZoomImage : WSIImageBase
{
    private const ulong c_OverEstimatedPixeldataOverheadSize = 16;

    #region Fields generic with non MT mode

    private int m_ZoomLevel;
    private bool m_IsExtendedFocus;
    private bool NotSupportedInDicom; // set for TILED_FULL zoom levels: no per-frame functional groups are written

    private System.Collections.Generic.SortedSet<int> m_ReferencedOpticalPathIDs;
    private bool m_AutoIndexingMode = false;
    private bool m_StackAutoIndexingMode = false;
    private object m_DimValues;
    private Type[] m_DimLevelTypes;
    private SortedList<string, uint> m_CurrentInStackPositions;
    private ulong m_CurrentPixeldataSize = 0;
    private ulong m_MaxAllowedInstanceSize = 0;
    private bool m_IsInstanceWritingNecessary;
    private int[] m_PrevIndexes;

    private int m_ZoomIndex;

    #endregion

    #region Fields of the singlethreaded case && not by JPEG/raw codecs

    private DicomWSIWriter.FrameCallbackType m_ExternalFrameGetter;
    private DicomWSIWriter.SimpleFrameCallbackType m_ExternalSimpleFrameGetter;
    private DicomWSIWriter.MetaFrameCallbackType m_ExternalMetaFrameGetter;
    private volatile int m_LastFrameNumberAskedFor; // for ordered processing
    private uint m_FirstRealFrameDicomOrdinalNum;
    private bool m_ToBeStopWriting;
    private Thread m_MetaItemGetterThread;
    private Exception m_MetaItemGetterError;
    private unsafe float* m_OffsetX;
    private unsafe float* m_OffsetY;
    private unsafe float* m_OffsetZ;
    private unsafe int* m_PixelX;
    private unsafe int* m_PixelY;
    private unsafe int* m_OpticalPath;
    private unsafe int* m_OpticalPathCount;
    private unsafe uint* m_DimensionIndexes;
    private unsafe bool* m_IsFillerTile;
    private int m_XYOffsetAccuracyInDecimalDigits;
    private int m_ZOffsetAccuracyInDecimalDigits;
    private readonly SortedList<int, AutoResetEvent> m_ThreadRetarders = new SortedList<int, AutoResetEvent>();
    private readonly object m_OrderTestSyncObj = new object();
    private readonly int[] m_ItemsDownCounter = new int[2];
    private int m_LastItemsDownCount;
    private FunctionalGroupsData[] m_MetaFrameDataChunk;
    private int m_ConcatenationLimit = int.MinValue;
    private readonly int[] m_RetrieveInChunkCounter = new int[2];
    private readonly int[] m_ItemsChunkSize = new int[2];
    private readonly bool[] m_IsLastItemChunk = new bool[2];
    private readonly System.Collections.Generic.Queue<IDcmDataSet>
        m_PerFrameGroupItemPool = new Queue<IDcmDataSet>();

    #endregion

    #region Fields of the multithreaded case when the frame adding process is interrupted and continued besides the task maintaining the StreamWriter

    private bool m_IsWritingInitialized;

    #endregion

    #region Fields of the multithreaded case with 2 lock state record buffers

    private readonly int[] m_BufferInsertionLastSet = new int[2];
    private readonly int[] m_BufferLastSet = new int[2];

    #endregion

    #region Fields of the multithreaded case with 2 element lock event state record buffers

    private readonly object m_MetaItemLockStateSyncObj = new object();
    private readonly ManualResetEvent[] m_ItemInsertionStartEvent = new[]
        { new ManualResetEvent(false), new ManualResetEvent(false) };
    private readonly int[] m_ItemInsertionStartCounter = new int[2];
    private readonly ManualResetEvent[] m_MetaItemInserterLockerEvents = { new ManualResetEvent(false), new ManualResetEvent(false) };
    private readonly ManualResetEvent[] m_MetaItemBufferLockerEvents = { new ManualResetEvent(true), new ManualResetEvent(true) };

    #endregion

    #region Fields of the multithreaded case with one buffer with 2 elements lock event state buffers

    private readonly AutoResetEvent m_IsConcatenationDoneEvent = new AutoResetEvent(false);
    private readonly AutoResetEvent m_IsMetadataForConcatInstanceDoneEvent = new AutoResetEvent(true);
    private readonly ConcurrentDictionary<int, bool> m_ItemAvailabilityFlags = new ConcurrentDictionary<int, bool>();

    private int m_ItemInsertionCounter;
    private int m_MetaItemInsertedBufferIdx;
    private int m_MetaItemRetrievedBufferIdx;
    private ITarget m_target;

    #endregion

    /// <summary>
    /// This property let's the customer signal which direction the dimension grows for dimensions only
    /// contributing to selecting an individual frame. An example for such a dimension is
    /// the position of the pixels. The values should only be specified when the dimension indexes are not given.
    /// </summary>
    public bool[] IsDescendingOrders { get; set; }

    /// <summary>
    /// Should be set only once in the beginning if an Instance size limit for the current <see cref="WSIZoomImage"/> is assumed.
    /// <para>Values are given in Mbytes and are multiplied by 1024*1024.</para>
    /// </summary>
    public ulong MaxAllowedInstanceSize
    {
        get => m_MaxAllowedInstanceSize;
        set => m_MaxAllowedInstanceSize = value * 1024 * 1024;
    }

    /// <summary>
    /// The ordinal number of the last frame that was asked for.
    /// </summary>
    public int GetLastFrameNumberAskedFor => m_LastFrameNumberAskedFor;

    /// <summary>
    /// If this flag is false then all the available optical paths are listed in the data set otherwise only the paths actually referenced by a frame are included.
    /// </summary>
    internal bool StoreOnlyUsedPathsFlag { get; private set; }

    /// <summary>
    /// Read-write. The fractional digit number of the pixel spacing values. It is passed on to the localizer image to be filled if any.
    /// </summary>
    public override int PixelSizeFractionalDigitNumber
    {
        get => base.PixelSizeFractionalDigitNumber;
        set
        {
            base.PixelSizeFractionalDigitNumber = value;
            if (LocalizerToBeFilled != null)
            {
                LocalizerToBeFilled.PixelSizeFractionalDigitNumber = value;
            }
        }
    }

    public WSIZoomImage()
    {
    }

    /// <summary>
    /// Opens a zoom level of a whole slide image for reading.
    /// </summary>
    ///
    /// <param name="Source"> A directory source opened for reading.</param>
    ///
    /// <param name="IsExtendedFocus">If true then the extended focus frames are used otherwise the frames of the focal planes.</param>
    ///
    /// <param name="ZoomLevel">The zoom level to be opened.</param>
    ///
    /// <param name="DoIndex">Will index the data when opened.</param>
    ///
    /// <returns>True if the Zoom Level was read</returns>
    public bool OpenZoomLevel(IDirectorySource Source, bool IsExtendedFocus, int ZoomLevel, bool DoIndex = true)
    {
        this.Source = Source;
        m_ZoomLevel = ZoomLevel;
        m_IsExtendedFocus = IsExtendedFocus;

        DataSet = Source.OpenZoomLevel(IsExtendedFocus, ZoomLevel, DoIndex);
        if (DataSet != null)
        {
            ReadFromDataset();
            OpticalData = Source.GetOpticalPaths(IsExtendedFocus, ZoomLevel);

            return true;
        }

        return false;
    }

    /// <summary>
    /// To safely stop the process of reading <see cref="IDirectorySource">source</see> of a WSI file in progress by another threads call this function.
    /// Note also that the process of writing a file can also be interrupted <see cref="WSIZoomImage.StopWriting" > </see>.
    /// </summary>
    public void StopReading()
    {
        Source.Stop();
    }

    /// <summary>
    /// To safely stop the process to write a zoom level of a whole slide images add the frame metadata etc..
    /// </summary>
    public void StopWriting()
    {
        m_ToBeStopWriting = true;

        // to release threads working on events
        m_ItemInsertionStartEvent[0].Set();
        m_ItemInsertionStartEvent[1].Set();

        m_MetaItemInserterLockerEvents[0].Set();
        m_MetaItemInserterLockerEvents[1].Set();

        m_MetaItemBufferLockerEvents[0].Set();
        m_MetaItemBufferLockerEvents[1].Set();

        m_IsConcatenationDoneEvent.Set();

        m_IsMetadataForConcatInstanceDoneEvent.Set();

        if (m_target != null)
        {
            m_target.Stop();
        }
    }

    /// <summary>
    /// Tells if the writing was interrupted by the <see cref="StopWriting">StopWriting</see> function.
    /// </summary>
    ///
    /// <returns>True if the writing was interrupted.</returns>
    public bool WasWritingStopped()
    {
        return m_ToBeStopWriting;
    }

    /// <summary>
    /// Provides the different depth of field depicitions defined with this function.
    /// In case of 2d scanning returns 1 element array which means that the number of zstacks is one.
    /// </summary>
    ///
    /// <returns>Returns with an array providing the number of depth of field depictions and at each index their coordinates.</returns>
    public double[] GetZStackCoords()
    {
        return Source.GetZStackCoords(m_ZoomLevel);
    }

    /// <summary>
    /// Provides the number of different depth of field depictions.
    /// </summary>
    ///
    /// <returns>The number of z stacks.</returns>
    public int GetZStackCount()
    {
        return Source.GetZStackCount(m_ZoomLevel);
    }

    /// <summary>
    /// Provides the number of distinct optical paths used for digitalization.
    /// </summary>
    ///
    /// <returns>The number of distinct optical paths defined in the dataset.</returns>
    public int GetChannelCount()
    {
        if (((IRandomAccessSource)Source).IsUnmixedBrightfield())
        {
            return 3;
        }
        else
        {
            return OpticalData.Count;
        }
    }

    /// <summary>
    /// Provides the optical path identifier.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    ///
    /// <returns>The optical path identifier.</returns>
    public string GetOpticalPathIdentifier(int OrdinalNumber)
    {
        return OpticalData.GetOpticalPathIdentifier(OrdinalNumber);
    }

    /// <summary>
    /// Provides the optical path description coded in the dataset if any.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    ///
    /// <returns>Return the optical path description.</returns>
    public string GetOpticalPathDescription(int OrdinalNumber)
    {
        return OpticalData.GetOpticalPathDescription(OrdinalNumber);
    }

    /// <summary>
    /// Provides the illumination wavelength in nm. Defined if the illumination type is monochromatic one where that wavelength of light was used for capturing the images.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    ///
    /// <returns>The illumination wavelength in nm.</returns>
    public float GetIlluminationWaveLength(int OrdinalNumber)
    {
        return OpticalData.GetIlluminationWaveLength(OrdinalNumber);
    }

    /// <summary>
    /// Provides the wavelength that passed through a light filter before getting to the camera. If more than one defined in the DICOM dataset only the first one is got back.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    ///
    /// <returns>The light path filter pass through wavelength in nm.</returns>
    public ushort GetLightPathFilterPassThroughWavelength(int OrdinalNumber)
    {
        return OpticalData.GetLightPathFilterPassThroughWavelength(OrdinalNumber);
    }

    /// <summary>
    /// Provides the wavelength transmitted through the light filter before the light falls into the detector of the camera.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    ///
    /// <returns>The image path filter pass through wavelength in nm.</returns>
    public ushort GetImagePathFilterPassThroughWavelength(int OrdinalNumber)
    {
        return OpticalData.GetImagePathFilterPassThroughWavelength(OrdinalNumber);
    }

    /// <summary>
    /// Provides The highest red, green and blue pixel intensities.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    ///
    /// <param name="Red">The red primary.</param>
    ///
    /// <param name="Green">The green primary.</param>
    ///
    /// <param name="Blue">The blue primary.</param>
    ///
    /// <returns>True if the primary colors are defined.</returns>
    public bool GetMaxPseudoColors(int OrdinalNumber, out ushort Red, out ushort Green, out ushort Blue)
    {
        return OpticalData.GetMaxPseudoColors(OrdinalNumber, out Red, out Green, out Blue);
    }

    /// <summary>
    /// Provides the red lookup table.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    ///
    /// <param name="ReduceTo8bitIntensity">If true the LUT is reduced to 8 bit intensities.</param>
    ///
    /// <param name="RedLUT">The R color LUT.</param>
    public void GetPseudoColorRedLUT(int OrdinalNumber, bool ReduceTo8bitIntensity, out ushort[] RedLUT)
    {
        OpticalData.GetPseudoColorRedLUT(OrdinalNumber, ReduceTo8bitIntensity, out RedLUT);
    }

    /// <summary>
    /// Provides the green lookup table.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    ///
    /// <param name="ReduceTo8bitIntensity">If true the LUT is reduced to 8 bit intensities.</param>
    ///
    /// <param name="GreenLUT">The G color LUT.</param>
    public void GetPseudoColorGreenLUT(int OrdinalNumber, bool ReduceTo8bitIntensity, out ushort[] GreenLUT)
    {
        OpticalData.GetPseudoColorGreenLUT(OrdinalNumber, ReduceTo8bitIntensity, out GreenLUT);
    }

    /// <summary>
    /// Provides the blue lookup table.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    ///
    /// <param name="ReduceTo8bitIntensity">If true the LUT is reduced to 8 bit intensities.</param>
    ///
    /// <param name="BlueLUT">The B color LUT.</param>
    public void GetPseudoColorBlueLUT(int OrdinalNumber, bool ReduceTo8bitIntensity, out ushort[] BlueLUT)
    {
        OpticalData.GetPseudoColorBlueLUT(OrdinalNumber, ReduceTo8bitIntensity, out BlueLUT);
    }

    /// <summary>
    /// Provides the objective lens power of the given optical path. If it is not defined there, the value given by the source is used.
    /// </summary>
    ///
    /// <param name="OrdinalNumber"> Reference to the requested optical path.</param>
    /// <param name="Power"> The objective lens power.</param>
    /// <returns> True if the objective lens power is defined.</returns>
    public bool GetObjectiveLensPower(int OrdinalNumber, out double Power)
    {
        if ((Power = OpticalData.GetObjectiveLensPower(OrdinalNumber)) != double.MinValue)
        {
            return true; // found
        }

        if ((Power = Source.GetObjectiveLensPower(0)) != double.MinValue)
        {
            return true; // found
        }

        return false;
    }

    /// <summary>
    /// Provides the scanmap of the whole slide image.
    /// </summary>
    ///
    /// <param name="Width">The width of the scanmap.</param>
    ///
    /// <param name="Height">The height of the scanmap.</param>
    ///
    /// <returns>The 1 channel scanmap data if any.</returns>
    public byte[] GetScanmap(out long Width, out long Height)
    {
        return ((IRandomAccessSource)Source).GetScanmap(m_ZoomLevel, out Width, out Height);
    }

    /// <summary>
    /// Provides The width and height of the scanmap of the whole slide image.
    /// </summary>
    ///
    /// <param name="Width">The width of the scanmap.</param>
    ///
    /// <param name="Height">The height of the scanmap.</param>
    ///
    /// <returns>True if the scanmap size is defined.</returns>
    public bool GetScanmapSizes(out long Width, out long Height)
    {
        return ((IRandomAccessSource)Source).GetScanmapSizes(m_ZoomLevel, out Width, out Height);
    }

    /// <summary>
    /// Tells if a brightfield whole slide image is stored in unmixed channels.
    /// </summary>
    ///
    /// <returns>True if the brightfield image is stored in unmixed channels.</returns>
    public bool IsUnmixedBrightfield()
    {
        return ((IRandomAccessSource)Source).IsUnmixedBrightfield();
    }

    /// <summary>
    /// Provides a tile encoded in the way that the whole slide image is stored in the given data file.
    /// </summary>
    ///
    /// <param name="ZStack"> Reference to the Z stack the tile is captured in.</param>
    ///
    /// <param name="ScanmapX">The horizontal position of the tile (in corresponding tile coordinate all tile starts from 0).</param>
    ///
    /// <param name="ScanmapY">The vertical position of the tile (in corresponding tile coordinate all tile starts from 0).</param>
    ///
    /// <param name="HasChangedInstance">If set, the tile belongs to another instance than the previously returned one and the data set is refreshed.</param>
    ///
    /// <returns>The tile as encoded in the source.</returns>
    public byte[] ReadEncodedTile(int ZStack, int ScanmapX, int ScanmapY, int Channel, out bool HasChangedInstance)
    {
        byte[] ret = ((IRandomAccessSource)Source).ReadEncodedTile(m_ZoomLevel, ZStack, ScanmapX, ScanmapY, Channel, out HasChangedInstance);
        if (HasChangedInstance)
        {
            DataSet = ((IRandomAccessSource)Source).GetCurrentInstance(false, m_ZoomLevel);
        }

        return ret;
    }

    /// <summary>
    /// Provides a tile of the extended focus depiction encoded in the way that the whole slide image is stored in the given data file.
    /// </summary>
    ///
    /// <param name="ScanmapX">The horizontal position of the tile (in corresponding tile coordinate all tile starts from 0).</param>
    ///
    /// <param name="ScanmapY">The vertical position of the tile (in corresponding tile coordinate all tile starts from 0).</param>
    ///
    /// <param name="HasChangedInstance">If set, the tile belongs to another instance than the previously returned one and the data set is refreshed.</param>
    ///
    /// <returns>The tile as encoded in the source.</returns>
    public byte[] ReadEncodedTileFromExtendedFocus(int ScanmapX, int ScanmapY, int Channel, out bool HasChangedInstance)
    {
        byte[] ret = ((IRandomAccessSource)Source).ReadEncodedTileFromExtendedFocus(m_ZoomLevel, ScanmapX, ScanmapY, Channel, out HasChangedInstance);
        if (HasChangedInstance)
        {
            DataSet = ((IRandomAccessSource)Source).GetCurrentInstance(true, m_ZoomLevel);
        }

        return ret;
    }


    /// <summary>
    /// This APi is called when metadata for a new frame is given separately.
    /// It cannot be called if an instance size limit is set, that requires
    /// <see cref="MaxAllowedInstanceSize">MaxAllowedInstanceSize to be zero</see> .
    /// </summary>
    ///
    /// <param name="FrameMetadata">Contains the meta data and blocking inforamtion for each frame of a zoom level.</param>
    public void AddFrameMetadata(FunctionalGroupsData FrameMetadata)
    {
        if (m_MaxAllowedInstanceSize != 0)
        {
            throw new InvalidOperationException("This API cannot be called when a concatenation limit is set!");
        }

        AddFrameMetadata(FrameMetadata, 0, out _);
    }

    /// <summary>
    /// This APi is called when metadata for a new frame is given separately.
    /// </summary>
    ///
    /// <param name="FrameMetadata">Contains the meta data and blocking inforamtion for each frame of a zoom level.</param>
    ///
    /// <param name="TileStreamSize">Provides the size of the tile for size calulation.</param>
    ///
    /// <param name="SizeLimitReached">Provides a flag if the concatenation limit is reached due to the frame passed.</param>
    public void AddFrameMetadata(FunctionalGroupsData FrameMetadata, ulong TileStreamSize, out bool SizeLimitReached)
    {
        IsFrameMetadataPushed = true;

        if (m_IsInstanceWritingNecessary)
        {
            throw new InvalidOperationException("The instance should have been written out first before adding the first frame of the next concatenation!");
        }

        SizeLimitReached = CheckSizeLimit(TileStreamSize);
        if (SizeLimitReached)
        {
            return;
        }

        ProcessFunctionalGroupsDataForOneFrame(FrameMetadata, TileStreamSize, IsSizeLimitReached);

        IDcmDataSet perFrameItem = GetPerFrameItemFrom(FrameMetadata);

        if (!FirstFrameGot)
        {
            PerFrameFunctionalGroupsSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.PerFrameFunctionalGroupsSequence);
            AddPerFrameFunctionalGroupsSequence();
            FirstFrameGot = true;
        }

        PerFrameFunctionalGroupsSequence.Add(perFrameItem, false);

        OverallFrameWrittenCount++;
    }

    /// <summary>
    /// Occurs if metadata for a frame is created.
    /// </summary>
    internal event EventHandler<FrameMetadataAddedEventArgs> FrameMetadataAdded;

    /// <summary>
    /// Occurs after all the frames in the current instance's metadata have been added.
    /// </summary>
    internal event EventHandler<AllFramesMetadataAddedEventArgs> AllFramesMetadataAdded;

    /// <summary>
    /// Occurs if metadata for all frames for the current instance is created.
    /// </summary>
    internal event EventHandler<AllInstanceFramesMetadataAddedEventArgs> AllInstanceFramesMetadataAdded;

    /// <summary>
    /// Occurs if an new concatenation instance has been writtten out.
    /// </summary>
    internal event EventHandler<NewConcatenationInstanceCreatedEventArgs> NewConcatenationInstanceCreated;

    /// <summary>
    /// Occurs when the concatenation source UID has been created.
    /// </summary>
    internal event EventHandler<ConcatenationSourceUIDCreatedEventArgs> ConcatenationSourceUIDCreated;

    /// <summary>
    /// Occurs when the writing process reaches the last concatenation level.
    /// </summary>
    internal event EventHandler NoMoreConcatenationInstance;

    /// <summary>
    /// Subscribes the given handler to be called when a frame is provided for writing.
    /// </summary>
    /// <param name="Handler"></param>
    internal void SubscribeOnFrameAdded(EventHandler<FrameAddedEventArgs> Handler)
    {
        FrameAdded += Handler;
    }

    // internal instance -- in this case the data source is contained in the m_ExternalFrameGetter variable
    internal WSIZoomImage(CommonWSIMetadata CommonData,
        WholeSlideMicroscopyImageData ImageData,
        PixelMeasuresData MeasuresGroup,
        uint TotalColumns, uint TotalRows, byte[] ExampleTile, int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage,
        string strPhotometricInterpretation, WSITransferSyntaxes eTransferSyntax,
        int InstanceNumber = int.MinValue, int ZoomIndex = 0, float OriginalCompression = 0f, string InputCompressionType = "")
        : base(CommonData, ImageData, InstanceNumber,
            TypeHelper.WSIUsableTransferSyntaxesTable[eTransferSyntax])
    {
        if (CommonData.IsSupportedDim(ExplicitDimensions.ZoomLevel) && ZoomIndex == 0)
        {
            throw new ArgumentException("Autoindexing is not supported for zoom levels!");
        }

        UseFrameProps(new ByteStream(ExampleTile), lWidth, lHeight, lBitDepth, lChannelsPerImage, strPhotometricInterpretation, eTransferSyntax, OriginalCompression, InputCompressionType);
        Init(CommonData, ImageData, MeasuresGroup, TotalColumns, TotalRows, IsTiledFull, InstanceNumber, ZoomIndex);
    }

    // internal instance with given data source
    internal WSIZoomImage(int Zoomlevel, CommonWSIMetadata CommonData,
        WholeSlideMicroscopyImageData ImageData,
       PixelMeasuresData MeasuresGroup,
        uint TotalColumns, uint TotalRows, DicomWSIWriter.SimpleFrameCallbackType FrameGetter, DicomWSIWriter.MetaFrameCallbackType MetaFrameGetter,
        uint FirstRealTileIndex, int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage,
        string strPhotometricInterpretation, WSITransferSyntaxes eTransferSyntax,
        int InstanceNumber = int.MinValue, int ZoomIndex = 0, float OriginalCompression = 0f, string InputCompressionType = "")
        : base(CommonData, ImageData, InstanceNumber,
            TypeHelper.WSIUsableTransferSyntaxesTable[eTransferSyntax])
    {
        MetaFrameRoundCounter = 1;
        m_ZoomLevel = Zoomlevel;
        m_FirstRealFrameDicomOrdinalNum = FirstRealTileIndex + 1; //  numbering in Dicom conforming to the specs, not in  the frame collection hence the +1

        Init(CommonData, ImageData, MeasuresGroup, TotalColumns, TotalRows, IsTiledFull, InstanceNumber, ZoomIndex);

        if (FrameGetter != null && MetaFrameGetter != null)
        {
            m_ExternalMetaFrameGetter = MetaFrameGetter;
            m_ExternalSimpleFrameGetter = FrameGetter;

            ByteStream FirstRealMetaFrame = GetFirstRealFrame();
            if (FirstRealMetaFrame == null && m_ToBeStopWriting)
            {
                return;
            }

            UseFrameProps(FirstRealMetaFrame, lWidth, lHeight, lBitDepth, lChannelsPerImage, strPhotometricInterpretation, eTransferSyntax, OriginalCompression, InputCompressionType);
        }

        if (NotSupportedInDicom)
        {
            m_MetaItemInserterLockerEvents[0].Set();
            m_MetaItemInserterLockerEvents[1].Set();
        }

        m_MetaItemGetterThread = null;
        if (NotSupportedInDicom)
        {
            m_MetaItemGetterThread = new Thread(PerFrameGroupItemGetterThreadProc);
            m_MetaItemGetterThread.Name = "WSIZoomImage's meta item getter thread";
        }
    }

    /// <summary>
    /// This API is called when all the frames for an instance were pushed to the writer.
    /// </summary>
    /// <param name="Target"></param>
    /// <param name="TransferSyntax"></param>
    /// <param name="FrameGetter"></param>
    /// <returns></returns>
    internal string WriteInstance(string TransferSyntax, ITarget Target, DicomWSIWriter.FrameCallbackType FrameGetter)
    {
        if (!IsFrameMetadataPushed)
        {
            throw new InvalidOperationException("The callback type given is not supported in this case as the necessary metadata was not stored!");
        }

        AllInstanceFramesMetadataAddedEventArgs instanceFramesAddedArgs = new AllInstanceFramesMetadataAddedEventArgs(InstanceUID, ExtendedDepthofField,
            (uint)NumberOfFrames, TotalPixelMatrixRows);
        OnAllInstanceFramesMetadataAdded(instanceFramesAddedArgs);

        if (!IsSizeLimitReached)
        {
            OnAllFramesMetadataAdded();
        }

        if (LocalizerToBeFilled != null)
        {
            LocalizerToBeFilled.OnAllFramesMetadataAvailable();
        }

        PrepareWriting();
        m_ExternalFrameGetter = FrameGetter;

        Image.SetPixelData(TransferSyntax, InternalFrameGetter);

        return WriteInstance(Target, TransferSyntax);
    }

    /// <summary>
    /// Writes an instance with the given number of frames whose metadata and pixel data are pulled through the callbacks.
    /// </summary>
    /// <param name="TransferSyntax"></param>
    /// <param name="Target"></param>
    /// <param name="FrameCountToWrite">The amount of frames to be written in the instance.</param>
    /// <param name="OverallFrameCount"></param>
    /// <param name="FilePath"> The path of the written instance.</param>
    /// <returns> True if the overall frame count has been reached.</returns>
    internal bool WriteInstance(string TransferSyntax, ITarget Target, uint FrameCountToWrite, out string FilePath,
        uint OverallFrameCount = 0)
    {
        if (FrameCountToWrite < 1)
        {
            throw new ArgumentException("At least one frame should be written!");
        }

        if (IsFrameMetadataPushed && m_ExternalMetaFrameGetter != null)
        {
            throw new ArgumentException("Pushing and pulling frame metada cannot be mixed! Specify the callback or do not push frame metadata to this object!");
        }

        if (!m_IsWritingInitialized)
        {
            if (m_ExternalSimpleFrameGetter != null)
            {
                Image.SetPixelData(CommonImageData.TransferSyntax, InternalSimpleFrameGetter);
            }

            this.OverallFrameCount = (OverallFrameCount < 1) ? FrameCountToWrite : OverallFrameCount;
        }

        if (OverallFrameCount > 0 && FrameCountToWrite > (OverallFrameCount - OverallFrameWrittenCount))
        {
            FrameCountToWrite = OverallFrameCount - OverallFrameWrittenCount;
            if (NotSupportedInDicom)
            {
                if (m_FirstRealFrameDicomOrdinalNum > 1 && OverallFrameWrittenCount == 2)
                {
                    FrameCountToWrite += 2;
                }
                else if (OverallFrameWrittenCount == 1)
                {
                    FrameCountToWrite++;
                }
            }
        }

        if (!m_IsWritingInitialized)
        {
            ConcatenationInstanceSize = FrameCountToWrite;
            m_IsWritingInitialized = true;
        }

        if (!NotSupportedInDicom)
        {
            PerFrameFunctionalGroupsSequence = __WrapperFactory.Instance.NewDcmHugeSequence(SimpleInternalMetaDataGetter, Keyword.PerFrameFunctionalGroupsSequence) as IDcmSequence;

            AddPerFrameFunctionalGroupsSequence();
        }

        if (m_MetaItemGetterThread != null)
        {
            m_IsMetadataForConcatInstanceDoneEvent.WaitOne();
        }


        lock (m_DataSetSyncForMetaItemThreadObj)
        {
            NumberOfFrames = (int)FrameCountToWrite;

            if (m_ConcatenationLimit == int.MinValue)
            {
                m_ConcatenationLimit = NumberOfFrames;
            }

            if (FrameCountToWrite < OverallFrameCount || ConcatenationUID != null)
            {
                if (!CreateDataForFirstConcatenationInstance())
                {
                    string ConcatenationInstancePath = OnNewConcatInstanceStarted(true, OverallFrameWrittenCount);

                    Image.SetPixelData(TransferSyntax, InternalSimpleFrameGetter);

                    NewConcatenationInstanceCreatedEventArgs args = new NewConcatenationInstanceCreatedEventArgs(ConcatenationInstancePath,
                        TotalPixelMatrixColumns, TotalPixelMatrixRows, Columns, Rows, ExtendedDepthofField);
                    OnNewConcatenationInstanceCreated(args);

                    NumberOfFrames = (int)FrameCountToWrite;
                    lock (m_MetaItemLockStateSyncObj)
                    {
                        m_ConcatenationLimit = (int)FrameCountToWrite;
                        ConcatenationInstanceSize = (uint)m_ConcatenationLimit;
                        m_IsConcatenationDoneEvent.Set(); // releases the waiting meta item getter thread
                    }
                }
                else
                {
                    ConcatenationSourceUIDCreatedEventArgs args = new ConcatenationSourceUIDCreatedEventArgs(SOPInstanceUID, SOPInstanceUIDofConcatenationSource);
                    OnConcatenationSourceUIDCreated(args);
                }
            }

            PrepareWriting();
        }

        if ((OverallFrameWrittenCount + FrameCountToWrite >= OverallFrameCount) || OverallFrameCount == 0 || m_ToBeStopWriting)
        {
            OnNoMoreConcatenationInstance();
        }

        if (m_MetaItemGetterThread != null
            && m_MetaItemGetterThread.ThreadState == ThreadState.Unstarted)
        {
            m_MetaItemGetterThread.Start();
        }

        FilePath = WriteInstance(Target, TransferSyntax);

        if (m_FirstRealFrameDicomOrdinalNum > 0)
        {
            m_FirstRealFrameDicomOrdinalNum -= FrameCountToWrite;
        }

        bool bOverallCountReached = OverallFrameWrittenCount == OverallFrameCount || OverallFrameCount == 0 || m_ToBeStopWriting;
        if (bOverallCountReached)
        {
            EfficientSoUsableLocalizer.OnSlideSizePartAvailable(AccumulatedApproximatedSize);
            OverallFrameWrittenCount = 0;
        }

        if (bOverallCountReached && m_MetaItemGetterThread != null)
        {
            m_MetaItemGetterThread.Join();
            if (m_MetaItemGetterError != null)
            {
                throw m_MetaItemGetterError;
            }
        }

        return bOverallCountReached;
    }

    internal virtual void OnAllFramesMetadataAdded()
    {
        AllFramesMetadataAdded?.Invoke(this, new AllFramesMetadataAddedEventArgs(InstanceUID));
    }

    internal virtual void OnNewConcatenationInstanceCreated(NewConcatenationInstanceCreatedEventArgs e)
    {
        NewConcatenationInstanceCreated?.Invoke(this, e);
    }


    #region Internal properties

    internal WSILocalizerImage LocalizerToBeFilled { private get; set; }
    internal uint OverallFrameCount { get; set; }

    #endregion


    internal int GetZoomlevel()
    {
        return m_ZoomLevel;
    }

    internal bool ExtendedDepthofField => WholeSlideMicroscopyImageData.ExtendedDepthOfField;

    protected internal bool IsFrameMetadataPushed { get; set; }

    protected override void PrepareWriting()
    {
        base.PrepareWriting();
        CheckSettings();
        FinalizeOpticalPathReferences();
        SetOpticalPathModuleAttrs();
        FinalizeFrameContentMacros();
    }

    protected internal virtual void AddPerFrameFunctionalGroupsSequence()
    {
        if (IsFrameMetadataPushed)
        {
            DataSet.Set(Keyword.PerFrameFunctionalGroupsSequence, PerFrameFunctionalGroupsSequence, false);
        }
        else
        {
            DataSet.Set(Keyword.PerFrameFunctionalGroupsSequence, PerFrameFunctionalGroupsSequence, false);
        }
    }

    protected internal uint InstanceMetaFrameWrittenCount { get; set; }
    protected internal uint InstanceMetaFrameInsertedCount { get; set; }
    protected internal int MetaFrameRoundCounter { get; set; }

    protected internal uint OverallFrameWrittenCount { get; set; }
    protected internal uint OverallFrameInsertedCount { get; set; }
    protected internal uint ConcatenationInstanceSize { get; set; }
    protected internal bool IsSizeLimitReached { get; set; }
    protected internal bool FirstFrameGot { get; set; }
    protected internal ByteStream FirstRealFrame { get; set; }

    protected internal virtual ByteStream InternalSimpleFrameGetter(int FrameOrdinalNum)
    {
        if (m_ToBeStopWriting)
        {
            return null;
        }

        if (FirstRealFrame != null)
        {
            if (FrameOrdinalNum == m_FirstRealFrameDicomOrdinalNum)
            {
                OnFrameAdded(new FrameAddedEventArgs(FirstRealFrame));
                m_LastFrameNumberAskedFor = (int)m_FirstRealFrameDicomOrdinalNum;
                return FirstRealFrame;
            }

            if (FrameOrdinalNum == m_FirstRealFrameDicomOrdinalNum + 1)
            {
                m_FirstRealFrameDicomOrdinalNum = 0;
                FirstRealFrame = null;
            }
        }

        if (NotSupportedInDicom)
        {
            OverallFrameWrittenCount++;
        }

        AutoResetEvent TmpInstanceRetarder = new AutoResetEvent(false);
        ByteStream currentFrame;
        lock (m_OrderTestSyncObj)
        {
            if (FrameOrdinalNum <= m_LastFrameNumberAskedFor)
            {
                m_LastFrameNumberAskedFor = 0;
            }

            m_ThreadRetarders.Add(FrameOrdinalNum, TmpInstanceRetarder);
        }

        currentFrame = null;
        while (true)
        {
            lock (m_OrderTestSyncObj)
            {
                if (FrameOrdinalNum - m_LastFrameNumberAskedFor == 1 || m_FirstRealFrameDicomOrdinalNum > 0)
                {
                    ByteStream bsFrame = m_ExternalSimpleFrameGetter(FrameOrdinalNum);
                    if (bsFrame == null)
                    {
                        if (m_ToBeStopWriting)
                        {
                            return null;
                        }

                        if (!FirstFrameGot)
                        {
                            StopWriting();
                            return null;
                        }
                    }

                    currentFrame = RemoveJPEGHeaders(bsFrame);
                    if (FrameOrdinalNum != m_FirstRealFrameDicomOrdinalNum)
                    {
                        OnFrameAdded(new FrameAddedEventArgs(currentFrame));
                    }

                    break;
                }
            }

            TmpInstanceRetarder.WaitOne();
        }

        lock (m_OrderTestSyncObj)
        {
            if (m_ThreadRetarders.Count > 0)
            {
                m_ThreadRetarders.RemoveAt(0);
                if (m_ThreadRetarders.Count > 0)
                {
                    m_ThreadRetarders.Values.First().Set();
                }
            }

            if (m_FirstRealFrameDicomOrdinalNum != FrameOrdinalNum)
            {
                m_LastFrameNumberAskedFor = FrameOrdinalNum;
            }
        }

        Image.ClearCaches();
        AccumulatedApproximatedSize += (ulong)currentFrame.Length + c_OverEstimatedPixeldataOverheadSize;

        return currentFrame;
    }

    protected internal void ProcessFunctionalGroupsDataForOneFrame(FunctionalGroupsData FrameMetadata, ulong TileStreamSize, bool IsNewInstanceCreated)
    {
        CheckOpticalData(FrameMetadata);
        CheckZStackData(FrameMetadata);

        if (IsFrameMetadataPushed || MetaFrameRoundCounter == 1)
        {
            FrameMetadataAddedEventArgs e = new FrameMetadataAddedEventArgs();
            e.ReferencedSOPClassUID = CommonWSIMetadata.c_WSISOPClassUID;
            e.AdjacentRowPixelSpacing = Math.Round(AdjacentRowPixelSpacing, PixelSizeFractionalDigitNumber);
            e.AdjacentColPixelSpacing = Math.Round(AdjacentColPixelSpacing, PixelSizeFractionalDigitNumber);
            e.ZOffsetinSlideCoordinateSystem = FrameMetadata.ZOffsetinSlideCoordinateSystem;
            e.OpticalPathIdentifier = FrameMetadata.OpticalPathIdentificationSequence[0];
            e.TopLeftColOfVolumeFrame = FrameMetadata.ColumnPositionInTotalImagePixelMatrix;
            e.TopLeftRowOfVolumeFrame = FrameMetadata.RowPositionInTotalImagePixelMatrix;
            e.IsFillerTile = FrameMetadata.IsFillerTile;

            lock (m_DataSetSyncForMetaItemThreadObj)
            {
                e.ReferencedSOPInstanceUID = InstanceUID;
                e.ReferencedFrameNumber = IsFrameMetadataPushed ? (uint)NumberOfFrames + 1 : OverallFrameInsertedCount; // frame numbers count from 1; a pushed frame is counted after this event
                e.SamplesperPixel = SamplesperPixel;

                OnFrameMetadataAdded(e, TileStreamSize, IsNewInstanceCreated);
            }
        }

        if (LocalizerToBeFilled != null)
        {
            LocalizerToBeFilled.AddFrameMetadataFromZoomImage(FrameMetadata, IsFrameMetadataPushed);
        }
    }

    protected virtual void OnFrameMetadataAdded(FrameMetadataAddedEventArgs e, ulong TileStreamSize, bool IsNewInstanceCreated)
    {
        if (IsNewInstanceCreated)
        {
            if (IsFrameMetadataPushed)
            {
                NewConcatenationInstanceCreatedEventArgs args = new NewConcatenationInstanceCreatedEventArgs(OnNewConcatInstanceStarted(true, OverallFrameWrittenCount),
                    TotalPixelMatrixColumns, TotalPixelMatrixRows, Columns, Rows, ExtendedDepthofField);
                OnNewConcatenationInstanceCreated(args);

                IsSizeLimitReached = false;
            }

            m_CurrentPixeldataSize = 0;
        }

        FrameMetadataAdded?.Invoke(this, e);

        if (IsFrameMetadataPushed)
        {
            m_CurrentPixeldataSize += TileStreamSize;
            NumberOfFrames++;
        }
    }

    protected internal virtual void SetOpticalPathModuleAttrs()
    {
        bool StoreReferencedPathsFlag = IsFrameMetadataPushed && ConcatenationUID == null ? !StoreOnlyUsedPathsFlag : true;

        if (ConcatenationUID == null || InConcatenationNumber == 1) // not in concatenation or is the first concatenation instance
        {
            OpticalData.MergeOpticalPathsTo(DataSet, StoreReferencedPathsFlag, m_ReferencedOpticalPathIDs, false);
        }
    }

    protected internal virtual FunctionalGroupsData SimpleInternalMetaDataGetter(bool IsFirstIteratedFrame, out bool IsUnderSizeCalculation, out bool IsLastFrameForInstance)
    {
        m_MetaItemBufferLockerEvents[0].Set();
        m_MetaItemBufferLockerEvents[1].Set();

        FunctionalGroupsData data = SimpleGetPerFrameGroupData(IsFirstIteratedFrame, out IsUnderSizeCalculation, out IsLastFrameForInstance);
        OverallFrameWrittenCount = OverallFrameInsertedCount;

        return data;
    }

    private FunctionalGroupsData SimpleGetPerFrameGroupData(bool IsFirstIteratedFrame, out bool IsUnderSizeCalculation, out bool IsLastFrameForInstance)
    {
        IsLastFrameForInstance = false;
        IsUnderSizeCalculation = MetaFrameRoundCounter == 0;
        FunctionalGroupsData pMetaFrameData;
        bool IsLastFrame = SimpleGetNextPerFrameItem(out pMetaFrameData);
        if (pMetaFrameData == null)
        {
            IsLastFrameForInstance = true;
            return null;
        }

        InstanceMetaFrameInsertedCount++;

        if (MetaFrameRoundCounter == 1)
        {
            if (InstanceMetaFrameInsertedCount > ConcatenationInstanceSize)
            {
                throw new InvalidOperationException("A concatenation instance should have been written according to the prespecified frame count to write!");
            }

            if (IsLastFrame && InstanceMetaFrameInsertedCount != ConcatenationInstanceSize)
            {
                throw new InvalidOperationException("The prespecified frame count to be written for the last instance of the whole logical instance does not match the state signaled by the IsLastFrameForLogicalInstance flag!");
            }

            OverallFrameInsertedCount++;
            if (OverallFrameInsertedCount == OverallFrameCount && !IsLastFrame)
            {
                throw new InvalidOperationException("The overall frame count given and the last frame flag has not matched!");
            }

            if (!IsLastFrame && InstanceMetaFrameInsertedCount == ConcatenationInstanceSize)
            {
                OnSizeLimitReached();
                IsSizeLimitReached = true;
            }

            FirstFrameGot = true;
        }

        ProcessFunctionalGroupsDataForOneFrame(pMetaFrameData, 0, IsFirstIteratedFrame);

        if (IsLastFrame)
        {
            OnAllFramesMetadataAdded();
            if (LocalizerToBeFilled != null)
            {
                LocalizerToBeFilled.OnAllFramesMetadataAvailable();
            }
        }

        if (InstanceMetaFrameInsertedCount == ConcatenationInstanceSize)
        {
            IsLastFrameForInstance = true;
            MetaFrameRoundCounter = 1;

            InstanceMetaFrameInsertedCount = 0;

            AllInstanceFramesMetadataAddedEventArgs args = new AllInstanceFramesMetadataAddedEventArgs(InstanceUID, ExtendedDepthofField,
                ConcatenationInstanceSize, TotalPixelMatrixRows);
            OnAllInstanceFramesMetadataAdded(args);

            IsSizeLimitReached = false;
        }

        return pMetaFrameData;
    }

    private unsafe bool SimpleGetNextPerFrameItem(out FunctionalGroupsData MetaFrameData)
    {
        int lock_pos;
        if (m_ItemsDownCounter[m_MetaItemInsertedBufferIdx] == 0)
        {
            try
            {
                if (!m_ToBeStopWriting)
                // all type are ret. vals to avoid delegate regeneration for each thread context
                {
                    m_ItemsDownCounter[m_MetaItemInsertedBufferIdx] =
                        m_ExternalMetaFrameGetter(out m_OffsetX, out m_OffsetY, out m_OffsetZ,
                            out m_PixelX, out m_PixelY, out m_OpticalPath, out m_OpticalPathCount,
                            out m_DimensionIndexes, out m_IsFillerTile,
                            out m_XYOffsetAccuracyInDecimalDigits, out m_ZOffsetAccuracyInDecimalDigits, out m_IsLastItemChunk[m_MetaItemInsertedBufferIdx]);

                    lock (m_MetaItemLockStateSyncObj)
                    {
                        m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] = m_ItemsDownCounter[m_MetaItemInsertedBufferIdx];
                        m_RetrieveInChunkCounter[m_MetaItemInsertedBufferIdx] = m_ItemsChunkSize[m_MetaItemInsertedBufferIdx];

                        m_ItemInsertionStartCounter[m_MetaItemInsertedBufferIdx]++;
                    }
                }
                else
                {
                    m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] = -1;
                }
            }
            catch
            {
                m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] = -1;
                throw;
            }

            if (m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] == -1)
            {
                MetaFrameData = null;
                return m_IsLastItemChunk[m_MetaItemInsertedBufferIdx] = true;
            }

            if (m_MetaFrameDataChunk == null)
            {
                m_MetaFrameDataChunk = new FunctionalGroupsData[m_ItemsDownCounter[0]];
            }

            Parallel.For(
                0, m_ItemsDownCounter[m_MetaItemInsertedBufferIdx],
                i =>
                {
                    int[] OpticalPathIds = null;

                    if (IsFrameMetadataPushed || CommonImageData.OpticalData.Count > CommonImageData.GetMaxAllowedOpticalPathReferencesPerFrameNumber() || (!CommonImageData.OneValuedDimsCanMissFromPerFrame && CommonImageData.IsSupportedDim(ExplicitDimensions.OpticalpathChannel))) // if there are more optical paths than max refereences and the rest is not referencable in shared or from perframe
                    {
                        OpticalPathIds = new int[m_OpticalPathCount[i]];
                        for (int j = 0; j < OpticalPathIds.Length; j++)
                        {
                            OpticalPathIds[j] = m_OpticalPath[i * 3 + j];
                        }
                    }

                    m_MetaFrameDataChunk[i] = new FunctionalGroupsData(m_OffsetX[i], m_OffsetY[i], m_OffsetZ[i], m_PixelX[i], m_PixelY[i],
                        OpticalPathIds, m_IsFillerTile[i], null, 0);

                    if (m_DimensionIndexes != null)
                    {
                        throw new NotImplementedException("More structured indexing is not implented yet and it is likely that even future viewers will not require it.");
                    }

                    m_MetaFrameDataChunk[i].XYFractionalDigitNumber = m_XYOffsetAccuracyInDecimalDigits;
                    m_MetaFrameDataChunk[i].ZFractionalDigitNumber = m_ZOffsetAccuracyInDecimalDigits;
                }
            );

            m_ItemInsertionStartEvent[m_MetaItemInsertedBufferIdx].Set();

            lock (m_MetaItemLockStateSyncObj)
            {
                m_MetaItemInserterLockerEvents[m_MetaItemInsertedBufferIdx].Set();
                m_MetaItemBufferLockerEvents[m_MetaItemInsertedBufferIdx].Reset();
            }
        }

        lock_pos = m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] - m_ItemsDownCounter[m_MetaItemInsertedBufferIdx];
        MetaFrameData = m_MetaFrameDataChunk[lock_pos];
        bool Islast = (--m_ItemsDownCounter[m_MetaItemInsertedBufferIdx] == 0 && m_IsLastItemChunk[m_MetaItemInsertedBufferIdx]);
        m_LastItemsDownCount = m_ItemsDownCounter[m_MetaItemInsertedBufferIdx];

        if (m_ItemsDownCounter[m_MetaItemInsertedBufferIdx] == 0)
        {
            if (m_MetaItemInsertedBufferIdx == 1)
            {
                m_MetaItemInsertedBufferIdx = 0;
                return Islast;
            }

            m_MetaItemInsertedBufferIdx = 1;
        }

        return Islast;
    }


    protected internal virtual FunctionalGroupsData InternalMetaDataGetter(bool IsFirstIteratedFrame, out bool IsUnderSizeCalculation, out bool IsLastFrameForInstance)
    {
        if (m_ZoomLevel != 0)
        {
            m_MetaItemBufferLockerEvents[0].Set();
            m_MetaItemBufferLockerEvents[1].Set();

            FunctionalGroupsData data = GetPerFrameGroupData(IsFirstIteratedFrame, out IsUnderSizeCalculation, out IsLastFrameForInstance);
            OverallFrameWrittenCount = OverallFrameInsertedCount;

            return data;
        }

        IsUnderSizeCalculation = MetaFrameRoundCounter == 0;
        IsLastFrameForInstance = false;

        m_ItemInsertionStartEvent[m_MetaItemRetrievedBufferIdx].WaitOne();

        int lock_pos;
        lock (m_MetaItemLockStateSyncObj)
        {
            lock_pos = m_RetrieveInChunkCounter[m_MetaItemRetrievedBufferIdx];
        }

        if (lock_pos == 0)
        {
            lock (m_MetaItemLockStateSyncObj)
            {
                if (--m_ItemInsertionStartCounter[m_MetaItemRetrievedBufferIdx] < 1)
                {
                    m_ItemInsertionStartEvent[m_MetaItemRetrievedBufferIdx].Reset();
                }
            }


            if (m_MetaItemRetrievedBufferIdx == 1)
            {
                lock (m_MetaItemLockStateSyncObj)
                {
                    m_BufferLastSet[1]++;
                    m_MetaItemBufferLockerEvents[1].Set();
                    m_MetaItemRetrievedBufferIdx = 0;
                }
            }
            else
            {
                lock (m_MetaItemLockStateSyncObj)
                {
                    m_BufferLastSet[0]++;
                    m_MetaItemBufferLockerEvents[0].Set();
                    m_MetaItemRetrievedBufferIdx = 1;
                }
            }
        }

        if (m_ToBeStopWriting)
        {
            IsLastFrameForInstance = true;
            return null;
        }

        m_ItemInsertionStartEvent[m_MetaItemRetrievedBufferIdx].WaitOne();
        m_MetaItemInserterLockerEvents[m_MetaItemRetrievedBufferIdx].WaitOne();

        lock (m_MetaItemLockStateSyncObj)
        {
            lock_pos = m_ItemsChunkSize[m_MetaItemRetrievedBufferIdx] -
                       m_RetrieveInChunkCounter[m_MetaItemRetrievedBufferIdx]--;
        }

        FunctionalGroupsData pMetaFrameData = null;
        if (lock_pos <= m_MetaFrameDataChunk.GetUpperBound(0))
        {
            pMetaFrameData = m_MetaFrameDataChunk[lock_pos];
        }

        if (--m_ConcatenationLimit == 0 ||
            pMetaFrameData == null) // frame data is null if the last frame is a filler tile not stored in the wsi
        {
            IsLastFrameForInstance = true;
        }

        OverallFrameWrittenCount++;

        return pMetaFrameData;
    }


    // internal read access provided for performance analysis
    internal static void GetFrameOffsets(DirectorySource Source, string InstancePath, int ReferencedFrameNumber,
        out double OffsetX, out double OffsetY)
    {
        Source.OpenDicomFile(InstancePath, DirectorySource.LoadLimit.BeforePerFrame, out var ds);
        if (ds.Get<string>(Keyword.DimensionOrganizationType) != null && ds.Get<string>(Keyword.DimensionOrganizationType) == "TILED_FULL")
        {
            // we know that it is TILED_FULL
            uint TF = ds.Get<uint>(Keyword.TotalPixelMatrixColumns);
            uint TC = ds.Get<uint>(Keyword.TotalPixelMatrixRows);

            UInt16 TileSizeX = ds.Get<UInt16>(Keyword.Columns);
            UInt16 TileSizeY = ds.Get<UInt16>(Keyword.Rows);

            uint ColNum = (uint)((uint)(TF / TileSizeX) + ((TF % TileSizeX) != 0 ? 1 : 0));
            uint RowNum = (uint)((uint)(TC / TileSizeY) + ((TC % TileSizeY) != 0 ? 1 : 0));

            uint Y = (uint)ReferencedFrameNumber / ColNum;
            if (Y >= RowNum)
            {
                throw new InvalidOperationException("Referenced frame number is too large!");
            }

            uint X = (uint)ReferencedFrameNumber % ColNum;

            OffsetX = X * TileSizeX;
            OffsetY = Y * TileSizeY;
        }
        else
        {
            Source.OpenDicomFile(InstancePath, DirectorySource.LoadLimit.BeforePixel, out ds);
            IDcmDataSet ds2 = ds.GetWrappedSequence(Keyword.PerFrameFunctionalGroupsSequence)[ReferencedFrameNumber].GetWrappedSequence(Keyword.PlanePositionSlideSequence)[0];
            OffsetX = ds2.Get<int>(Keyword.ColumnPositionInTotalImagePixelMatrix) - 1;
            OffsetY = ds2.Get<int>(Keyword.RowPositionInTotalImagePixelMatrix) - 1;
        }
    }

    private unsafe bool GetNextPerFrameItem(out FunctionalGroupsData MetaFrameData)
    {
        int lock_pos;
        if (m_ItemsDownCounter[m_MetaItemInsertedBufferIdx] == 0)
        {
            try
            {
                if (!m_ToBeStopWriting)
                // all type are ret. vals to avoid delegate regeneration for each thread context
                {
                    m_ItemsDownCounter[m_MetaItemInsertedBufferIdx] =
                        m_ExternalMetaFrameGetter(out m_OffsetX, out m_OffsetY, out m_OffsetZ,
                            out m_PixelX, out m_PixelY, out m_OpticalPath, out m_OpticalPathCount,
                            out m_DimensionIndexes, out m_IsFillerTile,
                            out m_XYOffsetAccuracyInDecimalDigits, out m_ZOffsetAccuracyInDecimalDigits, out m_IsLastItemChunk[m_MetaItemInsertedBufferIdx]);
                    if (!NotSupportedInDicom)
                    {
                        m_MetaItemBufferLockerEvents[m_MetaItemInsertedBufferIdx].WaitOne();
                    }

                    lock (m_MetaItemLockStateSyncObj)
                    {
                        m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] = m_ItemsDownCounter[m_MetaItemInsertedBufferIdx];
                        m_RetrieveInChunkCounter[m_MetaItemInsertedBufferIdx] = m_ItemsChunkSize[m_MetaItemInsertedBufferIdx];

                        m_ItemInsertionStartCounter[m_MetaItemInsertedBufferIdx]++;
                    }
                }
                else
                {
                    m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] = -1;
                }
            }
            catch (Exception e)
            {
                m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] = -1;
                m_MetaItemGetterError = e;
            }

            if (m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] == -1)
            {
                MetaFrameData = null;
                return m_IsLastItemChunk[m_MetaItemInsertedBufferIdx] = true;
            }

            if (m_MetaFrameDataChunk == null)
            {
                m_MetaFrameDataChunk = new FunctionalGroupsData[m_ItemsDownCounter[0]];
            }

            if (!NotSupportedInDicom)
            {
                m_MetaItemBufferLockerEvents[m_MetaItemInsertedBufferIdx].WaitOne();
            }


            Parallel.For(
                0, m_ItemsDownCounter[m_MetaItemInsertedBufferIdx],
                i =>
                {
                    int[] OpticalPathIds = null;

                    if (IsFrameMetadataPushed || CommonImageData.OpticalData.Count > CommonImageData.GetMaxAllowedOpticalPathReferencesPerFrameNumber() || (!CommonImageData.OneValuedDimsCanMissFromPerFrame && CommonImageData.IsSupportedDim(ExplicitDimensions.OpticalpathChannel))) // if there are more optical paths than max refereences and the rest is not referencable in shared or from perframe
                    {
                        OpticalPathIds = new int[m_OpticalPathCount[i]];
                        for (int j = 0; j < OpticalPathIds.Length; j++)
                        {
                            OpticalPathIds[j] = m_OpticalPath[i * 3 + j];
                        }
                    }

                    m_MetaFrameDataChunk[i] = new FunctionalGroupsData(m_OffsetX[i], m_OffsetY[i], m_OffsetZ[i], m_PixelX[i], m_PixelY[i],
                        OpticalPathIds, m_IsFillerTile[i], null, 0);

                    if (m_DimensionIndexes != null)
                    {
                        throw new NotImplementedException("More structured indexing is not implented yet and it is likely that even future viewers will not require it.");
                    }

                    m_MetaFrameDataChunk[i].XYFractionalDigitNumber = m_XYOffsetAccuracyInDecimalDigits;
                    m_MetaFrameDataChunk[i].ZFractionalDigitNumber = m_ZOffsetAccuracyInDecimalDigits;
                }
            );

            m_ItemInsertionStartEvent[m_MetaItemInsertedBufferIdx].Set();

            lock (m_MetaItemLockStateSyncObj)
            {
                m_MetaItemInserterLockerEvents[m_MetaItemInsertedBufferIdx].Set();
                m_MetaItemBufferLockerEvents[m_MetaItemInsertedBufferIdx].Reset();
            }
        }

        lock_pos = m_ItemsChunkSize[m_MetaItemInsertedBufferIdx] - m_ItemsDownCounter[m_MetaItemInsertedBufferIdx];
        MetaFrameData = m_MetaFrameDataChunk[lock_pos];
        bool Islast = (--m_ItemsDownCounter[m_MetaItemInsertedBufferIdx] == 0 && m_IsLastItemChunk[m_MetaItemInsertedBufferIdx]);
        m_LastItemsDownCount = m_ItemsDownCounter[m_MetaItemInsertedBufferIdx];

        if (m_ItemsDownCounter[m_MetaItemInsertedBufferIdx] == 0)
        {
            if (m_MetaItemInsertedBufferIdx == 1)
            {
                m_MetaItemInsertedBufferIdx = 0;
                return Islast;
            }

            m_MetaItemInsertedBufferIdx = 1;
        }

        return Islast;
    }


    private void PerFrameGroupItemGetterThreadProc()
    {
        bool IsUnderSizeCalculation = false;
        bool IsNewInstance = false;
        bool IsLastOverallFrameForInstance = true;
        do
        {
            FunctionalGroupsData pFuncGroupMetaData = null;
            if (!m_ToBeStopWriting)
            {
                pFuncGroupMetaData = GetPerFrameGroupData(IsLastOverallFrameForInstance, out IsUnderSizeCalculation, out IsNewInstance);
            }

            if (pFuncGroupMetaData == null)
            {
                return;
            }

            m_ItemInsertionCounter++;

            IsLastOverallFrameForInstance = IsNewInstance;
            if (IsNewInstance)
            {
                m_IsMetadataForConcatInstanceDoneEvent.Set();

                // last concatenation instance
                if (ConcatenationInstanceSize > (OverallFrameCount - OverallFrameInsertedCount))
                {
                    ConcatenationInstanceSize = OverallFrameCount - OverallFrameInsertedCount;
                }

                if (IsUnderSizeCalculation ||
                    m_ItemInsertionCounter < OverallFrameCount)
                {
                    m_IsConcatenationDoneEvent.WaitOne();
                }
            }
        }
        while (IsUnderSizeCalculation || m_ItemInsertionCounter < OverallFrameCount);
    }

    /// <summary>
    /// Provides the metadata of the next frame and maintains the frame counters of the instance.
    /// </summary>
    /// <param name="IsFirstIteratedFrame">Signals if the frame is the first one of a new instance.</param>
    /// <param name="IsUnderSizeCalculation">Signals if the size calculation round is still ongoing.</param>
    /// <param name="IsLastFrameForInstance">Signals if the frame is the last one of the current instance.</param>
    /// <returns>The frame metadata or null if there are no more frames.</returns>
    private FunctionalGroupsData GetPerFrameGroupData(bool IsFirstIteratedFrame, out bool IsUnderSizeCalculation, out bool IsLastFrameForInstance)
    {
        IsLastFrameForInstance = false;
        IsUnderSizeCalculation = MetaFrameRoundCounter == 0;
        FunctionalGroupsData pMetaFrameData;
        bool IsLastFrame = GetNextPerFrameItem(out pMetaFrameData);
        if (pMetaFrameData == null)
        {
            IsLastFrameForInstance = true;
            return null;
        }

        InstanceMetaFrameInsertedCount++;

        if (MetaFrameRoundCounter == 1)
        {
            if (InstanceMetaFrameInsertedCount > ConcatenationInstanceSize)
            {
                throw new InvalidOperationException("A concatenation instance should have been written according to the prespecified frame count to write!");
            }

            if (IsLastFrame && InstanceMetaFrameInsertedCount != ConcatenationInstanceSize)
            {
                throw new InvalidOperationException("The prespecified frame count to be written for the last instance of the whole logical instance does not match the state signaled by the IsLastFrameForLogicalInstance flag!");
            }

            OverallFrameInsertedCount++;
            if (OverallFrameInsertedCount == OverallFrameCount && !IsLastFrame)
            {
                throw new InvalidOperationException("The overall frame count given and the last frame flag has not matched!");
            }

            if (!IsLastFrame && InstanceMetaFrameInsertedCount == ConcatenationInstanceSize)
            {
                OnSizeLimitReached();
                IsSizeLimitReached = true;
            }

            FirstFrameGot = true;
        }

        ProcessFunctionalGroupsDataForOneFrame(pMetaFrameData, 0, IsFirstIteratedFrame);

        if (IsLastFrame)
        {
            OnAllFramesMetadataAdded();
            if (LocalizerToBeFilled != null)
            {
                LocalizerToBeFilled.OnAllFramesMetadataAvailable();
            }
        }

        if (InstanceMetaFrameInsertedCount == ConcatenationInstanceSize)
        {
            IsLastFrameForInstance = true;
            MetaFrameRoundCounter = 1;

            InstanceMetaFrameInsertedCount = 0;

            AllInstanceFramesMetadataAddedEventArgs args = new AllInstanceFramesMetadataAddedEventArgs(InstanceUID, ExtendedDepthofField,
                ConcatenationInstanceSize, TotalPixelMatrixRows);
            OnAllInstanceFramesMetadataAdded(args);

            IsSizeLimitReached = false;
        }

        return pMetaFrameData;
    }

    private IDcmDataSet GetPerFrameItemFrom(FunctionalGroupsData FrameMetadata)
    {
        IDcmDataSet newFrameItem = __WrapperFactory.Instance.NewDcmDataSet();
        newFrameItem.TurnOffValidation();
        if (IsFrameMetadataPushed || CommonImageData.OpticalData.Count > CommonImageData.GetMaxAllowedOpticalPathReferencesPerFrameNumber() || (!CommonImageData.OneValuedDimsCanMissFromPerFrame && CommonImageData.IsSupportedDim(ExplicitDimensions.OpticalpathChannel))) // if there are more optical paths than max refereences and the rest is not referencable in shared or from perframe
        {
            ReferenceOpticalPaths(FrameMetadata, newFrameItem);
        }

        FrameMetadata.MergePlanePositionAttrsTo(newFrameItem);

        return newFrameItem;
    }


    // calls the handler if defined
    private event EventHandler<FrameAddedEventArgs> FrameAdded;

    private void OnFrameAdded(FrameAddedEventArgs e)
    {
        FrameAdded?.Invoke(this, e);
    }

    private void OnAllInstanceFramesMetadataAdded(AllInstanceFramesMetadataAddedEventArgs e)
    {
        AllInstanceFramesMetadataAdded?.Invoke(this, e);
    }

    /// <summary>
    /// Provides the first valid frame needed to initialize the instance builder through it's properties.
    /// This code assumes that the first frame is valid.
    /// </summary>
    private ByteStream GetFirstRealFrame()
    {
        ByteStream TmpFrame = InternalSimpleFrameGetter((int)m_FirstRealFrameDicomOrdinalNum);
        FirstRealFrame = TmpFrame;

        return TmpFrame;
    }

    private void Init(CommonWSIMetadata CommonData,
        WholeSlideMicroscopyImageData ImageData,
       PixelMeasuresData MeasuresGroup,
        uint TotalColumns, uint TotalRows, bool IsTileFull, int InstanceNumber = int.MinValue,
        int ZoomIndex = 0)
    {
        CheckInstanceNumberCreation(InstanceNumber);

        SetTotalImageSize(TotalColumns, TotalRows);
        NumberOfFrames = 0;

        if (ImageData.IsOriginalZoomLevel)
        {
            SetDefaultImageType(ImageOriginTypes.ORIGINAL, ImageFlavorTypes.VOLUME, DerivedPixelTypes.NONE);
        }
        else
        {
            SetDefaultImageType(ImageOriginTypes.DERIVED, ImageFlavorTypes.VOLUME, DerivedPixelTypes.RESAMPLED);
        }

        PixelMeasuresData = MeasuresGroup;

        StoreOnlyUsedPathsFlag = true;

        if (CommonImageData.OpticalData.Count > 0)
        {
            m_ReferencedOpticalPathIDs = new SortedSet<int>();
        }

        if (!CommonData.IsSupportedDim(ExplicitDimensions.ZoomLevel)) // if not storing a zoomlevel image
        {
            ChangeDimensionOrganizationUIDs();
        }

        m_ZoomIndex = ZoomIndex;
        NotSupportedInDicom = IsTileFull;
    }

    private bool CheckSizeLimit(ulong TileStreamSize)
    {
        const ulong storeInWslMetaFrameOverheadSize = 100000;
        ulong EstimatedNewFrameSize = storeInWslMetaFrameOverheadSize + DataSet.AccumulatedSizeChanges +
                                      m_CurrentPixeldataSize + TileStreamSize +
                                      ((TileStreamSize * 100) / storeInWslMetaFrameOverheadSize);
        if (m_MaxAllowedInstanceSize != 0 && !IsSizeLimitReached && EstimatedNewFrameSize > m_MaxAllowedInstanceSize && NumberOfFrames > 0)
        {
            OnSizeLimitReached();
            return (IsSizeLimitReached = m_IsInstanceWritingNecessary = true);
        }

        return false;
    }

    private ByteStream InternalFrameGetter(int FrameOrdinalNum)
    {
        // 1. Access the wrapped dataset that stores the tile depictions
        IDcmDataSet wrappedFrame = PerFrameFunctionalGroupsSequence[FrameOrdinalNum - 1];

        int TileCol = wrappedFrame.Get<IDcmSequence>(Keyword.PlanePositionSlideSequence)[0].Get<int>
                          (Keyword.ColumnPositionInTotalImagePixelMatrix);
        int TileRow = wrappedFrame.Get<IDcmSequence>(Keyword.PlanePositionSlideSequence)[0].Get<int>
                          (Keyword.RowPositionInTotalImagePixelMatrix);
        float TileZ = float.Parse(wrappedFrame.Get<IDcmSequence>
                                      (Keyword.PlanePositionSlideSequence)[0].Get<string>
                                      (Keyword.ZOffsetInSlideCoordinateSystem), CultureInfo.InvariantCulture);
        IDcmSequence OpticalPathSeq;
        IDcmDataSet sharedData = SharedFunctionalGroupsSequence[0];
        if (sharedData.Get<object>(Keyword.OpticalPathIdentificationSequence) != null)
        {
            OpticalPathSeq = sharedData.Get<IDcmSequence>(Keyword.OpticalPathIdentificationSequence);
        }
        else
        {
            OpticalPathSeq = wrappedFrame.Get<IDcmSequence>(Keyword.OpticalPathIdentificationSequence);
        }

        int ChannelNum = int.Parse(OpticalPathSeq[0].Get<string>(Keyword.OpticalPathIdentifier));

        // 2. The encoded frame is provided by the user defined function
        ByteStream bsEncodedData = m_ExternalFrameGetter(TileCol, TileRow, TileZ, ChannelNum, FrameOrdinalNum);
        // 3. Return the data without jpeg headers
        ByteStream bsRawFrame = RemoveJPEGHeaders(bsEncodedData);

        OnFrameAdded(new FrameAddedEventArgs(bsRawFrame));

        return bsRawFrame;
    }

    private string WriteInstance(ITarget Target, string TransferSyntax)
    {
        // store for mt case to be able to stop the process at arbitrary time
        m_target = Target;
        
        ushort inConcatenationNumberToWrite = 0;
        if (ConcatenationUID != null)
        {
            inConcatenationNumberToWrite = InConcatenationNumber;
        }

        m_IsInstanceWritingNecessary = false;
        EfficientSoUsableLocalizer.OnSlideSizePartAvailable(DataSet.AccumulatedSizeChanges);
        return Target.Write(Image, m_ZoomLevel, TransferSyntax, ImageFlavorType.ToString(),
            InstanceNumber, InstanceUID, inConcatenationNumberToWrite, ConcatenationUID, false);
    }

    private void CheckZStackData(FunctionalGroupsData FrameMetadata)
    {
        if (CommonImageData.IsSupportedDim(ExplicitDimensions.ZStack) &&
            string.IsNullOrEmpty(FrameMetadata.StackID))
        {
            throw new DicomWSIWriterException("Z stack ID was not given although it was specified as a dimension!", Errors.DimensionDataInconsistencyError);
        }
    }

    private void CheckSettings()
    {
        if (IsDescendingOrders != null && IsDescendingOrders.Length != CommonImageData.ExplicitDims.Length)
        {
            throw new DicomWSIWriterException("The property value does not match the number of the defined dimensions!", Errors.DimensionDataInconsistencyError);
        }
    }

    private void SetTotalImageSize(uint TotalColumns, uint TotalRows)
    {
        TotalPixelMatrixColumns = TotalColumns;
        TotalPixelMatrixRows = TotalRows;
    }

    private void ReferenceOpticalPaths(FunctionalGroupsData FrameMetadata, IDcmDataSet newFrameItem)
    {
        foreach (int Id in FrameMetadata.OpticalPathIdentificationSequence)
        {
            lock (m_ReferencedOpticalPathIDs)
            {
                m_ReferencedOpticalPathIDs.Add(Id); // set collection erases duplicates
            }
        }

        bool HasOpticalChannelDimInIndex = CommonImageData.IsSupportedDim(ExplicitDimensions.OpticalpathChannel);
        if (CommonImageData.OpticalData.Count > CommonImageData.GetMaxAllowedOpticalPathReferencesPerFrameNumber() ||
            HasOpticalChannelDimInIndex && !CommonImageData.OneValuedDimsCanMissFromPerFrame)
        {
            // if there are more optical paths than max refereences and the rest is not referencable in shared or from perframe
            FrameMetadata.MergeOpticalPathIdentificationAttrsTo(newFrameItem, CommonImageData.OpticalData.OpticalPathIdentifiers);
        }
    }

    private void FinalizeOpticalPathReferences()
    {
        bool HasOpticalChannelDimInIndex = CommonImageData.IsSupportedDim(ExplicitDimensions.OpticalpathChannel);
        if (IsFrameMetadataPushed)
        {
            if (CommonImageData.OpticalData.Count <= CommonImageData.GetMaxAllowedOpticalPathReferencesPerFrameNumber() ||
                m_ReferencedOpticalPathIDs.Count <= CommonImageData.GetMaxAllowedOpticalPathReferencesPerFrameNumber() && ConcatenationUID == null)
            {
                // the referenced optical paths fit in the shared functional group, so the per frame references are removed
                if (CommonImageData.OneValuedDimsCanMissFromPerFrame || !HasOpticalChannelDimInIndex)
                {
                    for (int i = PerFrameFunctionalGroupsSequence.Count - 1; i >= 0; i--)
                    {
                        PerFrameFunctionalGroupsSequence[i].Remove(Keyword.OpticalPathIdentificationSequence);
                    }
                }

                if (CommonImageData.OneValuedDimsNeedsSharing || CommonImageData.OneValuedDimsCanMissFromPerFrame || !HasOpticalChannelDimInIndex)
                {
                    SharedFunctionalGroupsSequence[0].Set(Keyword.OpticalPathIdentificationSequence,
                        FunctionalGroupsData.CreateOpticalPathIdentificationMacro(m_ReferencedOpticalPathIDs, CommonImageData.OpticalData.OpticalPathIdentifiers), false);
                }
            }
        }
        else if (CommonImageData.OpticalData.Count <= CommonImageData.GetMaxAllowedOpticalPathReferencesPerFrameNumber())
        {
            for (int i = 0; i < CommonImageData.OpticalData.Count; i++)
            {
                m_ReferencedOpticalPathIDs.Add(i);
            }

            if (CommonImageData.OneValuedDimsNeedsSharing || CommonImageData.OneValuedDimsCanMissFromPerFrame || !HasOpticalChannelDimInIndex)
            {
                SharedFunctionalGroupsSequence[0].Set(Keyword.OpticalPathIdentificationSequence,
                    FunctionalGroupsData.CreateOpticalPathIdentificationMacro(m_ReferencedOpticalPathIDs, CommonImageData.OpticalData.OpticalPathIdentifiers), false);
            }
        }
    }

    private void CheckDimIndexes(FunctionalGroupsData FrameMetadata)
    {
        uint[] FrameDimIndexes = FrameMetadata.DimensionIndexValues;

        if (FrameDimIndexes != null && FrameDimIndexes.Length != 0 && FrameDimIndexes.Length != CommonImageData.ExplicitDims.Length)
        {
            throw new DicomWSIWriterException("The indexes given does not match the number of the dimensions predefined!", Errors.DimensionDataInconsistencyError);
        }
    }

    private void StoreValuesForIndexGeneration(FunctionalGroupsData FrameMetadata)
    {
        int DimNum = CommonImageData.ExplicitDims == null ? 0 : CommonImageData.ExplicitDims.Length;
        if (DimNum == 0)
        {
            return;
        }

        dynamic dynamicDict = m_DimValues;
        for (int i = 0; i < DimNum - 1; i++)
        {
            dynamic Key = GetDimValue(CommonImageData.ExplicitDims[i], FrameMetadata);
            for (int j = 0; j < Key.Length; j++)
            {
                if (!dynamicDict.ContainsKey(Key[j]))
                {
                    object NewDict = Activator.CreateInstance(m_DimLevelTypes[i + 1]);
                    dynamicDict.Add(Key[j], (dynamic)NewDict);
                }
            }

            dynamicDict = dynamicDict[Key[0]];
        }

        dynamic currKeyArr = GetDimValue(CommonImageData.ExplicitDims.Last(), FrameMetadata);

        for (int i = 0; i < currKeyArr.Length; i++)
        {
            int ind = dynamicDict.BinarySearch(currKeyArr[i]);
            if (ind < 0)
            {
                if (dynamicDict.Count == 0)
                {
                    dynamicDict.Add(currKeyArr[i]);
                }
                else
                {
                    dynamicDict.Insert(-ind - 1, currKeyArr[i]);
                }
            }
        }
    }

    private object GetDimValue(ExplicitDimensions dim, FunctionalGroupsData FrameMetadata)
    {
        switch (dim)
        {
            case ExplicitDimensions.ZoomLevel:
                return new[] { GetPixelSpacing() };

            case ExplicitDimensions.OpticalpathChannel:
                return FrameMetadata.OpticalPathIdentificationSequence;

            case ExplicitDimensions.Hamamatsu:
                return new[] { new PlanePosition(FrameMetadata.ColumnPositionInTotalImagePixelMatrix, FrameMetadata.RowPositionInTotalImagePixelMatrix, FrameMetadata.ZOffsetinSlideCoordinateSystem) };

            case ExplicitDimensions.PixelColCoord:
                return new[] { FrameMetadata.ColumnPositionInTotalImagePixelMatrix };

            case ExplicitDimensions.PixelRowCoord:
                return new[] { FrameMetadata.RowPositionInTotalImagePixelMatrix };

            case ExplicitDimensions.ZCoord:
                return new[] { FrameMetadata.ZOffsetinSlideCoordinateSystem };

            case ExplicitDimensions.ZStack:
                return new[] { FrameMetadata.StackID };

            default:
                throw new NotImplementedException("Unknown dimension identifier!");
        }
    }

    private double GetPixelSpacing()
    {
        return (AdjacentRowPixelSpacing + AdjacentColPixelSpacing) / 2;
    }


    private void AddFrameContentMacro(FunctionalGroupsData FrameMetadata, IDcmDataSet newFrameItem)
    {
        if (IsAllowedSkippingFrameContentMacro)
        {
            if (CommonImageData.ExplicitDims == null || CommonImageData.ExplicitDims.Length == 0)
            {
                return;
            }
        }

        CheckIndexes(FrameMetadata);
        bool HasZStackDimInIndex = CommonImageData.IsSupportedDim(ExplicitDimensions.ZStack);

        uint InStackPosition = FrameMetadata.InStackPositionNumber;
        if (m_StackAutoIndexingMode)
        {
            if (!m_CurrentInStackPositions.TryGetValue(FrameMetadata.StackID, out InStackPosition))
            {
                m_CurrentInStackPositions[FrameMetadata.StackID] = InStackPosition = 1;
            }
            else
            {
                InStackPosition = ++m_CurrentInStackPositions[FrameMetadata.StackID];
            }
        }

        if (!m_AutoIndexingMode)
        {
            CheckDimIndexes(FrameMetadata);
            FrameMetadata.MergeFrameContentAttrsTo(newFrameItem, DataSet, m_AutoIndexingMode, HasZStackDimInIndex, InStackPosition);
        }
        else
        {
            StoreValuesForIndexGeneration(FrameMetadata);
            FrameMetadata.MergeFrameContentAttrsTo(newFrameItem, DataSet, m_AutoIndexingMode, HasZStackDimInIndex, InStackPosition);
        }
    }

    private void CheckIndexes(FunctionalGroupsData FrameMetadata)
    {
        // Check indexing mode
        uint[] FrameDimIndexes = FrameMetadata.DimensionIndexValues;
        if (FrameDimIndexes != null && FrameDimIndexes.Length != 0)
        {
            if (!FirstFrameGot)
            {
                m_AutoIndexingMode = false;
            }
            else if (m_AutoIndexingMode)
            {
                throw new DicomWSIWriterException("The dimension indexes have to be given explicitly for all frames or none of them!", Errors.DimensionDataInconsistencyError);
            }
        }
        else if (CommonImageData.ExplicitDims != null && CommonImageData.ExplicitDims.Length != 0)
        {
            if (!FirstFrameGot)
            {
                m_AutoIndexingMode = true;
                CreateDimValuesColl();
            }
            else if (!m_AutoIndexingMode)
            {
                throw new DicomWSIWriterException("The dimension indexes have to be given explicitly for all frames or none of them!", Errors.DimensionDataInconsistencyError);
            }
        }

        // Check stack indexing mode
        if (FrameMetadata.InStackPositionNumber != 0)
        {
            if (!FirstFrameGot)
            {
                m_StackAutoIndexingMode = false;
            }
            else if (m_StackAutoIndexingMode)
            {
                throw new DicomWSIWriterException("Stack data has to be given explicitly for all frames or none of them!", Errors.DimensionDataInconsistencyError);
            }
        }
        else
        {
            if (!FirstFrameGot)
            {
                if (m_AutoIndexingMode)
                {
                    m_StackAutoIndexingMode = true;
                }

                m_CurrentInStackPositions = new SortedList<string, uint>();
            }
            else if (!m_StackAutoIndexingMode && m_StackAutoIndexingMode)
            {
                throw new DicomWSIWriterException("Stack data has to be given explicitly for all frames or none of them!", Errors.DimensionDataInconsistencyError);
            }
        }

        if (m_AutoIndexingMode && !IsFrameMetadataPushed)
        {
            throw new InvalidOperationException("Autoindexing is not supported when the metadata is not stored within memory!");
        }
    }

    private void CreateDimValuesColl()
    {
        int DimCount = CommonImageData.ExplicitDims.Length;

        m_DimLevelTypes = new Type[DimCount + 1];
        m_DimLevelTypes[DimCount] = GetDimElemType(CommonImageData.ExplicitDims.Last());
        var MyListType = typeof(List<>).MakeGenericType(m_DimLevelTypes[DimCount]);
        m_DimLevelTypes[DimCount - 1] = MyListType;

        var d1 = typeof(SortedList<,>);
        var innerType = MyListType;

        for (int i = CommonImageData.ExplicitDims.Length - 2; i >= 0; i--)
        {
            var keyType = GetDimElemType(CommonImageData.ExplicitDims[i]);
            innerType = d1.MakeGenericType(new[] { keyType, innerType });
            m_DimLevelTypes[i] = innerType;
        }

        m_DimValues = Activator.CreateInstance(innerType);

        m_PrevIndexes = new int[DimCount];
        for (int i = 0; i < m_PrevIndexes.Length; i++)
        {
            m_PrevIndexes[i] = -1;
        }
    }

    private Type GetDimElemType(ExplicitDimensions dim)
    {
        switch (dim)
        {
            case ExplicitDimensions.ZoomLevel:
                return typeof(double);

            case ExplicitDimensions.Hamamatsu:
                return typeof(PlanePosition);

            case ExplicitDimensions.ZCoord:
                return typeof(float);

            case ExplicitDimensions.ZStack:
                return typeof(string);

            default:
                return typeof(int);
        }
    }

    private void FinalizeFrameContentMacros()
    {
        if (m_AutoIndexingMode)
        {
            int SharedOpticalPathIdentifier = GetSharedOpticalPathId();

            for (int k = 0; k < PerFrameFunctionalGroupsSequence.Count; k++)
            {
                IDcmDataSet PerFrameItem = PerFrameFunctionalGroupsSequence[k];

                IDcmDataSet frameContItem = PerFrameItem.Get<IDcmSequence>(Keyword.FrameContentSequence)[0];
                dynamic dynamicDict = m_DimValues;
                int PosOffsInBinSearch = 0;
                int[] DimensionIndexes = new int[CommonImageData.ExplicitDims.Length];
                for (int i = 0; i < CommonImageData.ExplicitDims.Length; i++)
                {
                    var dim = CommonImageData.ExplicitDims[i];
                    bool isLastDim = i == CommonImageData.ExplicitDims.Length - 1;
                    switch (dim)
                    {
                        case ExplicitDimensions.ZoomLevel:
                            dynamicDict = dynamicDict[GetPixelSpacing()];
                            break;

                        case ExplicitDimensions.OpticalpathChannel:
                            if (SharedOpticalPathIdentifier != -1)
                            {
                                PosOffsInBinSearch = 1;
                                if (!isLastDim)
                                {
                                    dynamicDict = dynamicDict[SharedOpticalPathIdentifier];
                                }
                            }
                            else // from per frame function groups
                            {
                                int ID = int.Parse(PerFrameItem.Get<IDcmSequence>(Keyword.OpticalPathIdentificationSequence)[0].Get<string>(Keyword.OpticalPathIdentifier));
                                PosOffsInBinSearch = isLastDim ? dynamicDict.BinarySearch(ID) : dynamicDict.IndexOfKey(ID);
                                if (!isLastDim)
                                {
                                    dynamicDict = dynamicDict[ID];
                                }

                                if (PosOffsInBinSearch < 0)
                                {
                                    throw new InvalidOperationException("Optical Path ID should have been found (internal error)!");
                                }
                            }

                            break;

                        case ExplicitDimensions.Hamamatsu:
                            IDcmSequence Sequ = PerFrameItem.Get<IDcmSequence>(Keyword.PlanePositionSlideSequence);
                            int X_pos = Sequ[0].Get<int>(Keyword.ColumnPositionInTotalImagePixelMatrix);
                            int Y_pos = Sequ[0].Get<int>(Keyword.RowPositionInTotalImagePixelMatrix);
                            float Z_pos =
                                float.Parse(Sequ[0].Get<string>(Keyword.ZOffsetInSlideCoordinateSystem),
                                    CultureInfo.InvariantCulture);

                            PlanePosition ID2 = new PlanePosition(X_pos, Y_pos, Z_pos);
                            PosOffsInBinSearch = isLastDim ? dynamicDict.BinarySearch(ID2) : dynamicDict.IndexOfKey(ID2);
                            if (!isLastDim)
                            {
                                dynamicDict = dynamicDict[ID2];
                            }

                            if (PosOffsInBinSearch < 0)
                            {
                                throw new InvalidOperationException("Column Position In Total Image Pixel Matrix should have been found (internal error)!");
                            }

                            break;

                        case ExplicitDimensions.PixelColCoord:
                            int CX_pos = PerFrameItem.Get<IDcmSequence>(Keyword.PlanePositionSlideSequence)[0].Get<int>(Keyword.ColumnPositionInTotalImagePixelMatrix);
                            PosOffsInBinSearch = isLastDim ? dynamicDict.BinarySearch(CX_pos) : dynamicDict.IndexOfKey(CX_pos);
                            if (!isLastDim)
                            {
                                dynamicDict = dynamicDict[CX_pos];
                            }

                            if (PosOffsInBinSearch < 0)
                            {
                                throw new InvalidOperationException("Column Position In Total Image Pixel Matrix should have been found (internal error)!");
                            }

                            break;

                        case ExplicitDimensions.PixelRowCoord:
                            int R_pos = PerFrameItem.Get<IDcmSequence>(Keyword.PlanePositionSlideSequence)[0].Get<int>(Keyword.RowPositionInTotalImagePixelMatrix);
                            PosOffsInBinSearch = isLastDim ? dynamicDict.BinarySearch(R_pos) : dynamicDict.IndexOfKey(R_pos);
                            if (!isLastDim)
                            {
                                dynamicDict = dynamicDict[R_pos];
                            }

                            if (PosOffsInBinSearch < 0)
                            {
                                throw new InvalidOperationException("Row Position In Total Image Pixel Matrix should have been found (internal error)!");
                            }

                            break;

                        case ExplicitDimensions.ZCoord:
                            float ZStackID = float.Parse(PerFrameItem.Get<IDcmSequence>(Keyword.PlanePositionSlideSequence)[0].Get<string>(Keyword.ZOffsetInSlideCoordinateSystem), CultureInfo.InvariantCulture);
                            PosOffsInBinSearch = isLastDim ? dynamicDict.BinarySearch(ZStackID) : dynamicDict.IndexOfKey(ZStackID);
                            if (!isLastDim)
                            {
                                dynamicDict = dynamicDict[ZStackID];
                            }

                            if (PosOffsInBinSearch < 0)
                            {
                                throw new InvalidOperationException("Z Offset In Slide Coordinate System should have been found (internal error)!");
                            }

                            break;

                        case ExplicitDimensions.ZStack:
                            string ZstackId = frameContItem.Get<string>(Keyword.StackID);
                            PosOffsInBinSearch = isLastDim ? dynamicDict.BinarySearch(ZstackId) : dynamicDict.IndexOfKey(ZstackId);
                            if (!isLastDim)
                            {
                                dynamicDict = dynamicDict[ZstackId];
                            }

                            if (PosOffsInBinSearch < 0)
                            {
                                throw new InvalidOperationException("Z Stack ID should have been found (internal error)!");
                            }

                            break;

                        default:
                            throw new NotImplementedException("Unknown dimension constant!: " + dim);
                    }

                    if (dim != ExplicitDimensions.ZoomLevel)
                    {
                        if (IsDescendingOrders == null || !IsDescendingOrders[i])
                        {
                            DimensionIndexes[i] = PosOffsInBinSearch + 1; // +1 makes dimension indexes starting from 1
                            if (m_PrevIndexes[i] >= 0 && m_MaxAllowedInstanceSize != 0 && (DimensionIndexes[i] != 1 && (m_PrevIndexes[i]) > DimensionIndexes[i]))
                            {
                                throw new InvalidOperationException("When the dimension indexes are not given and a size limit is set for this instance the values given have to continously grow!");
                            }
                        }
                        else if (IsDescendingOrders[i])
                        {
                            DimensionIndexes[i] = DimensionIndexes.Length - PosOffsInBinSearch;
                            if (m_PrevIndexes[i] >= 0 && m_MaxAllowedInstanceSize != 0 && (m_PrevIndexes[i] != 1 && m_PrevIndexes[i] < DimensionIndexes[i]))
                            {
                                throw new InvalidOperationException("When the dimension indexes are not given and a size limit is set for this instance the values given have to continously lessen!");
                            }
                        }

                        m_PrevIndexes[i] = DimensionIndexes[i];
                    }
                    else // zoom level index
                    {
                        DimensionIndexes[0] = m_ZoomIndex;
                    }
                }

                frameContItem.Set(Keyword.DimensionIndexValues, DimensionIndexes, false);
            }
        }
    }

    private int GetSharedOpticalPathId()
    {
        if (CommonImageData.IsSupportedDim(ExplicitDimensions.OpticalpathChannel) &&
            !(CommonImageData.OpticalData.Count > CommonImageData.GetMaxAllowedOpticalPathReferencesPerFrameNumber() &&
             (m_ReferencedOpticalPathIDs.Count > CommonImageData.GetMaxAllowedOpticalPathReferencesPerFrameNumber() || ConcatenationUID != null)) &&
            CommonImageData.OneValuedDimsCanMissFromPerFrame)
        {
            return int.Parse(SharedFunctionalGroupsSequence[0].Get<IDcmSequence>(Keyword.OpticalPathIdentificationSequence)[0].Get<string>(Keyword.OpticalPathIdentifier));
        }


        return -1;
    }

    private void OnConcatenationSourceUIDCreated(ConcatenationSourceUIDCreatedEventArgs e)
    {
        ConcatenationSourceUIDCreated?.Invoke(this, e);
    }

    private void OnNoMoreConcatenationInstance()
    {
        NoMoreConcatenationInstance?.Invoke(this, EventArgs.Empty);
    }
    private static int incNum = 1;

    private struct PlanePosition : IComparable<PlanePosition>
    {
        private double m_ZCoord;
        private int m_YCoord;
        private int m_XCoord;

        internal PlanePosition(int XCoord, int YCoord, double ZCoord)
        {
            m_ZCoord = ZCoord;
            m_YCoord = YCoord;
            m_XCoord = XCoord;
        }

        public int CompareTo(PlanePosition Other)
        {
            if (m_ZCoord < Other.m_ZCoord)
            {
                return -1;
            }

            if (m_ZCoord > Other.m_ZCoord)
            {
                return 1;
            }

            if (m_YCoord < Other.m_YCoord)
            {
                return -1;
            }

            if (m_YCoord > Other.m_YCoord)
            {
                return 1;
            }

            if (m_XCoord < Other.m_XCoord)
            {
                return -1;
            }

            if (m_XCoord > Other.m_XCoord)
            {
                return 1;
            }

            return 0;
        }
    }
}
