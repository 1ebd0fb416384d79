/*
 * Maps each tile's grid position, focal plane and optical path channel to its frame number and to
 * the concatenated instance that holds it, for one zoom level. The map is kept in a private DICOM
 * data block. When writing, frames arrive through OnNewTile into a locked buffer. The owner is
 * woken and calls ProcessNewTiles, which runs AnalyzeDimensions on each frame to learn the order
 * of the dimensions and the scan direction, and records the tiles of one XY plane in a Morton quad
 * tree or a rectangle region list. CreateMap then serializes that structure and MergeTo writes the
 * block. When reading, the data block constructor restores the same state, and
 * GetTileOrdinalnumberInZoomlevel turns it into frame positions using the multipliers from
 * ComputeDimParams.
 */
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using static _fenlaVik.MultiResolutionNavigationModule;


namespace _fenlaVik.MapHandlers
{
  internal class OptimizedMap
  {
    /// <summary>
    /// How tiles are ordered inside one XY plane. NotDecided is the default value of m_Order.
    /// AnalyzeDimensions can move it to NormalXY, Morton or NotSupported, and the ordinal lookup
    /// chooses the Morton tree or the rectangle list from it.
    /// </summary>
    internal enum Orders
    {
      NotDecided,
      NotSupported,
      NormalXY,
      Morton
    }

    /// <summary>
    /// Element numbers inside the private block named by c_MapData. Each is used together with
    /// c_MapDataBlock for reading and writing, and error messages print it as (block, xxNN).
    /// </summary>
    internal const Int32 c_MapDataBlock = 0x29;
    internal const Int32 c_RelatedZoomLevelSizeElement = 0x20; //2 * uint32[int]

    internal const Int32 c_ZDimIndex = 0x31;
    internal const Int32 c_ZDimCount = 0x32;
    internal const Int32 c_OpticalPathDimIndex = 0x33;
    internal const Int32 c_OpticalPathCount = 0x34;
    internal const Int32 c_XDimIndex = 0x35;
    internal const Int32 c_YDimIndex = 0x37;
    internal const Int32 c_XYDimPairCount = 0x38;
    internal const Int32 c_HigherOpticalPathDimIndex = 0x39;
    internal const Int32 c_HigherOpticalPathCount = 0x3A;

    /// <summary>
    /// Holds the focal plane Z values as decimal strings. The reading constructor parses them with
    /// the invariant culture, and MergeTo writes them with the DS value type.
    /// </summary>
    internal const Int32 c_ZCoords = 0x40;

    internal const Int32 c_RectangleRegionCount = 0x50;
    internal const Int32 c_RectangleRegionWithFillerTilesCount = 0x51;

    internal const Int32 c_QuadMapLevelCount = 0x55;

    internal const Int32 c_ExtFocusInstanceTileCounts = 0x60;
    internal const Int32 c_InstanceTileCounts = 0x61;

    /// <summary>
    /// The rectangle or Morton stream read from this element feeds m_TiledFullRectangle when a
    /// filler stream is also present, and m_RectangleList or the Morton tree otherwise.
    /// </summary>
    internal const Int32 c_MapStreamElement = 0x70; // byte[] 
    internal const Int32 c_MapStreamWithFillerTilesElement = 0x71; // byte[] 

    internal const String c_MapData = "CALVONOR ZOOMLEVEL REGION MAP";

    private Orders m_Order;

    private const Int32 c_SupportedDimsNumber = 4;

    private const Int32 c_ZChangedIdx = 0;
    private const Int32 c_YChangedIdx = 1;
    private const Int32 c_XChangedIdx = 2;
    private const Int32 c_PathChangedIdx = 3;

    /// <summary>
    /// Told through WakeUp when enough frames are buffered, and through OnError whenever
    /// AnalyzeDimensions finds a frame sequence it cannot model.
    /// </summary>
    private RegionLocalizer m_Owner;

    private Int32 m_FirstX;
    private Int32 m_FirstY;
    private Int32 m_TileWidth; //i.e..: TileColumns , i.e.: TILE_INSTURCTION_WIDTH
    private Int32 m_TileHeight; //i.e.: TileRows, i.e.: TILE_INSTURCTION_HEIGHT
    /// <summary>
    /// Number of frames in one XY plane. While streaming, it is also the running ordinal handed to
    /// the Morton tree or rectangle list for the next tile of the chosen plane, and
    /// ComputeDimParams uses it as the size of the XY block.
    /// </summary>
    private UInt64 m_NumberOfFramesInOneXYPlane;
    /// <summary>
    /// Pairs of instance UID and frame count, kept in concatenation order. The lookup walks these
    /// lists in order, so the position of a pair in the list, plus one, is its concatenation index.
    /// </summary>
    private List<KeyValuePair<String, UInt32>> m_ExtendedFocusInstanceTileCounts;
    private List<KeyValuePair<String, UInt32>> m_InstanceTileCounts;

    /// <summary>
    /// Lookup cursor kept between calls, so that requests for nearby frames resume at the instance
    /// found last instead of walking from the first one.
    /// </summary>
    private UInt16 m_CurrentConcatenationIndex;
    private UInt32 m_CurrentTileOrdinalnumberLowValue;

    /// <summary>
    /// Filled by OnNewTile and drained by ProcessNewTiles. Both touch it only under m_TileBufSync.
    /// </summary>
    private List<FrameReference> m_TileBuffer = new List<FrameReference>();
    private Object m_TileBufSync = new Object();
    private Object m_InstancerelativeTileOrdinalnumberCalcSync = new Object();

    /// <summary>
    /// Values of the previous frame. AnalyzeDimensions compares each new frame with them and
    /// updates them only when the frame is accepted.
    /// </summary>
    private Int32 m_PrevX;
    private Int32 m_PrevOpticalPath = -1;
    private Int32 m_PrevOpticalPathIndex;
    private Int32 m_PrevHigherOpticalPathIndex;
    private UInt32 m_PrevMortonCode;
    private Double m_PrevZ;

    /// <summary>
    /// Set once InitNewDim has left a free slot for the second of X or Y, so the gap is skipped at
    /// most once.
    /// </summary>
    private Boolean m_IsPlaceholderForXOrY = false;
    private UInt32 m_ChannelCountOfLastGroup;
    private UInt32 m_FirstChannelOfLastGroup = 0;
    private Int32 m_YDirection;
    private Int32 m_XDirection;
    private Int32 m_ZDirection;
    /// <summary>
    /// Null until it is known which of X and Y changes faster. True means X is the inner, faster
    /// dimension.
    /// </summary>
    private Boolean? m_IsXLesserDimension = null;
    private Int32 m_XLesserCounter;
    private Int32 m_YLesserCounter;

    /// <summary>
    /// Starts true, so the first lookup of a Z stack frame resets the cursor.
    /// </summary>
    private Boolean m_WasPrevOrdinalNumberFromExtendedPlain = true;

    /// <summary>
    /// Dimension slots ordered from outermost (index 0) to innermost (index 3). ComputeDimParams
    /// gives slot 3 the multiplier 1 and widens the multiplier going outward.
    /// </summary>
    private ExplicitDimensions[] m_OrderedDimensions = new ExplicitDimensions[c_SupportedDimsNumber];
    /// <summary>
    /// Number of distinct values per slot, used as the size factor in the multipliers. Every entry
    /// starts at 1 so that an unused slot does not change a product.
    /// </summary>
    private UInt32[] m_DimDiffValueCount = new UInt32[c_SupportedDimsNumber] { 1, 1, 1, 1 };
    /// <summary>
    /// Running count of values seen for a slot while streaming. When an outer dimension wraps, the
    /// count is copied into m_DimDiffValueCount.
    /// </summary>
    private UInt32[] m_DimValueCounter = new UInt32[c_SupportedDimsNumber] { 1, 1, 1, 1 };
    /// <summary>
    /// Counters for optical path groups: how many groups exist and how many channels belong to one
    /// group.
    /// </summary>
    private UInt32 m_HigherOpticalPathDimDiffValueCount = 1;
    private UInt32 m_ChannelCountPerHigherChannelGroup = 1;
    private UInt32 m_HigherOpticalPathDimValueCounter = 1;
    /// <summary>
    /// Every Z value seen while streaming, kept sorted. MergeTo writes them ascending, or
    /// descending when the Z direction is negative.
    /// </summary>
    private SortedSet<Double> m_ZCoordsSet;
    private Double[] m_ZCoords;
    /// <summary>
    /// Slots at or above this index are already assigned. New dimensions take the free slot just
    /// below it, so they fill the slots from inner to outer in the order they first change.
    /// </summary>
    private Int32 m_UnfixedDimNumber = 4; // I.e.: !IsFixed
    private Int32 m_ZDimIdx = -1;
    private Int32 m_YDimIdx = -1;
    private Int32 m_XDimIdx = -1;
    private Int32 m_OpticalPathDimIdx = -1;

    /// <summary>
    /// -2 means channels are not grouped. -1 means the group dimension lies outside every slot. 0
    /// to 3 means it lies just outside the slot with that index.
    /// </summary>
    private Int32 m_HigherOpticalPathDimIdx = -2;
    /// <summary>
    /// Optical path groups in first-seen order. The first list is group 0, and the first entry of
    /// each list starts that group.
    /// </summary>
    private List<List<Int32>> m_OrderedOpticalPaths = new List<List<Int32>> { new List<Int32>() };
    private OpticalPathsCommonData m_OpticalPaths = new OpticalPathsCommonData(0);
    private Int32 m_ConsideredOpticalPath;
    private Double m_ConsideredZ;
    private Int32 m_PrevY;

    /// <summary>
    /// Frame step for one unit of each dimension, filled by ComputeDimParams.
    /// m_HigherChannelMultiplier stays 0 unless channel groups exist, and that 0 selects the
    /// simpler formula in the lookup.
    /// </summary>
    private UInt32 m_XYMultiplier = 1;
    private UInt32 m_ChannelMultiplier = 1;
    private UInt32 m_HigherChannelMultiplier = 0;
    private UInt32 m_ZMultiplier = 1;

