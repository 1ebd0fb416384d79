using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using SlideConverterManagedInterface;

namespace Converter
{
    /// <summary>
    /// One conversion job of the queue: its input, its output, the conversion switches and its state.
    /// The job list shows it, so the state it displays raises property changes.
    /// </summary>
    public class Command : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private int m_iID = -1; // not queued
        private ConvertStatus m_eStatus;
        private int m_iProgress;
        private string m_strProgressText;
        private string m_strFolderInfo;
        private string m_strErrorMessage = string.Empty;
        private SlideData m_InputSlide;
        private string m_strOutputFile;
        private string m_strOutputFolder;
        private Command m_ProgressCommand;

        // job state shown in the job list
        public int ID { get { return m_iID; } set { m_iID = value; OnPropertyChanged(); } }
        public ConvertStatus Status { get { return m_eStatus; } set { m_eStatus = value; OnPropertyChanged(); } }
        public int Progress { get { return m_iProgress; } set { m_iProgress = value; OnPropertyChanged(); } }
        public string ProgressText { get { return m_strProgressText; } set { m_strProgressText = value; OnPropertyChanged(); } }
        public string FolderInfo { get { return m_strFolderInfo; } set { m_strFolderInfo = value; OnPropertyChanged(); } }
        public string errormessage { get { return m_strErrorMessage; } set { m_strErrorMessage = value; OnPropertyChanged(); } }
        public bool isWarning { get; set; }
        public string isWarningMessage { get; set; }
        public bool finishedsuccess { get; set; }
        public long ConversionHResult { get; set; }

        // input
        public SlideData InputSlide { get { return m_InputSlide; } set { m_InputSlide = value; OnPropertyChanged(); } }
        public FileType InputType { get; set; }
        public SlideFormat InputFormat { get; set; }
        public ServerConnection InputConnection { get; set; }
        public FolderData InputServerFolder { get; set; }
        public int InputUtilization { get; set; }
        public List<string> ListInputSlideFilesToHandle { get; set; }

        // output
        public string OutputFile { get { return m_strOutputFile; } set { m_strOutputFile = value; OnPropertyChanged(); } }
        public string OutputFolder { get { return m_strOutputFolder; } set { m_strOutputFolder = value; OnPropertyChanged(); } }
        public SlideFormat OutputFormat { get; set; }
        public FileType OutputType { get; set; }
        public SlideData OutputSlide { get; set; }
        public ServerConnection OutputConnection { get; set; }
        public FolderData OutputServerFolder { get; set; }
        public ServerFolderType OutputServerFolderType { get; set; }
        public string OutputServerPath { get; set; }
        public BarcodeSource OutputBarcodeSource { get; set; }
        public bool SendDicomSeriesUID { get; set; }
        public int ThumbnailImage { get; set; }

        // folder conversion
        public bool isFolderAdd { get; set; }
        public bool isSubFolderConverting { get; set; }
        public int subfoldercount { get; set; }
        public Command progressCommand { get { return m_ProgressCommand; } set { m_ProgressCommand = value; OnPropertyChanged(); } }
        public List<SubCommand> failed_commands { get; set; }
        public List<Tuple<string, int>> finished_commands { get; set; }

        // conversion log
        public DateTime conversionStartGross { get; set; }
        public DateTime conversionEndGross { get; set; }
        public DateTime conversionStartNet { get; set; }
        public DateTime conversionEndNet { get; set; }
        public List<string> convertlog { get; set; } = new List<string>();

        // switches: action for the input slide after the conversion
        public int swActionForInputSlideOfFinishedConversions { get; set; }
        public int swActionForInputSlideOfWarningConversions { get; set; }
        public int swActionForInputSlideOfFailedConversions { get; set; }
        public string swFinishedMoveFolder { get; set; }
        public string swWarningMoveFolder { get; set; }
        public string swFailedMoveFolder { get; set; }

