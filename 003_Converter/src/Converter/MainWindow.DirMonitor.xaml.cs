/*
 * Connects the main window to the directory monitor and drives parts of the GUI.
 * HandleDirMonitorState installs the window's callbacks on DirMonitor and starts, restarts or
 * stops it from the saved settings. The monitor then hands found slides to
 * DirMonitorAddSlideToQueue, which builds a queued Command, applies the folder-monitoring
 * post-conversion actions, resolves an output and adds the command to m_Commands; monitored paths
 * that are still in progress are fed back to the monitor as a blacklist. The GUI part swaps the
 * start/stop button visuals, reflects licence state in button styles and drop-down items, and
 * starts or stops a keep-alive process that sits next to the running executable. The folder tree
 * loads its children lazily, and its selection is rebuilt into a path that feeds the file list and
 * the LastFolder setting, while DirSearchFiles and DirSearchDirs recursively collect matching
 * slide files or slide directories for a BackgroundWorker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ClCHand;
using Converter.XliffEnums;
using ConverterService;
using static ConverterService.ConnectionPool;
using Microsoft.Win32;
using SlideConverterManagedInterface;

namespace Converter
{
    public partial class MainWindow : Window {

        #region directory monitor
        /// <summary>
        /// Callback given to DirMonitor as SlideAddedAction. It turns one detected slide into a
        /// queued folder-monitoring Command and, once an output is resolved, adds it to the queue
        /// and may trigger an automatic start.
        /// </summary>
        public void DirMonitorAddSlideToQueue(string strInputSlidePath, SlideFormat eInputSlideFormat, int iTimeSeriesIndex, List<string> listSlideFilesToHandle, bool bKeepFiles)
        {
            // De-duplication: a slide is skipped when a folder-monitoring command with the same
            // path and the same time series index already exists in any status other than Finished
            // or Warning. A slide that has already ended as Finished or Warning can be queued
            // again.
            if (m_Commands.Any(x => x.InputSlide.caller == CallerApp.FolderMonitoring && x.InputSlide.path == strInputSlidePath && x.InputSlide.time_series_index == iTimeSeriesIndex && x.Status != ConvertStatus.Finished && x.Status != ConvertStatus.Warning)) {return;}

            Command c = new Command {
                ID = OrderNumber,
                InputFormat = eInputSlideFormat,
                InputType = FileType.FT_LOCAL,
                InputSlide = new SlideData {
                    isFolderAdd = false,
                    path = strInputSlidePath,
                    name = Path.GetFileName(strInputSlidePath),
                    inputtype = FileType.FT_LOCAL,
                    caller = CallerApp.FolderMonitoring,
                    time_series_index = iTimeSeriesIndex,
                },
                ThumbnailImage = 0,
                swBarcodeParseRegex = string.Empty,
                finishedsuccess = false,
                Status = ConvertStatus.Queued,
                ProgressText = App.returnStatusText(ConvertStatus.Queued)
            };
            // Directory monitor parameters are loaded first, so the post-conversion assignments
            // below override whatever they set for these fields.
            App.LoadParametersDirMonitor(c);
            
            // directory monitor post conversion actions overrides settings
            if (bKeepFiles)
            {
                // bKeepFiles forces action 0 for both finished and warning conversions, and no
                // move folders are set for them.
                c.swActionForInputSlideOfFinishedConversions = 0;
                c.swActionForInputSlideOfWarningConversions = 0;
            } else {
                // Action 1 when the matching delete setting is on, otherwise 2 together with the
                // configured move folder. Example: DeleteInputSlideOnFinishedConversion false
                // gives 2 and FinishedMoveFolder.
                c.swActionForInputSlideOfFinishedConversions = Converter.Properties.Settings.Default.DeleteInputSlideOnFinishedConversion ? 1 : 2;
                c.swFinishedMoveFolder = Converter.Properties.Settings.Default.FinishedMoveFolder;
                c.swActionForInputSlideOfWarningConversions = Converter.Properties.Settings.Default.DeleteInputSlideOnWarningConversion ? 1 : 2;
                c.swWarningMoveFolder = Converter.Properties.Settings.Default.WarningMoveFolder;
            }
            // Failed conversions always get action 2 with FailedMoveFolder, whatever bKeepFiles
            // says.
            c.swActionForInputSlideOfFailedConversions = 2;
            c.swFailedMoveFolder = Converter.Properties.Settings.Default.FailedMoveFolder;
            c.ListInputSlideFilesToHandle = listSlideFilesToHandle;

            // Only Item1 of the tuple is used; it tells whether an output could be assigned to the
            // command.
            bool bAssigned = App.ResolveOutput(c, SlideIsDirectory).Item1;

            // without output path, we can't convert slide
            if (!bAssigned)
            {
                return;
            }

            // Order matters: the command is added to the queue before UpdateQueuePostConnection
            // and HandleAutomaticStart act on it.
            AddExternalCommand(c);
            UpdateQueuePostConnection(c, false);

            HandleAutomaticStart();
        }

        /// <summary>
        /// Callback given to DirMonitor as SlideBatchAddedAction; it saves the queue document once
        /// the monitor reports a batch, instead of after each slide.
        /// </summary>
        private void DirMonitorSlideBatchAddedToQueue()
        {
            QueueDocument.Instance.Save();
        }

        /// <summary>
        /// Registers a path as stuck with the monitor, but only when monitoring is enabled and the
        /// command was created by folder monitoring; commands added in other ways are ignored.
        /// </summary>
        private void DirMonitorRegisterSlideAsStucked(Command c, string strFullPath)
        {
            if (DirMonitor.Enabled && c.InputSlide.caller == CallerApp.FolderMonitoring)
            {
                DirMonitor.RegisterAsStucked(strFullPath);
            }
        }

        /// <summary>
        /// Callback given to DirMonitor as SignSlideAsStuckedAction. Nothing happens without a
        /// current command, because the null check short-circuits before RenameSlide is called.
        /// </summary>
        private void DirMonitorSignSlideAsStucked(string strFullPath, SlideFormat eInputSlideFormat)
        {
            if (m_cmdCurrent != null && RenameSlide(strFullPath, DirectoryMonitor.StuckedSlidePrefix, eInputSlideFormat))
            {
                // After a successful rename, a Finished command is lowered to Warning and a
                // Warning stays Warning; other statuses are left as they are, but the warning text
                // is added in every case.
                if (m_cmdCurrent.Status == ConvertStatus.Finished || m_cmdCurrent.Status == ConvertStatus.Warning)
                {
                    m_cmdCurrent.Status = ConvertStatus.Warning;
                }
                AddWarningText(m_cmdCurrent, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputRenamed));
            }
        }

        /// <summary>
        /// Callback given to DirMonitor as GetSlideBlackListFunc: returns the input paths of
        /// folder-monitoring commands that are InProgress at this moment. Commands without
        /// InputSlide are skipped so that reading caller cannot fail on them.
        /// </summary>
        private List<string> DirMonitorGetSlideBlackList()
        {
            return m_Commands.Where(x => x.InputSlide != null && x.InputSlide.caller == CallerApp.FolderMonitoring && x.Status == ConvertStatus.InProgress).Select(x => x.InputSlide.path).ToList();
        }

        /// <summary>
        /// Re-applies the current settings and flags to a running monitor by turning it off and on
        /// again, with ReadInitialFolderContentOnEnable set to true for that re-enable. Has no
        /// effect when the monitor is disabled.
        /// </summary>
        public void LoadNewDirMonitorItemsToQueue()
        {
            if (DirMonitor.Enabled)
            {
                DirMonitor.Enabled = false;
                DirMonitor.ReadInitialFolderContentOnEnable = true;
                DirMonitor.MonitoredFolder = Converter.Properties.Settings.Default.MonitoredFolder;
                DirMonitor.MonitoredFormat = (SlideFormat)Converter.Properties.Settings.Default.PreferredMonitoredFormat;
                DirMonitor.SlideIsDirectory = SlideIsDirectory;
                DirMonitor.ExpectDedicatedMasterFiles = ExpectDedicatedMasterFiles;
                DirMonitor.Enabled = true;
            }
        }

        /// <summary>
        /// Installs the four callbacks on every call, before any enable, so they are in place when
        /// the monitor starts. It then chooses between restart, start and stop from the saved
        /// settings and from whether the monitored folder exists.
        /// </summary>
        public void HandleDirMonitorState(bool bReadInitialFolderContent)
        {
            DirMonitor.SlideAddedAction = DirMonitorAddSlideToQueue;
            DirMonitor.SlideBatchAddedAction = DirMonitorSlideBatchAddedToQueue;
            DirMonitor.SignSlideAsStuckedAction = DirMonitorSignSlideAsStucked;
            DirMonitor.GetSlideBlackListFunc = DirMonitorGetSlideBlackList;

        // Monitoring runs only when the setting is on and the monitored folder exists; otherwise
        // the else branch below stores the format and disables the monitor.
        if (Converter.Properties.Settings.Default.DirectoryMonitoring && Directory.Exists (Converter.Properties.Settings.Default.MonitoredFolder))
            {
                if (DirMonitor.Enabled)
                {
                    // A running monitor is restarted only when the folder or the format changed;
                    // the restart always sets ReadInitialFolderContentOnEnable to true. With
                    // neither changed, nothing is touched.
                    if (DirMonitor.MonitoredFolder != Converter.Properties.Settings.Default.MonitoredFolder ||
                        (int)DirMonitor.MonitoredFormat != Converter.Properties.Settings.Default.PreferredMonitoredFormat)
                    {
                        DirMonitor.Enabled = false;
                        DirMonitor.ReadInitialFolderContentOnEnable = true;
                        DirMonitor.MonitoredFolder = Converter.Properties.Settings.Default.MonitoredFolder;
                        DirMonitor.MonitoredFormat = (SlideFormat)Converter.Properties.Settings.Default.PreferredMonitoredFormat;
                        DirMonitor.SlideIsDirectory = SlideIsDirectory;
                        DirMonitor.ExpectDedicatedMasterFiles = ExpectDedicatedMasterFiles;
                        DirMonitor.Enabled = true;
                    }
                }
                else
                {
                    // For a disabled monitor, a changed folder or format forces reading the
                    // initial content; otherwise the caller decides. Example: same folder, same
                    // format and bReadInitialFolderContent false give false, so the monitor starts
                    // without reading the initial content.
                    bool bReadFromNew = (DirMonitor.MonitoredFolder != Converter.Properties.Settings.Default.MonitoredFolder ||
                        (int)DirMonitor.MonitoredFormat != Converter.Properties.Settings.Default.PreferredMonitoredFormat) ? true : bReadInitialFolderContent;
                    DirMonitor.Enabled = false;
                    DirMonitor.ReadInitialFolderContentOnEnable = bReadFromNew;
                    DirMonitor.MonitoredFolder = Converter.Properties.Settings.Default.MonitoredFolder;
                    DirMonitor.MonitoredFormat = (SlideFormat)Converter.Properties.Settings.Default.PreferredMonitoredFormat;
                    DirMonitor.SlideIsDirectory = SlideIsDirectory;
                    DirMonitor.ExpectDedicatedMasterFiles = ExpectDedicatedMasterFiles;
                    DirMonitor.Enabled = true;
                }
            }
            else
            {
                // The format is still stored while disabling, so a later call that compares
                // against it sees the latest setting.
                DirMonitor.MonitoredFormat = (SlideFormat)Converter.Properties.Settings.Default.PreferredMonitoredFormat;
                DirMonitor.Enabled = false;
            }
        }

        /// <summary>
        /// The monitoring toggle is usable only while the configured folder exists; when it is
        /// missing, the button is also unchecked, whatever DirMonitor.Enabled says.
        /// </summary>
        public void HandleDirMonitorButtonState()
        {
            if (Directory.Exists(Converter.Properties.Settings.Default.MonitoredFolder))
            {
                btnDirectoryMonitoring.IsEnabled = true;
                btnDirectoryMonitoring.IsChecked = DirMonitor.Enabled;
            }
            else
            {
                btnDirectoryMonitoring.IsEnabled = false;
                btnDirectoryMonitoring.IsChecked = false;
            }
        }

        /// <summary>
        /// Pushes the window's current SlideIsDirectory flag to the monitor without restarting it.
        /// </summary>
        public void UpdateDirMonitorSlideIsDirectoryFlag()
        {
            DirMonitor.SlideIsDirectory = SlideIsDirectory;
        }

        /// <summary>
        /// Pushes the window's current ExpectDedicatedMasterFiles flag to the monitor without
        /// restarting it.
        /// </summary>
        public void UpdateDirMonitorExpectDedicatedMasterFilesFlag()
        {
            DirMonitor.ExpectDedicatedMasterFiles = ExpectDedicatedMasterFiles;
        }

#endregion directory monitor

        #region GUI
        /// <summary>
        /// bSetToStarted true shows the stop icon and the localized stop label, false shows the
        /// start icon and label. The icons are loaded through a pack URI built from this assembly's
        /// name.
        /// </summary>
        private void UpdateStartStopButtonState(bool bSetToStarted) {
            string sbasename = this.GetType().Assembly.GetName().Name;
            if (bSetToStarted) {
                string sUri = string.Format("pack://application:,,,/{0};component/{1}", sbasename, "Resources/Icons/Buttons/stop.png");
                startButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(sUri));
                startButtonText.Text = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelButtonStopConverting);
            }
            else {
                string sUri = string.Format("pack://application:,,,/{0};component/{1}", sbasename, "Resources/Icons/Buttons/start2.png");
                startButtonImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(sUri));
                startButtonText.Text = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelButtonStartConverting);
            }
        }

        private void SetStartButtonState(bool bEnable) {
            if (bEnable) {
                btnStartStopConversion.IsEnabled = true;
            }
            else {
                btnStartStopConversion.IsEnabled = false;
            }
        }

        /// <summary>
        /// Without the licence right for local conversion, the output folder container is hidden
        /// and server output is forced on.
        /// </summary>
        public void ResetOutputLogin() {
            if (m_Licence.ConvertToLocalMrxs) {
                containerOutputFolder.Visibility = Visibility.Visible;
            }
            else {
                containerOutputFolder.Visibility = Visibility.Collapsed;
                chbxServerOutput.IsChecked = true;
            }
            // utilization 1 hides the input slide action container and 0 shows it. Any other
            // value, or a missing tree or connection (the null-conditional result is then null),
            // leaves its visibility as it is.
            if (m_ServerTree?.m_connectionServer?.utilization == 1) {
                containerActionForInputSlide.Visibility = Visibility.Collapsed;
            }
            if (m_ServerTree?.m_connectionServer?.utilization == 0) {
                containerActionForInputSlide.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Looks for a process named KEEP_ALIVE_PROCESS_NAME whose executable is in the same
        /// directory as this program's executable, and stores the first match in
        /// m_processKeepAlive. The field is cleared first, so it is null when there is no match.
        /// </summary>
        public bool CheckKeepAliveProcess() {
            Process[] KeepAliveProcessses = Process.GetProcessesByName(KEEP_ALIVE_PROCESS_NAME);
            m_processKeepAlive = null;
            if (KeepAliveProcessses != null) {
                foreach (Process p in KeepAliveProcessses) {
                    if (Path.GetDirectoryName(p.MainModule.FileName) == Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName)) {
                        m_processKeepAlive = p;
                        break;
                    }
                }
            }
            return (m_processKeepAlive != null);
        }

        /// <summary>
        /// Returns true when a matching keep-alive process is already running or one could be
        /// started from KEEP_ALIVE_PROCESS_NAME.exe next to this executable. A missing file, or an
        /// exception from Start, which is swallowed, gives false.
        /// </summary>
        public bool TryStartKeepAliveProcess() {
            bool bRetVal = false;
            if (CheckKeepAliveProcess()) {
                bRetVal = true;
            }
            else {
                string sKeepAlivePath = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), KEEP_ALIVE_PROCESS_NAME + ".exe"); ;
                if (File.Exists(sKeepAlivePath)) {
                    m_processKeepAlive = new Process();
                    m_processKeepAlive.StartInfo.UseShellExecute = false;
                    m_processKeepAlive.StartInfo.FileName = sKeepAlivePath;
                    try {
                        m_processKeepAlive.Start();
                        bRetVal = true;
                    }
                    catch { }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Looks up the process first when no reference is held. With bCheckQueueContent true, the
        /// kill happens only when every command in m_Commands is Finished; with false it happens
        /// regardless. If Kill throws, the exception is swallowed and the reference is kept.
        /// </summary>
        public void KillKeepAliveProcess(bool bCheckQueueContent) {
            if (m_processKeepAlive == null) {
                CheckKeepAliveProcess();
            }
            if (m_processKeepAlive != null) {
                if ((bCheckQueueContent && m_Commands.Count(x => (x.Status != ConvertStatus.Finished)) == 0) || (bCheckQueueContent == false)) {
                    try {
                        m_processKeepAlive.Kill();
                        m_processKeepAlive = null;
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Maps the licence activation state to button styles: Activated gives the normal styles,
        /// ReactivationComingSoon the warning styles, and Unknown, NotActivated or any other state
        /// the error styles.
        /// </summary>
        void licenseCheckTimer_Tick(object sender, EventArgs e) {
            string sExpirationDate;
            Licence.ActivationState as2 = m_Licence.ActivationInfo(out sExpirationDate);
            switch (as2) {
                case Licence.ActivationState.Activated:
                    btnInfo.Style = base.FindResource("ButtonStyle") as Style;
                    btnHelp.Style = base.FindResource("ToggleSettingsButtonStyle") as Style;
                    break;
                case Licence.ActivationState.ReactivationComingSoon:
                    btnInfo.Style = base.FindResource("ButtonStyleWarning") as Style;
                    btnHelp.Style = base.FindResource("ToggleSettingsButtonStyleWarning") as Style;
                    break;
                case Licence.ActivationState.Unknown:
                case Licence.ActivationState.NotActivated:
                default:
                    btnInfo.Style = base.FindResource("ButtonStyleError") as Style;
                    btnHelp.Style = base.FindResource("ToggleSettingsButtonStyleError") as Style;
                    break;
            }
        }

        /// <summary>
        /// The current selections are captured before the licence setters update the items' states.
        /// The output setters receive the selected input format, so the output items available
        /// depend on the input chosen.
        /// </summary>
        void UpdateInputAndOutputDropDownItemStatesBasedOnLicence() {
            ComboBoxItem cbi = comboboxInputFormat.SelectedItem as ComboBoxItem;
            ComboBoxItem cbo = comboboxOutputFormat.SelectedItem as ComboBoxItem;
            
            m_Licence.setInMrxs(inMrxs);
            m_Licence.setInDicom(inDicom);
            m_Licence.setInISyntax(inISyntax);
            m_Licence.setInAperio(inAperio);
            m_Licence.setInHamamatsu(inHamamatsu);
            m_Licence.setInOmeTiff(inOmeTiff);
            m_Licence.setInRocheTiff(inRocheTiff);
            m_Licence.setInImage(inImage);
            m_Licence.setInMicroCT(inMicroCT);

            SlideFormat sf = GetInputFormat();
            m_Licence.setOutMrxs(outMrxs, sf);
            m_Licence.setOutDicom(outDicom, sf);
            m_Licence.setOutRocheTiff(outRoche, sf);
            m_Licence.setOutTiledTiff(outTiledTiff, sf);
            m_Licence.setOutAperioTiff(outAperio, sf);
            m_Licence.setOutAnnotationXML(outAnnotationXML, sf);

            // A captured selection is set again only if its item is still enabled after the
            // licence update; otherwise the combo box keeps whatever selection it holds now.
            if (cbi != null && cbi.IsEnabled) {
                comboboxInputFormat.SelectedItem = cbi;
            }
            if (cbo != null && cbo.IsEnabled) {
                comboboxOutputFormat.SelectedItem = cbo;
            }
        }
        #endregion GUI

        #region DEBUG
        /// <summary>
        /// Debug command that lists the connection pool in a message box, one numbered line per
        /// connection. Connections with IsExplicitlyLogged are marked GUI, the others QUEUE, and an
        /// empty pool shows EMPTY.
        /// </summary>
        private void ListConnection(object sender, ExecutedRoutedEventArgs e) {
            List<ConnectionParams> list = ConnectionPoolSingleton.Instance.GetConnectionList();
            var sb = "";
            int i = 0;
            foreach (ConnectionParams cp in list) {
                ++i;
                sb += i.ToString() + ". " + cp.ServerNameEntered + " - " + cp.ServerNameQueried + " (" + cp.UserName + ") " + (cp.IsExplicitlyLogged ? "GUI" : "QUEUE") + "\n";
            }
            if (list.Count == 0) {
                sb = "EMPTY";
            }
            MessageBox.Show(sb, "connection pool", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.Yes);
        }

        /// <summary>
        /// Lazy loading: an item whose only child is a string holds a placeholder, so only then is
        /// it cleared and filled with its real subdirectories. Items that were already expanded
        /// keep their children.
        /// </summary>
        public void TreeViewItem_Expanded(object sender, RoutedEventArgs e) {
            TreeViewItem item = e.Source as TreeViewItem;
            if (item.Items.Count == 1 && item.Items[0] is string) {
                item.Items.Clear();

                DirectoryInfo expandedDir = null;
                // Both drive items and folder items are handled; for a drive, its root directory
                // is listed. Any other Tag leaves expandedDir null, and the item ends up with no
                // children.
                if (item.Tag is DriveInfo) {
                    expandedDir = (item.Tag as DriveInfo).RootDirectory;
                }
                else if (item.Tag is DirectoryInfo) {
                    expandedDir = item.Tag as DirectoryInfo;
                }
                try {
                    if (expandedDir != null) {
                        foreach (DirectoryInfo subDir in expandedDir.GetDirectories()) {
                            // Subdirectories that contain a Slidedat.ini file are not added to the
                            // tree.
                            if (File.Exists(Path.Combine(subDir.FullName, "Slidedat.ini").ToString()) == false) {
                                item.Items.Add(m_TreeClass.CreateTreeItem(subDir));
                            }
                        }
                    }
                    // Children are sorted by Header. Exceptions, for example from listing an
                    // inaccessible folder, are swallowed and leave the item with whatever children
                    // were added before the failure.
                    item.Items.SortDescriptions.Clear();
                    item.Items.SortDescriptions.Add(new SortDescription("Header", ListSortDirection.Ascending));
                }
                catch {
                }
            }
        }

        public string SelectedItemFullPath { get; set; }
        public void ClearListView() {
            listviewFiles.Items.Clear();
        }

        /// <summary>
        /// Does nothing until an input format is selected. Any running recursive search is
        /// cancelled before the list is cleared, so old results do not mix with the new ones. The
        /// list is filled only for a non-empty selected path, and InitSelectAll runs in all cases.
        /// </summary>
        public void UpdateListView() {
            if (comboboxInputFormat.SelectedValue == null) {
                return;
            }

            CancelRecursiveSearch();

            ClearListView();
            if (SelectedItemFullPath != null && SelectedItemFullPath != string.Empty) {
                FilterInput(GetInputFormat(), SelectedItemFullPath);
            }
            InitSelectAll();
        }

        /// <summary>
        /// Builds the full path by walking from the selected item up to the tree root and
        /// prepending each header. Example: Docs under Users under C:\ gives Docs, then Users\Docs;
        /// since the header C:\ contains a backslash, no separator is added, which gives
        /// C:\Users\Docs.
        /// </summary>
        private void treeTest_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
            TreeViewItem tvishared = (TreeViewItem)((TreeView)sender).SelectedItem;
            if (tvishared == null) {
                return;
            }
            SelectedItemFullPath = "";
            string path = "";
            string slash = "";

            while (true) {
                path = tvishared.Header.ToString();
                if (path.Contains(@"\")) {
                    slash = "";
                }
                SelectedItemFullPath = path + slash + SelectedItemFullPath;
                if (tvishared.Parent.GetType().Equals(typeof(TreeView))) {
                    break;
                }
                tvishared = (TreeViewItem)tvishared.Parent;
                slash = @"\";
            }

            // The list is refreshed first, then the path is saved as LastFolder so the same folder
            // can be found again later.
            UpdateListView();
            Converter.Properties.Settings.Default.LastFolder = SelectedItemFullPath;
            Converter.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Expands the tree along a path. Example: C:\Users\Docs splits into C:, Users and Docs;
        /// the first part gets its backslash back to match the drive header C:\. Each level is
        /// searched among the children of the previous match, and an item is selected when its
        /// header equals the last part.
        /// </summary>
        public void SelectFolder(string path) {
            ItemCollection tvic = treeviewInputFolder.Items;
            lastitem = false;
            string[] sp = path.Split(Path.DirectorySeparatorChar);
            sp[0] = sp[0] + @"\";
            int idx = 0;
            foreach (string s in sp) {
                // lastitem is true for the final part, or when the next part is empty, as happens
                // with a trailing separator.
                if ((sp.Length - 1 == idx) || (sp[idx + 1] == "")) {
                    lastitem = true;
                }
                else {
                    lastitem = false;
                }
                foreach (TreeViewItem t in tvic) {
                    if (t.Header.ToString() == s) {
                        if (sp.Last() == s) {
                            t.IsSelected = true;
                        }
                        t.IsExpanded = true;
                        // Assigning tvic does not change the collection the inner loop is
                        // enumerating; it takes effect for the next path part.
                        tvic = t.Items;
                    }
                }
                idx++;
            }
        }

        /// <summary>
        /// Recursively collects slide files under sDir whose extension is one of inputformat, first
        /// in sDir itself and then in each subdirectory. Results from subdirectories are added
        /// after those of the current folder. On cancellation e.Cancel is set and what was found so
        /// far is returned.
        /// </summary>
        private List<SlideData> DirSearchFiles(string sDir, string sFormat, string[] inputformat, BackgroundWorker worker, DoWorkEventArgs e) {
            List<SlideData> slideDataList = new List<SlideData>();
            if (worker.CancellationPending) {
                e.Cancel = true;
                return slideDataList;
            }

            try {
                foreach (string ext in inputformat) {
                    try {
                        // The exact extension check below keeps only files whose extension is
                        // exactly the one in the pattern; with a three-letter extension, GetFiles
                        // also returns files whose extension only begins with it. Example: ext tif
                        // gives the pattern *.tif, and only .tif passes the check.
                        string sfilter = @"*." + ext;

                        // roche tiff and ome-tiff keep only files whose TIFF content is detected
                        // as that format; paths containing $recycle.bin are skipped in every
                        // branch.
                        if (sFormat == "roche tiff") {
                            foreach (string sPath in System.IO.Directory.GetFiles(sDir, sfilter, SearchOption.TopDirectoryOnly).ToList()) {
                                FileInfo file = new FileInfo(sPath);
                                if (file.Extension.ToLower() == sfilter.Replace(@"*", "") && m_FormatChecker.GetTiffFormat(sPath) == SlideFormat.ROCHE && sPath.ToLower().Contains("$recycle.bin") == false) {
                                    // NO THUMBNAIL cache here
                                    SlideData slideData = new SlideData();
                                    slideData.inputtype = FileType.FT_LOCAL;
                                    slideData.name = file.Name;
                                    slideData.path = sPath;
                                    slideData.annotationdata = null;
                                    slideData.displayname = sPath;
                                    slideDataList.Add(slideData);
                                }
                            }
                        }
                        else if (sFormat == "ome-tiff") {
                            foreach (string sPath in System.IO.Directory.GetFiles(sDir, sfilter, SearchOption.TopDirectoryOnly).ToList()) {
                                FileInfo file = new FileInfo(sPath);
                                if (file.Extension.ToLower() == sfilter.Replace(@"*", "") && m_FormatChecker.GetTiffFormat(sPath) == SlideFormat.OME_TIFF && sPath.ToLower().Contains("$recycle.bin") == false) {
                                    // NO THUMBNAIL cache here
                                    SlideData slideData = new SlideData();
                                    slideData.inputtype = FileType.FT_LOCAL;
                                    slideData.name = file.Name;
                                    slideData.path = sPath;
                                    slideData.annotationdata = null;
                                    slideData.displayname = sPath;
                                    slideDataList.Add(slideData);
                                }
                            }
                        }
                        else if (sFormat == "image") {
                            foreach (string sPath in System.IO.Directory.GetFiles(sDir, sfilter, SearchOption.TopDirectoryOnly).ToList()) {
                                FileInfo file = new FileInfo(sPath);
                                if (file.Extension.ToLower() == sfilter.Replace(@"*", "") && sPath.ToLower().Contains("$recycle.bin") == false) {
                                    // For image, detected TIFF or SIMPLE_TIFF files and files
                                    // whose format is NOT_IMPLEMENTED are kept; any other detected
                                    // TIFF flavour is left out.
                                    SlideFormat f = m_FormatChecker.GetTiffFormat(sPath);
                                    if ((f == SlideFormat.TIFF || f == SlideFormat.SIMPLE_TIFF)) {
                                        // NO THUMBNAIL cache here
                                        SlideData slideData = new SlideData();
                                        slideData.inputtype = FileType.FT_LOCAL;
                                        slideData.name = file.Name;
                                        slideData.path = sPath;
                                        slideData.annotationdata = null;
                                        slideData.displayname = sPath;
                                        slideDataList.Add(slideData);
                                    }
                                    else if (f == SlideFormat.NOT_IMPLEMENTED) {
                                        SlideData slideData = new SlideData();
                                        slideData.inputtype = FileType.FT_LOCAL;
                                        slideData.name = file.Name;
                                        slideData.path = sPath;
                                        slideData.displayname = sPath;
                                        slideData.annotationdata = null;
                                        slideDataList.Add(slideData);
                                    }
                                }
                            }
                        }
                        else {
                            // Any other format string is matched by extension only, without a
                            // content check.
                            DirectoryInfo di = new DirectoryInfo(sDir);
                            foreach (FileInfo file in di.GetFiles(sfilter, SearchOption.TopDirectoryOnly)) {
                                if (file.Extension.ToLower() == sfilter.Replace(@"*", "") && file.FullName.ToLower().Contains("$recycle.bin") == false) {
                                    {
                                        SlideData slideData = new SlideData();
                                        slideData.inputtype = FileType.FT_LOCAL;
                                        slideData.name = file.Name;
                                        slideData.path = file.FullName;
                                        slideData.displayname = file.FullName;
                                        slideData.annotationdata = null;
                                        slideDataList.Add(slideData);
                                    }
                                }
                            }
                        }
                    }
                    catch (System.UnauthorizedAccessException unAuthTop) {
                    }
                    catch (System.IO.DirectoryNotFoundException notFoundTop) {
                    }
                    catch (System.Exception ex) {
                    }
                }


                // Errors inside one extension or one subdirectory are swallowed, so an unreadable
                // folder removes only its own results and the search goes on.
                try {
                    foreach (string subDir in Directory.GetDirectories(sDir)) {
                        if (worker.CancellationPending) {
                            e.Cancel = true;
                            break;
                        }
                        try {
                            slideDataList.AddRange(DirSearchFiles(subDir, sFormat, inputformat, worker, e));
                        }
                        catch (System.UnauthorizedAccessException unAuthSub) {
  
                        }
                        catch (System.IO.DirectoryNotFoundException notFoundSub) {

                        }
                    }
                }
                catch (System.UnauthorizedAccessException unAuthTop) {
                }
                catch (System.IO.DirectoryNotFoundException notFoundTop) {
                }
            }
            catch (System.UnauthorizedAccessException unAuthTop) {
            }
            catch (System.IO.DirectoryNotFoundException notFoundTop) {
            }
            return slideDataList;
        }

        /// <summary>
        /// Recursively collects directories under sDir that GetSlideFormat recognizes as
        /// inputformat, following the same cancellation and $recycle.bin rules as DirSearchFiles.
        /// Folders are searched even when they were recognized as slides themselves.
        /// </summary>
        private List<SlideData> DirSearchDirs(string sDir, SlideFormat inputformat, BackgroundWorker worker, DoWorkEventArgs e) {
            List<SlideData> slideDataList = new List<SlideData>();
            if (worker.CancellationPending) {
                e.Cancel = true;
                return slideDataList;
            }

            try {
                foreach (string subDir in Directory.GetDirectories(sDir, "*.*", SearchOption.TopDirectoryOnly)) {
                    if (subDir.ToLower().Contains("$recycle.bin") == false) {
                        {
                            string path = subDir;
                            if (m_FormatChecker.GetSlideFormat(path) == inputformat) {
                                DirectoryInfo di = new DirectoryInfo(subDir);
                                SlideData slideData = new SlideData();
                                slideData.inputtype = FileType.FT_LOCAL;
                                slideData.name = di.Name;
                                slideData.path = path;
                                slideData.displayname = path;
                                slideData.annotationdata = null;
                                slideDataList.Add(slideData);
                            }
                        }
                    }
                }

                // Second pass over the subdirectories: each one is searched recursively, and its
                // results are checked against the format again and copied into new SlideData
                // entries.
                foreach (string subDir in Directory.GetDirectories(sDir)) {
                    if (worker.CancellationPending) {
                        e.Cancel = true;
                        break;
                    }
                    // if not recycle look in folder
                    if (subDir.ToLower().Contains("$recycle.bin") == false) {
                        try {
                            List<SlideData> returnDataList = DirSearchDirs(subDir, inputformat, worker, e);
                            foreach (SlideData returnData in returnDataList) {
                                string path = returnData.path;
                                if (m_FormatChecker.GetSlideFormat(path) == inputformat) {
                                    DirectoryInfo di = new DirectoryInfo(returnData.path);
                                    SlideData slideData = new SlideData();
                                    slideData.inputtype = FileType.FT_LOCAL;
                                    slideData.name = di.Name;
                                    slideData.path = path;
                                    slideData.displayname = path;
                                    slideData.annotationdata = null;
                                    slideDataList.Add(slideData);
                                }
                            }
                        }
                        catch (System.UnauthorizedAccessException unAuthSub) {
                        }
                        catch (System.IO.DirectoryNotFoundException notFoundSub) {
                        }
                        catch (System.IO.PathTooLongException pathException) {
                            // A path that is too long is only reported on the console, and the
                            // search goes on with the next subdirectory.
                            Console.WriteLine("too long path");
                        }
                        catch (System.Exception ex) {
                        }
                    }
                }


            }
            catch (System.UnauthorizedAccessException unAuthTop) {
            }
            catch (System.IO.DirectoryNotFoundException notFoundTop) {
            }
            catch (System.IO.PathTooLongException pathException) {
                Console.WriteLine("too long path");
            }
            catch (System.Exception ex) {
            }

            // On a top-level error this returns whatever was collected before it happened,
            // possibly an empty list.
            return slideDataList;
        }

        #endregion DEBUG
    }
}