    private MortonQuadTree m_MortonTree = new MortonQuadTree();
    private RectangleRegionList m_RectangleList = new RectangleRegionList();
    private RectangleRegionList m_TiledFullRectangle;

    private UInt16 m_BrightfieldSamplesPerPixel;
    private UInt16 m_FluorescentSamplesPerPixel;
    private UInt16 m_SamplesPerPixel;

    /// <summary>
    /// Number of focus kinds that have tile counts: 0, 1 or 2, counting the extended focus list and
    /// the Z stack list.
    /// </summary>
    internal UInt32 FocusKindCount
    {
      get
      {
        UInt32 lNum = 0;

        if (m_ExtendedFocusInstanceTileCounts != null)
          ++lNum;
        if (m_InstanceTileCounts != null)
          ++lNum;

        return lNum;
      }
    }

    private Boolean m_Initialized;
    private Boolean m_IsDone;
    private Boolean m_NeedCompleteMapStored;

    /// <summary>
    /// Streaming constructor. Only the tile size in pixels and the owner are set; dimensions, order
    /// and counts are learned from the frames passed to OnNewTile.
    /// </summary>
    internal OptimizedMap(UInt16 ColNum, UInt16 LinNum, RegionLocalizer Owner)
    {
      this.m_TileWidth = ColNum;
      this.m_TileHeight = LinNum;
      m_Owner = Owner;
    }

    internal RectangleRegionList RectangleRegionList => m_RectangleList;

    /// <summary>
    /// Ceiling division of the total pixel matrix by the source tile size. For example, a width of
    /// 1000 with 256-pixel tiles gives 3 with remainder 232, so the result is 4 columns.
    /// </summary>
    private void GetSizesInSourceTiles(TDHScanmap ScanMap, out Int32 WidthInSourceTiles, out Int32 HeightInSourceTiles)
    {
      Size<ushort> TileSizeInSourceTile = ScanMap.SourceTileSize;

      Int64 lWidthInSourceTiles = ScanMap.TotalPixelMatrixWidth / TileSizeInSourceTile.Width;

      if (ScanMap.TotalPixelMatrixWidth % TileSizeInSourceTile.Width > 0)
        ++lWidthInSourceTiles;

      Int64 lHeightInSourceTiles = ScanMap.TotalPixelMatrixHeight / TileSizeInSourceTile.Height;

      if (ScanMap.TotalPixelMatrixHeight % TileSizeInSourceTile.Height > 0)
        ++lHeightInSourceTiles;

      WidthInSourceTiles = (Int32) (lWidthInSourceTiles);
      HeightInSourceTiles = (Int32)(lHeightInSourceTiles);
    }

    /// <summary>
    /// Builds the map for a scan that covers the full grid. It uses one tiled-full rectangle, Z
    /// values spaced by FocalPlaneDistance, and a fixed slot order: path, Z, Y, X from outer to
    /// inner.
    /// </summary>
    internal OptimizedMap(UInt16 SamplesPerPixel, IDcmSequence StoredOpticalPaths,
                          UInt32 ScannedZStackCount, Single FocalPlaneDistance, TDHScanmap ScanMap)
    {
      m_Order = Orders.NormalXY;
      m_SamplesPerPixel = SamplesPerPixel;
      Int32 lWidthInSourceTiles, lHeightInSourceTiles;

      GetSizesInSourceTiles(ScanMap, out lWidthInSourceTiles, out lHeightInSourceTiles);

      // Fills every scan map cell, to match the tiled-full region added on the next line.
      ScanMap.FillAllCells();
      m_RectangleList.AddTiledFullRegion(0, 0, lWidthInSourceTiles, lHeightInSourceTiles);

      m_OpticalPaths.AddRange(StoredOpticalPaths, false);

      if (m_OpticalPaths.Count > 1)
      {
        // With a Z stack, paths take the outermost slot 0 and Z takes slot 1. Without a Z stack,
        // paths take slot 1.
        m_OpticalPathDimIdx = ScannedZStackCount <= 1 ? 1 : 0; //order
        m_DimDiffValueCount[m_OpticalPathDimIdx] = (UInt32) m_OpticalPaths.Count;
        m_OrderedDimensions[m_OpticalPathDimIdx] = ExplicitDimensions.OpticalpathChannel;
      }

      if (ScannedZStackCount > 1)
      {
        m_ZDimIdx = 1; //order
        m_DimDiffValueCount[m_ZDimIdx] = ScannedZStackCount;
        m_OrderedDimensions[m_ZDimIdx] = ExplicitDimensions.ZCoord;

        m_ZDirection = 1; //Shows direction
        m_ZCoords = new Double[ScannedZStackCount];

        // For example, 3 planes at distance 2.0 give {0, 2, 4}. Since m_ZDirection is 1,
        // GetZCoords returns them reversed.
        for (Int32 i = (Int32) (ScannedZStackCount - 1); i >= 0; i--)
          m_ZCoords[i] = i * FocalPlaneDistance;
      }
      else
        m_ZCoords = new Double[1];

      m_YDimIdx = 2; //order
      m_OrderedDimensions[m_YDimIdx] = ExplicitDimensions.PixelRowCoord;
      m_XDimIdx = 3; //order
      m_OrderedDimensions[m_XDimIdx] = ExplicitDimensions.PixelColCoord;

      // Worked case: 10 × 8 source tiles gives 80 frames per plane. With 3 planes and 2 paths,
      // ComputeDimParams then yields XY = 1, Z = 80 and channel = 240.
      m_NumberOfFramesInOneXYPlane = ((UInt64) lWidthInSourceTiles) * ((UInt64) lHeightInSourceTiles);

      ComputeDimParams();
    }

