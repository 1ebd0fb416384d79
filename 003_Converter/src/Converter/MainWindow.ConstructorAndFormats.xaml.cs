/*
 * Builds the main conversion window and wires up its startup. The constructor creates the command
 * queue, format checker, licence, an hourly licence timer and the toolbar images, then loads the
 * saved queue into the list. It leaves most setting-driven setup to a Loaded handler: format
 * selection, thread sliders, output target, DICOM server data, logging, the directory monitor, and
 * a background worker that reattaches servers to queued commands. Format selection runs in both
 * directions between combo box item names and SlideFormat values. The preferred input must be
 * applied before the preferred output, because the allowed outputs depend on the selected input
 * item.
 */
using Accessibility;
using CommandLine;
using CommandLine.Text;
using Converter.DefaultParameters;
using Converter.SharedResources;
using Converter.XliffEnums;
using ConverterService;
using static ConverterService.ConnectionPool;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using SlideConverterManagedInterface;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Constants = Converter.SharedResources.Constants;
using MessageBox = System.Windows.Forms.MessageBox;
using Path = System.IO.Path;
using Point = System.Windows.Point;

namespace Converter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        string m_strOutputSlideID = string.Empty;
        DateTime m_timeLastCheck = System.DateTime.Now;
        /// <summary>
        /// Field initializers run before the constructor body, so App.ResourceLocalizer must
        /// already be usable when a window is created; the injected localizers are not assigned yet
        /// at this point.
        /// </summary>
        private string m_strProgressTextPostfix = App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelProgressTextPostfixTransferring);


        /// <summary>
        /// Extension lists are stored lowercase and without a leading dot; "tif" and "tiff" appear
        /// both here and in image_ext, so one extension can match more than one list.
        /// </summary>
        string[] hamamatsu_ext = new string[] {
                "ndpi", "ndpis", "vmu", "vms"
            };

        string[] aperio_ext = new string[] {
                "svs"
            };
        string[] tiff_ext = new string[] {
                "tif", "tiff"
            };

        string[] image_ext = new string[] {
                "bmp", "png", "jpg", "jp2", "tif", "tiff"
            };

        string[] dicom_ext = new string[] {
                "dcm"
            };

        string[] isyntax_ext = new string[] {
                "isyntax"
            };

        string[] microct_ext = new string[] {
            "raw"
        };

        public MainWindow(IStringLocalizer<SlideConverterManaged.XliffEnums.SHAREDRESOURCES> sharedLocalizer, IStringLocalizer<XliffEnums.RESOURCES> resourceLocalizer)
        {
            // GetCommandLineArgs puts the program path first, so this is true only when at least
            // one real argument follows it; for example "app.exe slide.mrxs" gives length 2 and
            // true. The flag is passed to the licence.
            bool bWithCommands = Environment.GetCommandLineArgs()?.Length > 1;

            _sharedLocalizer = sharedLocalizer;
            _resourceLocalizer = resourceLocalizer;

            // Named controls such as imageToolbar, btnSource and listFilesSelected are assigned
            // inside InitializeComponent, so it has to run before any of the lines below touch
            // them.
            InitializeComponent();

            // The collection must exist before LoadQueue fills it and before it becomes the list's
            // ItemsSource; OrderNumber starts at 0 and LoadQueue raises it past the highest loaded
            // ID.
            m_Commands = new ObservableCollection<Command>();
            OrderNumber = 0;

            m_listBackgroundWorkers = new List<BackgroundWorker>();

            m_TreeClass = new TreeClass();

            m_FormatChecker = new SlideConverterManaged.FormatChecker();

            // EnsureHandle creates the Win32 window handle before the window is shown, so the
            // licence receives a valid handle during construction.
            m_Licence = new Licence(new System.Windows.Interop.WindowInteropHelper(this).EnsureHandle(), bWithCommands);

            m_bIsAutoStart = false;
            m_bIsEdit = false;
            m_bIsManualExpand = true;

            QueueHasNotConnectedItems = false;

            // This runs after m_Licence is assigned, because it reads the licence state.
            UpdateInputAndOutputDropDownItemStatesBasedOnLicence();

            m_LicenseCheckTimer = new DispatcherTimer();
            m_LicenseCheckTimer.Tick += new EventHandler(licenseCheckTimer_Tick);
            // TimeSpan(1, 0, 0) is one hour, so the licence is rechecked hourly while the window
            // lives.
            m_LicenseCheckTimer.Interval = new TimeSpan(1, 0, 0);
            m_LicenseCheckTimer.Start();

            // Calling the tick handler once directly means the first check does not wait an hour;
            // it receives null sender and args, so the handler must not rely on them.
            licenseCheckTimer_Tick(null, null);

            MrxsInput.Default.Save();

            // An image file placed in the Resources folder beside the executable takes precedence;
            // without it, the image compiled into the assembly is used.
            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "toolbar-logo.png")))
            {
                Uri resourceUri = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "toolbar-logo.png"), UriKind.RelativeOrAbsolute);
                this.imageToolbar.Source = BitmapFrame.Create(resourceUri);
            }
            else
            {
                string assemblyName = GetType().Assembly.GetName().Name;
                string uri = string.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/Buttons/quadedor-logo-140x50-transp.png");
                imageToolbar.Source = new BitmapImage(new Uri(uri));
            }

            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "viewer-background.png")))
            {
                Uri resourceUri = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "viewer-background.png"), UriKind.RelativeOrAbsolute);
                this.msgCaseViewerInput.Source = BitmapFrame.Create(resourceUri);
            }
            else
            {
                string assemblyName = GetType().Assembly.GetName().Name;
                string uri = string.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/cv_greyed_icon_256x256.png");
                msgCaseViewerInput.Source = new BitmapImage(new Uri(uri));
            }

            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "cnv_switch_to_local.png")))
            {
                // Unlike the images above, the switch_to_* fields keep only a path string. The
                // fallback is a relative resource path, not a pack URI.
                switch_to_local = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "cnv_switch_to_local.png");
            }
            else
            {
                switch_to_local = @"Resources/Icons/Buttons/cnv_switch_to_local.png";
            }

            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "cnv_switch_to_server.png")))
            {
                switch_to_server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "cnv_switch_to_server.png");
            }
            else
            {
                switch_to_server = @"Resources/Icons/Buttons/cnv_switch_to_server.png";
            }

            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "cnv_switch_to_viewer.png")))
            {
                switch_to_viewer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "cnv_switch_to_viewer.png");
            }
            else
            {
                // The fallback file name for the viewer switch differs from the override file name
                // checked above.
                switch_to_viewer = @"Resources/Icons/Buttons/cnv_switch_to_cv.png";
            }

            // With the window as DataContext, bindings on btnSource resolve against the window's
            // own properties.
            btnSource.DataContext = this;

            listFilesSelected.ItemsSource = m_Commands; 
            // Sorting is applied to the default view, not the collection: m_Commands keeps
            // insertion order, while the list shows commands by ascending ID.
            CollectionViewSource.GetDefaultView(listFilesSelected.ItemsSource).SortDescriptions.Add(new SortDescription("ID", ListSortDirection.Ascending));

            // Commands loaded here do not reach commands_CollectionChanged, since that handler is
            // only attached in the Loaded handler.
            LoadQueue();

            m_TreeClass.initDrives(treeviewInputFolder);

            CheckKeepAliveProcess();

            // Everything in this handler runs once the window has been loaded, after the
            // constructor has finished.
            this.Loaded += (s, args) => 
            {

                // The handlers are attached before SetInOutFormats, so the programmatic selections
                // made there raise the selection-changed logic.
                this.comboboxInputFormat.SelectionChanged += comboboxInputFormat_SelectionChanged;
                this.comboboxOutputFormat.SelectionChanged += comboboxOutputFormat_SelectionChanged;
                SetInOutFormats();
                HandleOutputServerControlsVisibility();

                int nNumberOfCores = GetLogicalProcessorCount();

                // The thread count defaults to the logical processor count when the stored value
                // is 0. For example, 8 logical processors give a slider maximum of 8 and a saved
                // ThreadNumber of 8.
                sliderThreadNumber.Maximum = nNumberOfCores;

                if (Properties.Settings.Default.ThreadNumber == 0)
                {
                    Properties.Settings.Default.ThreadNumber = nNumberOfCores;
                    Properties.Settings.Default.Save();
                }

                sliderThreadNumber.Value = Properties.Settings.Default.ThreadNumber;
                sliderThreadPriority.Value = Properties.Settings.Default.ThreadPriority;

                // The ValueChanged handlers are attached only after the initial values are set, so
                // restoring the stored values does not trigger them.
                sliderThreadNumber.ValueChanged += sliderThreadNumber_ValueChanged;
                sliderThreadPriority.ValueChanged += sliderThreadPriority_ValueChanged;

                // An empty log folder setting is replaced with the My Documents folder and saved
                // immediately.
                if (Properties.Settings.Default.Logfolder == string.Empty)
                {
                    Properties.Settings.Default.Logfolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    Properties.Settings.Default.Save();
                }

                // DefaultOutputType 0 means local, 1 means server but only with MRXS output, 2
                // means DICOM, and 3 means STOW-RS. Any other case falls to the last branch. For
                // example, type 1 with DICOM output skips the server branch and selects local
                // because the output is not MRXS. A type of 5 with MRXS output checks nothing.
                if (Properties.Settings.Default.DefaultOutputType == 0)
                {
                    chbxLocalOutput.IsChecked = true;
                }
                else if (Properties.Settings.Default.DefaultOutputType == 1 && GetOutputFormat() == SlideFormat.MRXS)
                {
                    chbxServerOutput.IsChecked = true;
                }
                else if (Properties.Settings.Default.DefaultOutputType == 2)
                {
                    chbxDicomServerOutput.IsChecked = true;
                }
                else if (Properties.Settings.Default.DefaultOutputType == 3)
                {
                    chbxDicomServerOutputStowRS.IsChecked = true;
                }
                else if (GetOutputFormat() != SlideFormat.MRXS)
                {
                    chbxLocalOutput.IsChecked = true;
                }

                // The DICOM output target is built from the stored host, AE titles, port, sending
                // thread limit and hard-stop flag.
                m_DicomOutputServerData = new DicomServerData()
                {
                    servername = Properties.Settings.Default.DicomHostName,
                    aet = Properties.Settings.Default.DicomScpAet,
                    aec = Properties.Settings.Default.DicomScpAec,
                    port = Properties.Settings.Default.DicomScpTcpIpPort,
                    sendingthreadlimit = Properties.Settings.Default.DicomSendingThreadLimit,
                    performhardstop = Properties.Settings.Default.DicomPerformHardStop
                };

                if (Properties.Settings.Default.DicomHostName != null)
                {
                    txtDicomOutputServer.Text = Properties.Settings.Default.DicomHostName;
                }

                m_DicomOutputServerDataStowRS = new DicomServerDataStowRS()
                {
                    stowrs_url = (Properties.Settings.Default.DicomStowRsURL),
                    stowrs_username = Properties.Settings.Default.DicomStowRsUserName,
                    stowrs_password =  PasswordProtection.Unprotect(Properties.Settings.Default.DicomStowRsPassword),
                    stowrs_timeout = (Properties.Settings.Default.DicomStowRsTimeout)
                };

                // Later code gets an empty string rather than null when no password results.
                m_DicomOutputServerDataStowRS.stowrs_password ??= string.Empty;

                if (Properties.Settings.Default.DicomStowRsURL != null)
                {
                    txtDicomOutputServerStowRS.Text = Properties.Settings.Default.DicomStowRsURL;
                }

                txtOutputFolder.Text = Properties.Settings.Default.DefaultOutputFolder;

                // Only 0 selects the direct folder; every other stored value selects the parsed
                // folder.
                if (Properties.Settings.Default.DefaultOutputServerType == 0)
                {
                    chbxServerDirectFolder.IsChecked = true;

                } else
                {
                    chbxServerParsedFolder.IsChecked = true;
                }

                // The checkbox shows the inverse of the stored barcode setting.
                checkboxUseSlideNameAsBarcode.IsChecked = !Properties.Settings.Default.ServerSideBarcodeParsingUseBarcode;

                // SlideIsDirectory is the inverse of the stored "multiple slides in directories"
                // setting.
                SlideIsDirectory = !Properties.Settings.Default.OmeTiffMultipleSlidesInDirectories;
                ExpectDedicatedMasterFiles = Properties.Settings.Default.OmeTiffExpectDedicatedMasterFiles;

                // On each start, the input action is reset to "no action" and anonymization is
                // enabled and unchecked, whatever the previous session used.
                radioNoActionForInput.IsChecked = true;
                
                UpdateActionForInputSlideEnabledState();

                checkboxAnonymizeSlide.IsEnabled = true;
                checkboxAnonymizeSlide.IsChecked = false;
                HandleAnonymizeSlideCheckboxVisibilityState();

                m_Commands.CollectionChanged += new NotifyCollectionChangedEventHandler(commands_CollectionChanged);

                // This uses the same visibility condition as SetInOutFormats: the last folder is
                // only reselected when the case-viewer message is hidden.
                if (msgCaseViewerInput.Visibility != System.Windows.Visibility.Visible)
                {
                    SelectFolder(Properties.Settings.Default.LastFolder);
                }

                ConversionLog.Instance.ReNameLogFiles(Converter.Properties.Settings.Default.Logfolder);

                // Old log files are pruned only for a positive maximum age; 0 or below keeps them
                // all.
                if (Properties.Settings.Default.MaxAgeOfLogFilesInDays > 0)
                {
                    ConversionLog.Instance.UpdateLogFolder(Converter.Properties.Settings.Default.Logfolder, Properties.Settings.Default.MaxAgeOfLogFilesInDays);
                }

                if (Properties.Settings.Default.Logging)
                {
                    ConversionLog.Instance.Load();
                }

                txtOutputServerFolder.Text = string.Empty;
                txtOutputServer.Text = string.Empty;

                // With refresh set to false, bwConnectOutputServer_DoWork does not connect to the
                // output server; it only reattaches servers to the queued commands.
                bool refresh = false;
                spinnerFullWindow.Visibility = Visibility.Visible;

                BackgroundWorker bwConnectOutputServer = new BackgroundWorker();
                bwConnectOutputServer.DoWork += bwConnectOutputServer_DoWork;
                bwConnectOutputServer.RunWorkerCompleted += bwConnectOutputServer_RunWorkerCompleted;
                // RunWorkerAsync returns at once, so the spinner is collapsed just below while the
                // worker may still be running; RunWorkerCompleted collapses it again when it
                // finishes.
                bwConnectOutputServer.RunWorkerAsync(refresh);

                m_bSetToStarted = true;
                spinnerFullWindow.Visibility = Visibility.Collapsed;

                if (QueueHasNotConnectedItems)
                {
                    new ConfirmWindow(ConfirmWindow.DialogType.eOk, App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelConvertStatusInformation), App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelQueueHasNotConnectedItems)) { Owner = this }.ShowDialog();
                }

                DirMonitor = new ConverterService.DirectoryMonitor();
                HandleDirMonitorState(true);
                HandleDirMonitorButtonState();

                UpdateStartStopButtonState(true);

                TryStartKeepAliveProcess();               

                this.Title = "SlideMaster";

                // Without a licence for local MRXS output, an MRXS selection hides the local
                // folder and forces server output, overriding the choice made above.
                if (!m_Licence.ConvertToLocalMrxs && GetOutputFormat() == SlideFormat.MRXS)
                {
                    containerOutputFolder.Visibility = Visibility.Collapsed;
                    chbxServerOutput.IsChecked = true;
                }

                // Any version constant other than "RTM", compared case-insensitively, appends the
                // localized unreleased-version label to the title.
                if (!Constants.CURRENT_VERSION.Equals("RTM", StringComparison.OrdinalIgnoreCase))
                {
                    this.Title += " – " + App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelUnreleasedVersion);
                }
            };

            // Ctrl+P is bound as an input gesture for the connection pool command.
            ConnectionPoolCommand.InputGestures.Add(new KeyGesture(Key.P, ModifierKeys.Control));
        }

        /// <summary>
        /// Maps combo box item names to formats. Any unknown name, including null, gives MRXS. The
        /// image item maps to JPG, even though image_ext also lists other image types.
        /// </summary>
        public SlideFormat InputDropdownStringToFormat(string value)
        {
            switch (value)
            {
                case "inMrxs":
                    return SlideFormat.MRXS;
                case "inDicom":
                    return SlideFormat.DICOM;
                case "inISyntax":
                    return SlideFormat.ISYNTAX;
                case "inHamamatsu":
                    return SlideFormat.NDPI;
                case "inAperio":
                    return SlideFormat.SVS;
                case "inOmeTiff":
                    return SlideFormat.OME_TIFF;
                case "inRocheTiff":
                    return SlideFormat.ROCHE;
                case "inImage":
                    return SlideFormat.JPG;
                case "inMicroCT":
                    return SlideFormat.MICRO_CT;
                default:
                    return SlideFormat.MRXS;
            }
        }

        /// <summary>
        /// Maps output item names to formats in the same way; an unknown name also gives MRXS.
        /// </summary>
        public SlideFormat OutputDropdownStringToFormat(string value)
        {
            switch (value)
            {
                case "outMrxs":
                    return SlideFormat.MRXS;
                case "outDicom":
                    return SlideFormat.DICOM;
                case "outTiledTiff":
                    return SlideFormat.TIFF;
                case "outAperio":
                    return SlideFormat.SVS;
                case "outRoche":
                    return SlideFormat.ROCHE;
                case "outAnnotationXML":
                    return SlideFormat.ANNOTATION_XML;
                default:
                    return SlideFormat.MRXS;
            }
        }

        public SlideFormat GetInputFormat()
        {
            // A selection is required: a null SelectedValue makes ToString throw.
            string currentValue = comboboxInputFormat.SelectedValue.ToString();
            return InputDropdownStringToFormat(currentValue);
        }

        public SlideFormat GetOutputFormat()
        {
            string currentValue = comboboxOutputFormat.SelectedValue.ToString();
            return OutputDropdownStringToFormat(currentValue);
        }

        /// <summary>
        /// For a known non-MRXS format, the item is selected only when it is enabled; otherwise the
        /// selection and the saved preference stay as they are. For example, a preferred DICOM
        /// input with inDicom disabled leaves both unchanged. MRXS and every unlisted value select
        /// inMrxs and persist MRXS as the preferred input.
        /// </summary>
        public void SetInputFormat(SlideFormat inputformat)
        {
            switch (inputformat)
            {
                case SlideFormat.DICOM:
                    if (inDicom.IsEnabled)
                    {
                        comboboxInputFormat.SelectedValue = "inDicom";
                        break;
                    }
                    break;
                case SlideFormat.ISYNTAX:
                    if (inISyntax.IsEnabled)
                    {
                        comboboxInputFormat.SelectedValue = "inISyntax";
                        break;
                    }
                    break;
                case SlideFormat.SVS:
                    if (inAperio.IsEnabled)
                    {
                        comboboxInputFormat.SelectedValue = "inAperio";
                        break;
                    }
                    break;
                case SlideFormat.NDPI:
                    if (inHamamatsu.IsEnabled)
                    {
                        comboboxInputFormat.SelectedValue = "inHamamatsu";
                        break;
                    }
                    break;
                case SlideFormat.OME_TIFF:
                    if (inOmeTiff.IsEnabled)
                    {
                        comboboxInputFormat.SelectedValue = "inOmeTiff";
                        break;
                    }
                    break;
                case SlideFormat.ROCHE:
                    if (inRocheTiff.IsEnabled)
                    {
                        comboboxInputFormat.SelectedValue = "inRocheTiff";
                        break;
                    }
                    break;
                case SlideFormat.JPG:
                    if (inImage.IsEnabled)
                    {
                        comboboxInputFormat.SelectedValue = "inImage";
                        break;
                    }
                    break;
                case SlideFormat.MICRO_CT:
                    if (inMicroCT.IsEnabled)
                    {
                        comboboxInputFormat.SelectedValue = "inMicroCT";
                        break;
                    }
                    break;
                default:
                    comboboxInputFormat.SelectedValue = "inMrxs";
                    Properties.Settings.Default.PreferredInputFormat = (int)SlideFormat.MRXS;
                    Properties.Settings.Default.Save();
                    break;
            }
        }

        public void SetInputFormat()
        {
            // The stored integer is cast to the enum unchecked; a value with no matching case ends
            // in the default branch and is reset to MRXS.
            SetInputFormat((SlideFormat)(Properties.Settings.Default.PreferredInputFormat));
        }

        /// <summary>
        /// The allowed outputs depend on the selected input. MRXS input allows DICOM, SVS, ROCHE,
        /// TIFF and annotation XML, each only when enabled. Micro-CT input allows only DICOM. Any
        /// other input leaves the combo box alone and resets the saved preference to MRXS. For
        /// example, OME-TIFF input with a preferred DICOM output keeps the current output item but
        /// saves MRXS.
        /// </summary>
        public void SetOutputFormat(SlideFormat outputformat)
        {
            if (comboboxInputFormat.SelectedValue.ToString() == "inMrxs" )
            {
                switch (outputformat)
                {
                    case SlideFormat.DICOM:
                        if (outDicom.IsEnabled)
                        {
                            comboboxOutputFormat.SelectedValue = "outDicom";
                            break;
                        }
                        break;
                    case SlideFormat.SVS:
                        if (outAperio.IsEnabled)
                        {
                            comboboxOutputFormat.SelectedValue = "outAperio";
                            break;
                        }
                        break;
                    case SlideFormat.ROCHE:
                        if (outRoche.IsEnabled)
                        {
                            comboboxOutputFormat.SelectedValue = "outRoche";
                            break;
                        }
                        break;
                    case SlideFormat.TIFF:
                        if (outTiledTiff.IsEnabled)
                        {
                            comboboxOutputFormat.SelectedValue = "outTiledTiff";
                            break;
                        }
                        break;
                    case SlideFormat.ANNOTATION_XML:
                        if (outAnnotationXML.IsEnabled)
                        {
                            comboboxOutputFormat.SelectedValue = "outAnnotationXML";
                            break;
                        }
                        break;
                    default:
                        comboboxOutputFormat.SelectedValue = "outMrxs";
                        Properties.Settings.Default.PreferredOutputFormat = (int)SlideFormat.MRXS;
                        Properties.Settings.Default.Save();
                        break;
                }   
            }
            else if (comboboxInputFormat.SelectedValue.ToString() == "inMicroCT")
            {
                switch (outputformat)
                {
                    case SlideFormat.DICOM:
                        if (outDicom.IsEnabled)
                        {
                            comboboxOutputFormat.SelectedValue = "outDicom";
                            break;
                        }
                        break;
                    
                    // For micro-CT input, a preferred TIFF falls here, selects outMrxs and saves
                    // MRXS; a preferred DICOM with outDicom disabled changes nothing.
                    default:
                        comboboxOutputFormat.SelectedValue = "outMrxs";
                        Properties.Settings.Default.PreferredOutputFormat = (int)SlideFormat.MRXS;
                        Properties.Settings.Default.Save();
                        break;
                }
            }
            else
            {
                Properties.Settings.Default.PreferredOutputFormat = (int)SlideFormat.MRXS;
                Properties.Settings.Default.Save();
            }
        }

        public void SetOutputFormat()
        {
            SetOutputFormat((SlideFormat)(Properties.Settings.Default.PreferredOutputFormat));
        }

        /// <summary>
        /// The input is applied first because SetOutputFormat branches on the input item that is
        /// currently selected.
        /// </summary>
        public void SetInOutFormats()
        {
            if (msgCaseViewerInput.Visibility != System.Windows.Visibility.Visible)
            {
                SetInputFormat();
                SetOutputFormat();
            }
        }

        public void AddCommand(Command cmd)
        {
            m_Commands.Add(cmd);
        }

        /// <summary>
        /// This repeats the slider setup from the Loaded handler, then copies the slider values
        /// into the fields used by the conversion. The int casts truncate the slider's double
        /// values. Conversion starts only when not stopped and the list holds at least one command.
        /// </summary>
        public void HandleAutomaticStart()
        {
            int nNumberOfCores = GetLogicalProcessorCount();

            sliderThreadNumber.Maximum = nNumberOfCores;

            if (Properties.Settings.Default.ThreadNumber == 0)
            {
                Properties.Settings.Default.ThreadNumber = nNumberOfCores;
                Properties.Settings.Default.Save();
            }

            sliderThreadNumber.Value = Properties.Settings.Default.ThreadNumber;
            sliderThreadPriority.Value = Properties.Settings.Default.ThreadPriority;

            m_nMaxNrOfThreads = (int)sliderThreadNumber.Maximum;
            m_nCurNrOfWorkingThreads = (int)sliderThreadNumber.Value;
            m_nThreadPriority = (int)sliderThreadPriority.Value;

            if (!m_bStopAll && listFilesSelected.Items.Count > 0)
            {
                StartConversion();
            }
        }

        /// <summary>
        /// Unchecks btnSource and turns off its third state before switching to the server view.
        /// </summary>
        public void setLocalView()
        {
            btnSource.IsChecked = false;
            btnSource.IsThreeState = false;
            ServerView();
        }

        /// <summary>
        /// Load calls the callback once per stored command and returns its own result. Null entries
        /// are skipped. OrderNumber ends one above the highest ID: IDs 3, 7 and 5 raise it to 4,
        /// then 8, and then leave it at 8.
        /// </summary>
        public bool LoadQueue()
        {
            return QueueDocument.Instance.Load(
                (cmd) =>
                {
                    if (cmd != null)
                    {
                        AddCommand(cmd);

                        if (cmd.ID >= OrderNumber)
                        {
                            OrderNumber = cmd.ID + 1;
                        }
                    }
                });
        }

        /// <summary>
        /// Runs on a worker thread. e.Result carries a default server folder, or stays null when
        /// nothing is found or refresh is false.
        /// </summary>
        private void bwConnectOutputServer_DoWork(object sender, DoWorkEventArgs e)
        {
            bool refresh = (bool)e.Argument;
            e.Result = null;

            var notconnected = new List<Tuple<string, string, bool>>();

            if (refresh)
            {
                // An empty stored password stays empty; any other value is unprotected.
                // Utilization 0 means import and every other value means export.
                var loginInfo = new ServerLoginWindow.LoginInfo()
                {
                    servername = Properties.Settings.Default.DefaultOutputServer,
                    username = Properties.Settings.Default.DefaultOutputUsername,
                    password = (Properties.Settings.Default.DefaultOutputPassword == string.Empty ? string.Empty : PasswordProtection.Unprotect(Properties.Settings.Default.DefaultOutputPassword)),
                    secureconnection = Properties.Settings.Default.DefaultOutputSecureConnection,
                    utilization = (Properties.Settings.Default.DefaultOutputUtilization == 0 ? ServerLoginWindow.Utilization.Import : ServerLoginWindow.Utilization.Export)
                };

                var client = ConnectionPoolSingleton.Instance.ConnectServer(loginInfo.servername, loginInfo.username, loginInfo.password, loginInfo.secureconnection, (int)loginInfo.utilization, true, out var message, out var metadata, out var result);
                if (client != null)
                {
                    m_connectionSelectedOutput = new ServerConnection()
                    {
                        client = client,
                        server = loginInfo.servername,
                        secure = loginInfo.secureconnection,
                        username = loginInfo.username,
                        password = loginInfo.password
                    };

                    SetOutputLoginInfoAsync(true);
                }
                else
                {
                    // A failed connection is recorded as server, user and secure flag, and both
                    // the selected connection and the shared login info are cleared.
                    notconnected.Add(new Tuple<string, string, bool>(loginInfo.servername, loginInfo.username, loginInfo.secureconnection));

                    m_connectionSelectedOutput = null;
                    ServerLoginWindow.LoginInfoInstance = null;

                    SetOutputLoginInfoAsync(false);
                }

                if (Properties.Settings.Default.DefaultOutputServerFolder != string.Empty)
                {
                    try
                    {
                        ((ClCHand.wrapper.ISeClientConnectionHandler)client).GetFolderContent(Properties.Settings.Default.DefaultOutputServerFolder, null, out _, out _, out _, out _, out _, out _, out _);

                        var folder = ServerSlideHandling.GetDefaultFolder(m_connectionSelectedOutput, Properties.Settings.Default.DefaultOutputServerFolder);
                        e.Result = folder;
                    }
                    catch (Exception)
                    {
                        e.Result = null;
                    }
                }
            }

            // Commands that came from the TMA or external-command callers, and those already in
            // Error or Warning, are skipped; AttachServers may add entries to notconnected.
            foreach (var command in m_Commands)
            {
                if (command.InputSlide.caller != CallerApp.TMA && command.InputSlide.caller != CallerApp.ExternalCommand && command.Status != ConvertStatus.Error && command.Status != ConvertStatus.Warning)
                {
                    AttachServers(command, notconnected);
                }
            }
            // True only when the queue is non-empty and at least one connection failed; with
            // refresh false this depends only on what AttachServers records.
            QueueHasNotConnectedItems = m_Commands.Count != 0 && notconnected.Count != 0;
        }

        /// <summary>
        /// Raised on the thread that started the worker, here the UI thread, so controls can be
        /// updated directly.
        /// </summary>
        private void bwConnectOutputServer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                var folder = e.Result as FolderData;
                // The default folder is applied only when no server folder is shown yet, so a
                // folder chosen while the worker ran is kept.
                if (folder != null && txtOutputServerFolder.Text.Trim() == string.Empty)
                {
                    m_SelectedServerOutputFolder = folder;
                    SetCCPath(folder, folder.path, folder.serverpath, folder.directorypath);
                }
            }

            SetStartButton();
            spinnerFullWindow.Visibility = Visibility.Collapsed;

            if (QueueHasNotConnectedItems)
            {
                new ConfirmWindow(ConfirmWindow.DialogType.eOk, App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelConvertStatusInformation), App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelQueueHasNotConnectedItems)) { Owner = this }.ShowDialog();
            }
        }

        /// <summary>
        /// Recomputed on every add, remove or reset. For example, 3 finished out of 10 commands
        /// sets the Tag to "3/10" and the bar maximum to 10; the console lines print the same two
        /// counts.
        /// </summary>
        private void commands_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Console.WriteLine("finished" + m_Commands.Count(x => x.Status == ConvertStatus.Finished).ToString());
            Console.WriteLine("all " + m_Commands.Count.ToString());

            int nFinishedItems = m_Commands.Count(x => x.Status == ConvertStatus.Finished);

            progressAllValue.Tag = nFinishedItems.ToString() + "/" + m_Commands.Count.ToString();
            progressAllValue.Maximum = m_Commands.Count;
        }

        /// <summary>
        /// Stores the chosen folder and shows it as "server (user)" plus the directory path; the
        /// path argument is not read here.
        /// </summary>
        public void SetCCPath(FolderData folder, string path, string serverpath, string directorypath)
        {
            m_SelectedServerOutputFolder = folder;

            txtOutputServer.Text = serverpath + " (" + folder.username + ")";
            txtOutputServerFolder.Text = directorypath;
        }

        /// <summary>
        /// Whitespace is trimmed first, then every trailing backslash. For example, "  C:\data\\ "
        /// becomes "C:\data", and a drive root "C:\" becomes "C:".
        /// </summary>
        private string CorrectPath(string strSource)
        {
            if (strSource == string.Empty)
            {
                return string.Empty;
            }

            char[] charsToTrim = { '\\' };

            return strSource.Trim().TrimEnd(charsToTrim);
        }
    }
}
