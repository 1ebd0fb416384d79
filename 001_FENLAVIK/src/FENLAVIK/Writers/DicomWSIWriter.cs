/*
 * Writes one whole-slide image as a set of DICOM instances: zoom levels, label and overview
 * images, a standard localizer, a custom RegionLocalizer that produces the map and thumbnail, and
 * one annotation instance. The constructor fixes the tile format and the transfer syntax. When
 * localizer data is given, it also starts the standard localizer writing on a long-running task.
 * CreateZoomImage then wires each zoom image's frame and metadata events into those localizers and
 * into the annotations, under a shared lock. WriteZoomImage derives sibling targets for the map
 * and annotations, writes frames and records each written file path; on failure or stop, CleanUp
 * deletes the recorded files. Callers create the zoom images first, write them, and finish with
 * WaitForLocalizer; Stop and Cancel halt every part.
 */
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System.Collections.Concurrent;
using System.Drawing;
using Size = System.Drawing.Size;

namespace _fenlaVik
{
    #region DicomWSIWriter
    public class DicomWSIWriter
    {
        /// <summary>
        /// Lowest instance number accepted when a caller passes one; int.MinValue as the argument
        /// means none was given and skips the check.
        /// </summary>
        public const int c_MinInstanceNumber = 1;
        /// <summary>
        /// Default for PixelSizeFractionalDigitNumber. The constructor copies it, and each image
        /// built here receives the current value.
        /// </summary>
        public const int c_PixelSizeDefaultFractionalDigitNumber = 15;
        /// <summary>
        /// Set as NamePostfix on the file target that SetCustomLocalizerTarget clones for the
        /// custom localizer.
        /// </summary>
        public const string c_CustomLocalizerNamePostfix = "Map";
        /// <summary>
        /// Base file name of the annotation instance when it is written to a file target.
        /// </summary>
        public const string c_AnnotationsName = "Marks";

        /// <summary>
        /// Frame provider for the streaming WriteZoomImage overload, passed unchanged to
        /// WSIZoomImage.WriteInstance.
        /// </summary>
        public delegate ByteStream FrameCallbackType(int X, int Y, float ZStack, int OpticalPathID, int FrameOrdinalNum);
        public delegate ByteStream SimpleFrameCallbackType(int FrameOrdinalNum);

        /// <summary>
        /// Hands out pointers to per-frame offset, position and index arrays plus accuracy digits;
        /// it is only passed into the WSIZoomImage constructor, so that type defines how the
        /// pointers and the return value are read.
        /// </summary>
        public unsafe delegate int MetaFrameCallbackType(
            out float* OffsetX, out float* OffsetY, out float* OffsetZ,
            out int* PixelX, out int* PixelY,
            out int* OpticalPath, out int* OpticalPathCount,
            out uint* DimensionIndexes,
            out bool* IsFillerTile,
            out int XYOffsetAccuracyInDecimalDigits, out int ZOffsetAccuracyInDecimalDigits, out bool lIsLastFrameForLogicalInstance
        );

        #region Private
        /// <summary>
        /// Orders zoom levels by VolumeXSize alone, so two levels with equal width but different
        /// heights compare as equal.
        /// </summary>
        private class ZoomLevelSize : IComparable<ZoomLevelSize>
        {
            public int CompareTo(ZoomLevelSize Other)
            {
                return VolumeXSize.CompareTo(Other.VolumeXSize);
            }

            internal ZoomLevelSize(uint VolumeXSize, uint VolumeYSize, Size VolumePixelMeasures, uint FrameXSize, uint FrameYSize)
            {
                this.VolumeXSize = VolumeXSize;
                this.VolumeYSize = VolumeYSize;
                this.VolumePixelMeasures = VolumePixelMeasures;

                this.FrameXSize = FrameXSize;
                this.FrameYSize = FrameYSize;
            }

            internal uint VolumeXSize { get; set; }
            internal uint VolumeYSize { get; set; }
            internal Size VolumePixelMeasures { get; set; }

            internal uint FrameXSize { get; set; }
            internal uint FrameYSize { get; set; }
        }

        private List<ZoomLevelSize> m_ZoomLevelSizes = new List<ZoomLevelSize>();
        /// <summary>
        /// Holds every zoom image made through CreateZoomImage so that Stop can reach each one; a
        /// ConcurrentBag allows adds from several threads.
        /// </summary>
        private readonly ConcurrentBag<WSIZoomImage> m_ZoomImages = new ConcurrentBag<WSIZoomImage>();

        private CommonWSIMetadata m_CommonMetadata;
        private bool m_IsLocalizerNeeded;
        private bool m_IsStandardNavNeeded;
        private WSILocalizerImage m_Localizer = null;
        /// <summary>
        /// Task running the standard localizer's WriteInstance; WaitForLocalizer waits on it unless
        /// Stop has set stopLocalizer.
        /// </summary>
        private Task<bool> m_LocalizerTask = null;

        /// <summary>
        /// Continuation task of the annotation write. Its continuation only records errors, so
        /// waiting on it does not throw.
        /// </summary>
        private Task m_AnnotationTask = null;

        /// <summary>
        /// Backs GetNextInstanceNumber; it starts at 0, so the first number handed out is 1, equal
        /// to c_MinInstanceNumber.
        /// </summary>
        private int m_InstanceNumberCounter;
        /// <summary>
        /// Guards the event wiring in CreateZoomImage together with the check of whether an
        /// annotation instance exists yet.
        /// </summary>
        private object m_SlideStateSyncObj = new object();
        private object m_InstanceNumberCounterSyncObj = new object();