    /// <summary>
    /// Reads a map that was stored before by MergeTo, from the private block in MapItem.
    /// IsMapExisting is set when a Morton tree or a rectangle list could be built from a stored
    /// stream.
    /// </summary>
    internal OptimizedMap(IDcmDataSet MapInstance, Boolean AreMapsGZipCompressed, Orders TileframeOrder,
                          IDcmDataSet MapItem, UInt16 SamplesPerPixel, TDHScanmap ScanMap, out Boolean IsMapExisting)
    {
      IsMapExisting = false;
      IDcmPrivateBlock lMapDataBlock = __WrapperFactory.Instance.NewDcmPrivateBlock(OptimizedMap.c_MapData, OptimizedMap.c_MapDataBlock, MapItem, true);

      // An uncreated scan map is sized from the column and row counts that MergeTo stored, in that
      // order.
      if (ScanMap != null && !ScanMap.IsCreated)
      {
        UInt32[] lScanmapCoordinates = lMapDataBlock.GetValues<UInt32>(OptimizedMap.c_RelatedZoomLevelSizeElement);
        if (lScanmapCoordinates == null || lScanmapCoordinates.Length < 2)
          throw new DicomMicroscopyPrivateContentException($"The private attribute ({OptimizedMap.c_MapDataBlock:X4}, xx{c_RelatedZoomLevelSizeElement:X2}) must contain two values!");
        ScanMap.CreateEmptyScanmap(new Size<UInt32>(lScanmapCoordinates[0u], lScanmapCoordinates[1u]));
      }

      // Optional dimensions are placed only when their index element exists. ReadDimIndex rejects
      // slots outside 0 to 3, and ReadDimCount rejects a count of zero.
      if (lMapDataBlock.Exists(c_ZDimIndex))
      {
        m_ZDimIdx = ReadDimIndex(lMapDataBlock, c_ZDimIndex, 0);
        m_DimDiffValueCount[m_ZDimIdx] = ReadDimCount(lMapDataBlock, c_ZDimCount);
        m_OrderedDimensions[m_ZDimIdx] = ExplicitDimensions.ZCoord;
      }

      if (lMapDataBlock.Exists(c_OpticalPathDimIndex))
      {
        m_OpticalPathDimIdx = ReadDimIndex(lMapDataBlock, c_OpticalPathDimIndex, 0);
        m_DimDiffValueCount[m_OpticalPathDimIdx] = ReadDimCount(lMapDataBlock, c_OpticalPathCount);
        m_OrderedDimensions[m_OpticalPathDimIdx] = ExplicitDimensions.OpticalpathChannel;
      }

      // The group dimension may be -1, meaning outermost. It requires a plain optical path
      // dimension, because the channels per group are taken from that dimension's count.
      if (lMapDataBlock.Exists(c_HigherOpticalPathDimIndex))
      {
        m_HigherOpticalPathDimIdx = ReadDimIndex(lMapDataBlock, c_HigherOpticalPathDimIndex, -1);
        m_HigherOpticalPathDimDiffValueCount = ReadDimCount(lMapDataBlock, c_HigherOpticalPathCount);

        if (m_OpticalPathDimIdx < 0)
          throw new DicomMicroscopyPrivateContentException($"The private attribute ({OptimizedMap.c_MapDataBlock:X4}, xx{c_OpticalPathDimIndex:X2}) is mandatory if the attribute ({OptimizedMap.c_MapDataBlock:X4}, xx{c_HigherOpticalPathDimIndex:X2}) exists!");
      }

      // X and Y may be stored as -1, the value MergeTo writes when they were never placed. In that
      // case no slot is marked for them.
      m_XDimIdx = ReadDimIndex(lMapDataBlock, OptimizedMap.c_XDimIndex, -1);

      if (m_XDimIdx >= 0)
        m_OrderedDimensions[m_XDimIdx] = ExplicitDimensions.PixelColCoord;

      m_YDimIdx = ReadDimIndex(lMapDataBlock, OptimizedMap.c_YDimIndex, -1);

      if (m_YDimIdx >= 0)
        m_OrderedDimensions[m_YDimIdx] = ExplicitDimensions.PixelRowCoord;

      m_NumberOfFramesInOneXYPlane = lMapDataBlock.GetWithValueType<UInt32>(OptimizedMap.c_XYDimPairCount);

      IDcmSequence lOpticalPaths = MapInstance.GetWrappedSequence(Keyword.OpticalPathSequence);
      m_OpticalPaths.AddRange(lOpticalPaths, false);

      String[] lZCoords = lMapDataBlock.GetValues<String>(c_ZCoords);
      m_ZCoords = new Double[lZCoords.Length];

      for (Int32 i = 0; i < m_ZCoords.Length; i++)
        m_ZCoords[i] = Double.Parse(lZCoords[i], System.Globalization.CultureInfo.InvariantCulture);
      // The Z direction comes from the first two stored values. A descending pair such as {4, 2,
      // 0} gives -1, and anything else gives 1.
      m_ZDirection = ((m_ZCoords.Length > 1) && (m_ZCoords[0] > m_ZCoords[1])) ? -1 : 1;

      if (lMapDataBlock.Exists(c_ExtFocusInstanceTileCounts))
        m_ExtendedFocusInstanceTileCounts = ReadTileCounts(lMapDataBlock, c_ExtFocusInstanceTileCounts);

      if (lMapDataBlock.Exists(c_InstanceTileCounts))
        m_InstanceTileCounts = ReadTileCounts(lMapDataBlock, c_InstanceTileCounts);

      if (lMapDataBlock.Exists(c_MapStreamElement))
        m_MapRegionStream = lMapDataBlock.GetValues<Byte>(c_MapStreamElement);

      // A quad tree level count together with a stream means Morton data. Stating Morton order
      // with a stream but no level count is rejected.
      if (lMapDataBlock.Exists(c_QuadMapLevelCount) && lMapDataBlock.Exists(c_MapStreamElement))
      {
        UInt32 lLevelNum = lMapDataBlock.GetWithValueType<UInt32>(c_QuadMapLevelCount);
        m_MortonTree = new MortonQuadTree(m_MapRegionStream, lLevelNum, AreMapsGZipCompressed, ScanMap);
        IsMapExisting = true;
      }
      else if (TileframeOrder == Orders.Morton && lMapDataBlock.Exists(c_MapStreamElement))
        throw new DicomMicroscopyPrivateContentException($"The private attribute ({OptimizedMap.c_MapDataBlock:X4}, xx{c_QuadMapLevelCount:X2}) containing the level number of the Morton quad tree is mandatory if the order stated is MORTON!");

      // When the filler tile stream exists, the main stream holds the tiled-full rectangle used
      // for frame positions, and the filler stream holds the actual tile regions that fill the
      // scan map. This mirrors what MergeTo writes.
      if (lMapDataBlock.Exists(c_RectangleRegionCount) && lMapDataBlock.Exists(c_MapStreamElement))
      {
        if (lMapDataBlock.Exists(c_MapStreamWithFillerTilesElement))
        {
          m_TiledFullRectangle = new RectangleRegionList(m_MapRegionStream, lMapDataBlock.GetWithValueType<UInt32>(c_RectangleRegionCount), AreMapsGZipCompressed, null);
          m_RectangleList = new RectangleRegionList(lMapDataBlock.GetValues<Byte>(c_MapStreamWithFillerTilesElement),
                                                    lMapDataBlock.GetWithValueType<UInt32>(c_RectangleRegionWithFillerTilesCount), AreMapsGZipCompressed, ScanMap);
        }
        else
          m_RectangleList = new RectangleRegionList(m_MapRegionStream, lMapDataBlock.GetWithValueType<UInt32>(c_RectangleRegionCount), AreMapsGZipCompressed, ScanMap);

        IsMapExisting = true;
      }
      else if (TileframeOrder == Orders.NormalXY && lMapDataBlock.Exists(c_MapStreamElement))
        throw new DicomMicroscopyPrivateContentException($"The private attribute ({OptimizedMap.c_MapDataBlock:X4}, xx{c_RectangleRegionCount:X2}) containing the number of the rectangle regions is mandatory if the order stated is ROW_COLUMN!");

      m_Order = TileframeOrder;

      if (m_BrightfieldSamplesPerPixel != 0)
        m_SamplesPerPixel = m_BrightfieldSamplesPerPixel;
      else if (m_FluorescentSamplesPerPixel != 0)
        m_SamplesPerPixel = m_FluorescentSamplesPerPixel;
      else
        m_SamplesPerPixel = SamplesPerPixel;

      // Derives channel grouping. For example, with 7 paths and 3 channels per group, the last
      // group has 7 % 3 = 1 channel and starts at channel 6.
      if (m_HigherOpticalPathDimIdx >= (-1))
      {
        m_ChannelCountPerHigherChannelGroup = m_DimDiffValueCount[m_OpticalPathDimIdx];
        m_ChannelCountOfLastGroup = ((UInt32) m_OpticalPaths.Count) % m_ChannelCountPerHigherChannelGroup;
        m_FirstChannelOfLastGroup = (((UInt32) m_OpticalPaths.Count) / m_ChannelCountPerHigherChannelGroup) * m_ChannelCountPerHigherChannelGroup;
      }
      ComputeDimParams();
    }

    /// <summary>
    /// Derives this level's map from a map of a larger zoom level, scaled by LevelDifference. The
    /// kind of structure depends on the order already set here. For row/column order, the scan map
    /// cells are filled from the new rectangle list.
    /// </summary>
    internal void CreateFromLargerMap(OptimizedMap LargerMap, Int32 LevelDifference, TDHScanmap ScanMap)
    {
      if (m_Order == Orders.Morton)
        m_MortonTree = new MortonQuadTree(LargerMap.m_MortonTree, LevelDifference, ScanMap);
      else if (m_Order == Orders.NormalXY)
      {
        if (LargerMap.m_TiledFullRectangle != null)
          m_TiledFullRectangle = new RectangleRegionList(LargerMap.m_TiledFullRectangle, LevelDifference);
        m_RectangleList = new RectangleRegionList(LargerMap.m_RectangleList, LevelDifference);
        if (ScanMap != null)
          m_RectangleList.GetScanmap(ScanMap);
      }
    }

  
    /// <summary>
    /// Walks the slots from inner (3) to outer (0), giving each dimension the product of the sizes
    /// of all inner dimensions. For example, with the order path, Z, Y, X, 3 planes and 80 tiles
    /// per plane: XY = 1, Z = 80, channel = 240, total 480. X and Y share one block of
    /// m_NumberOfFramesInOneXYPlane frames, counted once.
    /// </summary>
    private void ComputeDimParams()
    {
      UInt32 lMultiplier = 1;
      Boolean lDoneYX = false;

      for (Int32 i = (c_SupportedDimsNumber - 1); i >= 0; i--)
      {
        // The group dimension sits just outside slot i, so it is handled before slot i widens the
        // multiplier.
        if (m_HigherOpticalPathDimIdx == i)
        {
          m_HigherChannelMultiplier = lMultiplier;

          // A partial last group adds only its share of a full group. For example, a multiplier of
          // 30, 3 groups and a last group of 1 of 3 channels gives 30*2 + 30*1/3 = 70.
          if (m_ChannelCountOfLastGroup > 0)
            lMultiplier = lMultiplier * (m_HigherOpticalPathDimDiffValueCount - 1) + (lMultiplier * m_ChannelCountOfLastGroup / m_ChannelCountPerHigherChannelGroup);
          else
            lMultiplier = lMultiplier * m_HigherOpticalPathDimDiffValueCount;
        }

        switch (m_OrderedDimensions[i])
        {
          case ExplicitDimensions.PixelColCoord:
          case ExplicitDimensions.PixelRowCoord:

            // Whichever of X and Y is met first takes the whole plane. The second one adds
            // nothing.
            if (!lDoneYX)
            {
              m_XYMultiplier = lMultiplier;
              lMultiplier = lMultiplier * ((UInt32) (m_NumberOfFramesInOneXYPlane));
              lDoneYX = true;
            }
            break;
          case ExplicitDimensions.ZCoord:
            m_ZMultiplier = lMultiplier;
            lMultiplier = lMultiplier * m_DimDiffValueCount[i];
            break;
          case ExplicitDimensions.OpticalpathChannel:
            m_ChannelMultiplier = lMultiplier;
            lMultiplier = lMultiplier * m_DimDiffValueCount[i];
            break;
          default:
            break;
        }
      }

      // A group dimension outside all slots steps by the product of every dimension.
      if (m_HigherOpticalPathDimIdx == -1)
        m_HigherChannelMultiplier = lMultiplier;
    }

    /// <summary>
    /// Reads a slot index and requires it to lie between LowestIndex and 3 inclusive. Z and path
    /// use a lowest index of 0; X, Y and the group dimension use -1.
    /// </summary>
    private static Int32 ReadDimIndex(IDcmPrivateBlock MapDataBlock, Byte Element, Int32 LowestIndex)
    {
      Int32 lIdx = MapDataBlock.GetWithValueType<Int32>(Element);
      if (lIdx < LowestIndex || lIdx >= c_SupportedDimsNumber)
        throw new DicomMicroscopyPrivateContentException($"The private attribute ({OptimizedMap.c_MapDataBlock:X4}, xx{Element:X2}) contains the invalid dimension index {lIdx}!");
      return lIdx;
    }

    /// <summary>
    /// A stored count of zero is rejected, because the counts are used as multipliers and as the
    /// channel group size.
    /// </summary>
    private static UInt32 ReadDimCount(IDcmPrivateBlock MapDataBlock, Byte Element)
    {
      UInt32 lCount = MapDataBlock.GetWithValueType<UInt32>(Element);
      if (lCount == 0)
        throw new DicomMicroscopyPrivateContentException($"The private attribute ({OptimizedMap.c_MapDataBlock:X4}, xx{Element:X2}) must not be zero!");
      return lCount;
    }

