using Microsoft.Extensions.Localization;
using SlideConverter2.wrapper;
using SlideConverterManaged.XliffEnums;
using SlideConverterManagedInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SlideConverterManaged
{
    /// <summary>
    /// Converts slides with the converter engine (SlideConverter2): the values set here become the parameters of
    /// the engine, its events come back through <see cref="SlideConverter2CallbackWrapper"/> into the actions set here.
    /// </summary>
    public class SlideConverter : ISlideConverter, IDisposable
    {
        private ISlideConverter2? m_Converter;
        private readonly SlideConverter2CallbackWrapper m_CallbackWrapper;
        private Exception? m_LastError;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlideConverter"/> class with a converter engine of its own.
        /// </summary>
        /// <param name="stringLocalizer">Localizes the messages of the engine.</param>
        public SlideConverter(IStringLocalizer<SHAREDRESOURCES> stringLocalizer)
        {
            m_CallbackWrapper = new SlideConverter2CallbackWrapper(stringLocalizer);
            m_Converter = new SlideConverter2Class();
            m_Converter.SetCallback(m_CallbackWrapper);
        }

        /// <summary>
        /// Verifies a DICOM node with C-ECHO.
        /// </summary>
        /// <param name="strServer">Host name or address of the node.</param>
        /// <param name="strAet">Calling application entity title.</param>
        /// <param name="strAec">Called application entity title.</param>
        /// <param name="iPort">TCP/IP port of the node.</param>
        /// <param name="iSendingThreadLimit">Number of simultaneous sending threads.</param>
        /// <param name="lStatus">The status the node answered (0: success).</param>
        /// <param name="strError">The error text, if any.</param>
        /// <returns>True if the node answered.</returns>
        public static bool DicomCEcho(string strServer, string strAet, string strAec, int iPort, int iSendingThreadLimit, out long lStatus, out string strError)
        {
            ISlideConverter2 Converter = new SlideConverter2Class();
            return Converter.DicomCEcho(strServer, strAet, strAec, iPort, iSendingThreadLimit, out lStatus, out strError);
        }

        #region Actions

        /// <inheritdoc/>
        public Action<double> ProgressAction { set => m_CallbackWrapper.ProgressAction = value; }

        /// <inheritdoc/>
        public Action<double, string> MessageAction { set => m_CallbackWrapper.MessageAction = value; }

        /// <inheritdoc/>
        public Action<double, string> LocalizedMessageAction { set => m_CallbackWrapper.LocalizedMessageAction = value; }

        /// <inheritdoc/>
        public Action PreCachingStartedAction { set => m_CallbackWrapper.PreCachingStartedAction = value; }

        /// <inheritdoc/>
        public Action UploadingStartedAction { set => m_CallbackWrapper.UploadingStartedAction = value; }

        /// <inheritdoc/>
        public Action WaitingForResponseAction { set => m_CallbackWrapper.WaitingForResponseAction = value; }

        /// <inheritdoc/>
        public Action ConversionStartedAction { set => m_CallbackWrapper.ConversionStartedAction = value; }

        /// <inheritdoc/>
        public Action ConversionStoppedAction { set => m_CallbackWrapper.ConversionStoppedAction = value; }

        /// <inheritdoc/>
        public Action ConversionSuccessfulAction { set => m_CallbackWrapper.ConversionSuccessfulAction = value; }

        /// <inheritdoc/>
        public Action<long, long> ConversionResultAction { set => m_CallbackWrapper.ConversionResultAction = value; }

        /// <inheritdoc/>
        public Action<string, long> ConversionResultMessageAction { set => m_CallbackWrapper.ConversionResultMessageAction = value; }

        #endregion

        #region Results of the engine

        /// <inheritdoc/>
        public List<Tuple<int, string, object[]>> ConversionIssueMessages
        {
            get
            {
                List<Tuple<int, string, object[]>> listMessages = new List<Tuple<int, string, object[]>>();
                if (Converter.GetParameter(TDH_CONVERT_PARAMETERS.ConversionIssueMessages, out object oIssues) && oIssues is object[,] aIssues)
                {
                    // Row 0: issue code, row 1: localization key, row 2: arguments of the message.
                    for (int i = 0; i < aIssues.GetLength(1); i++)
                    {
                        listMessages.Add(Tuple.Create((int)aIssues[0, i], (string)aIssues[1, i], aIssues[2, i] as object[] ?? Array.Empty<object>()));
                    }
                }
                return listMessages.OrderByDescending(x => x.Item1).ToList();
            }
        }

        /// <inheritdoc/>
        public int DicomLastFrameNumberOnBotOverflow
        {
            get => Converter.GetParameter(TDH_CONVERT_PARAMETERS.DicomLastFrameNumberOnBotOverflow, out object oValue) ? (int)oValue : 0;
            set => SetParameter(TDH_CONVERT_PARAMETERS.DicomLastFrameNumberOnBotOverflow, value);
        }

        /// <inheritdoc/>
        public string? DicomLastSlideUID => Converter.GetParameter(TDH_CONVERT_PARAMETERS.DicomLastSlideUID, out object oValue) ? (string)oValue : null;

        /// <inheritdoc/>
        public string? DicomLastStudyInstanceUID => Converter.GetParameter(TDH_CONVERT_PARAMETERS.DicomLastStudyInstanceUID, out object oValue) ? (string)oValue : null;

        /// <inheritdoc/>
        public Exception? LastError => m_LastError;

        /// <inheritdoc/>
        public System.Drawing.Bitmap? PostConversionThumbnailImage =>
            Converter.GetParameter(TDH_CONVERT_PARAMETERS.PostConversionThumbnailImage, out object oValue) ? oValue as System.Drawing.Bitmap : null;

        #endregion

        #region Parameters

        /// <inheritdoc/>
        public bool AlwaysJpegInMrxsOutput { set => SetParameter(TDH_CONVERT_PARAMETERS.AlwaysJpegInMrxsOutput, value); }

        /// <inheritdoc/>
        public bool AnonymizeSlide { set => SetParameter(TDH_CONVERT_PARAMETERS.AnonymizeSlide, value); }

        /// <inheritdoc/>
        public bool ArchiveAnnotations { set => SetParameter(TDH_CONVERT_PARAMETERS.ArchiveAnnotations, value); }

        /// <inheritdoc/>
        public string BarcodeValueOverride { set => SetParameter(TDH_CONVERT_PARAMETERS.BarcodeValueOverride, value); }

        /// <inheritdoc/>
        public double Brightness { set => SetParameter(TDH_CONVERT_PARAMETERS.Brightness, value); }

        /// <inheritdoc/>
        public string ConnectionID { set => SetParameter(TDH_CONVERT_PARAMETERS.ConnectionID, value); }

        /// <inheritdoc/>
        public double Contrast { set => SetParameter(TDH_CONVERT_PARAMETERS.Contrast, value); }

        /// <inheritdoc/>
        public int ConversionParametersSetIndex { set => SetParameter(TDH_CONVERT_PARAMETERS.ConversionParametersSetIndex, value); }

        /// <inheritdoc/>
        public int SourceTimeSeriesIndex { set => SetParameter(TDH_CONVERT_PARAMETERS.SourceTimeSeriesIndex, value); }

        /// <inheritdoc/>
        public bool DicomIsConvertAnnotations { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomIsConvertAnnotations, value); }

        /// <inheritdoc/>
        public int DicomIsMergedChannels { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomIsMergedChannels, value); }

        /// <inheritdoc/>
        public bool DicomIsUseExtendedOffsetTable { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomIsUseExtendedOffsetTable, value); }

        /// <inheritdoc/>
        public int DicomMaxFrameNumberPerConcatenationInstance { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomMaxFrameNumberPerConcatenationInstance, value); }

        /// <inheritdoc/>
        public bool DicomOpticalPathIdentificationIsShared { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomOpticalPathIdentificationIsShared, value); }

        /// <inheritdoc/>
        public bool DicomPerformHardStop { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomPerformHardStop, value); }

        /// <inheritdoc/>
        public int DicomConnectionTimeoutInSeconds { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomConnectionTimeoutInSeconds, value); }

        /// <inheritdoc/>
        public int DicomPixelSizeAccuracyInDecimalDigits { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomPixelSizeAccuracyInDecimalDigits, value); }

        /// <inheritdoc/>
        public bool DicomPlanePositionIsShared { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomPlanePositionIsShared, value); }

        /// <inheritdoc/>
        public string DicomScpAec { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomScpAec, value); }

        /// <inheritdoc/>
        public string DicomScpAet { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomScpAet, value); }

        /// <inheritdoc/>
        public int DicomScpTcpIpPort { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomScpTcpIpPort, value); }

        /// <inheritdoc/>
        public int DicomSendingThreadLimit { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomSendingThreadLimit, value); }

        /// <inheritdoc/>
        public int DicomSubformat { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomSubformat, value); }

        /// <inheritdoc/>
        public int DicomSubformatCombined { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomSubformatCombined, value); }

        /// <inheritdoc/>
        public int DicomTileOrder { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomTileOrder, value); }

        /// <inheritdoc/>
        public int DicomTilePoolSize { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomTilePoolSize, value); }

        /// <inheritdoc/>
        public bool DicomUseBasicOffsetTable { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomUseBasicOffsetTable, value); }

        /// <inheritdoc/>
        public int DicomXYOffsetAccuracyInDecimalDigits { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomXYOffsetAccuracyInDecimalDigits, value); }

        /// <inheritdoc/>
        public int DicomZOffsetAccuracyInDecimalDigits { set => SetParameter(TDH_CONVERT_PARAMETERS.DicomZOffsetAccuracyInDecimalDigits, value); }

        /// <inheritdoc/>
        public bool ExportAnnotationMetadata { set => SetParameter(TDH_CONVERT_PARAMETERS.ExportAnnotationMetadata, value); }

        /// <inheritdoc/>
        public bool ExtendedFocusOnly { set => SetParameter(TDH_CONVERT_PARAMETERS.ExtendedFocusOnly, value); }

        /// <inheritdoc/>
        public double Gamma { set => SetParameter(TDH_CONVERT_PARAMETERS.Gamma, value); }

        /// <inheritdoc/>
        public int GeneratedPreviewImage { set => SetParameter(TDH_CONVERT_PARAMETERS.GeneratedPreviewImage, value); }

        /// <inheritdoc/>
        public bool GeneratedPreviewImageFillClientArea { set => SetParameter(TDH_CONVERT_PARAMETERS.GeneratedPreviewImageFillClientArea, value); }

        /// <inheritdoc/>
        public bool GenerateMRXSFile { set => SetParameter(TDH_CONVERT_PARAMETERS.GenerateMRXSFile, value); }

        /// <inheritdoc/>
        public object? InputConnection { set => SetParameter(TDH_CONVERT_PARAMETERS.InputConnection, value); }

        /// <inheritdoc/>
        public object? InputSlide { set => SetParameter(TDH_CONVERT_PARAMETERS.InputSlide, value); }

        /// <inheritdoc/>
        public SlideFormat InputSlideFormat { set => SetParameter(TDH_CONVERT_PARAMETERS.InputSlideFormat, (int)value); }

        /// <inheritdoc/>
        public string InputSlidePath { set => SetParameter(TDH_CONVERT_PARAMETERS.InputSlidePath, value); }

        /// <inheritdoc/>
        public int MaxNumberOfThreads { set => SetParameter(TDH_CONVERT_PARAMETERS.MaxNumberOfThreads, value); }

        /// <inheritdoc/>
        public int MaxNumberOfTransferredAnnotations { set => SetParameter(TDH_CONVERT_PARAMETERS.MaxNumberOfTransferredAnnotations, value); }

        /// <inheritdoc/>
        public bool MultiThreadedProcessing { set => SetParameter(TDH_CONVERT_PARAMETERS.MultiThreadedProcessing, value); }

        /// <inheritdoc/>
        public bool NonTiledTiffAutoSelectZoomLevel { set => SetParameter(TDH_CONVERT_PARAMETERS.NonTiledTiffAutoSelectZoomLevel, value); }

        /// <inheritdoc/>
        public bool NonTiledTiffOutput { set => SetParameter(TDH_CONVERT_PARAMETERS.NonTiledTiffOutput, value); }

        /// <inheritdoc/>
        public int NumberOfWorkingThreads { set => SetParameter(TDH_CONVERT_PARAMETERS.NumberOfWorkingThreads, value); }

        /// <inheritdoc/>
        public int OutputCompressionFactor { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputCompressionFactor, value); }

        /// <inheritdoc/>
        public int OutputCompressionType { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputCompressionType, value); }

        /// <inheritdoc/>
        public object? OutputConnection { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputConnection, value); }

        /// <inheritdoc/>
        public object? OutputSlide { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputSlide, value); }

        /// <inheritdoc/>
        public SlideFormat OutputSlideFormat { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputSlideFormat, (int)value); }

        /// <inheritdoc/>
        public string OutputSlidePath { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputSlidePath, value); }

        /// <inheritdoc/>
        public string OutputSlidePathSecondary { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputSlidePathSecondary, value); }

        /// <inheritdoc/>
        public object? OutputSlideSecondary { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputSlideSecondary, value); }

        /// <inheritdoc/>
        public int OutputTileHeight { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputTileHeight, value); }

        /// <inheritdoc/>
        public int OutputTileWidth { set => SetParameter(TDH_CONVERT_PARAMETERS.OutputTileWidth, value); }

        /// <inheritdoc/>
        public bool PostConversionThumbnailImageRetrieval { set => SetParameter(TDH_CONVERT_PARAMETERS.PostConversionThumbnailImageRetrieval, value); }

        /// <inheritdoc/>
        public object? RemnantInputSlide { set => SetParameter(TDH_CONVERT_PARAMETERS.RemnantInputSlide, value); }

        /// <inheritdoc/>
        public bool RemoveDXSpecific { set => SetParameter(TDH_CONVERT_PARAMETERS.RemoveDXSpecific, value); }

        /// <inheritdoc/>
        public double ResolutionX { set => SetParameter(TDH_CONVERT_PARAMETERS.ResolutionX, value); }

        /// <inheritdoc/>
        public double ResolutionY { set => SetParameter(TDH_CONVERT_PARAMETERS.ResolutionY, value); }

        /// <inheritdoc/>
        public int Rotation { set => SetParameter(TDH_CONVERT_PARAMETERS.Rotation, value); }

        /// <inheritdoc/>
        public bool SlideTransferOnly { set => SetParameter(TDH_CONVERT_PARAMETERS.SlideTransferOnly, value); }

        /// <inheritdoc/>
        public int ThreadDistributionStrategyAmongGroups { set => SetParameter(TDH_CONVERT_PARAMETERS.ThreadDistributionStrategyAmongGroups, value); }

        /// <inheritdoc/>
        public int ThreadPriority { set => SetParameter(TDH_CONVERT_PARAMETERS.ThreadPriority, value); }

        /// <inheritdoc/>
        public int TiffType { set => SetParameter(TDH_CONVERT_PARAMETERS.TiffType, value); }

        /// <inheritdoc/>
        public int TiledTiffOutputCompressionMode { set => SetParameter(TDH_CONVERT_PARAMETERS.TiledTiffOutputCompressionMode, value); }

        /// <inheritdoc/>
        public int TiledTiffSelectedZoomLevel { set => SetParameter(TDH_CONVERT_PARAMETERS.TiledTiffSelectedZoomLevel, value); }

        /// <inheritdoc/>
        public bool TiledTiffUseZeroBasedIndexInNames { set => SetParameter(TDH_CONVERT_PARAMETERS.TiledTiffUseZeroBasedIndexInNames, value); }

        /// <inheritdoc/>
        public bool TiledTiffWriteRGBTiles { set => SetParameter(TDH_CONVERT_PARAMETERS.TiledTiffWriteRGBTiles, value); }

        /// <inheritdoc/>
        public bool UseEnhancedColors { set => SetParameter(TDH_CONVERT_PARAMETERS.UseEnhancedColors, value); }

        /// <inheritdoc/>
        public int VolumeSlicingDirection { set => SetParameter(TDH_CONVERT_PARAMETERS.VolumeSlicingDirection, value); }

        /// <inheritdoc/>
        public int VolumeBinning { set => SetParameter(TDH_CONVERT_PARAMETERS.VolumeBinning, value); }

        /// <inheritdoc/>
        public int CTDicomMaxFrameCountPerInstance { set => SetParameter(TDH_CONVERT_PARAMETERS.CTDicomMaxFrameCountPerInstance, value); }

        #endregion

        #region Public functions

        /// <inheritdoc/>
        public bool GetParameter(TDH_CONVERT_PARAMETERS eParam, out object oValue)
        {
            return Converter.GetParameter(eParam, out oValue);
        }

        /// <inheritdoc/>
        public bool SetParameter(TDH_CONVERT_PARAMETERS eParam, object? oValue)
        {
            return Converter.SetParameter(eParam, oValue);
        }

        /// <inheritdoc/>
        public bool SetAnnotation(AnnotationType eAnnotationType, string strAnnotationName, string strAnnotationGUID, long[] aAnnotationCoords)
        {
            return Converter.SetAnnotation((int)eAnnotationType, strAnnotationName, strAnnotationGUID, aAnnotationCoords);
        }

        /// <inheritdoc/>
        public bool Reset()
        {
            return Converter.Reset();
        }

        /// <inheritdoc/>
        public bool Start()
        {
            m_LastError = null;
            try
            {
                return Converter.Start();
            }
            catch (Exception e)
            {
                m_LastError = e;
                return false;
            }
        }

        /// <inheritdoc/>
        public bool Stop()
        {
            return Converter.Stop();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            if (m_Converter == null)
            {
                return;
            }

            m_Converter.Stop();
            m_Converter = null;
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// The converter engine, while this instance is not disposed.
        /// </summary>
        private ISlideConverter2 Converter => m_Converter ?? throw new ObjectDisposedException(nameof(SlideConverter));
    }
}
