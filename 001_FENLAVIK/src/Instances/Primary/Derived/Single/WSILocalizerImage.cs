using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace _fenlaVik
{
    /// <summary>
    /// Multiframe image instance class which carries localizer images.
    /// </summary>
    public class WSILocalizerImage : WSIZoomImage
    {
        /// <summary>
        /// Indicates if Optical Path ID(Identifier) is shared
        /// </summary>
        internal bool OpticalPathIdentificationIsShared { private get; set; }

        /// <summary>
        /// Indicates if Plane Position is shared
        /// </summary>
        internal bool PlanePositionIsShared { private get; set; }

        private bool m_IsArchivingMode;

        //Frame Reference Properties 
        private MultiResolutionNavigationModule m_ReferencedImageNavigationModule;        
        private IDcmHugeSequence m_ReferencedImageNavigationSequence;
        private Queue<FunctionalGroupsData> m_FrameMetadataQueue = new Queue<FunctionalGroupsData>();
        private Queue<ByteStream> m_FrameQueue = new Queue<ByteStream>();
        private ulong m_NavigationSQSizeLimit;
        private object m_FrameRefSyncObj = new();           // Sync object for frame reference module
        private object m_FrameMetadataSyncObj = new();      // Sync object for frame metadata queue
        private object m_FrameSyncObj = new();              // Sync object for frame queue
        private volatile bool m_IsAllFrameMetadataAvailable;
        private ManualResetEvent m_FrameRefAvailabilityEvent = new ManualResetEvent(false);
        private ManualResetEvent m_AllFrameRefAvailabilityEvent = new ManualResetEvent(false);
        private ManualResetEvent m_ThumbnailAvailabilityEvent = new ManualResetEvent(false);
        /**
         * The loop for computing the navigation module is run at most when another zoom level instance creation is done.
         * if not remaining zoom level count always greater than zero, before all frames are read frame reference getter will check the count and
         * thinks that frame reference remains zero because no more zoom level will be created. In this case m_RemainingZoomLevelNumber will remain always
         * greater than zero before all frames are read. For this reason WSILocalizerImage.OnAllFramesMetadataAdded method call will not awake 
         * frame reference get thread to calculate last frame references.
         */
        private volatile int m_RemainingZoomLevelNumber;
        private object m_StopSyncObj = new();    // Sync object for stop method.
        private int m_OriginFramesGotCount;
        private int m_OriginMetaFrameCount;

        private volatile bool m_IsToBeStopped;
        private volatile bool m_IsDone;

        List<string> m_LocalizerFilePaths = new List<string>();

        /// <summary>
        /// Creates concatenated image instance for WSILocalizerImage instance creation and other actions.
        /// </summary>
        /// <param name="CommonData">Common metadata of slide metadata.</param>
        /// <param name="ImageData">Whole Slide Micrpscopy Image module attributes.</param>
        /// <param name="MeasuresGroup">Pixel measures functional group attributes.</param>
        /// <param name="TotalColumns">Total pixel matrix columns of the concatenation.</param>
        /// <param name="TotalRows">Total pixel matrix rows of the concatenation.</param>
        /// <param name="ExampleTile"> Example tile for processing.</param>
        /// <param name="lWidth">Encoded width of pixel array of a tile.</param>
        /// <param name="lHeight">Encoded height of pixel array of a tile.</param>
        /// <param name="lBitDepth">Encoded allocated bit depth of a tile.</param>
        /// <param name="lChannelsPerImage">Encoded samples per pixel of a tile.</param>
        /// <param name="strPhotometricInterpretation">Encoded photometric interpretation.</param>
        /// <param name="eTransferSyntax">Encoded transfer syntax of a tile.</param>
        /// <param name="InstanceNumber">Intance Number of the first created image for concatatenation, the rest is determined by the constructor.</param>
        /// <param name="ZoomIndex">Multiresolution pyramid index.</param>
        internal WSILocalizerImage(CommonWSIMetadata CommonData, WholeSlideMicroscopyImageData ImageData, PixelMeasuresData MeasuresGroup, uint TotalColumns, uint TotalRows, byte[] ExampleTile,
            int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string strPhotometricInterpretation, WSITransferSyntaxes eTransferSyntax,
            int InstanceNumber = int.MinValue, int ZoomIndex = 0)
            : base(-1, CommonData, ImageData, MeasuresGroup, TotalColumns, TotalRows, null, null,
                      0, lWidth, lHeight, lBitDepth, lChannelsPerImage, strPhotometricInterpretation, eTransferSyntax, InstanceNumber, ZoomIndex)
        { }

        /// <summary>
        /// Creates standard navigation image instance for WSILocalizerImage instance creation and other actions.
        /// </summary>
        /// <param name="LocalizerInitData">Common multi-resolutionData of slide metadata.</param>
        /// <param name="IsStandardNavNeeded">Indicates enablity of standard navigation.</param>
        /// <param name="ZStackCountWithExtendedPlain">Depth of Z Stack of the first normal zoom instance</param>
        /// <param name="lWidth">Encoded width of pixel array of a tile.</param>
        /// <param name="lHeight">Encoded height of pixel array of a tile.</param>
        /// <param name="lBitDepth">Encoded allocated bit depth of a tile.</param>
        /// <param name="lChannelsPerImage">Encoded samples per pixel of a tile.</param>
        /// <param name="strPhotometricInterpretation">Encoded photometric interpretation.</param>
        /// <param name="eTransferSyntax">Encoded transfer syntax of a tile.</param>
        internal WSILocalizerImage(LocalizerInitData LocalizerInitData, bool IsStandardNavNeeded, int ZStackCountWithExtendedPlain,
            int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string strPhotometricInterpretation, WSITransferSyntaxes eTransferSyntax)
            : base(-1, LocalizerInitData.CommonData, LocalizerInitData.ImageData, LocalizerInitData.MeasuresGroup, LocalizerInitData.TotalColumns, LocalizerInitData.TotalRows, null, null,
                      0, lWidth, lHeight, lBitDepth, lChannelsPerImage, strPhotometricInterpretation, eTransferSyntax, LocalizerInitData.InstanceNumber, 1)
        {
            m_IsArchivingMode = LocalizerInitData.IsArchivingMode;

            // Only the original zoom level is marked ORIGINAL; any other level is DERIVED and
            // RESAMPLED.
            if (LocalizerInitData.ImageData.IsOriginalZoomLevel)
                SetDefaultImageType(ImageOriginTypes.ORIGINAL, ImageFlavorTypes.LOCALIZER);
            else
                SetDefaultImageType(ImageOriginTypes.DERIVED, ImageFlavorTypes.LOCALIZER, DerivedPixelTypes.RESAMPLED);

            SetWholeSlideMicroscopyImageModuleAttr(LocalizerInitData.TotalColumns, LocalizerInitData.TotalRows);
            ChangeDimensionOrganizationUIDs();

            // Without standard navigation the navigation module and sequence stay null, and no
            // zoom level countdown is kept.
            if (IsStandardNavNeeded)
            {
                // One countdown step per zoom level; see OnAllFramesMetadataAdded.
                m_RemainingZoomLevelNumber = (int)LocalizerInitData.ZoomLevelCount;
                m_NavigationSQSizeLimit = LocalizerInitData.NavigationSQSizeLimit;

                m_ReferencedImageNavigationModule = new(true);
                                   
                // The sequence pulls its items lazily through InternalFrameReferenceGetter while
                // the instance is written.
                m_ReferencedImageNavigationSequence = __WrapperFactory.Instance.NewDcmHugeSequence(InternalFrameReferenceGetter, Keyword.ReferencedImageNavigationSequence);        
                DataSet.Set(Keyword.ReferencedImageNavigationSequence, m_ReferencedImageNavigationSequence);
            }
        }

        internal void AddInstanceUIDVolSizePairAndInstanceUIDFrameSizePair(string InstanceUID, Size<uint> TotalSizes, Size<ushort> FrameSizes)
        {
            // Guarded by the same lock the getter uses, since the navigation module is read there
            // concurrently.
            lock (m_FrameRefSyncObj)
                    m_ReferencedImageNavigationModule.AddInstanceUIDVolSizePairAndInstanceUIDFrameSizePair(InstanceUID, TotalSizes, FrameSizes, TotalPixelMatrixColumns, TotalPixelMatrixRows);
        }

        /// <summary>
        /// Imports tile for concatenation
        /// </summary>
        /// <param name="stream">Stream with compressed tile.</param>
        internal void Import(Stream stream, int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string strPhotometricInterpretation, WSITransferSyntaxes eTransferSyntax, float OriginalCompression, string InputCompressionType)
        {
            DataSet.Import(stream, lWidth, lHeight, lBitDepth, lChannelsPerImage, strPhotometricInterpretation, eTransferSyntax, OriginalCompression, InputCompressionType);
            // Releases WriteInstance, which waits for the thumbnail pixel data before writing.
            m_ThumbnailAvailabilityEvent.Set();
        }

        internal bool WriteInstance(string transferSyntax, ITarget Target, uint FrameNumberToWrite)
        {
            bool isCompleted;

            try
            {
                // Waits for both the thumbnail pixel data from Import and for every announced
                // frame to arrive. Stop sets both events, so the flag is checked right after
                // waking.
                m_ThumbnailAvailabilityEvent.WaitOne();
                m_AllFrameRefAvailabilityEvent.WaitOne();

                if (m_IsToBeStopped)
                    return false;

                // The per-frame group is built here, after the waits, because the base hook
                // AddPerFrameFunctionalGroupsSequence is overridden to do nothing.
                PrepareFunctionalGroups();

                do
                {
                    if (m_IsToBeStopped)
                        return false;

                    string filePath;
                    // Each pass writes one instance. The loop runs until the call reports
                    // completion, so a size-limited navigation sequence spreads over several
                    // concatenation instances.
                    isCompleted = WriteInstance(transferSyntax, Target, 1, out filePath);

                    // The path is recorded before the stop check so CleanUp can delete this file
                    // too.
                    AddFilePath(filePath);

                    if (m_IsToBeStopped)
                        CleanUp();

                    // Items already written are dropped so the next instance's sequence holds only
                    // new references. The sequence is null when standard navigation was not
                    // requested.
                    m_ReferencedImageNavigationSequence?.Clear();

                } while (!isCompleted);

                if (m_IsToBeStopped)
                    return false;

                // After the last instance every queued frame reference must have been consumed by
                // the getter.
                if (m_ReferencedImageNavigationModule?.FrameReferenceCount > 0)
                    throw new InvalidOperationException("All frame references should have been written!");

                // Set under the stop lock; once done, Stop returns without signalling or deleting
                // anything.
                lock (m_StopSyncObj)
                    m_IsDone = true;

                return true;
            }
            catch
            {
                // Any failure removes every file this instance wrote before rethrowing.
                CleanUp();
                throw;
            }
        }

        /***********************************************
         * Add event handlers tp imaging engine
         * *********************************************/

        /// <summary>
        /// Handler for event trigger to add of metadata for a frame added to frame metadata queue in ImageBase class.
        /// </summary>
        /// <param name="sender">This is WSILocalizerImage chain. </param>
        /// <param name="e">Args which  includes event data.</param>
        internal void OnFrameMetadataAdded(object sender, FrameMetadataAddedEventArgs e)
        {
            MultiResolutionNavigationModule.FrameReference frameReference = new();

            frameReference.ReferencedSOPClassUID = e.ReferencedSOPClassUID;
            frameReference.ReferencedSOPInstanceUID = e.ReferencedSOPInstanceUID;
            frameReference.ReferencedFrameNumber = e.ReferencedFrameNumber;
            frameReference.AdjacentRowPixelSpacing = e.AdjacentRowPixelSpacing;
            frameReference.AdjacentColPixelSpacing = e.AdjacentColPixelSpacing;
            frameReference.ZOffsetinSlideCoordinateSystem = e.ZOffsetinSlideCoordinateSystem;
            frameReference.SamplesperPixel = e.SamplesperPixel;
            frameReference.OpticalPathIdentifier = e.OpticalPathIdentifier;
            frameReference.TopLeftColOfVolFrame = e.TopLeftColOfVolumeFrame;
            frameReference.TopLeftRowOfVolFrame = e.TopLeftRowOfVolumeFrame;

            lock (m_FrameRefSyncObj)
            {
                // Adding the reference and setting the event happen under one lock. This keeps
                // them from interleaving with the getter's reset when the queue empties.
                m_ReferencedImageNavigationModule.AddFrameReference(frameReference);
                m_FrameRefAvailabilityEvent.Set();
            }
        }

        /// <summary>
        /// Handler for event trigger to add of metadata for AllFramesMetadataAdded for zoom image instances in ImageBase class..
        /// </summary>
        /// <param name="sender">This is WSILocalizerImage chain. </param>
        /// <param name="e"> Args which  includes event data.</param>
        internal void OnAllFramesMetadataAdded(object sender, EventArgs e)
        {
            // Each finished zoom level counts down once. At zero the getter is woken so it can see
            // the end condition, even if no new frame reference arrives.
            lock (m_FrameRefSyncObj)
                if (--m_RemainingZoomLevelNumber is 0)
                    m_FrameRefAvailabilityEvent.Set();
        }

        /// <summary>
        /// Adds a frame reference while reading input slide images
        /// </summary>
        /// <param name="FrameMetadata">Functional group metadate of the tile.</param>
        /// <param name="isFrameMetadataPushed">True if tile metadata is already reached as the event triggerd. false if the tile metadata is came from pull style</param>
        internal void AddFrameMetadataFromZoomImage(FunctionalGroupsData FrameMetadata, bool isFrameMetadataPushed)
        {
            IsFrameMetadataPushed = isFrameMetadataPushed;         

            lock (m_FrameMetadataSyncObj)
            {
                MultiResolutionNavigationModule.FrameReference inReference = new();

                inReference.ZOffsetinSlideCoordinateSystem = FrameMetadata.ZOffsetinSlideCoordinateSystem;
                inReference.OpticalPathIdentifier = FrameMetadata.OpticalPathIdentifier;
                inReference.TopLeftColOfVolFrame = FrameMetadata.ColumnPositionInTotalImagePixelMatrix;
                inReference.TopLeftRowOfVolFrame = FrameMetadata.RowPositionInTotalImagePixelMatrix;

                // Counts frames announced by metadata; WriteInstance is released only when the
                // frames actually received reach this count.
                ++m_OriginMetaFrameCount;
            }
        }

        internal void OnAllFramesMetadataAvailable()
        {
            lock (m_FrameMetadataSyncObj)
            {
                m_IsAllFrameMetadataAvailable = true;

                // OnAllFramesMetadataAvailable and OnFrameAdded share this lock, so whichever of
                // them runs last sees both conditions and releases WriteInstance.
                if (m_IsAllFrameMetadataAvailable == true && m_OriginFramesGotCount == m_OriginMetaFrameCount)
                    m_AllFrameRefAvailabilityEvent.Set();
            }
        }

        internal void OnFrameAdded(object sender, FrameAddedEventArgs e)
        {
            lock (m_FrameMetadataSyncObj)
            {
                ++m_OriginFramesGotCount;

                if (m_IsAllFrameMetadataAvailable == true && m_OriginFramesGotCount == m_OriginMetaFrameCount)
                    m_AllFrameRefAvailabilityEvent.Set();
            }
        }

        internal void CleanUp()
        {
            foreach (var filePath in m_LocalizerFilePaths)
            {
                try
                {
                    // Null or empty paths are skipped. Delete errors are swallowed so the
                    // remaining files are still attempted.
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
                catch
                {
                }
            }

            m_LocalizerFilePaths.Clear();
        }

        internal void Stop()
        {
            lock (m_StopSyncObj)
            {
                // A finished write is not undone by a late Stop.
                if (m_IsDone)
                    return;

                EfficientSoUsableLocalizer.OnStandardLocalizerDone();
                // The flag is set before the events, so every thread woken below already sees it.
                m_IsToBeStopped = true;

                m_FrameRefAvailabilityEvent.Set();
                m_ThumbnailAvailabilityEvent.Set();
                m_AllFrameRefAvailabilityEvent.Set();
            }
        }


        #region Helper Functions

        /// <summary>
        /// Left empty on purpose; PrepareFunctionalGroups builds the sequence just before writing.
        /// </summary>
        protected internal override void AddPerFrameFunctionalGroupsSequence()
        {
        }

        /// <summary>
        /// Getter callback method for frame reference item.
        ///     Note:This method is subscribed to DicomHugeSequence and called in DicomHusgeSequence._FillBufferIfNeed() where it asks for filling Item read buffer.
        ///     So that all frames of localizer image can be read in this method.
        /// </summary>
        /// <param name="IsFirstIteratedFrame">Indicates if the frame is the first iterated frame to calculate dataset size.</param>
        /// <param name="IsUnderSizeCalculation">
        ///       True means call is executed for the purpose of calculation of item size which will be included in   Navigation Sequence
        ///       False means call is executed for the purpose of reading a frame reference.
        /// </param>
        /// <param name="IsLastFrameForInstance">Indicates if all frames have been read for the instance.</param>
        /// <returns>An IDcmDataSet which carries frame reference metadata to be included in navigation sequence. </returns>
        protected internal virtual IDcmDataSet InternalFrameReferenceGetter(bool IsFirstIteratedFrame, out bool IsUnderSizeCalculation, out bool IsLastFrameForInstance)
        {
            IsLastFrameForInstance = false;
            IsUnderSizeCalculation = false;

            // Blocks until a frame reference is queued, all zoom levels have finished, or Stop is
            // called; all three paths Set this event.
            m_FrameRefAvailabilityEvent.WaitOne();

            IDcmDataSet frameRefDataset;
            // Lock order is always m_FrameRefSyncObj first, then m_StopSyncObj. Stop takes only
            // m_StopSyncObj, so the two cannot deadlock.
            lock (m_FrameRefSyncObj)
            {
                frameRefDataset = m_ReferencedImageNavigationModule.GetFrameReference(TotalPixelMatrixColumns, TotalPixelMatrixRows, out int Count);
          
                // Stop (called by consumer thread) should wait this mutex to execute
                lock (m_StopSyncObj)
                {
                    // Checked under m_StopSyncObj so Stop cannot set the flag between this check
                    // and the reset below. A stopped getter reports the end of the sequence rather
                    // than waiting again.
                    if (m_IsToBeStopped)
                    {
                        IsLastFrameForInstance = true;
                        return null;
                    }
                    // With the queue drained, the next call must block until OnFrameMetadataAdded
                    // or OnAllFramesMetadataAdded sets the event again.
                    if (Count is 0)
                        m_FrameRefAvailabilityEvent.Reset();
                }

                // If the size approximations are greater than the size limit, avoid from adding it to the previous.
                if ((m_RemainingZoomLevelNumber is 0 && Count is 0)
                    || (m_NavigationSQSizeLimit != 0 && (m_ReferencedImageNavigationSequence as IDcmSequence).OverEstimatedSize >= m_NavigationSQSizeLimit * 1024 * 1024))
                {
                    // The event was just reset, but frames are still due for a later concatenation
                    // instance. Setting it again lets the getter for that instance run instead of
                    // blocking.
                    if (OverallFrameWrittenCount + NumberOfFrames < OverallFrameCount && Count is 0)
                        m_FrameRefAvailabilityEvent.Set();

                    IsLastFrameForInstance = true;
                    EfficientSoUsableLocalizer.OnStandardLocalizerDone();
                    return null;  
                }  
            }
           
            // Runs outside the locks; it only touches the returned dataset and this instance's
            // running size estimate.
            AccumulatedApproximatedSize += frameRefDataset.AccumulatedSizeChanges;

            return frameRefDataset;
        }
        
        protected internal override void SetOpticalPathModuleAttrs()
        {
            // Optical path attributes go only into a non-concatenated instance or the first part
            // of a concatenation.
            if (ConcatenationUID is null || InConcatenationNumber is 1)
                OpticalData.MergeAllOpticalPathsTo(DataSet, false);
        }

        protected override void OnFrameMetadataAdded(FrameMetadataAddedEventArgs e, ulong TileStreamSize, bool IsNewInstanceCreated)
        {
            //Thumbnail function group sequence will be not be added, because zoom image for MultiresRP, it is only evaluated for overview.
        }

        #endregion Helper Functions

        #region Helper Functions for Functional Groups Sequences

        private void PrepareFunctionalGroups()
        {
            // The localizer carries a single frame, so exactly one per-frame item is built below.
            FunctionalGroupsData data = new FunctionalGroupsData(WholeSlideMicroscopyImageData.XOffsetInSlideCoordinateSystem, WholeSlideMicroscopyImageData.YOffsetInSlideCoordinateSystem, 0, 1, 1, new int[1], false, null);

            if (CommonImageData.ExplicitDims != null)
            {
                data.DimensionIndexValues = new uint[CommonImageData.ExplicitDims.Length];
                // With one frame every dimension index value is 1, e.g. three explicit dimensions
                // give {1, 1, 1}.
                for (int idx = 0; idx < CommonImageData.ExplicitDims.Length; idx++)
                    data.DimensionIndexValues[idx] = 1;
            }

            PerFrameFunctionalGroupsSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.PerFrameFunctionalGroupsSequence);

            IDcmDataSet dataset = __WrapperFactory.Instance.NewDcmDataSet();
            PerFrameFunctionalGroupsSequence.Add(dataset);

            bool isFOVOffset = false;
            // Shared and per-frame item 0 are filled together; the two IsShared flags decide which
            // of them receives plane position and optical path identification.
            data.MergeAttrsTo(SharedFunctionalGroupsSequence[0], PerFrameFunctionalGroupsSequence[0],
                DataSet, CommonImageData.OpticalData.OpticalPathIdentifiers, PlanePositionIsShared,
                OpticalPathIdentificationIsShared, isFOVOffset, CommonImageData.IsSupportedDim(ExplicitDimensions.ZStack));

            DataSet.Set(Keyword.PerFrameFunctionalGroupsSequence, PerFrameFunctionalGroupsSequence);
        }

        /// <summary>
        /// Adds WSIMI (Whole Slide Macroscopy Image) attributes.
        /// </summary>
        /// <param name="columnNumber">Column size of concatention</param>
        /// <param name="RowNumber">Row size of concatenation</param>
        private void SetWholeSlideMicroscopyImageModuleAttr(uint columnNumber, uint RowNumber)
        {
            TotalPixelMatrixColumns = columnNumber;
            TotalPixelMatrixRows = RowNumber;
        }

        #endregion Helper Functions for Functional Groups Sequences

        private void AddFilePath(string FilePath)
        {
            // Written paths are read back by CleanUp on stop or failure.
            lock(m_LocalizerFilePaths)
            {
                m_LocalizerFilePaths.Add(FilePath);
            } 
        }
    }
}
