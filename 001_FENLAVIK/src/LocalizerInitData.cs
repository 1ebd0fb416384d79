namespace _fenlaVik
{
    /// <summary>
    /// Class for saving localizer data.
    /// It makes it easier to pass data and to create a much more legible construct in LocalizerInit,
    /// which is used to load data into an IOD instance of the WSI.
    /// </summary>
    public class LocalizerInitData
    {
        /// <summary>
        /// Constructor for Localizer Init Data.
        /// </summary>
        /// <param name="CommonData">Common WSI Matadata.</param>
        /// <param name="ImageData">WholeSlideMicroscopyImage .</param>
        /// <param name="MeasuresGroup">Pixel measure data.</param>
        /// <param name="TotalColumns">0028,0011 Total Pixel Matrix Columns, Type 1.</param>
        /// <param name="TotalRows">0028,0010 Total Pixel Matrix Rows, Type 1.</param>
        /// <param name="ExampleTile">Example of tile</param>
        /// <param name="ZoomLevelCount">Maxmimum level to which scanning should take place.</param>
        /// <param name="ZoomLevelSizesCount">Level in terms of indentation.</param>
        /// <param name="WishedWidth">Generated picture width in pixels.</param>
        /// <param name="WishedHeight">Generated picture height in pixels.</param>
        /// <param name="FrameCountPerInstance">Numebr of frames per instance.</param>
        public LocalizerInitData(CommonWSIMetadata CommonData,
                                 WholeSlideMicroscopyImageData ImageData, PixelMeasuresData MeasuresGroup,
                                 uint TotalColumns, uint TotalRows, byte[] ExampleTile,
                                 uint ZoomLevelCount, uint ZoomLevelSizesCount, uint WishedWidth, uint WishedHeight,
                                 uint FrameCountPerInstance, ITarget Target, uint OverallFrameCount,
                                 bool IsArchivingMode = false, uint NavigationDataSizeLimitPerInstance = 0, int InstanceNumber = int.MinValue)
        {
            this.CommonData = CommonData;
            this.ImageData = ImageData;
            this.MeasuresGroup = MeasuresGroup;

            this.TotalColumns = TotalColumns;
            this.TotalRows = TotalRows;

            this.ExampleTile = ExampleTile;

            FrameNumberPerInstance = FrameCountPerInstance;

            this.OverallFrameCount = OverallFrameCount;

            NavigationSQSizeLimit = NavigationDataSizeLimitPerInstance;

            this.Target = Target;

            this.ZoomLevelCount = ZoomLevelCount;
            this.ZoomLevelSizesCount = ZoomLevelSizesCount;
            this.WishedWidth = WishedWidth;
            this.WishedHeight = WishedHeight;

            this.InstanceNumber = InstanceNumber;
            this.IsArchivingMode = IsArchivingMode;
        }
        /// <summary>
        /// Localizer image.
        /// </summary>
        public WSILocalizerImage CreatedLocalizer { get; internal set; }

        /// <summary>
        /// Common WSI Matadata.
        /// </summary>
        internal CommonWSIMetadata CommonData { get; private set; }

        /// <summary>
        /// WholeSlideMicroscopyImage .
        /// </summary>
        internal WholeSlideMicroscopyImageData ImageData { get; private set; }

        /// <summary>
        /// Pixel measure data.
        /// </summary>
        internal PixelMeasuresData MeasuresGroup { get; private set; }

        /// <summary>
        /// 0028,0011 Total Pixel Matrix Columns, Type 1.
        /// </summary>
        internal uint TotalColumns { get; private set; }

        /// <summary>
        /// 0028,0010 Total Pixel Matrix Rows, Type 1.
        /// </summary>
        internal uint TotalRows { get; private set; }

        /// <summary>
        /// Example of tile.
        /// </summary>
        internal byte[] ExampleTile { get; private set; }

        /// <summary>
        /// Number of frames per instance.
        /// </summary>
        internal uint FrameNumberPerInstance { get; private set; }
        /// <summary>
        /// Frame number in a file.
        /// </summary>
        internal uint OverallFrameCount { get; private set; }

        /// <summary>
        /// Memory limit.
        /// </summary>
        internal uint NavigationSQSizeLimit { get; private set; }

        /// <summary>
        /// Target.
        /// </summary>
        internal ITarget Target { get; private set; }

        /// <summary>
        /// Max zoom level.
        /// </summary>
        internal uint ZoomLevelCount { get; private set; }

        /// <summary>
        /// Max zoom level in integer.
        /// </summary>
        internal uint ZoomLevelSizesCount { get; private set; }

        /// <summary>
        /// Wished image with in pixel.
        /// </summary>
        internal uint WishedWidth { get; private set; }

        /// <summary>
        /// Wished image height in pixel.
        /// </summary>
        internal uint WishedHeight { get; private set; }

        /// <summary>
        /// Dicom Instance Number.
        /// </summary>
        internal int InstanceNumber { get; private set; }

        /// <summary>
        /// Add scan time into OperaterName attirbute.
        /// </summary>
        internal bool IsArchivingMode { get; private set; }
    }
}