        /// <summary>
        /// Every instance path written so far. CleanUp deletes these files and empties the list
        /// under m_FilePathListSyncObj.
        /// </summary>
        private List<string> m_FilePaths = new List<string>();
        private object m_FilePathListSyncObj = new object();

        private RegionLocalizer m_CustomLocalizer = null;
        /// <summary>
        /// True when the slide has an extended-depth-of-field image as well as normal Z stacks;
        /// CreateZoomImage then routes each localizer role only to images of the matching kind.
        /// </summary>
        private bool m_IsBothExtendedAndNormalZStacks = false;

        /// <summary>
        /// Pixel spacing from LocalizerInitData.MeasuresGroup. CreateZoomImage compares each zoom
        /// image against it to pick the thumbnail source.
        /// </summary>
        private PixelMeasuresData m_LocalizerPixelSizes = null;

        /// <summary>
        /// Set by Stop so that WaitForLocalizer skips waiting on m_LocalizerTask.
        /// </summary>
        private bool stopLocalizer = false;

        private int m_TileWidth;
        private int m_TileHeight;
        private int m_TileBitDepth;
        private int m_ImageChannels;
        private string m_TilePhotometricInterpretation;

        private float m_OriginalCompression;
        private string m_InputCompressionType;

        /// <summary>
        /// Annotation XML bytes, handed to WSIAnnotations.AddAnnotations on the annotation task.
        /// </summary>
        private byte[] m_UniversalAnnotationXMLUTF8;
        private WSIAnnotations m_AnnotationInstance = null;
        /// <summary>
        /// Set under m_AnnotationCreationSyncObj, so only the first WriteZoomImage call with
        /// ConvertAnnotations starts the annotation task.
        /// </summary>
        private bool m_IsAnnotationCreated = false;

        /// <summary>
        /// Message of a failed annotation task, stored by its continuation and raised as
        /// InvalidOperationException in WaitForLocalizer.
        /// </summary>
        string m_AnnotationErrorText = null;
        object m_AnnotationCreationSyncObj = new object();

        bool m_IsSureNoConcatenation = false;


        #endregion Private

        public DicomWSIWriter()
        {

        }

        /// <summary>
        /// Stores the tile format shared by all zoom images and resolves the transfer syntax string
        /// once. A standard localizer is built only with init data, IsLocalizerNeeded and no
        /// archiving mode. Its WriteInstance then starts at once on a long-running task, always in
        /// JPEG 2000 lossless, before any zoom image exists; zoom images created later reach it
        /// through the handlers wired in CreateZoomImage.
        /// </summary>
        public DicomWSIWriter(CommonWSIMetadata CommonData, bool BothExtendedAndNormalZStacks, int ZStackCountWithExtendedPlain,
                              int iTileWidth, int iTileHeight, int iTileBitDepth, int iChannelsPerTile, string strPhotometricInterpretation, float OriginalCompression,
                              string strInputCompressionType, byte[] UniversalAnnotationXMLUTF8, bool isSureNoConcatenation,
                              WSITransferSyntaxes TransferSyntax = WSITransferSyntaxes.JPEG2000LosslessOnly, LocalizerInitData LocalizerInitData = null,
                              bool IsLocalizerNeeded = true, bool IsStandardNavNeeded = true)
        {
            PixelSizeFractionalDigitNumber = c_PixelSizeDefaultFractionalDigitNumber;
            m_UniversalAnnotationXMLUTF8 = UniversalAnnotationXMLUTF8;
            m_IsSureNoConcatenation = isSureNoConcatenation;
            this.TransferSyntax = TypeHelper.WSIUsableTransferSyntaxesTable[TransferSyntax];
            m_IsBothExtendedAndNormalZStacks = BothExtendedAndNormalZStacks;
            m_IsLocalizerNeeded = IsLocalizerNeeded;
            m_IsStandardNavNeeded = IsStandardNavNeeded;

            CommonData.MySlideWriter = this;
            m_CommonMetadata = CommonData;
            m_TileWidth = iTileWidth;
            m_TileHeight = iTileHeight;
            m_TileBitDepth = iTileBitDepth;
            m_ImageChannels = iChannelsPerTile;
            m_TilePhotometricInterpretation = strPhotometricInterpretation;
            m_OriginalCompression = OriginalCompression;
            m_InputCompressionType = strInputCompressionType;
            if (LocalizerInitData != null)
            {
                if (IsLocalizerNeeded && !LocalizerInitData.IsArchivingMode)
                {
                    // The private CreateLocalizer also sets m_Localizer. The result is stored on
                    // LocalizerInitData.CreatedLocalizer too, so the caller can reach it.
                    m_Localizer = LocalizerInitData.CreatedLocalizer = CreateLocalizer(LocalizerInitData, IsStandardNavNeeded, ZStackCountWithExtendedPlain);
                    m_LocalizerTask = Task.Factory.StartNew(() => { return m_Localizer.WriteInstance(TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.JPEG2000LosslessOnly], LocalizerInitData.Target, LocalizerInitData.OverallFrameCount); },
                                                            TaskCreationOptions.LongRunning);
                }

                // Stored even in archiving mode, when no standard localizer is built, so the
                // thumbnail selection in CreateZoomImage still has a spacing to compare.
                m_LocalizerPixelSizes = LocalizerInitData.MeasuresGroup;
            }

            // The custom localizer is created in every case, even when LocalizerInitData is null.
            // Most members below use it without a null check.
            m_CustomLocalizer = new RegionLocalizer(CommonData, LocalizerInitData, ZStackCountWithExtendedPlain);

