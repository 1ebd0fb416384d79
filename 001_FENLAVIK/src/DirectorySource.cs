using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using _fenlaVik.Interfaces;
using _fenlaVik.MapHandlers;
using _fenlaVik.VRs;

namespace _fenlaVik
{
    /// <summary>
    /// Opens a folder of DICOM whole slide image files, as the <see cref="DicomWSIWriter"/> writes them through a <see cref="FileTarget"/>:
    /// the zoom level instances (their concatenation instances, focal planes and extended focus layer), the label and overview images,
    /// the thumbnail holding the region maps of the slide and the versions of the annotations ("Marks" files).
    /// <para>The zoom levels are numbered from 0, the largest one. The tiles are found through the region maps
    /// (see <see cref="RegionLocalizer"/>); a slide without them is read if its zoom levels are TILED_FULL.</para>
    /// <para>The files are read through the DICOM toolkit wrapper set in <see cref="__WrapperFactory.Instance"/>.</para>
    /// </summary>
    public class DirectorySource : IDirectorySource, IRandomAccessSource
    {
        /// <summary>
        /// The part of a DICOM file read by <see cref="OpenDicomFile"/>.
        /// </summary>
        public enum LoadLimit
        {
            /// <summary>
            /// The attributes before the Per-frame Functional Groups Sequence.
            /// </summary>
            BeforePerFrame,
            /// <summary>
            /// The attributes before the Pixel Data.
            /// </summary>
            BeforePixel
        }

        private const string c_BrightfieldIlluminationCode = "111744";

        private readonly object m_SyncObj = new object();
        private bool m_IsStopped;

        /// <summary>
        /// SOP Instance UID - data set (up to the per-frame functional groups) of the whole slide image instances.
        /// </summary>
        private readonly Dictionary<string, IDcmDataSet> m_ImageInstances = new Dictionary<string, IDcmDataSet>();

        /// <summary>
        /// The zoom levels from the largest one, each with its VOLUME instances; built on demand.
        /// </summary>
        private List<List<IDcmDataSet>> m_ZoomLevels;

        private IDcmDataSet m_LabelInstance;
        private IDcmDataSet m_OverviewInstance;

        /// <summary>
        /// The region maps of the slide, read from its thumbnail; without one the maps of TILED_FULL zoom levels are built.
        /// </summary>
        private RegionLocalizer m_Localizer = new RegionLocalizer();

        /// <summary>
        /// Zoom level - its map and scanmap.
        /// </summary>
        private readonly Dictionary<int, OptimizedMap> m_Maps = new Dictionary<int, OptimizedMap>();
        private readonly Dictionary<int, TDHScanmap> m_Scanmaps = new Dictionary<int, TDHScanmap>();

        /// <summary>
        /// (extended focus, zoom level) - the instance the last tile was read from, with its pixel data.
        /// </summary>
        private readonly Dictionary<(bool, int), IDcmDataSet> m_CurrentInstances = new Dictionary<(bool, int), IDcmDataSet>();
        private readonly Dictionary<(bool, int), string> m_CurrentInstanceUIDs = new Dictionary<(bool, int), string>();

        /// <summary>
        /// File path - an annotation version and the number of its series.
        /// </summary>
        private readonly Dictionary<string, (ContentIdentification Version, int SeriesNumber)> m_AnnotationVersions =
            new Dictionary<string, (ContentIdentification Version, int SeriesNumber)>();

        /// <summary>
        /// Opens the DICOM files of a folder.
        /// </summary>
        /// <param name="DirPath">The folder of the slide.</param>
        public DirectorySource(string DirPath)
        {
            this.DirPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(DirPath));
            foreach (string filePath in Directory.EnumerateFiles(this.DirPath))
            {
                TryRegisterKnownFile(filePath);
            }
        }

        /// <summary>
        /// The full path of the folder.
        /// </summary>
        public string DirPath { get; }