        // switches: general
        public bool swAnonymizeSlide { get; set; }
        public bool swTransferOnly { get; set; }
        public bool swArchiveAnnotations { get; set; }
        public bool swExportAnnotationMetadata { get; set; }
        public bool swCopyOrganStaining { get; set; }
        public bool swExtendedFocusOnly { get; set; }
        public bool swRotate { get; set; }
        public string swBarcodeParseRegex { get; set; }
        public double swXResolution { get; set; }
        public double swYResolution { get; set; }
        public int swZoomlevelResolution { get; set; }
        public int swOutputTileSize { get; set; }
        public int swMaxNumberOfTransferredAnnotations { get; set; }
        public bool swChangeOutputCompression { get; set; }
        public int swSelectedOutputCompressionType { get; set; }
        public int swSelectedOutputCompressionFactor { get; set; }

        // switches: Hamamatsu view
        public double swHamaBrightness { get; set; }
        public double swHamaContrast { get; set; }
        public double swHamaGamma { get; set; }

        // switches: TIFF and tiled TIFF
        public bool swTiffCompressionChange { get; set; }
        public int swTiffCompressionType { get; set; }
        public int swTiffCompressionRate { get; set; }
        public int swTiffType { get; set; }
        public bool swTiffZeroBasedIndex { get; set; }
        public int swTiledTiffCompressionType { get; set; }
        public int swTiledTiffCompressionRate { get; set; }
        public int swTiledTiffColor { get; set; }
        public int swTiledTiffFileGeneration { get; set; }
        public bool swNonTiledTiffOutput { get; set; }
        public bool swNonTiledTiffAutoSelectZoomLevel { get; set; }

        // switches: DICOM
        public int swDicomMaxFrame { get; set; }
        public bool swDicomBasicOffset { get; set; }
        public bool swDicomUseExtendedOffsetTable { get; set; }
        public bool swDicomConvertAnnotations { get; set; }
        public int swDicomDepthAcc { get; set; }
        public bool swDicomOpticalRef { get; set; }
        public int swDicomPixelAcc { get; set; }
        public bool swDicomPlanePos { get; set; }
        public int swDicomTilePool { get; set; }
        public int swDicomXYAcc { get; set; }
        public int swDicomSubtype { get; set; }
        public string swDicomHostName { get; set; }
        public string swDicomScpAec { get; set; }
        public string swDicomScpAet { get; set; }
        public int swDicomScpTcpIpPort { get; set; }
        public int swDicomSendingThreadLimit { get; set; }
        public bool swDicomPerformHardStop { get; set; }
        public string swDicomStowRsURL { get; set; }
        public string swDicomStowRsUserName { get; set; }
        public string swDicomStowRsPassword { get; set; }
        public int swDicomStowRsSendingThreadLimit { get; set; }
        public bool swDicomStowRsPerformHardStop { get; set; }
        public int swDicomStowRsTimeoutInSeconds { get; set; }

        // switches: volume (micro CT)
        public int swVolumeSlicingDirection { get; set; }
        public int swVolumeBinning { get; set; }
        public bool swCTDicomOverrideDefaultMaxFrameCountPerInstance { get; set; }
        public int swCTDicomMaxFrameCountPerInstance { get; set; }

        // node of this job in the queue document (Queue.xml)
        public XElement QueueNode { get; set; }

        public bool BuildQueueNode()
        {
            return QueueDocument.Instance.BuildXMLNode(QueueNode, this);
        }

        public bool DeleteQueueNode()
        {
            return QueueDocument.Instance.RemoveXMLItem(ID);
        }

        public bool UpdateQueueNodeConversionStatus()
        {
            return QueueDocument.Instance.UpdateXMLNodeConversionStatus(QueueNode, this);
        }

        public bool UpdateQueueNodeOutputFileName()
        {
            return QueueDocument.Instance.UpdateXMLNodeOutputFileName(QueueNode, this);
        }

        public bool UpdateQueueNodeDeleteFlag()
        {
            return QueueDocument.Instance.UpdateXMLNodeDeleteFlag(QueueNode, this);
        }

        // true: one more attempt, false: one less, null: no attempt yet
        public bool UpdateQueueNodeConversionAttemptCount(bool? bIncrement = null)
        {
            return QueueDocument.Instance.UpdateXMLNodeConversionAttemptCount(QueueNode, bIncrement);
        }
    }
}