            if (m_Localizer != null)
            {
                m_Localizer.SetEfficientSoUsableLocalizer(m_CustomLocalizer);
                m_CustomLocalizer.WaitForStandardLocalizerIsDone();
            }
        }

        /// <summary>
        /// Copied into each image when it is created, so a later change does not reach images that
        /// already exist.
        /// </summary>
        public int PixelSizeFractionalDigitNumber { get; set; }

        /// <summary>
        /// Copied into each zoom image and into the image returned by the public CreateLocalizer at
        /// creation time; it stays 0 unless set.
        /// </summary>
        public ulong MaxAllowedInstanceSize { get; set; }

        /// <summary>
        /// Write-only; ignored when no standard localizer was built.
        /// </summary>
        public bool LocalizerOpticalPathIdentificationIsShared
        {
            set
            {
                if (m_Localizer != null)
                {
                    m_Localizer.OpticalPathIdentificationIsShared = value;
                }
            }
        }

        public bool LocalizerPlanePositionIsShared
        {
            set
            {
                if (m_Localizer != null)
                {
                    m_Localizer.PlanePositionIsShared = value;
                }
            }
        }

        /// <summary>
        /// When true, the first WriteZoomImage call also starts writing the annotation instance.
        /// </summary>
        public bool ConvertAnnotations { get; set; }

        #region Public functions

        /// <summary>
        /// Builds the label image from the shared metadata, then lets CreateSingleImage give it the
        /// current pixel-size digits and the custom localizer; nothing is written until
        /// WriteLabelImage. An explicit InstanceNumber below 1 throws only after the image object
        /// exists.
        /// </summary>
        public WSILabelImage CreateLabelImage(WholeSlideMicroscopyImageData ImageData, PixelMeasuresData MeasuresGroup, FunctionalGroupsData FunctionalGroupsData, byte[] LabelPicture, 
                                              string BarCode, int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string strPhotometricInterpretation, 
                                              WSITransferSyntaxes TransferSyntax, float OriginalCompressionRatio, string? LabelText = null, int InstanceNumber = int.MinValue)
        {
            WSILabelImage Image = new WSILabelImage(m_CommonMetadata, ImageData, MeasuresGroup, FunctionalGroupsData, LabelPicture, BarCode, LabelText, 
                                                    lWidth, lHeight, lBitDepth, lChannelsPerImage,  strPhotometricInterpretation, 
                                                    TransferSyntax, OriginalCompressionRatio, InstanceNumber);
            CreateSingleImage(Image, TransferSyntax, InstanceNumber);
            return Image;
        }

        /// <summary>
        /// Same flow as CreateLabelImage, for the overview image; WriteOverviewImage writes it.
        /// </summary>
        public WSIOverviewImage CreateOverviewImage(WholeSlideMicroscopyImageData ImageData, PixelMeasuresData MeasuresGroup, FunctionalGroupsData FunctionalGroupsData, byte[] OverviewPicture, 
                                                    int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string strPhotometricInterpretation, 
                                                    WSITransferSyntaxes TransferSyntax, float OriginalCompressionRatio, int InstanceNumber = int.MinValue)
        {
            WSIOverviewImage Image = new WSIOverviewImage(m_CommonMetadata, ImageData, MeasuresGroup, FunctionalGroupsData, OverviewPicture, lWidth, lHeight, lBitDepth, lChannelsPerImage, 
                                                            strPhotometricInterpretation, TransferSyntax, OriginalCompressionRatio, InstanceNumber);
            CreateSingleImage(Image, TransferSyntax, InstanceNumber);
            return Image;
        }

        /// <summary>
        /// Only a DicomNodeTarget can be echoed; any other target type throws.
        /// </summary>
        public bool C_EchoSCU(ITarget Target)
        {
            if (Target is not DicomNodeTarget NodeTarget)
            {
                throw new InvalidOperationException("C_Echo is only supported for node targets");
            }

            return NodeTarget.C_Echo();
        }

        public void WriteLabelImage(WSILabelImage Label, ITarget Target)
        {
            WriteSingleImage(Label, Target);
        }

        public void WriteOverviewImage(WSIOverviewImage Overview, ITarget Target)
        {
            WriteSingleImage(Overview, Target);
        }

        /// <summary>
        /// The instance number is checked before anything is built. The zoom image uses the
        /// writer's transfer syntax, mapped back from its string form to the enum, and the tile
        /// format fixed in the constructor.
        /// </summary>
        public WSIZoomImage CreateZoomImage(int Zoomlevel, WholeSlideMicroscopyImageData ImageData, PixelMeasuresData MeasuresGroup, uint TotalColumns, uint TotalRows, 
                                            SimpleFrameCallbackType FrameGetter, MetaFrameCallbackType MetaFrameGetter, uint FirstRealTileIndex, 
                                            int InstanceNumber = int.MinValue, int ZoomIndex = 0)
        {
            if ((InstanceNumber != int.MinValue) && (InstanceNumber < c_MinInstanceNumber))
            {
                throw new ArgumentException("Instance Number cannot be less than" + c_MinInstanceNumber.ToString());
            }

            WSIZoomImage Image = new WSIZoomImage(Zoomlevel, m_CommonMetadata, ImageData, MeasuresGroup, TotalColumns, TotalRows, FrameGetter, MetaFrameGetter, FirstRealTileIndex,
                                                  m_TileWidth, m_TileHeight, m_TileBitDepth, m_ImageChannels, m_TilePhotometricInterpretation, 
                                                  TypeHelper.WSIUsableTransferSyntaxesMapperToEnumsTable[TransferSyntax], InstanceNumber, ZoomIndex, m_OriginalCompression, m_InputCompressionType);
            
            return CreateZoomImage(Image, MeasuresGroup, TotalColumns, TotalRows);
        }