    /// <summary>
    /// Each sequence item gives one pair of instance UID and frame count, kept in item order.
    /// NumberOfFrames is read as a string and parsed as an unsigned integer.
    /// </summary>
    private List<KeyValuePair<String, UInt32>> ReadTileCounts(IDcmPrivateBlock MapDataBlock, Byte TileCountElem)
    {
      IDcmSequence lCounts = MapDataBlock.GetWrappedSequence(TileCountElem);
      List<KeyValuePair<String, UInt32>> lRet = new List<KeyValuePair<String, UInt32>>();

      for (Int32 i = 0; i < lCounts.Count; i++)
      {
        String lInstanceUID = lCounts[i].Get<String>(Keyword.ReferencedSOPInstanceUID);
        String lTileCount = lCounts[i].Get<String>(Keyword.NumberOfFrames);
        lRet.Add(new KeyValuePair<String, UInt32>(lInstanceUID, UInt32.Parse(lTileCount)));
      }
      return lRet;
    }
    /// <summary>
    /// Returns the planes in descending Z order. Arrays in ascending order (direction 1) are
    /// reversed, so index 0 is the highest Z, matching the index used in the lookup.
    /// </summary>
    internal Double[] GetZCoords()
    {
      if (m_ZDirection <= 0)
        return m_ZCoords;
      else
        return m_ZCoords.Reverse().ToArray();
    }
    /// <summary>
    /// Computes a frame's sequence position inside the zoom level from its tile position in the
    /// plane and its Z and channel offsets. It then finds the instance that holds the frame, and
    /// returns the frame's offset inside that instance. ZStack -1 selects the extended focus plane.
    /// ConcatenationIndex is 1-based when the frame is found; when it is not found, the result is 0
    /// and WasNotFound is true.
    /// </summary>
    internal UInt32 GetTileOrdinalnumberInZoomlevel(Int32 ZStack, Int32 ScanmapX, Int32 ScanmapY, Int32 Channel, out UInt16 ConcatenationIndex, out Boolean WasNotFound)
    {
      UInt16 lScanmapX = (UInt16) ScanmapX;
      UInt16 lScanmapY = (UInt16) ScanmapY;

      UInt32 lRelTilePos;
      // In Morton order, the position inside the plane comes from the quad tree, keyed by the
      // interleaved tile column and row.
      if (m_Order == Orders.Morton)
        lRelTilePos = m_MortonTree.GetRelativeTilePos(OptimizedMap.CalcMortonCode(lScanmapX, lScanmapY), out WasNotFound);
      else
      {
        if (m_TiledFullRectangle != null)
        {
          lRelTilePos = m_TiledFullRectangle.GetRelativeTilePos(ScanmapX, ScanmapY, out WasNotFound);
          m_RectangleList.GetRelativeTilePos(ScanmapX, ScanmapY, out WasNotFound);
        }
        else
          lRelTilePos = m_RectangleList.GetRelativeTilePos(ScanmapX, ScanmapY, out WasNotFound);
      }

      UInt32 lShortZStack = 0;

      List<KeyValuePair<String, UInt32>> lInstanceTileCounts;
      UInt32 lMult = m_ChannelMultiplier;
      UInt32 lXYMult = m_XYMultiplier;

      if (ZStack >= 0)//Simple volume
      {
        lInstanceTileCounts = m_InstanceTileCounts;
        // Index 0 in GetZCoords order is the highest Z. For example, with 3 planes and direction
        // 1, ZStack 0 maps to stored plane 2.
        lShortZStack = (m_ZDirection > 0) ? (UInt32) (m_ZCoords.Length - ZStack - 1) : (UInt32)(ZStack);
      }
      else //Plain
      {
        // The extended focus plane has only one Z. Steps of dimensions outside Z therefore shrink
        // by the Z count; for example, a channel step of 240 over 3 planes becomes 80.
        if (m_OpticalPathDimIdx < m_ZDimIdx)
          lMult = lMult / m_DimDiffValueCount[m_ZDimIdx];

        if ((m_XDimIdx < m_ZDimIdx) && (m_YDimIdx < m_ZDimIdx))
          lXYMult = lXYMult / m_DimDiffValueCount[m_ZDimIdx];

        lInstanceTileCounts = m_ExtendedFocusInstanceTileCounts;
      }

      UInt32 lTileSequencialPosition;

      // Worked example without groups, using 3 planes, 2 paths, 80 tiles per plane and 1 sample
      // per pixel: ZStack 0 → plane 2, channel 1, tile 5 gives 2*80 + 1*240 + 5*1 = 405.
      if (m_HigherChannelMultiplier == 0)
        lTileSequencialPosition = (lShortZStack * m_ZMultiplier) + (((UInt32) (Channel  / m_SamplesPerPixel)) * lMult) + (lRelTilePos * lXYMult);
      else
        lTileSequencialPosition = (((UInt32) (Channel / m_ChannelCountPerHigherChannelGroup)) * m_HigherChannelMultiplier) + (lShortZStack * m_ZMultiplier) + ((((UInt32) Channel) % m_ChannelCountPerHigherChannelGroup) * lMult) + (lRelTilePos * (Channel >= m_FirstChannelOfLastGroup ? m_ChannelCountOfLastGroup : lXYMult));

      // The cursor is shared state, so the walk runs under a lock.
      lock (m_InstancerelativeTileOrdinalnumberCalcSync)
      {
        // The Z stack and extended focus lists are separate, so switching between them resets the
        // cursor to the first instance.
        if (!m_WasPrevOrdinalNumberFromExtendedPlain && (ZStack == (-1)) || m_WasPrevOrdinalNumberFromExtendedPlain && (ZStack >= 0))
        {//Reset base
          m_CurrentConcatenationIndex = 0;
          m_CurrentTileOrdinalnumberLowValue = 0;
        }
        m_WasPrevOrdinalNumberFromExtendedPlain = (ZStack < 0);

        // Moves the cursor forward or back one instance at a time until the position falls in
        // [low, low + count). For example, with counts [300, 300], position 405 moves to the
        // second instance (low 300), which gives index 2 and offset 105.
        while (true)
        {
          KeyValuePair<String, UInt32> lCounterPair = lInstanceTileCounts[(Int32) m_CurrentConcatenationIndex];
          UInt32 lCurrentTileOrdinalnumberHighValue = lCounterPair.Value + m_CurrentTileOrdinalnumberLowValue;

          if (m_CurrentTileOrdinalnumberLowValue <= lTileSequencialPosition
            && lTileSequencialPosition < lCurrentTileOrdinalnumberHighValue)
          {
            ConcatenationIndex = (UInt16)(m_CurrentConcatenationIndex + 1);
            return lTileSequencialPosition - m_CurrentTileOrdinalnumberLowValue;
          }
          else if (lTileSequencialPosition >= lCurrentTileOrdinalnumberHighValue)
          {
            // Past the end of the last instance: the frame is reported as not found and the cursor
            // stays where it is.
            if (m_CurrentConcatenationIndex >= (lInstanceTileCounts.Count - 1))
            {//Tile is hidden 
              WasNotFound = true;
              ConcatenationIndex = m_CurrentConcatenationIndex;
              return 0;
            }
            else
            {
              m_CurrentTileOrdinalnumberLowValue = lCurrentTileOrdinalnumberHighValue;
              m_CurrentConcatenationIndex++;
            }
          }
          else
          {
            // Below the first instance: the frame is reported as not found. Otherwise the cursor
            // steps back and subtracts that instance's count from the low bound.
            if (m_CurrentConcatenationIndex == 0)
            {//Tile is hidden 
              WasNotFound = true;
              ConcatenationIndex = m_CurrentConcatenationIndex;
              return 0;
            }
            else
            {
              lCounterPair = lInstanceTileCounts[--m_CurrentConcatenationIndex];
              m_CurrentTileOrdinalnumberLowValue -= lCounterPair.Value;
            }
          }
        }
      }
    }

    /// <summary>
    /// Appends in call order. Calls must follow the concatenation order, because the lookup gives
    /// the list position, plus one, as the concatenation index.
    /// </summary>
    internal void SetInstanceTileCount(String InstanceUID, Boolean IsExtendedFocus, UInt32 TileCount)
    {
      if (IsExtendedFocus)
      {
        if (m_ExtendedFocusInstanceTileCounts == null)
          m_ExtendedFocusInstanceTileCounts = new List<KeyValuePair<String, UInt32>>() { new KeyValuePair<String, UInt32>(InstanceUID, TileCount) };
        else
          m_ExtendedFocusInstanceTileCounts.Add(new KeyValuePair<String, UInt32>(InstanceUID, TileCount));
      }
      else
      {
        if (m_InstanceTileCounts == null)
          m_InstanceTileCounts = new List<KeyValuePair<String, UInt32>>() { new KeyValuePair<String, UInt32>(InstanceUID, TileCount) };
        else
          m_InstanceTileCounts.Add(new KeyValuePair<String, UInt32>(InstanceUID, TileCount));
      }
    }


    /// <summary>
    /// Taken under the buffer lock, because ProcessNewTiles reads the flag under that same lock
    /// along with its snapshot.
    /// </summary>
    internal void SetNeedCompleteMapStored(Boolean NeedCompleteMapStored)
    {
      lock (m_TileBufSync)
        m_NeedCompleteMapStored = NeedCompleteMapStored;
    }

    /// <summary>
    /// Buffers the frame. Once the buffer holds RegionLocalizer.c_MinTileCountToProcess frames, the
    /// owner is woken to process them.
    /// </summary>
    internal void OnNewTile(FrameReference TileCoords)
    {
      lock (m_TileBufSync)
      {
        m_TileBuffer.Add(TileCoords);
        if (m_TileBuffer.Count >= RegionLocalizer.c_MinTileCountToProcess)
          m_Owner.WakeUp();
      }
    }

