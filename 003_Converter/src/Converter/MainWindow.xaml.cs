/*
 * Runs a queue of slide conversion commands from the main window. The start/stop button toggles
 * m_bSetToStarted. StartConversion takes the head of m_Commands, and StartConvertingSlide prepares
 * that command before handing it to a BackgroundWorker. Preparing means resetting its fields,
 * rebuilding the converter and workers through InitConverter, and resolving server input and
 * output. Flags such as m_bIsConverting, m_bStopAll and m_cmdCurrent are shared between these
 * methods, the worker handlers and Window_Closing. Stopping is handed to the
 * m_bwConversionStopping worker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;
using SlideIO.wrapper;
using ClCHand.wrapper;
using SlideConverterManagedInterface;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using SlideConverterManaged;
using System.Data;
using Converter.Properties;
using System.Windows.Documents;
using SlideAC.wrapper;
using CommandLine;
using SlideReaderTDH.wrapper;
using System.Threading;
using Microsoft.Win32;
using SlideConverter2.wrapper;
using System.Text.Json;
using Converter.XliffEnums;
using SlideConverterManaged.XliffEnums;
using System.ComponentModel.Design;
using Converter.Common;

namespace Converter
{
    // <summary>
    // Interaction logic for MainWindow.xaml
    // </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Replaced by InitConverter for every started slide; the previous instance is disposed
        /// before a new one is created.
        /// </summary>
        private ISlideConverter m_SlideConverter = null;

        // Background Worker Threads
        private BackgroundWorker m_bwConvert = null;    
        /// <summary>
        /// Runs commands with isFolderAdd set, while m_bwConvert runs single-slide commands.
        /// </summary>
        private BackgroundWorker m_bwLister = null;   
        /// <summary>
        /// StopAllConversions starts this worker only when it is not already busy.
        /// </summary>
        private BackgroundWorker m_bwConversionStopping = null;   

        // Handling a list of commands to convert.
        private Command m_cmdCurrent = null;
        /// <summary>
        /// Set by StopAllConversions, and cleared on start or when stopping a DICOM upload is
        /// declined in the dialog.
        /// </summary>
        private Boolean m_bStopAll = false;
        /// <summary>
        /// Set just before a worker is started. While true, StartConversion returns at once and
        /// Window_Closing cancels the close.
        /// </summary>
        public Boolean m_bIsConverting = false;
        /// <summary>
        /// Set when the user tried to close the window while a conversion was running.
        /// </summary>
        private Boolean m_bIsClose = false;
        /// <summary>
        /// Mirrors the start/stop button; StartConversion does nothing unless it is true.
        /// </summary>
        private bool m_bSetToStarted = false;
        /// <summary>
        /// Reset to false each time StopAllConversions starts the stopping worker.
        /// </summary>
        private bool m_bStoppingAndClosing = false;

        // Threadpool size on upload and regionquery/imageread
        private int m_nMaxNrOfThreads = 0;
        /// <summary>
        /// This value and the maximum above are read from the thread slider's Value and Maximum at
        /// the start of each slide.
        /// </summary>
        private int m_nCurNrOfWorkingThreads = 0;
        /// <summary>
        /// Read from the priority slider at the start of each slide.
        /// </summary>
        private int m_nThreadPriority = 0;
        private int m_CallBOTOverflowEventCounter = 0;

        // SlideIO Related
        private SeSlideInOut m_slideInput = null;
        private SeSlideInOut m_slideInputRemnant = null;
        private SeSlideInOut m_slideOutput = null;

        /// <summary>
        /// Default projected slide size; the trailing comment gives its unit as megabytes.
        /// </summary>
        private const long clProjectedSlideSizeInBytesDefault = 1024; // MB
        private const int cMaxCallBOTOverflowEvent = 5;

        private string m_strOutputFolder = null;
        private string m_strOutputFolderCorrected = null;

        /// <summary>
        /// The conversion queue. StartConversion always begins from index 0, and its count sets the
        /// maximum of the overall progress bar.
        /// </summary>
        private ObservableCollection<Command> m_Commands = null;

        // Slide lister background worker has to store backgroundworker pointers, to stop them properly
        public List<BackgroundWorker> m_listBackgroundWorkers = null;

        public TreeClass m_TreeClass = null;
        public ServerTreeClass m_ServerTree = null;
        private FormatChecker m_FormatChecker = null;
        private Licence m_Licence = null;

        private ConfirmWindow m_dlgWarningStoppingDcmPacsUpload = null;
        private CBOTOverflowEvent m_BOTOverflowEvent = null;

        // mechanism for waiting on load project
        public FolderData m_SelectedServerOutputFolder = null;
        public ServerConnection m_connectionSelectedOutput = null;
        public ServerConnection m_connectionSelectedInput = null;

        // Dicom server
        public DicomServerData m_DicomOutputServerData =  null;

        // DICOM + WSI Stow-RS  Server
        public DicomServerDataStowRS m_DicomOutputServerDataStowRS =  null;

        /// <summary>
        /// Passed to every SlideConverter that InitConverter creates.
        /// </summary>
        private readonly Microsoft.Extensions.Localization.IStringLocalizer<SlideConverterManaged.XliffEnums.SHAREDRESOURCES> _sharedLocalizer = null;
        public readonly Microsoft.Extensions.Localization.IStringLocalizer<Converter.XliffEnums.RESOURCES> _resourceLocalizer = null;


        public bool m_bIsAutoStart = false;
        public bool m_bIsEdit = false;
        public static bool m_bIsManualExpand = false;

        // this process runs while the converter is running
        private Process m_processKeepAlive = null;

        private DispatcherTimer m_LicenseCheckTimer = null;

        // small helper to check if we are handling the last task
        public bool lastitem = false;

        /// <summary>
        /// Builds a fresh converter and wires its progress, message and flow callbacks. It then
        /// replaces all three BackgroundWorkers with new instances, each given its own handlers, so
        /// handlers from an earlier run do not pile up on the same worker. StartConvertingSlide
        /// calls it once per command, before starting a worker.
        /// </summary>
        private void InitConverter()
        {
            // Remove it to create a new converter
            if (m_SlideConverter != null)
            {
                // Disposed before the reference is dropped, so the old instance's resources are
                // released rather than left to finalization.
                m_SlideConverter.Dispose();
                m_SlideConverter = null;
            }

            // Create Slideconverter
            m_SlideConverter = new SlideConverterManaged.SlideConverter(_sharedLocalizer);

            // Set progress function
            m_SlideConverter.ProgressAction = OnProgressChanged;
            m_SlideConverter.MessageAction = OnConverterMessage;
            m_SlideConverter.LocalizedMessageAction = OnLocalizedConverterMessage;

            // Set conversion flow switchs
            m_SlideConverter.PreCachingStartedAction = OnPreCachingStarted;
            m_SlideConverter.UploadingStartedAction = OnUploadingStarted;
            m_SlideConverter.WaitingForResponseAction = OnWaitingForResponse;
            m_SlideConverter.ConversionStartedAction = OnConversionStarted;
            m_SlideConverter.ConversionStoppedAction = OnConversionStopped;
            m_SlideConverter.ConversionSuccessfulAction = OnConversionSuccessful;
            m_SlideConverter.ConversionResultAction = OnConversionResult;
            m_SlideConverter.ConversionResultMessageAction = OnConversionResultMessage;

            // BackgroundWorker captures the current synchronization context when RunWorkerAsync is
            // called. It raises ProgressChanged and RunWorkerCompleted through that context, so it
            // is installed before the workers are started.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            // Setting the field to null only drops the reference; the old worker is neither
            // cancelled nor unsubscribed here.
            if (m_bwConvert != null)
                m_bwConvert = null;
            m_bwConvert = new BackgroundWorker();
            m_bwConvert.WorkerSupportsCancellation = true;
            m_bwConvert.WorkerReportsProgress = true;
            m_bwConvert.DoWork += bwConvert_DoWork;
            m_bwConvert.ProgressChanged += bwConvert_ProgressChanged;
            m_bwConvert.RunWorkerCompleted += bwConvert_RunWorkerCompleted;

            if (m_bwLister != null)
                m_bwLister = null;
            // Background worker uses reportprogress and specialized functions in order to keep the GUI smooth.
            m_bwLister = new BackgroundWorker();
            m_bwLister.WorkerSupportsCancellation = true;
            m_bwLister.WorkerReportsProgress = true;
            m_bwLister.DoWork += bwLister_DoWork;
            m_bwLister.ProgressChanged += bwLister_ProgressChanged;
            m_bwLister.RunWorkerCompleted += bwLister_RunWorkerCompleted;

            // it can take some time to destroy a converter instance, due to file io and processing remaining data
            // to keep the UI interactive we do destroy the converter in an own thread
            if (m_bwConversionStopping != null)
                m_bwConversionStopping = null;
            m_bwConversionStopping = new BackgroundWorker();
            m_bwConversionStopping.DoWork += bwStopInnerConverter_DoWork;
            m_bwConversionStopping.RunWorkerCompleted += bwStopInnerConverter_RunWorkerCompleted;

            // The progress text postfix goes back to the transferring label at every converter
            // rebuild.
            m_strProgressTextPostfix = App.ResourceLocalizer.GetString(RESOURCES.labelProgressTextPostfixTransferring);

        }

        #region Convert GUI Functions

        /// <summary>
        /// Toggles the requested state. On start, the keep-alive process is launched before the
        /// queue starts. On stop, conversions are stopped first and the keep-alive process is
        /// killed afterwards.
        /// </summary>
        private void btnStartStopConversion_Click(object sender, RoutedEventArgs e)
        {          
            m_bSetToStarted = !m_bSetToStarted;
            UpdateStartStopButtonState(m_bSetToStarted);

            if (m_bSetToStarted)
            {
                TryStartKeepAliveProcess();
                m_bStopAll = false;
                StartConversion();
            }
            else
            {
                StopAllConversions();

                KillKeepAliveProcess(false);
            }
        }

        // Closing during a conversion stops it first: the window closes once the running job has stopped.
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The button is reset to the stopped state and a stop is requested. m_bIsClose records
            // that a close is pending.
            if (m_bIsConverting)
            {
                e.Cancel = true;
                m_bIsClose = true;
                SetToStarted(false);
                StopAllConversions();
                return;
            }

            // A close with no running conversion saves the defaults and ends the keep-alive
            // process.
            SaveDefaults();
            KillKeepAliveProcess(false);
        }

        /// <summary>
        /// Changes only the flag and the button appearance; it neither starts nor stops a
        /// conversion.
        /// </summary>
        public void SetToStarted(bool bStarted)
        {
            m_bSetToStarted = bStarted;
            UpdateStartStopButtonState(m_bSetToStarted);
        }

        /// <summary>
        /// Returns without effect if a conversion is running, the button is not in the started
        /// state, or the queue is empty. Otherwise it resets the overall progress bar. For five
        /// queued commands the maximum is 5 and the Tag reads "0/5".
        /// </summary>
        public void StartConversion()
        {
            if (m_bIsConverting || !m_bSetToStarted)
                return;

            if (m_Commands.Count == 0)
                return;

            // The head of the queue is always examined first, whatever its state.
            m_cmdCurrent = m_Commands[0];
           
            progressAllValue.Value = 0;
            progressAllValue.Maximum = m_Commands.Count();
            progressAllValue.Tag = 0.ToString() + "/" + m_Commands.Count().ToString();

            m_bStopAll = false;

            // Continue at next command if current is already finished (success, warning or error); Otherwise start with first command
            if (m_cmdCurrent.Status == ConvertStatus.Finished || m_cmdCurrent.Status == ConvertStatus.Warning || 
                m_cmdCurrent.Status == ConvertStatus.Error || m_cmdCurrent.Status == ConvertStatus.NotConnected)
            {
                ConvertNext(0);                            
            }
            else if (m_bIsAutoStart && m_cmdCurrent.Status != ConvertStatus.Waiting)
            {
                // In auto-start mode, a head command in any state other than Waiting, for example
                // InProgress, goes to ConvertNext instead of being started directly.
                ConvertNext(0);
            }
            else
            {
                // Reached for a Waiting command, or for any non-terminal state when not in
                // auto-start mode.
                StartConvertingSlide(m_cmdCurrent);
            }
        }

        /// <summary>
        /// Returns false when server input or output resolution fails; by then the command has been
        /// marked NotConnected or Error and CleanupConvert has run. Returns true once a worker has
        /// been started. The command fields are reset, the converter and workers are rebuilt, the
        /// thread settings are read and the connections are checked, in that order, before any
        /// server work.
        /// </summary>
        public bool StartConvertingSlide(Command c)
        {
            c.Status = ConvertStatus.InProgress;
            c.errormessage = string.Empty;
            c.subfoldercount = 0;
            c.Progress = 0;

            // Must come before RunWorkerAsync below, since it creates the workers that get
            // started.
            InitConverter();

            // The gross start time is taken after the converter rebuild, so the rebuild time is
            // not counted.
            c.conversionStartGross = DateTime.Now;

            c.ProgressText = App.returnStatusText(c.Status);

            progressAllValue.Maximum = m_Commands.Count();

            InitDeleteButton();
           
             m_nMaxNrOfThreads = (int)sliderThreadNumber.Maximum;
            m_nCurNrOfWorkingThreads = (int)sliderThreadNumber.Value;
            m_nThreadPriority = (int)sliderThreadPriority.Value;

            progressContent.Visibility = Visibility.Visible;

            CheckConnections(c);

           
            // Unsubscribes the overflow handler from the previous run so DoBOTOverFlowEvent is not
            // attached more than once.
            if (m_BOTOverflowEvent != null)
            {
                m_BOTOverflowEvent.BOTOverflowEventHadler -= DoBOTOverFlowEvent;
                m_BOTOverflowEvent = null;
            }


            // Commands whose caller is TMA skip both the server download and the output
            // resolution, and go straight to starting a worker.
            if (c.InputSlide.caller != CallerApp.TMA)
            {
                SeClientConnectionHandler in_connection = GetInputConnection(c);

                if (c.InputType == FileType.FT_CC_SERVER && in_connection != null)
                {
                    // Only Edit utilization asks for the force-anonymization flag. A null or false
                    // answer leaves swAnonymizeSlide unchanged.
                    if (c.InputSlide.utilization == (int)SlideUtilization.Edit)
                    {
                        // in an edit task we have to ask for the special force anonymize edit permission
                        bool? forceAnonymization = ConverterService.ConnectionPoolSingleton.Instance.GetForceAnonymizationFlag(in_connection, c.InputSlide.utilization);
                        if (forceAnonymization.HasValue && forceAnonymization.Value)
                        {
                            c.swAnonymizeSlide = true;
                        }
                    }

                    bool bSuccessDownload = false;

                    // Important: Use the utilization of the input slide and not that one from input folder. The latter may be: Download
                    if (c.isFolderAdd)
                    {
                        // Filled by GetDefaultFolder and appended to the error message when that
                        // call returns null.
                        int nApiErrorCode;
                        var inputFolderParams = ServerSlideHandling.GetDefaultFolder(c.InputServerFolder.servername, c.InputServerFolder.secureconnection, c.InputServerFolder.utilization,
                            c.InputServerFolder.username, c.InputServerFolder.password, c.InputServerFolder.id, c.InputServerFolder.sessionid, out nApiErrorCode);
                        if (inputFolderParams != null)
                        {
                            // Store folder params in command (important)
                            c.InputServerFolder.directorypath = inputFolderParams.directorypath;
                            c.InputServerFolder.displayname = inputFolderParams.displayname;
                            c.InputServerFolder.name = inputFolderParams.name;
                            c.InputServerFolder.path = inputFolderParams.path;

                            // Local output paths use a backslash, every other output type a
                            // forward slash. With OutputFolder "out" and folder name "Scans", a
                            // local output becomes "out\Scans[...]".
                            string outputDivider = c.OutputType == FileType.FT_LOCAL ? "\\" : "/";

                            // Requires output filename when converting slide folder. Set it to input folder - as default output settings are same than input
                            // (just a fallback - should not be happening in the future)
                            c.OutputFile = c.OutputFolder + outputDivider + inputFolderParams.name + "[...]";

                            bSuccessDownload = true;
                        }

                        if (!bSuccessDownload)
                        {
                            c.Status = ConvertStatus.Error;
                            c.errormessage = App.returnStatusText(ConvertStatus.DownloadError);
                            c.errormessage = AppendErrorCode(c.errormessage, nApiErrorCode);
                        }
                    }
                    else
                    {
                        // A return value of 0 is the only success value for a single slide.
                        int nApiErrorCode = ServerSlideHandling.GetSlideAndFolderParams(in_connection, c.InputSlide);

                        bSuccessDownload = nApiErrorCode == 0;

                        if (!bSuccessDownload)
                        {
                            // An expired or missing slot yields NotConnected instead of Error.
                            // StartConversion treats both as finished states when it restarts the
                            // queue.
                            if (ConverterService.ConnectionPoolSingleton.Instance.IsHResultSlotExpiredOrDoesNotExist((uint)nApiErrorCode))
                            {
                                c.Status = ConvertStatus.NotConnected;
                                c.errormessage = App.returnStatusText(c.Status);
                                c.errormessage = AppendErrorCode(c.errormessage, nApiErrorCode);
                            }
                            else
                            {
                                string strError = ConverterHelperWrapper.FormatErrorMessage(nApiErrorCode);

                                c.Status = ConvertStatus.Error;
                                // Falls back to the generic download error text when no formatted
                                // message exists for the code.
                                c.errormessage = strError == null ? App.returnStatusText(ConvertStatus.DownloadError) : strError;
                                c.errormessage = AppendErrorCode(c.errormessage, nApiErrorCode);
                            }

                            // In case of directory already exists,  especially for local directories (it can be empty), then choose a new one ....
                            if (Directory.Exists(c.OutputFile) && c.OutputType == FileType.FT_LOCAL && nApiErrorCode == -2130509568)
                            {
                                CreateLocalOutputFolder(c);
                            }
                        }
                    }


                    // Both folder and slide failures end here. The command is cleaned up and false
                    // is returned before m_bIsConverting is set and before any worker starts.
                    if (!bSuccessDownload)
                    {
                        c.finishedsuccess = false;
                        CleanupConvert(c);

                        return false;
                    }
                }

                // Runs for every non-TMA command, local input included. A failed resolve only
                // stops the command when the input or output is a server.
                var (isSuccess, errorcode) = App.ResolveOutput(c, SlideIsDirectory);

                if (!isSuccess)
                {
                    if (c.InputType == FileType.FT_CC_SERVER || c.OutputType == FileType.FT_CC_SERVER)
                    {
                        if (ConverterService.ConnectionPoolSingleton.Instance.IsHResultSlotExpiredOrDoesNotExist((uint)errorcode))
                        {
                            c.Status = ConvertStatus.NotConnected;
                            c.errormessage = App.returnStatusText(c.Status);
                            c.errormessage = AppendErrorCode(c.errormessage, errorcode);
                        }
                        else
                        {
                            var errorMessage = ConverterHelperWrapper.FormatErrorMessage(errorcode);
                            c.Status = ConvertStatus.Error;
                            // The formatted message is used only when it exists and the code is
                            // non-zero; otherwise the upload error text is shown.
                            c.errormessage = errorMessage != null && errorcode != 0 ? errorMessage : App.returnStatusText(ConvertStatus.UploadError);
                            c.errormessage = AppendErrorCode(c.errormessage, errorcode);
                        }
                        c.ProgressText = App.returnStatusText(c.Status);

                        c.finishedsuccess = false;
                        CleanupConvert(c);
                        return false;
                    }
                }
            }

            // Set before the worker starts, so a second StartConversion call or a window close in
            // the meantime sees an active conversion.
            m_bIsConverting = true;

            // Update the number of conversion attempts left.
            if (c.Status == ConvertStatus.InProgress && c.UpdateQueueNodeConversionAttemptCount(true))
                QueueDocument.Instance.Save();

            // Default (most of the time) : Only one command is sent as argument

            if (c.isFolderAdd)
            {
                // Both workers are new instances from InitConverter, so RunWorkerAsync is not
                // called on a worker that is still busy.
                m_bwLister.RunWorkerAsync(argument: c);
            }
            else
            {
                m_bwConvert.RunWorkerAsync(argument: c);
            }            
            return true;
        }

        /// <summary>
        /// Does nothing when no command has been taken from the queue. For DICOM or STOW-RS output
        /// during a running conversion, a modal dialog comes up first, with the window dimmed to
        /// half opacity. The stop goes ahead only depending on its answer.
        /// </summary>
        private void StopAllConversions()
        {
            if (m_cmdCurrent == null)
                return;

            m_bStopAll = true;

            if(m_cmdCurrent.OutputType == FileType.FT_DICOM_SERVER || m_cmdCurrent.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
            {
                if (m_bIsConverting)
                {
                    this.Opacity = 0.5;
                    if (m_dlgWarningStoppingDcmPacsUpload == null)
                    {
                        m_dlgWarningStoppingDcmPacsUpload = new ConfirmWindow(
                                                                                ConfirmWindow.DialogType.eOkCancel, 
                                                                                App.ResourceLocalizer.GetString(RESOURCES.labelConvertStatusWarning),
                                                                                App.ResourceLocalizer.GetString(RESOURCES.labelStoppingDcmServerUploadWarning)
                                                                            );
                        m_dlgWarningStoppingDcmPacsUpload.Owner = this;
                    }
                    
                    m_dlgWarningStoppingDcmPacsUpload.ShowDialog();

                    // When IsOK is false, the stop is abandoned: m_bStopAll is cleared and the
                    // button returns to the started state.
                    bool bStop = !m_dlgWarningStoppingDcmPacsUpload.IsOK;

                    // The dialog is discarded after each use, so the null check above builds a new
                    // one next time.
                    m_dlgWarningStoppingDcmPacsUpload = null;

                    this.Opacity = 1;

                    if (bStop)
                    {
                        m_bStopAll = false;

                        // switch back to start conversion
                        m_bSetToStarted = true;
                        UpdateStartStopButtonState(true);
                        return;
                    }
                }
            }

            // The busy check keeps repeated stop requests from starting a worker that is already
            // running, which RunWorkerAsync would reject.
            if (m_bwConversionStopping != null && m_bwConversionStopping.IsBusy == false)
            {
                m_bStoppingAndClosing = false;
                m_bwConversionStopping.RunWorkerAsync();
            }
        }
        #endregion

    }
}