        /// <summary>
        /// Variant that describes tiles by an example tile instead of callbacks; it shares the same
        /// checks and wiring.
        /// </summary>
        public WSIZoomImage CreateZoomImage(WholeSlideMicroscopyImageData ImageData, PixelMeasuresData MeasuresGroup, uint TotalColumns, uint TotalRows, 
                                            byte[] ExampleTile, int InstanceNumber = int.MinValue, int ZoomIndex = 0)
        {
            if ((InstanceNumber != int.MinValue) && (InstanceNumber < c_MinInstanceNumber))
            {
                throw new ArgumentException("Instance Number cannot be less than" + c_MinInstanceNumber.ToString());
            }

            WSIZoomImage Image = new WSIZoomImage(m_CommonMetadata, ImageData, MeasuresGroup, TotalColumns, TotalRows, ExampleTile,
                                                  m_TileWidth, m_TileHeight, m_TileBitDepth, m_ImageChannels, m_TilePhotometricInterpretation,
                                                  TypeHelper.WSIUsableTransferSyntaxesMapperToEnumsTable[TransferSyntax], InstanceNumber, ZoomIndex, m_OriginalCompression, m_InputCompressionType);
            return CreateZoomImage(Image, MeasuresGroup, TotalColumns, TotalRows);
        }

        /// <summary>
        /// Builds a localizer image from the writer's tile format, but neither stores it in
        /// m_Localizer nor writes it, so the caller must handle it.
        /// </summary>
        public WSILocalizerImage CreateLocalizer(WholeSlideMicroscopyImageData ImageData, PixelMeasuresData MeasuresGroup, uint TotalColumns, uint TotalRows,
                                                 byte[] ExampleTile, int InstanceNumber = int.MinValue, int ZoomIndex = 0)
        {
            if ((InstanceNumber != int.MinValue) && (InstanceNumber < c_MinInstanceNumber))
            {
                throw new ArgumentException("Instance Number cannot be less than" + c_MinInstanceNumber.ToString());
            }

            WSILocalizerImage Image = new WSILocalizerImage(m_CommonMetadata, ImageData, MeasuresGroup, TotalColumns, TotalRows, ExampleTile,
                                                            m_TileWidth, m_TileHeight, m_TileBitDepth, m_ImageChannels, m_TilePhotometricInterpretation,
                                                            WSITransferSyntaxes.JPEG2000LosslessOnly, InstanceNumber, ZoomIndex)
            {
                PixelSizeFractionalDigitNumber = PixelSizeFractionalDigitNumber,
                MaxAllowedInstanceSize = MaxAllowedInstanceSize
            };
            return Image;
        }

        /// <summary>
        /// Imports a finished localizer picture into the standard localizer; it does nothing when
        /// none was built, for example in archiving mode.
        /// </summary>
        public void WriteLocalizerImage(byte[] aImage, int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string strPhotometricInterpretation, WSITransferSyntaxes eTransferSyntax)
        {
            if (m_Localizer == null)
            {
                return;
            }

            Stream LocalizerStream = new MemoryStream(aImage);
            m_Localizer.Import(LocalizerStream, lWidth, lHeight, lBitDepth, lChannelsPerImage, strPhotometricInterpretation, eTransferSyntax, -m_OriginalCompression, m_InputCompressionType);
        }

        /// <summary>
        /// Imports the picture into the custom localizer's data set. Unlike WriteLocalizerImage, it
        /// passes a fixed ratio and compression type instead of the writer's own compression
        /// fields.
        /// </summary>
        public void WriteThumbnailImage(byte[] aImage, int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string strPhotometricInterpretation, WSITransferSyntaxes eTransferSyntax)
        {
            if (m_CustomLocalizer == null)
            {
                return;
            }

            Stream LocalizerStream = new MemoryStream(aImage);
            m_CustomLocalizer.DataSet.Import(LocalizerStream, lWidth, lHeight, lBitDepth, lChannelsPerImage, strPhotometricInterpretation, eTransferSyntax, -15.4f, "JPEG");
        }

        /// <summary>
        /// Streaming write of a whole zoom image. It points the custom localizer at a sibling of
        /// Target, starts the annotations once, writes all frames through FrameGetter and records
        /// the path. If writing was stopped or anything throws, CleanUp deletes every file recorded
        /// so far, not only this image's; the exception is rethrown unchanged.
        /// </summary>
        public void WriteZoomImage(WSIZoomImage ZoomImage, ITarget Target, FrameCallbackType FrameGetter)
        {
            try
            {
                SetCustomLocalizerTarget(Target);
                if (ConvertAnnotations)
                {
                    // Lock plus flag ensure that concurrent zoom-level writers start one
                    // annotation task only.
                    lock (m_AnnotationCreationSyncObj)
                    {
                        if (m_IsAnnotationCreated == false)
                        {
                            WriteAnnotationInstance(Target);
                        }
                    }
                }

                string FilePath = ZoomImage.WriteInstance(TransferSyntax, Target, FrameGetter);
                AddFilePath(FilePath);
                if (ZoomImage.WasWritingStopped())
                {
                    CleanUp();
                }
            }
            catch
            {
                CleanUp();
                throw;
            }
        }