    /// <summary>
    /// Takes a snapshot of the buffer under the lock and processes it outside the lock. Afterwards
    /// only the snapshot's count is removed from the front, so frames added meanwhile stay for the
    /// next call. Only frames on the first Z and path seen take part in the XY plane count.
    /// </summary>
    internal void ProcessNewTiles(Boolean HasToInitialize = true)
    {
      Int32 lCurrentCount;
      Boolean lNeedCompleteMapStored;

      List<FrameReference> lCopyOfTileBuffer = new List<FrameReference>();

      lock (m_TileBufSync)
      {
        lCurrentCount = m_TileBuffer.Count;
        lNeedCompleteMapStored = m_NeedCompleteMapStored;
        lCopyOfTileBuffer.AddRange(m_TileBuffer);
      }

      // Init seeds the previous values and the chosen plane from the first buffered frame. It runs
      // only once, and only when frames are present.
      if ((HasToInitialize) && (!m_Initialized) && (lCurrentCount > 0))
        Init();

      for (Int32 i = 0; i < lCurrentCount; i++)
      {
        FrameReference lCurrentFrame = lCopyOfTileBuffer[i];

        AnalyzeDimensions(lCurrentFrame);

        // Only the plane found by Init counts. Other planes repeat the same XY layout and are
        // covered by the multipliers.
        if ((lCurrentFrame.ZOffsetinSlideCoordinateSystem == m_ConsideredZ) && (lCurrentFrame.OpticalPathIdentifier == m_ConsideredOpticalPath))
        {
          // Without a complete map, only the number of tiles per plane is counted.
          if (!lNeedCompleteMapStored)
            m_NumberOfFramesInOneXYPlane++;
          else
          {
            if ((m_Order != Orders.NotSupported) && !lCurrentFrame.IsFillerTile)
            {
              // AnalyzeDimensions has just stored this frame's Morton code in m_PrevMortonCode,
              // unless it left early on an error. The tree and the list both receive the frame's
              // ordinal inside the plane, and each is updated unless the order rules it out.
              if (m_Order != Orders.NormalXY)
                m_MortonTree.AddMortonNode(m_PrevMortonCode, (UInt32)m_NumberOfFramesInOneXYPlane);
              // Pixel positions become tile column and row by dividing by the tile size in pixels.
              if (m_Order != Orders.Morton)
                m_RectangleList.AddTile(new Point(lCurrentFrame.TopLeftColOfVolFrame / m_TileWidth, lCurrentFrame.TopLeftRowOfVolFrame / m_TileHeight), (UInt32)m_NumberOfFramesInOneXYPlane);
            }
            m_NumberOfFramesInOneXYPlane++;
          }
        }
      }

      lock (m_TileBufSync)
        m_TileBuffer.RemoveRange(0, lCurrentCount);
    }

    internal Orders GetOrder()
    {
      return m_Order;
    }
    internal UInt64 GetNumberOfFramesInOneXYPlane()
    {
      return m_NumberOfFramesInOneXYPlane;
    }

    private byte[] m_MapRegionStream;
    private byte[] m_MapRegionWithFillerTilesStream;

    /// <summary>
    /// Appends a zero byte when the length is odd, so that the stream has an even length as DICOM
    /// values require. A null stream is left as it is.
    /// </summary>
    private void PadStream(ref byte[] Stream)
    {
      if (Stream != null && (Stream.Length & 1) > 0)
      {
        Array.Resize(ref Stream, Stream.Length + 1);
        Stream[Stream.Length - 1] = 0;
      }
    }

    /// <summary>
    /// Finishes a streamed map. Remaining buffered frames are processed first, and later calls
    /// return early. For the first assigned slot, the counter observed so far becomes its size if
    /// it is larger. The structure is then serialized for the detected order.
    /// </summary>
    internal void CreateMap(Orders DetectedSlideOrder, Boolean IsTiledFull)
    {
      ProcessNewTiles();

      if (m_IsDone)
        return;

      // Slots are searched from outer to inner, and only the outermost assigned slot is updated.
      for (Int32 i = 0; i < c_SupportedDimsNumber; i++)
      {
        if (m_OrderedDimensions[i] != ExplicitDimensions.None)
        {
          if (m_DimDiffValueCount[i] < m_DimValueCounter[i])
            m_DimDiffValueCount[i] = m_DimValueCounter[i];
          break;
        }
      }

      // The stored order follows DetectedSlideOrder whether or not a stream is stored. Streams
      // exist only when a complete map was requested.
      if (DetectedSlideOrder == Orders.Morton)
      {
        if (m_NeedCompleteMapStored)
          m_MapRegionStream = m_MortonTree.Serialize().ToArray();
        m_Order = Orders.Morton;
      }
      else if (DetectedSlideOrder == Orders.NormalXY)
      {
        if (m_NeedCompleteMapStored)
          if (IsTiledFull)
            m_MapRegionWithFillerTilesStream = m_RectangleList.Serialize().ToArray();
          else
            m_MapRegionStream = m_RectangleList.Serialize().ToArray();

        m_Order = Orders.NormalXY;
      }

      PadStream(ref m_MapRegionWithFillerTilesStream);
      PadStream(ref m_MapRegionStream);
      m_IsDone = true;
    }


    /// <summary>
    /// Writes the whole map state into a new private block and merges it into Item. This is the
    /// layout the reading constructor expects: sizes as column count then row count, slot indices,
    /// counts, Z values, tile counts, and the map streams.
    /// </summary>
    internal void MergeTo(IDcmDataSet Item, UInt32 TotalRowCount, UInt32 TotalColCount)
    {
      IDcmPrivateBlock lMapDataBlock = __WrapperFactory.Instance.NewDcmPrivateBlock(OptimizedMap.c_MapData, OptimizedMap.c_MapDataBlock);
      lMapDataBlock.Set<UInt32[]>(OptimizedMap.c_RelatedZoomLevelSizeElement, new UInt32[2] { TotalColCount, TotalRowCount }, VRs.VRs.UL, false);

      if (m_ZDimIdx >= 0)
      {
        lMapDataBlock.Set<Int32>(c_ZDimIndex, m_ZDimIdx, VRs.VRs.SL, false);
        lMapDataBlock.Set<UInt32>(c_ZDimCount, m_DimDiffValueCount[m_ZDimIdx], VRs.VRs.UL, false);
      }

      if (m_OpticalPathDimIdx >= 0)
      {
        lMapDataBlock.Set<Int32>(c_OpticalPathDimIndex, m_OpticalPathDimIdx, VRs.VRs.SL, false);
        lMapDataBlock.Set<UInt32>(c_OpticalPathCount, m_DimDiffValueCount[m_OpticalPathDimIdx], VRs.VRs.UL, false);
      }

      if (m_HigherOpticalPathDimIdx >= (-1))
      {
        lMapDataBlock.Set<Int32>(c_HigherOpticalPathDimIndex, m_HigherOpticalPathDimIdx, VRs.VRs.SL, false);
        lMapDataBlock.Set<UInt32>(c_HigherOpticalPathCount, m_HigherOpticalPathDimDiffValueCount, VRs.VRs.UL, false);
      }

      lMapDataBlock.Set<Int32>(c_XDimIndex, m_XDimIdx, VRs.VRs.SL, false);
      lMapDataBlock.Set<Int32>(c_YDimIndex, m_YDimIdx, VRs.VRs.SL, false);

      // With neither X nor Y placed, the plane size is stored as 1.
      UInt32 lXYDimPairCount = ((m_XDimIdx < 0) && (m_YDimIdx < 0)) ? 1 : ((UInt32)m_NumberOfFramesInOneXYPlane);
      lMapDataBlock.Set<UInt32>(c_XYDimPairCount, lXYDimPairCount, VRs.VRs.UL, false);

      if (m_ZCoordsSet != null)
      {
        Double[] lZCoords = m_ZDirection < 0 ? m_ZCoordsSet.Reverse().ToArray() : m_ZCoordsSet.ToArray();
        lMapDataBlock.Set<Double[]>(c_ZCoords, lZCoords, VRs.VRs.DS, false);
      }

      if (m_ExtendedFocusInstanceTileCounts != null && m_ExtendedFocusInstanceTileCounts.Count > 0)
        MergeTileCountsTo(lMapDataBlock, c_ExtFocusInstanceTileCounts, m_ExtendedFocusInstanceTileCounts);

      if (m_InstanceTileCounts != null && m_InstanceTileCounts.Count > 0)
        MergeTileCountsTo(lMapDataBlock, c_InstanceTileCounts, m_InstanceTileCounts);

      // The Morton level count or the rectangle count is written only together with the stream,
      // because the reading constructor needs both.
      if (m_NeedCompleteMapStored)
      {
        if (m_Order == Orders.Morton)
          lMapDataBlock.Set<UInt32>(c_QuadMapLevelCount, m_MortonTree.LevelCount, VRs.VRs.UL, false);
        else if (m_Order == Orders.NormalXY)
        {
          // A filler tile map is stored as its own stream and count. The main stream is then
          // replaced by a single tiled-full rectangle covering the whole grid, so that frame
          // positions follow the full layout.
          if (m_MapRegionWithFillerTilesStream != null)
          {
            lMapDataBlock.Set<UInt32>(c_RectangleRegionWithFillerTilesCount, (UInt32)m_RectangleList.Count, VRs.VRs.UL, false);
            lMapDataBlock.Set<Byte[]>(c_MapStreamWithFillerTilesElement, m_MapRegionWithFillerTilesStream, VRs.VRs.OB, false);

            m_RectangleList = new RectangleRegionList();
            m_RectangleList.AddTiledFullRegion(0, 0, (Int32)(TotalColCount / m_TileWidth), (Int32)(TotalRowCount / m_TileHeight));
            lMapDataBlock.Set<UInt32>(c_RectangleRegionCount, (UInt32)m_RectangleList.Count, VRs.VRs.UL, false);

            m_MapRegionStream = m_RectangleList.Serialize().ToArray();
            PadStream(ref m_MapRegionStream);
          }
          else
            lMapDataBlock.Set<UInt32>(c_RectangleRegionCount, (UInt32)m_RectangleList.Count, VRs.VRs.UL, false);
        }

        lMapDataBlock.Set<Byte[]>(c_MapStreamElement, m_MapRegionStream, VRs.VRs.OB, false);
      }

      lMapDataBlock.MergeTo(Item, false);
    }