        /// <summary>
        /// The path of the file of each instance found, by SOP Instance UID.
        /// </summary>
        public IDictionary<string, string> InstanceUIDFilePathPairs { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// X offset of the origin of the total pixel matrix of the slide in the slide coordinate system (mm).
        /// </summary>
        public double XOffsetinSlideCoordinateSystem => GetOffsetInSlideCoordinateSystem(Keyword.XOffsetInSlideCoordinateSystem);

        /// <summary>
        /// Y offset of the origin of the total pixel matrix of the slide in the slide coordinate system (mm).
        /// </summary>
        public double YOffsetinSlideCoordinateSystem => GetOffsetInSlideCoordinateSystem(Keyword.YOffsetInSlideCoordinateSystem);

        /// <summary>
        /// The direction cosines of the rows and columns of the slide image in the slide coordinate system.
        /// </summary>
        public double[] ImageOrientationSlide
        {
            get
            {
                return GetSlideInstance().GetValues<string>(Keyword.ImageOrientationSlide)
                    .Select(Value => double.Parse(Value, CultureInfo.InvariantCulture)).ToArray();
            }
        }

        /// <summary>
        /// Reads a DICOM file up to the given limit.
        /// </summary>
        /// <param name="FilePath">The path of the file.</param>
        /// <param name="Limit">The part of the file to be read.</param>
        /// <param name="DataSet">The data set read; null if the file is not a DICOM file.</param>
        /// <returns>False if the file is not a DICOM file (no DICM prefix after the preamble).</returns>
        public bool OpenDicomFile(string FilePath, LoadLimit Limit, out IDcmDataSet DataSet)
        {
            DataSet = null;
            byte[] preamble = new byte[132];
            using (FileStream file = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (file.ReadAtLeast(preamble, preamble.Length, false) < preamble.Length
                    || preamble[128] != 'D' || preamble[129] != 'I' || preamble[130] != 'C' || preamble[131] != 'M')
                {
                    return false;
                }
            }
            DataSet = __WrapperFactory.Instance.NewDcmDataSet(FilePath, Limit == LoadLimit.BeforePerFrame ? Keyword.PerFrameFunctionalGroupsSequence : Keyword.PixelData);
            return true;
        }

        /// <summary>
        /// Adds a file of the folder to the known instances: a whole slide image instance or an annotation version.
        /// </summary>
        /// <param name="FilePath">The path of the file.</param>
        /// <returns>False if the file is not a DICOM file.</returns>
        public bool TryRegisterKnownFile(string FilePath)
        {
            if (!OpenDicomFile(FilePath, LoadLimit.BeforePerFrame, out IDcmDataSet header))
            {
                return false;
            }

            string instanceUID = header.Get<string>(Keyword.SOPInstanceUID);
            string sopClassUID = header.Get<string>(Keyword.SOPClassUID);
            lock (m_SyncObj)
            {
                if (instanceUID != null)
                {
                    InstanceUIDFilePathPairs[instanceUID] = FilePath;
                }
                if (sopClassUID == WSIAnnotations.c_WholeSlideAnnotationsSOPClassUID)
                {
                    RegisterAnnotationVersion(FilePath, header);
                    header.Dispose();
                }
                else if (sopClassUID == CommonWSIMetadata.c_WSISOPClassUID)
                {
                    RegisterImageInstance(instanceUID, header);
                }
                else
                {
                    header.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// The UID of one of the instances of the largest zoom level as stated by the region maps of the slide.
        /// </summary>
        /// <returns>Null if the slide has no region maps.</returns>
        public string GetOneOfLargestZoomimagesUIDFromSlideDescriptor()
        {
            lock (m_SyncObj)
            {
                if (!m_Localizer.HasMapFile)
                {
                    return null;
                }
                GetMap(0);
                return m_Localizer.GetOneOfLargestZoomimagesUID();
            }
        }

        /// <summary>
        /// Opens the largest zoom level (of the extended focus layer if the slide has one).
        /// </summary>
        /// <param name="ZoomLevel">The zoom level opened.</param>
        public WSIZoomImage GetSlideMetadata(out int ZoomLevel)
        {
            ZoomLevel = 0;
            WSIZoomImage slide = new WSIZoomImage();
            if (!slide.OpenZoomLevel(this, IsExtendedFocus(), ZoomLevel, false))
            {
                throw new InvalidOperationException("No whole slide image is found in " + DirPath + "!");
            }
            return slide;
        }

        /// <summary>
        /// The UIDs of all instances of a zoom level (both layers, all concatenation instances).
        /// </summary>
        /// <returns>Null if the slide has no such zoom level.</returns>
        public IList<string> GetZoomInstanceUIDs(int ZoomLevel)
        {
            lock (m_SyncObj)
            {
                List<List<IDcmDataSet>> levels = GetZoomLevels();
                if (ZoomLevel < 0 || ZoomLevel >= levels.Count)
                {
                    return null;
                }
                return levels[ZoomLevel].Select(Instance => Instance.Get<string>(Keyword.SOPInstanceUID)).ToList();
            }
        }

        /// <summary>
        /// The versions of the annotations found in the folder, by series.
        /// </summary>
        /// <param name="LatestVersionFilePath">The file of the version with the latest content date and time.</param>
        /// <param name="MaxSeriesNumber">The greatest series number of the versions.</param>
        /// <param name="SeriesUIDsInstanceNumberPairs">The instance numbers of the versions by series.</param>
        /// <param name="LatestVersionSeriesUID">The series of the latest version.</param>
        /// <param name="LatestVersionInstanceNumber">The instance number of the latest version.</param>
        /// <returns>The versions of each series by Series Instance UID, in the order of their instance numbers.</returns>
        public SortedList<string, ContentIdentification[]> GetAnnotationVersions(out string LatestVersionFilePath, out int MaxSeriesNumber,
            out SortedList<string, SortedSet<int>> SeriesUIDsInstanceNumberPairs, out string LatestVersionSeriesUID, out int LatestVersionInstanceNumber)
        {
            LatestVersionFilePath = LatestVersionSeriesUID = null;
            MaxSeriesNumber = LatestVersionInstanceNumber = 0;
            SeriesUIDsInstanceNumberPairs = new SortedList<string, SortedSet<int>>();
            SortedList<string, List<ContentIdentification>> versions = new SortedList<string, List<ContentIdentification>>();
            DateTime latestContentTime = DateTime.MinValue;

            lock (m_SyncObj)
            {
                foreach (KeyValuePair<string, (ContentIdentification Version, int SeriesNumber)> fileAndVersion in m_AnnotationVersions)
                {
                    ContentIdentification version = fileAndVersion.Value.Version;
                    if (!versions.TryGetValue(version.SeriesInstanceUID, out List<ContentIdentification> seriesVersions))
                    {
                        versions.Add(version.SeriesInstanceUID, seriesVersions = new List<ContentIdentification>());
                        SeriesUIDsInstanceNumberPairs.Add(version.SeriesInstanceUID, new SortedSet<int>());
                    }
                    seriesVersions.Add(version);
                    SeriesUIDsInstanceNumberPairs[version.SeriesInstanceUID].Add(version.InstanceNumber);
                    MaxSeriesNumber = Math.Max(MaxSeriesNumber, fileAndVersion.Value.SeriesNumber);
                    if (LatestVersionFilePath == null || version.ContentTime > latestContentTime)
                    {
                        latestContentTime = version.ContentTime;
                        LatestVersionFilePath = fileAndVersion.Key;
                        LatestVersionSeriesUID = version.SeriesInstanceUID;
                        LatestVersionInstanceNumber = version.InstanceNumber;
                    }
                }
            }

            SortedList<string, ContentIdentification[]> result = new SortedList<string, ContentIdentification[]>();
            foreach (KeyValuePair<string, List<ContentIdentification>> series in versions)
            {
                result.Add(series.Key, series.Value.OrderBy(Version => Version.InstanceNumber).ToArray());
            }
            return result;
        }

        /// <summary>
        /// The optical paths of the slide (of its largest zoom level).
        /// </summary>
        public OpticalPathsCommonData GetOpticalPaths()
        {
            return GetOpticalPaths(IsExtendedFocus(), 0);
        }

        #region ISource

        /// <summary>
        /// Interrupts reading: no more tiles are read.
        /// </summary>
        public void Stop()
        {
            m_IsStopped = true;
        }

        /// <summary>
        /// Releases the data sets read.
        /// </summary>
        public void Close()
        {
            lock (m_SyncObj)
            {
                foreach (IDcmDataSet instance in m_CurrentInstances.Values.Concat(m_ImageInstances.Values))
                {
                    instance.Dispose();
                }
                m_CurrentInstances.Clear();
                m_CurrentInstanceUIDs.Clear();
                m_ImageInstances.Clear();
                m_LabelInstance = m_OverviewInstance = null;
                ResetZoomLevels();
            }
        }

        public OpticalPathsCommonData GetOpticalPaths(bool IsExtendedFocus, int ZoomLevel)
        {
            IDcmDataSet instance = OpenZoomLevel(IsExtendedFocus, ZoomLevel, false);
            if (instance == null)
            {
                return null;
            }
            OpticalPathsCommonData paths = new OpticalPathsCommonData(instance.Get<ushort>(Keyword.BitsStored));
            paths.AddRange(instance.GetWrappedSequence(Keyword.OpticalPathSequence), true);
            return paths;
        }

        /// <summary>
        /// The Z coordinates of the focal planes, the greatest first; the ZStack of a tile is an index into them.
        /// </summary>
        public double[] GetZStackCoords(int ZoomLevel)
        {
            lock (m_SyncObj)
            {
                return GetMap(ZoomLevel).GetZCoords();
            }
        }

        public int GetZStackCount(int ZoomLevel)
        {
            return GetZStackCoords(ZoomLevel).Length;
        }

        /// <summary>
        /// The power of the objective lens of the optical path, or else of the scan.
        /// </summary>
        /// <returns>double.MinValue if it is not known.</returns>
        public double GetObjectiveLensPower(int OrdinalNumber)
        {
            OpticalPathsCommonData paths = GetOpticalPaths();
            if (paths != null && OrdinalNumber < paths.Count && paths.GetObjectiveLensPower(OrdinalNumber) != double.MinValue)
            {
                return paths.GetObjectiveLensPower(OrdinalNumber);
            }
            lock (m_SyncObj)
            {
                if (m_Localizer.HasMapFile && m_Localizer.GetMRXSProprietaryProperties().IsObjectiveMagnification)
                {
                    return OpticalPathsCommonData.ConvertMagnification(m_Localizer.GetMRXSProprietaryProperties().ObjectiveMagnification);
                }
            }
            return double.MinValue;
        }

        #endregion ISource

        #region IRandomAccessSource

        /// <summary>
        /// The map of the tiles of a zoom level: one byte a tile, 0xFF where the slide has a tile.
        /// </summary>
        public byte[] GetScanmap(int ZoomLevel, out long Width, out long Height)
        {
            lock (m_SyncObj)
            {
                GetMap(ZoomLevel);
                TDHScanmap scanmap = m_Scanmaps[ZoomLevel];
                Width = scanmap.Width;
                Height = scanmap.Height;
                return scanmap.GetAsByteStream();
            }
        }

        public bool GetScanmapSizes(int ZoomLevel, out long Width, out long Height)
        {
            lock (m_SyncObj)
            {
                GetMap(ZoomLevel);
                TDHScanmap scanmap = m_Scanmaps[ZoomLevel];
                Width = scanmap.Width;
                Height = scanmap.Height;
                return scanmap.IsCreated;
            }
        }

        /// <summary>
        /// True if the slide is a brightfield one stored in color (RGB) frames: its color channels are read as separate channels.
        /// </summary>
        public bool IsUnmixedBrightfield()
        {
            IDcmDataSet instance = GetSlideInstance();
            IDcmSequence opticalPaths = instance.GetWrappedSequence(Keyword.OpticalPathSequence);
            if (instance.Get<ushort>(Keyword.SamplesPerPixel) != 3 || opticalPaths == null || opticalPaths.Count != 1
                || !opticalPaths[0].ContainsTag(Keyword.IlluminationTypeCodeSequence))
            {
                return false;
            }
            IDcmSequence illuminationTypes = opticalPaths[0].GetWrappedSequence(Keyword.IlluminationTypeCodeSequence);
            for (int i = 0; i < illuminationTypes.Count; i++)
            {
                if (illuminationTypes[i].Get<string>(Keyword.CodeValue) == c_BrightfieldIlluminationCode)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads a tile of a focal plane.
        /// </summary>
        /// <param name="ZStack">Index into the focal planes of <see cref="GetZStackCoords"/>.</param>
        /// <param name="ScanmapX">The column of the tile, from 0.</param>
        /// <param name="ScanmapY">The row of the tile, from 0.</param>
        /// <param name="Channel">The channel: the optical path times the samples per pixel plus the sample.</param>
        /// <returns>The encoded frame; null if the slide has no such tile or reading is stopped.</returns>
        public byte[] ReadEncodedTile(int ZoomLevel, int ZStack, int ScanmapX, int ScanmapY, int Channel, out bool HasChangedInstance)
        {
            return ReadTile(false, ZoomLevel, ZStack, ScanmapX, ScanmapY, Channel, out HasChangedInstance);
        }

        public byte[] ReadEncodedTileFromExtendedFocus(int ZoomLevel, int ScanmapX, int ScanmapY, int Channel, out bool HasChangedInstance)
        {
            return ReadTile(true, ZoomLevel, -1, ScanmapX, ScanmapY, Channel, out HasChangedInstance);
        }

        /// <summary>
        /// The instance the last tile of the layer and zoom level was read from; before any tile, the first instance of the zoom level.
        /// </summary>
        public IDcmDataSet GetCurrentInstance(bool IsExtendedFocus, int ZoomLevel)
        {
            lock (m_SyncObj)
            {
                if (m_CurrentInstances.TryGetValue((IsExtendedFocus, ZoomLevel), out IDcmDataSet current))
                {
                    return current;
                }
            }
            return OpenZoomLevel(IsExtendedFocus, ZoomLevel, false);
        }

        #endregion IRandomAccessSource

        #region IDirectorySource

        /// <summary>
        /// True if the slide has an extended focus layer.
        /// </summary>
        public bool IsExtendedFocus()
        {
            lock (m_SyncObj)
            {
                return GetZoomLevels().Any(Level => Level.Any(IsExtendedFocusInstance));
            }
        }

        /// <summary>
        /// The first instance of a zoom level of a layer (of the other layer if the slide has only that one).
        /// </summary>
        /// <param name="DoIndex">If true, the map of the tiles of the zoom level is built as well.</param>
        /// <returns>Null if the slide has no such zoom level.</returns>
        public IDcmDataSet OpenZoomLevel(bool IsExtendedFocus, int ZoomLevel, bool DoIndex = true)
        {
            lock (m_SyncObj)
            {
                List<IDcmDataSet> layer = GetLayer(IsExtendedFocus, ZoomLevel);
                if (layer == null)
                {
                    return null;
                }
                if (DoIndex)
                {
                    GetMap(ZoomLevel);
                }
                return layer[0];
            }
        }

        public bool GetLabelImage(out byte[] LabelImage, out WSITransferSyntaxes TransferSyntax, out ushort SamplesPerPixel,
            out ushort BitsStored, out ushort Width, out ushort Height, out string Barcode)
        {
            Barcode = m_LabelInstance?.Get<string>(Keyword.BarcodeValue);
            return ReadSingleFrameImage(m_LabelInstance, out LabelImage, out TransferSyntax, out SamplesPerPixel, out BitsStored, out Width, out Height);
        }

        public bool GetGeneratedPreviewImage(out byte[] PreviewImage, out WSITransferSyntaxes TransferSyntax,
            out ushort SamplesPerPixel, out ushort BitsStored, out ushort Width, out ushort Height)
        {
            return ReadSingleFrameImage(m_OverviewInstance, out PreviewImage, out TransferSyntax, out SamplesPerPixel, out BitsStored, out Width, out Height);
        }

        /// <summary>
        /// True if the region maps of the slide state that its tiles are stored in Morton order.
        /// </summary>
        public bool IsIncrementalMortonCode()
        {
            lock (m_SyncObj)
            {
                return m_Localizer.HasMapFile && m_Localizer.GetTileframeOrder() == OptimizedMap.Orders.Morton;
            }
        }

        #endregion IDirectorySource

        private void RegisterImageInstance(string InstanceUID, IDcmDataSet Header)
        {
            string[] imageType = Header.GetValues<string>(Keyword.ImageType);
            string flavor = imageType != null && imageType.Length > 2 ? imageType[2] : null;
            if (flavor == ImageFlavorTypes.LABEL.ToString())
            {
                m_LabelInstance = Header;
            }
            else if (flavor == ImageFlavorTypes.OVERVIEW.ToString())
            {
                m_OverviewInstance = Header;
            }
            else if (flavor == ImageFlavorTypes.THUMBNAIL.ToString()
                && __WrapperFactory.Instance.NewDcmPrivateBlock(RegionLocalizer.c_RegionMaps, RegionLocalizer.c_RegionMapGroup, Header, false) != null)
            {
                m_Localizer = new RegionLocalizer(Header);
                ResetZoomLevels();
            }
            else if (flavor == ImageFlavorTypes.VOLUME.ToString())
            {
                ResetZoomLevels();
            }
            m_ImageInstances[InstanceUID] = Header;
        }

        private void RegisterAnnotationVersion(string FilePath, IDcmDataSet Header)
        {
            string coordinateType = Header.Get<string>(Keyword.AnnotationCoordinateType);
            ContentIdentification version = new ContentIdentification(Header.Get<string>(Keyword.SOPInstanceUID),
                ParseDateTime(Header.Get<string>(Keyword.ContentDate), Header.Get<string>(Keyword.ContentTime)),
                Header.Get<int>(Keyword.InstanceNumber),
                Header.Get<string>(Keyword.ContentLabel),
                Header.Get<string>(Keyword.ContentDescription),
                Header.Get<string>(Keyword.ContentCreatorName),
                coordinateType == "3D" ? AnnotationCoordinateTypes.ThreeD : coordinateType == "2D" ? AnnotationCoordinateTypes.TwoD : AnnotationCoordinateTypes.Empty);
            version.SeriesInstanceUID = Header.Get<string>(Keyword.SeriesInstanceUID);
            m_AnnotationVersions[FilePath] = (version, Header.Get<int>(Keyword.SeriesNumber));
        }

        /// <summary>
        /// DICOM date (DA) and time (TM) of the content.
        /// </summary>
        private static DateTime ParseDateTime(string Date, string Time)
        {
            string[] formats = { "yyyyMMddHHmmss.FFFFFF", "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMddHH", "yyyyMMdd" };
            DateTime.TryParseExact((Date ?? "").Trim() + (Time ?? "").Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result);
            return result;
        }

        private void ResetZoomLevels()
        {
            m_ZoomLevels = null;
            m_Maps.Clear();
            m_Scanmaps.Clear();
        }

        private static bool IsExtendedFocusInstance(IDcmDataSet Instance)
        {
            return Instance.Get<string>(Keyword.ExtendedDepthOfField) == "YES";
        }

        /// <summary>
        /// The VOLUME instances grouped by their total pixel matrix size, the largest first; in a zoom level by instance number and in-concatenation number.
        /// </summary>
        private List<List<IDcmDataSet>> GetZoomLevels()
        {
            if (m_ZoomLevels == null)
            {
                m_ZoomLevels = m_ImageInstances.Values
                    .Where(Instance => Instance.GetValues<string>(Keyword.ImageType)?.ElementAtOrDefault(2) == ImageFlavorTypes.VOLUME.ToString())
                    .GroupBy(Instance => (Rows: Instance.Get<uint>(Keyword.TotalPixelMatrixRows), Columns: Instance.Get<uint>(Keyword.TotalPixelMatrixColumns)))
                    .OrderByDescending(Level => Level.Key.Rows).ThenByDescending(Level => Level.Key.Columns)
                    .Select(Level => Level.OrderBy(Instance => Instance.Get<int>(Keyword.InstanceNumber))
                                          .ThenBy(Instance => Instance.Get<ushort>(Keyword.InConcatenationNumber)).ToList())
                    .ToList();
            }
            return m_ZoomLevels;
        }

        /// <summary>
        /// The instances of a zoom level of a layer (of the other layer if the slide has only that one); null if there is no such zoom level.
        /// </summary>
        private List<IDcmDataSet> GetLayer(bool IsExtendedFocus, int ZoomLevel)
        {
            List<List<IDcmDataSet>> levels = GetZoomLevels();
            if (ZoomLevel < 0 || ZoomLevel >= levels.Count)
            {
                return null;
            }
            List<IDcmDataSet> layer = levels[ZoomLevel].Where(Instance => IsExtendedFocusInstance(Instance) == IsExtendedFocus).ToList();
            return layer.Count > 0 ? layer : levels[ZoomLevel];
        }

        /// <summary>
        /// The first instance of the largest zoom level.
        /// </summary>
        private IDcmDataSet GetSlideInstance()
        {
            IDcmDataSet instance = OpenZoomLevel(IsExtendedFocus(), 0, false);
            if (instance == null)
            {
                throw new InvalidOperationException("No whole slide image is found in " + DirPath + "!");
            }
            return instance;
        }

        private double GetOffsetInSlideCoordinateSystem(Keyword Offset)
        {
            IDcmDataSet instance = GetSlideInstance();
            IDcmSequence origin = instance.ContainsTag(Keyword.TotalPixelMatrixOriginSequence)
                ? instance.GetWrappedSequence(Keyword.TotalPixelMatrixOriginSequence)
                : instance.GetWrappedSequence(Keyword.ImageCenterPointCoordinatesSequence);
            return double.Parse(origin[0].Get<string>(Offset), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The map of the tiles of a zoom level with its scanmap, built on first use.
        /// </summary>
        private OptimizedMap GetMap(int ZoomLevel)
        {
            if (m_Maps.TryGetValue(ZoomLevel, out OptimizedMap map))
            {
                return map;
            }

            IDcmDataSet instance = OpenZoomLevel(IsExtendedFocus(), ZoomLevel, false);
            if (instance == null)
            {
                throw new ArgumentOutOfRangeException(nameof(ZoomLevel), "The slide has no zoom level " + ZoomLevel + "!");
            }
            bool isTiledFull = instance.Get<string>(Keyword.DimensionOrganizationType) == "TILED_FULL";
            if (!m_Localizer.HasMapFile && !isTiledFull)
            {
                throw new DicomMicroscopyPrivateContentException("The slide in " + DirPath + " has no region maps and its zoom level " + ZoomLevel + " is not TILED_FULL!");
            }

            Size<ushort> tileSize = new Size<ushort>(instance.Get<ushort>(Keyword.Columns), instance.Get<ushort>(Keyword.Rows));
            TDHScanmap scanmap = new TDHScanmap(tileSize, tileSize,
                new Size<uint>(instance.Get<uint>(Keyword.TotalPixelMatrixColumns), instance.Get<uint>(Keyword.TotalPixelMatrixRows)));
            map = m_Localizer.GetOptimizedCustomMap(ZoomLevel, instance.Get<ushort>(Keyword.SamplesPerPixel), isTiledFull,
                instance.GetWrappedSequence(Keyword.OpticalPathSequence), Math.Max(instance.Get<uint>(Keyword.TotalPixelMatrixFocalPlanes), 1u),
                instance.Get<float>(Keyword.DistanceBetweenFocalPlanes), scanmap);
            if (map == null)
            {
                throw new DicomMicroscopyPrivateContentException("The region maps of the slide in " + DirPath + " have no zoom level " + ZoomLevel + "!");
            }

            if (!m_Localizer.HasMapFile)
            {
                foreach (bool isExtendedFocus in new[] { false, true })
                {
                    foreach (IDcmDataSet layerInstance in GetZoomLevels()[ZoomLevel].Where(Instance => IsExtendedFocusInstance(Instance) == isExtendedFocus))
                    {
                        map.SetInstanceTileCount(layerInstance.Get<string>(Keyword.SOPInstanceUID), isExtendedFocus, (uint)layerInstance.Get<int>(Keyword.NumberOfFrames));
                    }
                }
            }

            m_Maps[ZoomLevel] = map;
            m_Scanmaps[ZoomLevel] = scanmap;
            return map;
        }

        private byte[] ReadTile(bool IsExtendedFocus, int ZoomLevel, int ZStack, int ScanmapX, int ScanmapY, int Channel, out bool HasChangedInstance)
        {
            HasChangedInstance = false;
            lock (m_SyncObj)
            {
                if (m_IsStopped)
                {
                    return null;
                }

                OptimizedMap map = GetMap(ZoomLevel);
                uint frameIndex = map.GetTileOrdinalnumberInZoomlevel(ZStack, ScanmapX, ScanmapY, Channel, out ushort concatenationIndex, out bool wasNotFound);
                if (wasNotFound)
                {
                    return null;
                }

                // the instances of the map come in the order their tiles follow each other: those of the focal planes, then those of the extended focus
                string instanceUID = map.GetExtendedAndZStackInstancesUIDs()
                    .Where(UID => m_ImageInstances.TryGetValue(UID, out IDcmDataSet Instance) && IsExtendedFocusInstance(Instance) == IsExtendedFocus)
                    .ElementAt(concatenationIndex - 1);

                (bool, int) layerKey = (IsExtendedFocus, ZoomLevel);
                if (!m_CurrentInstanceUIDs.TryGetValue(layerKey, out string currentUID))
                {
                    currentUID = GetLayer(IsExtendedFocus, ZoomLevel)[0].Get<string>(Keyword.SOPInstanceUID);
                }
                if (!m_CurrentInstances.TryGetValue(layerKey, out IDcmDataSet current) || m_CurrentInstanceUIDs[layerKey] != instanceUID)
                {
                    current?.Dispose();
                    current = m_CurrentInstances[layerKey] = __WrapperFactory.Instance.NewDcmDataSet(InstanceUIDFilePathPairs[instanceUID]);
                    m_CurrentInstanceUIDs[layerKey] = instanceUID;
                }
                HasChangedInstance = currentUID != instanceUID;

                return ReadFrame(current, (int)frameIndex + 1);
            }
        }

        private static byte[] ReadFrame(IDcmDataSet Instance, int FrameNumber)
        {
            using (Stream frame = Instance.GetPixelStream(FrameNumber))
            using (MemoryStream content = new MemoryStream())
            {
                frame.CopyTo(content);
                return content.ToArray();
            }
        }

        /// <summary>
        /// Reads the one frame of a label or overview image.
        /// </summary>
        /// <returns>False if the slide has no such image.</returns>
        private bool ReadSingleFrameImage(IDcmDataSet Header, out byte[] Image, out WSITransferSyntaxes TransferSyntax, out ushort SamplesPerPixel,
            out ushort BitsStored, out ushort Width, out ushort Height)
        {
            Image = null;
            TransferSyntax = default;
            SamplesPerPixel = BitsStored = Width = Height = 0;
            if (Header == null)
            {
                return false;
            }

            TransferSyntax = TypeHelper.WSIUsableTransferSyntaxesMapperToEnumsTable[Header.OriginalTS];
            SamplesPerPixel = Header.Get<ushort>(Keyword.SamplesPerPixel);
            BitsStored = Header.Get<ushort>(Keyword.BitsStored);
            Width = Header.Get<ushort>(Keyword.Columns);
            Height = Header.Get<ushort>(Keyword.Rows);
            IDcmDataSet instance = __WrapperFactory.Instance.NewDcmDataSet(InstanceUIDFilePathPairs[Header.Get<string>(Keyword.SOPInstanceUID)]);
            try
            {
                Image = ReadFrame(instance, 1);
            }
            finally
            {
                instance.Dispose();
            }
            return true;
        }
    }
}