        /// <summary>
        /// Writes the frame FrameNumberToWrite and returns true when the zoom image reports its
        /// last frame. It also hands this image's CommonImageData to the custom localizer. On
        /// failure, files are deleted and the error goes through ManageException, which always
        /// throws, so the catch ends in an exception.
        /// </summary>
        public bool WriteZoomImage(WSIZoomImage ZoomImage, ITarget Target, uint FrameNumberToWrite, uint OverallFrameNumber = 0)
        {
            try
            {
                m_CustomLocalizer.CommonImageData = ZoomImage.CommonImageData;
                SetCustomLocalizerTarget(Target);
                if (ConvertAnnotations)
                {
                    lock (m_AnnotationCreationSyncObj)
                    {
                        if (m_IsAnnotationCreated == false)
                        {
                            WriteAnnotationInstance(Target);
                        }
                    }
                }

                string FilePath;
                bool IsLastFrame = ZoomImage.WriteInstance(TransferSyntax, Target, FrameNumberToWrite, out FilePath, OverallFrameNumber);
                AddFilePath(FilePath);
                if (ZoomImage.WasWritingStopped())
                {
                    CleanUp();
                }
                return IsLastFrame;
            }
            catch (Exception e)
            {
                CleanUp();
                try
                {
                    ManageException(e);
                    return true;
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns false when there is no custom localizer; otherwise it returns that localizer's
        /// result.
        /// </summary>
        public bool WriteHistogramData(ulong[][] aHistograms)
        {
            if (m_CustomLocalizer == null)
            {
                return false;
            }

            return m_CustomLocalizer.WriteHistogramData(aHistograms);
        }

        /// <summary>
        /// Called after all zoom images are written. It waits for the annotation task, raises any
        /// error that task recorded, joins the custom localizer, then waits for the standard
        /// localizer task unless that localizer is not needed or Stop already ran. Any failure
        /// deletes recorded files and is rethrown through ManageException.
        /// </summary>
        public void WaitForLocalizer()
        {
            try
            {
                if (m_AnnotationTask != null)
                {
                    m_AnnotationTask.Wait();
                }

                // The continuation turns the annotation fault into text, so the fault surfaces
                // here rather than from Wait.
                if (string.IsNullOrEmpty(m_AnnotationErrorText) == false)
                {
                    throw new InvalidOperationException($"Annotation processing error!\n{m_AnnotationErrorText}");
                }

                m_CustomLocalizer.Join();
                // The custom localizer is joined even when no standard localizer is needed.
                if (m_IsLocalizerNeeded == false)
                {
                    return;
                }
                if ((m_LocalizerTask != null) && (stopLocalizer == false))
                {
                    m_LocalizerTask.Wait();
                }
            }
            catch (Exception e)
            {
                CleanUp();
                try 
                {
                    ManageException(e);
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Halts all writers, then deletes every file written so far.
        /// </summary>
        public void Cancel()
        {
            Stop();
            CleanUp();
        }

        /// <summary>
        /// Signals every part to stop: zoom images, annotations, custom localizer and standard
        /// localizer. For the standard localizer it runs WaitForLocalizer and discards any error;
        /// that wait still covers the annotation task and the custom localizer join, and on error
        /// it already deletes the recorded files. The standard localizer's CleanUp comes last.
        /// </summary>
        public void Stop()
        {
            foreach (WSIZoomImage Image in m_ZoomImages)
            {
                Image.StopWriting();
            }

            // Set before the WaitForLocalizer call below, so that wait skips m_LocalizerTask.
            stopLocalizer = true;

            if (m_AnnotationInstance != null)
            {
                m_AnnotationInstance.Stop();
            }

            if (m_CustomLocalizer != null)
            {
                m_CustomLocalizer.Stop();
            }

            if (m_Localizer != null && m_IsLocalizerNeeded)
            {
                m_Localizer.Stop();
                try
                {
                    WaitForLocalizer();
                }
                catch
                {
                    ;
                }
                m_Localizer.CleanUp();
            }
        }

        public string[] GetIgnoredAnnotations()
        {
            return m_AnnotationInstance.IgnoredAnnotations.ToArray();
        }

        #endregion Public functions

        #region Internal functions

        /// <summary>
        /// The lock makes numbering unique across threads; for example, the first two calls return
        /// 1 and 2. At int.MaxValue it throws instead of wrapping to a negative number.
        /// </summary>
        internal int GetNextInstanceNumber()
        {
            int NumberToReturn;
            lock (m_InstanceNumberCounterSyncObj)
            {
                if (m_InstanceNumberCounter == int.MaxValue)
                {
                    throw new OverflowException("The instance number range has run out!");
                }
                NumberToReturn = ++m_InstanceNumberCounter;
            }
            return NumberToReturn;
        }

        /// <summary>
        /// String form taken from WSIUsableTransferSyntaxesTable in the constructor; zoom image
        /// writes use it directly.
        /// </summary>
        internal string TransferSyntax { get; private set; }
        #endregion Internal functions

        #region Private functions

        /// <summary>
        /// Called after the image object is built; it rejects an explicit instance number below 1,
        /// then gives the image the digit count and the custom localizer.
        /// </summary>
        private void CreateSingleImage(WSISingleImageBase ImageBase, WSITransferSyntaxes TransferSyntax, int InstanceNumber = int.MinValue)
        {
            if ((InstanceNumber != int.MinValue) && (InstanceNumber < c_MinInstanceNumber))
            {
                throw new ArgumentException("Instance Number cannot be less than" + c_MinInstanceNumber.ToString());
            }

            ImageBase.PixelSizeFractionalDigitNumber = PixelSizeFractionalDigitNumber;
            ImageBase.SetEfficientSoUsableLocalizer(m_CustomLocalizer);
        }

        /// <summary>
        /// Writes the image in the transfer syntax stored on the image itself, not the writer's. On
        /// any failure, all recorded files are deleted and the error goes through ManageException.
        /// </summary>
        private void WriteSingleImage(WSISingleImageBase SingleImage, ITarget Target)
        {
            string FilePath = null;
            try
            {
                FilePath = SingleImage.WriteInstance(TypeHelper.WSIUsableTransferSyntaxesTable[SingleImage.TransferSyntax], Target);
                AddFilePath(FilePath);
            }
            catch (Exception e)
            {
                if (FilePath != null)
                {
                    AddFilePath(FilePath);
                }
                CleanUp();
                try
                {
                    ManageException(e);
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Shared tail of both public CreateZoomImage overloads. Under m_SlideStateSyncObj it
        /// decides which roles this image feeds: standard localizer frames, navigation metadata,
        /// custom map, thumbnail. With both kinds of Z stack, the extended-focus image feeds the
        /// localizers and the thumbnail, and normal images feed the map; otherwise every image
        /// feeds all of them.
        /// </summary>
        private WSIZoomImage CreateZoomImage(WSIZoomImage Image, PixelMeasuresData MeasuresGroup, uint TotalColumns, uint TotalRows)
        {
            Image.PixelSizeFractionalDigitNumber = PixelSizeFractionalDigitNumber;
            if (m_IsLocalizerNeeded && m_Localizer != null)
            {
                m_Localizer.PixelSizeFractionalDigitNumber = PixelSizeFractionalDigitNumber;
            }
            Image.MaxAllowedInstanceSize = MaxAllowedInstanceSize;
            bool NeedToCreateAnnotation;
            lock (m_SlideStateSyncObj)
            {
                if (m_IsLocalizerNeeded && m_Localizer != null)
                {
                    // With both kinds present, only an extended-focus image sets the flag;
                    // otherwise every image sets it, so the last one created wins.
                    if (Image.ExtendedDepthofField || (!m_IsBothExtendedAndNormalZStacks))
                    {
                        m_Localizer.HasExtendedFocus = Image.ExtendedDepthofField;
                    }

                    if ((m_IsBothExtendedAndNormalZStacks && Image.ExtendedDepthofField) || !m_IsBothExtendedAndNormalZStacks)
                    {
                        // Exact equality of spacing: for example, a zoom spacing of 0.001 against
                        // a localizer spacing of 0.004 adds no frames to the localizer.
                        if ((MeasuresGroup.AdjacentColPixelSpacing == m_Localizer.AdjacentColPixelSpacing) && (MeasuresGroup.AdjacentRowPixelSpacing == m_Localizer.AdjacentRowPixelSpacing))
                        {
                            Image.LocalizerToBeFilled = m_Localizer;
                            Image.SubscribeOnFrameAdded(new EventHandler<FrameAddedEventArgs>(m_Localizer.OnFrameAdded));
                        }
                    }

                    // Standard navigation records each instance UID with its total and frame
                    // sizes, and later concatenation parts through
                    // OnNewConcatenationInstanceCreated.
                    if (m_IsStandardNavNeeded)
                    {
                        Image.NewConcatenationInstanceCreated += OnNewConcatenationInstanceCreated;
                        m_Localizer.AddInstanceUIDVolSizePairAndInstanceUIDFrameSizePair(Image.InstanceUID, new Size<uint>(TotalColumns, TotalRows), new Size<ushort>(Image.Columns, Image.Rows));
                        Image.FrameMetadataAdded += new EventHandler<FrameMetadataAddedEventArgs>(m_Localizer.OnFrameMetadataAdded);
                        Image.AllFramesMetadataAdded += new EventHandler<AllFramesMetadataAddedEventArgs>(m_Localizer.OnAllFramesMetadataAdded);
                    }
                }

                if (Image.ExtendedDepthofField || (!m_IsBothExtendedAndNormalZStacks))
                {
                    m_CustomLocalizer.HasExtendedFocus = Image.ExtendedDepthofField;
                }
                Image.AllInstanceFramesMetadataAdded += new EventHandler<AllInstanceFramesMetadataAddedEventArgs>(m_CustomLocalizer.OnAllInstanceFramesMetadataAdded);

                m_CustomLocalizer.OnNewZoomInstanceAttached(Image.InstanceUID, TotalColumns, TotalRows, Image.Columns, Image.Rows, Image.ExtendedDepthofField);

                Image.AllFramesMetadataAdded += new EventHandler<AllFramesMetadataAddedEventArgs>(m_CustomLocalizer.OnAllFramesMetadataAdded);

                if (((m_IsBothExtendedAndNormalZStacks && !Image.ExtendedDepthofField) || !m_IsBothExtendedAndNormalZStacks))
                {
                    // Subscribed here only when neither a localizer nor standard navigation is
                    // wanted; the navigation block above covers a built localizer with navigation.
                    if ((m_IsLocalizerNeeded == false) && (m_IsStandardNavNeeded == false))
                    {
                        Image.NewConcatenationInstanceCreated += OnNewConcatenationInstanceCreated;
                    }
                    Image.FrameMetadataAdded += new EventHandler<FrameMetadataAddedEventArgs>(m_CustomLocalizer.OnFrameMetadataAddedForMap);
                }

                if ((m_IsBothExtendedAndNormalZStacks && Image.ExtendedDepthofField) || !m_IsBothExtendedAndNormalZStacks)
                {
                    // The thumbnail comes from the image whose spacing equals the localizer
                    // spacing. That image's matrix size, measures and image data overwrite the
                    // custom localizer's, so the last matching image wins.
                    if ((m_LocalizerPixelSizes != null) && (MeasuresGroup.AdjacentColPixelSpacing == m_LocalizerPixelSizes.AdjacentColPixelSpacing) && (MeasuresGroup.AdjacentRowPixelSpacing == m_LocalizerPixelSizes.AdjacentRowPixelSpacing))
                    {
                        m_CustomLocalizer.TotalPixelMatrixColumns = Image.TotalPixelMatrixColumns;
                        m_CustomLocalizer.TotalPixelMatrixRows = Image.TotalPixelMatrixRows;
                        m_CustomLocalizer.PixelMeasuresData = MeasuresGroup;
                        m_CustomLocalizer.WholeSlideMicroscopyImageData = Image.WholeSlideMicroscopyImageData;
                        Image.SubscribeOnFrameAdded(new EventHandler<FrameAddedEventArgs>(m_CustomLocalizer.OnFrameAdded));
                        Image.FrameMetadataAdded += new EventHandler<FrameMetadataAddedEventArgs>(m_CustomLocalizer.OnFrameMetadataAddedForThumbnail);
                    }
                }

                Image.SetEfficientSoUsableLocalizer(m_CustomLocalizer);

                // The first zoom image created becomes the annotations' referenced image.
                NeedToCreateAnnotation = m_AnnotationInstance == null;
            }

            // Added outside the lock; the bag lets Stop reach it.
            m_ZoomImages.Add(Image);
            if (NeedToCreateAnnotation == true)
            {
                CreateAnnotation(Image, m_IsSureNoConcatenation, m_IsBothExtendedAndNormalZStacks);
            }
            else if (m_IsBothExtendedAndNormalZStacks && !Image.ExtendedDepthofField && (Image.GetZoomlevel() == 0))
            {
                m_AnnotationInstance.OnNativeZStacksImageCreated(Image);
                SubscribeOnReferencedImageEvents(Image, false);
            }

            return Image;
        }

        /// <summary>
        /// Concatenation events keep the annotations' references to split instances current; only
        /// the primary referenced image also supplies the concatenation source UID.
        /// </summary>
        private void SubscribeOnReferencedImageEvents(WSIZoomImage ReferencedImage, bool isExtendedFocusOrOnlyOneImage)
        {
            ReferencedImage.NoMoreConcatenationInstance += m_AnnotationInstance.OnNoMoreConcatenationInstance;
            ReferencedImage.NewConcatenationInstanceCreated += m_AnnotationInstance.OnNewConcatenationInstanceCreated;

            if (isExtendedFocusOrOnlyOneImage)
            {
                ReferencedImage.ConcatenationSourceUIDCreated += m_AnnotationInstance.OnConcatenationSourceUIDCreated;
            }
        }

        private void CreateAnnotation(WSIZoomImage ReferencedImage, bool IsSureNoConcatenation, bool IsBothExtendedAndNormalZStacks)
        {
            m_AnnotationInstance = new WSIAnnotations(ReferencedImage, IsSureNoConcatenation, IsBothExtendedAndNormalZStacks, false);
            SubscribeOnReferencedImageEvents(ReferencedImage, true);
        }

        /// <summary>
        /// The flag is set before the task starts, so concurrent callers that wait on the lock skip
        /// starting another. If AddAnnotations returns false, nothing is written. The annotation
        /// target is a sibling of the zoom target with the same kind; file targets get the base
        /// name Marks, without concatenation UID, in-concatenation number or instance number.
        /// </summary>
        private void WriteAnnotationInstance(ITarget ZoomLevelTarget)
        {
            m_IsAnnotationCreated = true;

            m_AnnotationTask = Task.Factory.StartNew(() =>
                {
                    if (m_AnnotationInstance.AddAnnotations(m_UniversalAnnotationXMLUTF8) == false)
                    {
                        return;
                    }

                    FileTarget FileZoomTarget = ZoomLevelTarget as FileTarget;
                    ITarget AnnotationTarget = null;
                    if (FileZoomTarget != null)
                    {
                        FileTarget FileAnnotationTarget = new FileTarget(true, false, "");
                        FileAnnotationTarget.InitFrom(FileZoomTarget);
                        FileAnnotationTarget.UseConcatenationUID = false;
                        FileAnnotationTarget.UseInConcatenationNumber = false;
                        FileAnnotationTarget.BaseFileName = c_AnnotationsName;
                        FileAnnotationTarget.UseInstanceNumber = false;
                        AnnotationTarget = FileAnnotationTarget;
                    }
                    else
                    {
                        DicomNodeTarget NodeZoomTarget = ZoomLevelTarget as DicomNodeTarget;
                        if (NodeZoomTarget != null)
                        {
                            DicomNodeTarget NodeAnnotationTarget = new DicomNodeTarget(true, false);
                            NodeAnnotationTarget.InitFrom(NodeZoomTarget);
                            AnnotationTarget = NodeAnnotationTarget;
                        }
                        else
                        {
                            DicomHttpTarget HttpZoomTarget = ZoomLevelTarget as DicomHttpTarget;
                            if (HttpZoomTarget != null)
                            {
                                DicomHttpTarget HttpAnnotationTarget = new DicomHttpTarget(DicomHttpTarget.WriteID, HttpZoomTarget.Uri, HttpZoomTarget.Username, HttpZoomTarget.Password);
                                HttpAnnotationTarget.InitFrom(HttpZoomTarget);
                                AnnotationTarget = HttpAnnotationTarget;
                            }
                        }
                    }

                    m_AnnotationInstance.Write(AnnotationTarget);
                },
                TaskCreationOptions.LongRunning)
                .ContinueWith(Antecedent =>
                {
                    if (Antecedent.Status == TaskStatus.Faulted)
                    {
                        m_AnnotationErrorText = Antecedent.Exception.InnerException.Message;
                    }
                });
        }

        /// <summary>
        /// Assigns m_Localizer as a side effect, and the constructor also stores the return value
        /// there.
        /// </summary>
        private WSILocalizerImage CreateLocalizer(LocalizerInitData LocalizerInitData, bool IsStandardNavNeeded, int ZStackCountWithExtendedPlain)
        {
            m_Localizer = new WSILocalizerImage(LocalizerInitData, IsStandardNavNeeded, ZStackCountWithExtendedPlain,
                                                m_TileWidth, m_TileHeight, m_TileBitDepth, m_ImageChannels, m_TilePhotometricInterpretation,
                                                WSITransferSyntaxes.JPEG2000LosslessOnly)
            { PixelSizeFractionalDigitNumber = PixelSizeFractionalDigitNumber };
            return m_Localizer; 
        }

        /// <summary>
        /// Fires when a zoom image starts a new concatenation part. The standard localizer learns
        /// its UID and sizes only with standard navigation; the custom localizer is always told.
        /// </summary>
        private void OnNewConcatenationInstanceCreated(object sender, NewConcatenationInstanceCreatedEventArgs e)
        {
            if (m_IsStandardNavNeeded)
            {
                m_Localizer.AddInstanceUIDVolSizePairAndInstanceUIDFrameSizePair(
                    e.NewSOPInstanceUID, new Size<uint>(e.TotalColumns, e.TotalRows), new Size<ushort>(e.Columns, e.Rows));
            }
            m_CustomLocalizer.OnNewConcatenationInstanceStarted(e.NewSOPInstanceUID, e.TotalRows, e.Columns, e.Rows, e.IsExtendedFocus);
        }

        /// <summary>
        /// Null paths are ignored, so a write that produced no file adds nothing.
        /// </summary>
        private void AddFilePath(string FilePath)
        {
            if (FilePath == null)
            {
                return;
            }

            lock (m_FilePathListSyncObj)
            {
                m_FilePaths.Add(FilePath);
            }
        }

        /// <summary>
        /// The map is written next to the zoom level with a target of the same kind; a file target
        /// gets the Map postfix and no concatenation UID. For other target types the custom
        /// localizer's target is left unchanged.
        /// </summary>
        private void SetCustomLocalizerTarget(ITarget ZoomLevelTarget)   
        {
            FileTarget FileZoomTarget = ZoomLevelTarget as FileTarget;
            if (FileZoomTarget != null)
            {
                FileTarget FileLocalizerTarget = new FileTarget(true, false, "");
                FileLocalizerTarget.InitFrom(FileZoomTarget);
                FileLocalizerTarget.UseConcatenationUID = false;
                FileLocalizerTarget.NamePostfix = c_CustomLocalizerNamePostfix;

                m_CustomLocalizer.SetTarget(FileLocalizerTarget);
                return;
            }

            DicomNodeTarget NodeZoomTarget = ZoomLevelTarget as DicomNodeTarget;
            if (NodeZoomTarget != null)
            {
                DicomNodeTarget NodeLocalizerTarget = new DicomNodeTarget(true, false);
                NodeLocalizerTarget.InitFrom(NodeZoomTarget);
                m_CustomLocalizer.SetTarget(NodeLocalizerTarget);
                return;
            }

            DicomHttpTarget HttpZoomTarget = ZoomLevelTarget as DicomHttpTarget;
            if (HttpZoomTarget != null)
            {
                DicomHttpTarget HttpLocalizerTarget = new DicomHttpTarget(DicomHttpTarget.WriteID, HttpZoomTarget.Uri, HttpZoomTarget.Username, HttpZoomTarget.Password);
                HttpLocalizerTarget.InitFrom(HttpZoomTarget);
                m_CustomLocalizer.SetTarget(HttpLocalizerTarget);
            }
        }

        /// <summary>
        /// Cancels the custom localizer, then deletes each recorded file on a best-effort basis,
        /// ignoring delete errors. Clearing the list stops repeated calls from retrying the same
        /// paths.
        /// </summary>
        private void CleanUp()
        {
            m_CustomLocalizer.Cancel();
            lock (m_FilePathListSyncObj)
            {
                foreach (string FilePath in m_FilePaths)
                {
                    if (string.IsNullOrEmpty(FilePath) == false)
                    {
                        try
                        {
                            File.Delete(FilePath);
                        }
                        catch
                        {
                            ;
                        }
                    }
                }
                m_FilePaths.Clear();
            }
        }

        /// <summary>
        /// Always throws. Exceptions with either of the two listed HResult values are unwrapped
        /// past wrappers whose message starts with the AggregateException default text. They are
        /// then raised as DicomWrapperException with the server communication code; all others are
        /// rethrown as they are.
        /// </summary>
        private static void ManageException(Exception e)
        {
            if (e.HResult == unchecked((int)0x80131500) || e.HResult == unchecked((int)0x80131501))
            {
                Exception iter = e;
                while ((iter != null) && iter.Message.StartsWith("One or more errors occurred"))
                {
                    iter = iter.InnerException;
                }
                throw new DicomWrapperException(iter.Message, e, DicomWrapperException.E_CNV_ERROR_DCM_SERVER_COMMUNICATION);
            }
            throw e;
        }

        #endregion Private functions
    }
    #endregion DicomWSIWriter
}