    /// <summary>
    /// Masks and shifts for spreading the 16 bits of one coordinate into every second bit of a
    /// 32-bit value.
    /// </summary>
    private static UInt32[] MASKS = new UInt32[] { 0x55555555, 0x33333333, 0x0F0F0F0F, 0x00FF00FF };
    private static Int32[] SHIFTS = new Int32[] { 1, 2, 4, 8 };

    /// <summary>
    /// Builds a Morton (Z-order) code by interleaving bits, with X in the even bits and Y in the
    /// odd bits. For example, x = 3 spreads to 0b0101 = 5 and y = 1 spreads to 0b0001, shifted to
    /// 2, so the code is 5 | 2 = 7.
    /// </summary>
    internal static UInt32 CalcMortonCode(UInt16 xPos, UInt16 yPos)
    {
      uint Y = (UInt32)(yPos);
      uint X = (UInt32)(xPos);

      X = (X | (X << SHIFTS[3])) & MASKS[3];            // x = ---- ---- fedc ba98 ---- ---- 7654 3210
      X = (X | (X << SHIFTS[2])) & MASKS[2];            // x = ---- fedc ---- ba98 ---- 7654 ---- 3210
      X = (X | (X << SHIFTS[1])) & MASKS[1];            // x = --fe --dc --ba --98 --76 --54 --32 --10
      X = (X | (X << SHIFTS[0])) & MASKS[0];            // x = -f-e -d-c -b-a -9-8 -7-6 -5-4 -3-2 -1-0
      Y = (Y | (Y << SHIFTS[3])) & MASKS[3];
      Y = (Y | (Y << SHIFTS[2])) & MASKS[2];
      Y = (Y | (Y << SHIFTS[1])) & MASKS[1];
      Y = (Y | (Y << SHIFTS[0])) & MASKS[0];

      return X | (Y << 1);
    }

    #region FocusData

    /// <summary>
    /// Prefers the first Z stack instance and falls back to the first extended focus instance.
    /// </summary>
    internal String GetOneOfExtendedOrZStackImagesUID()
    {
      if (m_InstanceTileCounts != null)
        return m_InstanceTileCounts.First().Key;
      return m_ExtendedFocusInstanceTileCounts.First().Key;
    }
    internal String[] GetExtendedAndZStackInstancesUIDs()
    {
      List<String> ret = new List<string>();
      if (m_InstanceTileCounts != null)
        foreach (KeyValuePair<String, UInt32> instanceTileCount in m_InstanceTileCounts)
          ret.Add(instanceTileCount.Key);
      if (m_ExtendedFocusInstanceTileCounts != null)
        foreach (KeyValuePair<String, UInt32> extendedInstanceTileCount in m_ExtendedFocusInstanceTileCounts)
          ret.Add(extendedInstanceTileCount.Key);
      return ret.ToArray();
    }
    #endregion

    /// <summary>
    /// Takes the first buffered frame as the reference. Its Z and path choose the plane that
    /// ProcessNewTiles counts, its position becomes the start tile that wrap checks compare
    /// against, and its path opens group 0.
    /// </summary>
    private void Init()
    {
      m_ConsideredZ = m_TileBuffer[0].ZOffsetinSlideCoordinateSystem;
      m_ConsideredOpticalPath = m_TileBuffer[0].OpticalPathIdentifier;
      m_FirstY = m_PrevY = m_TileBuffer[0].TopLeftRowOfVolFrame;
      m_FirstX = m_PrevX = m_TileBuffer[0].TopLeftColOfVolFrame;
      m_PrevOpticalPath = m_TileBuffer[0].OpticalPathIdentifier;
      m_PrevZ = m_TileBuffer[0].ZOffsetinSlideCoordinateSystem;

      m_OrderedOpticalPaths[0].Add(m_TileBuffer[0].OpticalPathIdentifier);

      m_Initialized = true;
    }

    /// <summary>
    /// Writes each pair of UID and frame count as one sequence item, with NumberOfFrames as an
    /// integer. The reading constructor reads the items back in the same order.
    /// </summary>
    private void MergeTileCountsTo(IDcmPrivateBlock MapStream, Byte TileCountElem, List<KeyValuePair<String, UInt32>> TileCounts)
    {
      if (TileCounts == null && TileCounts.Count < 1)
        return;

      IDcmSequence lCounts = __WrapperFactory.Instance.NewDcmSequence(MapStream.GetKeyword(TileCountElem));

      for (Int32 i = 0; i < TileCounts.Count; i++)
      {
        IDcmDataSet lCount = __WrapperFactory.Instance.NewDcmDataSet();
        lCount.Set<String>(Keyword.ReferencedSOPInstanceUID, TileCounts[i].Key, false);
        lCount.Set<Int32>(Keyword.NumberOfFrames, (Int32)TileCounts[i].Value, false);
        lCounts.Add(lCount, false);
      }
      MapStream.Set<IDcmSequence>(TileCountElem, lCounts, VRs.VRs.SQ, false);
    }

    /// <summary>
    /// Compares a frame with the previous one to learn the nesting of Z, path, X and Y, the Z and
    /// XY directions, the channel grouping and the tile order. Any frame sequence that does not fit
    /// is reported through m_Owner.OnError, and the method then returns without updating the
    /// previous values.
    /// </summary>
    private void AnalyzeDimensions(FrameReference CurrentTile)
    {
      Int32 lCounter = 0;
      ExplicitDimensions lCurrentChanged = ExplicitDimensions.None;

      Boolean lIsZCoordChanged;
      if (lIsZCoordChanged = !(m_PrevZ == CurrentTile.ZOffsetinSlideCoordinateSystem))
      {
        lCurrentChanged |= ExplicitDimensions.ZCoord;
        ++lCounter;
      }
      Boolean lIsYChanged;
      if (lIsYChanged = !(m_PrevY == CurrentTile.TopLeftRowOfVolFrame))
      {
        lCurrentChanged |= ExplicitDimensions.PixelRowCoord;
        ++lCounter;
      }
      Boolean xIsChanged;
      if (xIsChanged = !(m_PrevX == CurrentTile.TopLeftColOfVolFrame))
      {
        lCurrentChanged |= ExplicitDimensions.PixelColCoord;
        ++lCounter;
      }
      Boolean lIsPathChanged;
      if (lIsPathChanged = !(m_PrevOpticalPath == CurrentTile.OpticalPathIdentifier))
      {
        lCurrentChanged |= ExplicitDimensions.OpticalpathChannel;
        ++lCounter;
      }

      // No dimension changed, so this frame repeats the previous one. That is an error once the
      // plane holds more than one frame.
      if (lCounter == 0 && m_NumberOfFramesInOneXYPlane > 1)
      {
        m_Owner.OnError();
        return;
      }

      // The first change of each dimension assigns its slot. Dimensions that change together are
      // assigned in the order Z, Y, X, path, so Z gets the innermost free slot.
      if (m_UnfixedDimNumber > 0)
      {//Creates ordered indexes
       //Mask out already known dimensions
        for (Int32 i = (c_SupportedDimsNumber - 1); i >= m_UnfixedDimNumber; i--)
          lCurrentChanged &= ~(m_OrderedDimensions[i]);

        // The mask leaves only dimensions without a slot. Each InitNewDim call then consumes at
        // least one free slot.
        if ((lCurrentChanged & ExplicitDimensions.ZCoord) > 0)
          InitNewDim(ExplicitDimensions.ZCoord);
        if ((lCurrentChanged & ExplicitDimensions.PixelRowCoord) > 0)
          InitNewDim(ExplicitDimensions.PixelRowCoord);
        if ((lCurrentChanged & ExplicitDimensions.PixelColCoord) > 0)
          InitNewDim(ExplicitDimensions.PixelColCoord);
        if ((lCurrentChanged & ExplicitDimensions.OpticalpathChannel) > 0)
          InitNewDim(ExplicitDimensions.OpticalpathChannel);
      }

      // The first frame starts the set with its Z value. Later, only a changed Z is added, and the
      // set ignores duplicates.
      if (m_ZCoordsSet == null)
        m_ZCoordsSet = new SortedSet<Double>() { CurrentTile.ZOffsetinSlideCoordinateSystem };
      else if (lIsZCoordChanged)
      {
        m_ZCoordsSet.Add(CurrentTile.ZOffsetinSlideCoordinateSystem);

        Int32 lCurrentZDirection = 0;
        // The first Z change fixes the direction: upward gives 1 and downward gives -1.
        if (m_ZDirection == 0)
          m_ZDirection = ((CurrentTile.ZOffsetinSlideCoordinateSystem > m_PrevZ) ? 1 : -1);
        else
        {
          if (m_ZDimIdx < 0)
            throw new InvalidOperationException();

          lCurrentZDirection = ((CurrentTile.ZOffsetinSlideCoordinateSystem > m_PrevZ) ? 1 : -1);
          // Z reversed. This is accepted only when an outer dimension (a slot below Z) changed
          // too, which means a new Z pass has started.
          if (m_ZDirection == -lCurrentZDirection)
          {
            Boolean lDepDimChanged = false;

            if ((m_XDimIdx >= 0) && (m_XDimIdx < m_ZDimIdx) && xIsChanged)
              lDepDimChanged = true;
            else if ((m_YDimIdx >= 0) && (m_YDimIdx < m_ZDimIdx) && lIsYChanged)
              lDepDimChanged = true;
            else if ((m_OpticalPathDimIdx >= 0) && (m_OpticalPathDimIdx < m_ZDimIdx) && lIsPathChanged)
              lDepDimChanged = true;

            if (!lDepDimChanged)
            {
              m_Owner.OnError();
              return;
            }
            else
            {
              // On a valid Z wrap, the values counted in the finished pass become the Z count, and
              // counting restarts at 1.
              m_DimDiffValueCount[m_ZDimIdx] = m_DimValueCounter[m_ZDimIdx];
              m_DimValueCounter[m_ZDimIdx] = 1;
            }
          }
        }
        // A change in the same direction moves one plane further. Going past the known Z count is
        // an error.
        if (m_ZDirection != -lCurrentZDirection)
        {
          m_DimValueCounter[m_ZDimIdx] = m_DimValueCounter[m_ZDimIdx] + 1;
          if ((m_DimDiffValueCount[m_ZDimIdx] > 1) && (m_DimValueCounter[m_ZDimIdx] > m_DimDiffValueCount[m_ZDimIdx]))
          {
            m_Owner.OnError();
            return;
          }
        }
      }

      // Set when this frame opens a new channel group. The wrap test near the end uses it when the
      // group dimension lies outside X and Y.
      Boolean lNewPathGroupCreated = false;

      Int32 lCurrentPath = CurrentTile.OpticalPathIdentifier;
      // A path change together with an outer dimension change is a wrap. A path change alone moves
      // to another channel inside the current group.
      if (m_PrevOpticalPath != lCurrentPath)
      {
        if (m_OpticalPathDimIdx < 0)
          throw new InvalidOperationException();

        Boolean lDepDimChanged = false;

        if ((m_XDimIdx >= 0) && (m_XDimIdx < m_OpticalPathDimIdx) && xIsChanged)
          lDepDimChanged = true;
        else if ((m_YDimIdx >= 0) && (m_YDimIdx < m_OpticalPathDimIdx) && lIsYChanged)
          lDepDimChanged = true;
        else if ((m_ZDimIdx >= 0) && (m_ZDimIdx < m_OpticalPathDimIdx) && lIsZCoordChanged)
          lDepDimChanged = true;

        if (lDepDimChanged)
        {
          // A known path at a wrap must be the first path of group 0, which restarts the groups.
          if (m_OrderedOpticalPaths[0].Contains(lCurrentPath))
          {
            if (m_OrderedOpticalPaths[0][0] != lCurrentPath)
            {
              m_Owner.OnError();
              return;
            }
            else
            {
              // Checks whether the path is missing from the group just left. Only then is the
              // restart a new start of the group cycle.
              Boolean lIsNewPrimaryGroup = m_OrderedOpticalPaths[m_PrevHigherOpticalPathIndex].FindIndex((Int32 op) => { return op == lCurrentPath; }) == (-1);

              // If the groups so far are incomplete, a restart is allowed only at the first tile
              // position.
              if ((((m_OrderedOpticalPaths.Count > 2) && (m_PrevHigherOpticalPathIndex != (m_OrderedOpticalPaths.Count - 1)))
                || ((m_OrderedOpticalPaths.Count > 1) && !(m_OrderedOpticalPaths.Last().Count == m_OrderedOpticalPaths[m_OrderedOpticalPaths.Count - 2].Count))) && lIsNewPrimaryGroup)
              {//Last group pot. not complete...
                if ((CurrentTile.TopLeftColOfVolFrame != m_FirstX) || (CurrentTile.TopLeftRowOfVolFrame != m_FirstY))
                {
                  m_Owner.OnError();
                  return;
                }
              }
              else if (m_OrderedOpticalPaths.Count > 1 && lIsNewPrimaryGroup)
                lNewPathGroupCreated = true;
            }

            // On a restart, the channels counted in the finished pass become the path count, and
            // every group counter and index returns to the start.
            m_DimDiffValueCount[m_OpticalPathDimIdx] = m_DimValueCounter[m_OpticalPathDimIdx];
            m_DimValueCounter[m_OpticalPathDimIdx] = 1;
            m_HigherOpticalPathDimValueCounter = 1;
            m_PrevOpticalPathIndex = 0;
            m_PrevHigherOpticalPathIndex = 0;
          }
          else
          {
            // A new path at a wrap, while no group dimension is known yet, creates the group
            // dimension. It is placed just outside the first slot (searched from outer to inner)
            // whose dimension changed. A result of -1 means outermost.
            if (m_HigherOpticalPathDimIdx < (-1))
            {
              for (Int32 i = 0; i < m_OpticalPathDimIdx; i++)
              {
                switch (m_OrderedDimensions[i])
                {
                  case ExplicitDimensions.None:
                    continue;
                  case ExplicitDimensions.PixelColCoord:
                    if (xIsChanged)
                      m_HigherOpticalPathDimIdx = i - 1;
                    break;
                  case ExplicitDimensions.PixelRowCoord:
                    if (lIsYChanged)
                      m_HigherOpticalPathDimIdx = i - 1;
                    break;
                  case ExplicitDimensions.ZCoord:
                    if (lIsZCoordChanged)
                      m_HigherOpticalPathDimIdx = i - 1;
                    break;
                  default:
                    throw new NotSupportedException("Not supported dimension!");
                }

                if (m_HigherOpticalPathDimIdx >= (-1))
                {
                  m_OrderedOpticalPaths.Add(new List<Int32>() { lCurrentPath });
                  m_HigherOpticalPathDimValueCounter++;

                  if (m_HigherOpticalPathDimValueCounter > m_HigherOpticalPathDimDiffValueCount)
                    m_HigherOpticalPathDimDiffValueCount = m_HigherOpticalPathDimValueCounter;
                  m_PrevOpticalPathIndex = 0;
                  m_PrevHigherOpticalPathIndex = m_OrderedOpticalPaths.Count - 1;

                  // Channel groups may not sit between X and Y in the nesting.
                  if ((m_XDimIdx >= 0) && (m_YDimIdx >= 0) && ((m_HigherOpticalPathDimIdx == m_XDimIdx) || (m_HigherOpticalPathDimIdx == m_YDimIdx)))
                  {
                    m_Owner.OnError();
                    return;
                  }

                  break;
                }
              }
            }
            else
            {
              // A group dimension already exists. The loop finds the group that the path starts,
              // and a path found anywhere else than at the start of a group is an error.
              Int32 i = 1;
              Int32 lLength = m_OrderedOpticalPaths[0].Count;
              Boolean lContains = false;
              Int32 lContainsIdx = 0;
              for (; i < m_OrderedOpticalPaths.Count; i++)
              {
                if (m_OrderedOpticalPaths[i].Contains(lCurrentPath))
                {
                  if (m_OrderedOpticalPaths[i][0] != lCurrentPath)
                  {
                    m_Owner.OnError();
                    return;
                  }

                  lContains = true;
                  lContainsIdx = i;
                  break;
                }
              }

              i = 1;
              for (; i < (m_OrderedOpticalPaths.Count - 1); i++)
              {
                if (m_OrderedOpticalPaths[i].Count != lLength)
                {
                  m_Owner.OnError();
                  return;
                }
              }

              if (i < (m_OrderedOpticalPaths.Count - 1))
              {
                if (m_OrderedOpticalPaths.Count > 2 && i != (m_PrevHigherOpticalPathIndex + 1))
                {
                  if (i != 0 || m_PrevHigherOpticalPathIndex != (m_OrderedOpticalPaths.Count - 1))
                  {
                    m_Owner.OnError();
                    return;
                  }
                }
                m_PrevOpticalPathIndex = 0;
                ++m_PrevHigherOpticalPathIndex;
                lNewPathGroupCreated = true;
              }
              else
              {
                m_PrevOpticalPathIndex = 0;

                // An unknown path opens a new group and may raise the group count. A known path
                // returns to its group.
                if (!lContains)
                {
                  m_OrderedOpticalPaths.Add(new List<Int32>() { lCurrentPath });
                  ++m_HigherOpticalPathDimValueCounter;

                  if (m_HigherOpticalPathDimValueCounter > m_HigherOpticalPathDimDiffValueCount)
                    m_HigherOpticalPathDimDiffValueCount = m_HigherOpticalPathDimValueCounter;
                  lNewPathGroupCreated = true;
                  ++m_PrevHigherOpticalPathIndex;
                }
                else
                  m_PrevHigherOpticalPathIndex = lContainsIdx;
              }
            }
          }
        }
        else
        {
          // Inside a group, the next path must follow the previous one in the group's order, or
          // wrap back to its first entry. Groups with one or two paths skip this check.
          Int32 lIdx = m_OrderedOpticalPaths[m_PrevHigherOpticalPathIndex].FindIndex((Int32 op) => { return op == lCurrentPath; });

          if (lIdx > -1)
          {
            // For example, in a group [a, b, c], the step from c to a is accepted, while the step
            // from a to c is an error.
            if ((m_OrderedOpticalPaths[m_PrevHigherOpticalPathIndex].Count > 2) && ((m_PrevOpticalPathIndex + 1) != lIdx))
            {
              if (lIdx != 0 || m_PrevOpticalPathIndex != (m_OrderedOpticalPaths[m_PrevHigherOpticalPathIndex].Count - 1))
              {
                m_Owner.OnError();
                return;
              }
            }
            m_PrevOpticalPathIndex = lIdx;
            if (lIdx != 0)
              m_DimValueCounter[m_OpticalPathDimIdx] = m_DimValueCounter[m_OpticalPathDimIdx] + 1;
            else
              m_DimValueCounter[m_OpticalPathDimIdx] = 1;
          }
          else
          {
            // A new path joins the current group. It may not make that group longer than the group
            // before it.
            m_OrderedOpticalPaths[m_PrevHigherOpticalPathIndex].Add(lCurrentPath);
            m_DimValueCounter[m_OpticalPathDimIdx] = m_DimValueCounter[m_OpticalPathDimIdx] + 1;
            m_PrevOpticalPathIndex++;

            if (m_PrevHigherOpticalPathIndex > 0 && m_OrderedOpticalPaths[m_PrevHigherOpticalPathIndex].Count > m_OrderedOpticalPaths[m_PrevHigherOpticalPathIndex - 1].Count)
            {
              m_Owner.OnError();
              return;
            }
          }
        }
      }

      // xChange is +1 when the column rises and -1 when it falls. A column change without a row
      // change counts as a vote for X being the faster dimension.
      Int32 xChange;

      if (!xIsChanged)
        xChange = 0;
      else
      {
        xChange = ((CurrentTile.TopLeftColOfVolFrame > m_PrevX) ? 1 : -1);

        if ((m_Order != Orders.Morton) && !lIsYChanged)
        {
          ++m_XLesserCounter;
          if (m_XLesserCounter > m_YLesserCounter)
            SetIsXLesserDim(true);
        }
      }

      // A jump back to the first row keeps the existing Y direction instead of counting as a
      // reversal, so each new pass over the rows starts again without triggering an error.
      Int32 yChange = m_YDirection;

      if (CurrentTile.TopLeftRowOfVolFrame == m_PrevY)
        yChange = 0;
      else
      {
        if (CurrentTile.TopLeftRowOfVolFrame > m_PrevY)
          yChange = 1;
        else if (CurrentTile.TopLeftRowOfVolFrame != m_FirstY)
          yChange = -1;

        if ((m_Order != Orders.Morton) && !xIsChanged)
        {
          ++m_YLesserCounter;
          if (m_YLesserCounter > m_XLesserCounter)
            SetIsXLesserDim(false);
        }
      }

      // In row/column order, the slower dimension may not reverse direction while the faster one
      // stays still.
      if ((m_Order == Orders.NormalXY) && (m_IsXLesserDimension != null))
      {
        if ((((Boolean)m_IsXLesserDimension) && (m_YDirection == -yChange) && (m_YDirection != 0) && !xIsChanged)
          || (!((Boolean)m_IsXLesserDimension) && (m_XDirection == -xChange) && (m_XDirection != 0) && !lIsYChanged))
        {
          m_Owner.OnError();
          return;
        }
      }

      // Uses the 1-based pixel position made 0-based, and converts it to tile units before
      // interleaving.
      UInt32 lCurrentMortonCode = OptimizedMap.CalcMortonCode((UInt16)((CurrentTile.TopLeftColOfVolFrame - 1) / m_TileWidth), (UInt16)((CurrentTile.TopLeftRowOfVolFrame - 1) / m_TileHeight));

      // Reversals, and changes of dimensions outside X and Y, mean a new pass over the plane,
      // which must start again at the first tile.
      if ((xChange != 0) && (xChange == -m_XDirection) && !lIsYChanged
        || (xChange == -m_XDirection && yChange == -m_YDirection)
        || (yChange != 0 && yChange == -m_YDirection && !xIsChanged)
        || ((m_ZDimIdx < m_YDimIdx) && (m_ZDimIdx < m_XDimIdx) && lIsZCoordChanged)
        || ((m_OpticalPathDimIdx < m_YDimIdx) && (m_OpticalPathDimIdx < m_XDimIdx) && lIsPathChanged)
        || ((m_HigherOpticalPathDimIdx < m_YDimIdx) && (m_HigherOpticalPathDimIdx < m_XDimIdx) && lNewPathGroupCreated)
        )
      {
        if ((CurrentTile.TopLeftColOfVolFrame != m_FirstX)
          || (CurrentTile.TopLeftRowOfVolFrame != m_FirstY))
          if (xChange != 0 || yChange != 0)
          {
            m_Owner.OnError();
            return;
          }
      }
      else
      {
        // A smaller Morton code away from the first tile rules out Morton order. When the tile
        // moved forward in row or column, the order becomes NormalXY; otherwise it is
        // NotSupported.
        if (m_Order != Orders.NormalXY)
          if (lCurrentMortonCode < m_PrevMortonCode)
          {
            if ((CurrentTile.TopLeftColOfVolFrame != m_FirstX)
              || (CurrentTile.TopLeftRowOfVolFrame != m_FirstY))
            {
              if (m_Order == Orders.Morton)
              {
                m_Owner.OnError();
                return;
              }
              else
              {
                if (CurrentTile.TopLeftRowOfVolFrame > m_PrevY || CurrentTile.TopLeftColOfVolFrame > m_PrevX)
                  m_Order = Orders.NormalXY;
                else
                {
                  m_Order = Orders.NotSupported;
                  m_Owner.OnError();
                  return;
                }
              }
            }
          }

        // A larger Morton code together with a move up to an earlier row cannot come from
        // row/column scanning, so the order becomes Morton.
        if (m_Order != Orders.NormalXY)
          if (lCurrentMortonCode > m_PrevMortonCode)
            if (CurrentTile.TopLeftRowOfVolFrame < m_PrevY)
              m_Order = Orders.Morton;

        // A column-only move must keep the X direction. The first such move away from the start
        // tile sets that direction.
        if (((((m_IsXLesserDimension == null) || ((Boolean)m_IsXLesserDimension)) && !lIsYChanged) || ((m_IsXLesserDimension != null) && m_IsXLesserDimension == false && !lIsYChanged)) && (xIsChanged))
        {
          if ((m_XDirection != 0)
            && (m_XDirection != xChange))
          {
            m_Owner.OnError();
            return;
          }
          if (m_XDirection == 0)
            if ((CurrentTile.TopLeftColOfVolFrame != m_FirstX)
              || (CurrentTile.TopLeftRowOfVolFrame != m_FirstY))
              m_XDirection = xChange;
        }
        // A row-only move must keep the Y direction, which is set the same way as the X direction.
        if ((((m_IsXLesserDimension != null) && !((Boolean)m_IsXLesserDimension) && !xIsChanged) || !xIsChanged || (m_IsXLesserDimension != null && ((Boolean)m_IsXLesserDimension) && !xIsChanged))
          && (lIsYChanged))
        {
          if ((m_YDirection != 0)
            && (m_YDirection != yChange))
          {
            m_Owner.OnError();
            return;
          }
          if (m_YDirection == 0)
            if ((CurrentTile.TopLeftColOfVolFrame != m_FirstX)
              || (CurrentTile.TopLeftRowOfVolFrame != m_FirstY))
              m_YDirection = yChange;
        }
      }

      // The previous values advance only for accepted frames.
      m_PrevZ = CurrentTile.ZOffsetinSlideCoordinateSystem;
      m_PrevY = CurrentTile.TopLeftRowOfVolFrame;
      m_PrevX = CurrentTile.TopLeftColOfVolFrame;
      m_PrevOpticalPath = CurrentTile.OpticalPathIdentifier;
      m_PrevMortonCode = lCurrentMortonCode;
      return;
    }

    /// <summary>
    /// Records which of X and Y is faster. When both slots are known, the faster one is moved to
    /// the inner (higher) slot; for example, row-major scanning gives m_XDimIdx &gt; m_YDimIdx.
    /// </summary>
    private void SetIsXLesserDim(Boolean IsXLesserDim)
    {
      m_IsXLesserDimension = IsXLesserDim;
      if (m_XDimIdx >= 0 && m_YDimIdx >= 0)
      {
        if (IsXLesserDim)
        {
          if (m_XDimIdx < m_YDimIdx)
            SwapXYOrder();
        }
        else
        {
          if (m_YDimIdx < m_XDimIdx)
            SwapXYOrder();
        }
      }
    }

    /// <summary>
    /// Only the two index fields are exchanged; m_OrderedDimensions keeps its entries.
    /// </summary>
    private void SwapXYOrder()
    {
      Int32 lSwap = m_XDimIdx;
      m_XDimIdx = m_YDimIdx;
      m_YDimIdx = lSwap;
    }

    /// <summary>
    /// Gives a newly changing dimension the next free slot going outward from the innermost one. It
    /// then refreshes the index fields, and checks that X and Y are adjacent and that no channel
    /// group lies on either of them.
    /// </summary>
    private void InitNewDim(ExplicitDimensions ChangedDim)
    {
      Int32 lSetIdx;

      // When only one of X and Y has a slot, a first other dimension skips one extra slot. For
      // example, with X in slot 3, a Z change gets slot 1, leaving slot 2 free.
      if (!m_IsPlaceholderForXOrY
        && ChangedDim != ExplicitDimensions.PixelColCoord
        && ChangedDim != ExplicitDimensions.PixelRowCoord
        && ((m_YDimIdx < 0 && m_XDimIdx >= 0) || (m_YDimIdx >= 0 && m_XDimIdx < 0))
        )//valid only, if only one of them is known
      {
        lSetIdx = m_UnfixedDimNumber - 2;
        m_UnfixedDimNumber -= 2;
        m_IsPlaceholderForXOrY = true;
      }
      else
      {
        lSetIdx = m_UnfixedDimNumber - 1;
        --m_UnfixedDimNumber;
      }

      m_OrderedDimensions[lSetIdx] = ChangedDim;

      // The scan stops at the first occupied slot. For X or Y it stores that slot's index; for Z
      // or path it stores lSetIdx.
      for (Int32 i = 0; i < c_SupportedDimsNumber; i++)
      {
        switch (m_OrderedDimensions[i])
        {
          case ExplicitDimensions.None: continue;
          case ExplicitDimensions.PixelColCoord:
            m_XDimIdx = i;
            break;
          case ExplicitDimensions.PixelRowCoord:
            m_YDimIdx = i;
            break;
          case ExplicitDimensions.ZCoord:
            m_ZDimIdx = lSetIdx;
            break;
          case ExplicitDimensions.OpticalpathChannel:
            m_OpticalPathDimIdx = lSetIdx;
            break;
          default:
            throw new NotSupportedException("Not supported dimension!");
        }
        break;
      }
      // When both are placed, the slots must be adjacent. For example, slots 2 and 3 are accepted
      // and slots 1 and 3 are not; the inner one is the faster dimension.
      if (m_XDimIdx >= 0 && m_YDimIdx >= 0)
      {
        m_IsXLesserDimension = m_YDimIdx < m_XDimIdx;
        if ((Math.Abs(m_YDimIdx - m_XDimIdx) != 1)
          || ((m_HigherOpticalPathDimIdx >= 0) && ((m_HigherOpticalPathDimIdx == m_YDimIdx) || (m_HigherOpticalPathDimIdx == m_XDimIdx))))
        {
          m_Owner.OnError();
          return;
        }
      }
    }
  }
}
