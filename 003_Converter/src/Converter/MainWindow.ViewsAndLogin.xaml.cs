/*
 * Saves the window's output defaults, switches the input area between a server folder tree and a
 * local folder tree, handles login to an output server, queues a whole folder as one conversion
 * command, and attaches queued commands to pooled server connections. The output login dialog
 * passes its result back through the static ServerLoginWindow.LoginInfoInstance and
 * ServerLoginWindow.Connection. That result becomes m_connectionSelectedOutput, which
 * SaveDefaults, SetOutputLoginInfo and btnAddFolderWithDefault_Click then read. A folder command
 * is built from whichever input tree is visible, checked against its output folder, written to the
 * queue document and added to the command list. Before a command runs, AttachServers reuses a
 * pooled session or reconnects with stored credentials, and it records failed server/user pairs so
 * they are not tried again.
 */
#pragma warning disable 1591

namespace Converter {
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window {
        
        /// <summary>
        /// Writes the current output choices to application settings and saves them. The
        /// output-type checkboxes are tested in a fixed order: local 0, server 1, DICOM 2, STOW-RS
        /// 3, and the first one checked wins. If both local and server were checked, 0 would be
        /// stored. If none is checked, DefaultOutputType keeps its previous value.
        /// </summary>
        public void SaveDefaults() {
            if (this.chbxLocalOutput.IsChecked.GetValueOrDefault()) {
                global::Converter.Properties.Settings.Default.DefaultOutputType = 0;
            }
            else if (this.chbxServerOutput.IsChecked.GetValueOrDefault()) {
                global::Converter.Properties.Settings.Default.DefaultOutputType = 1;
            }
            else if (this.chbxDicomServerOutput.IsChecked.GetValueOrDefault()) {
                global::Converter.Properties.Settings.Default.DefaultOutputType = 2;
            }
            else if (this.chbxDicomServerOutputStowRS.IsChecked.GetValueOrDefault()) {
                global::Converter.Properties.Settings.Default.DefaultOutputType = 3;
            }
            
            // Any state other than "direct folder" checked, including null, is stored as server
            // type 1.
            if (this.chbxServerDirectFolder.IsChecked.GetValueOrDefault()) {
                global::Converter.Properties.Settings.Default.DefaultOutputServerType = 0;
            }
            else {
                global::Converter.Properties.Settings.Default.DefaultOutputServerType = 1;
            }
            
            global::Converter.Properties.Settings.Default.DefaultOutputFolder = this.txtOutputFolder.Text.Trim();
            // With no output connection, the stored server, username, password and flags stay as
            // they were last saved.
            if ((this.m_connectionSelectedOutput != null)) {
                global::Converter.Properties.Settings.Default.DefaultOutputServer = this.m_connectionSelectedOutput.server;
                global::Converter.Properties.Settings.Default.DefaultOutputUsername = this.m_connectionSelectedOutput.username;
                // Protect returns bytes, which are Base64-encoded so the protected password fits
                // in a string setting. The STOW-RS password at the DICOM block below is stored the
                // same way.
                global::Converter.Properties.Settings.Default.DefaultOutputPassword = System.Convert.ToBase64String(PasswordProtection.Protect(this.m_connectionSelectedOutput.password));
                global::Converter.Properties.Settings.Default.DefaultOutputSecureConnection = this.m_connectionSelectedOutput.secure;
                global::Converter.Properties.Settings.Default.DefaultOutputUtilization = this.m_connectionSelectedOutput.utilization;
            }
            
            // The stored flag is the inverse of the checkbox. Only an explicit false stores true,
            // so an indeterminate (null) checkbox stores false.
            global::Converter.Properties.Settings.Default.ServerSideBarcodeParsingUseBarcode = (this.checkboxUseSlideNameAsBarcode.IsChecked == false);
            if ((this.m_DicomOutputServerData != null)) {
                global::Converter.Properties.Settings.Default.DicomHostName = this.m_DicomOutputServerData.servername;
                global::Converter.Properties.Settings.Default.DicomScpAec = this.m_DicomOutputServerData.aec;
                global::Converter.Properties.Settings.Default.DicomScpAet = this.m_DicomOutputServerData.aet;
                global::Converter.Properties.Settings.Default.DicomScpTcpIpPort = this.m_DicomOutputServerData.port;
                global::Converter.Properties.Settings.Default.DicomSendingThreadLimit = this.m_DicomOutputServerData.sendingthreadlimit;
                global::Converter.Properties.Settings.Default.DicomPerformHardStop = this.m_DicomOutputServerData.performhardstop;
            }
            
            if ((this.m_DicomOutputServerDataStowRS != null)) {
                global::Converter.Properties.Settings.Default.DicomStowRsURL = this.m_DicomOutputServerDataStowRS.stowrs_url;
                global::Converter.Properties.Settings.Default.DicomStowRsUserName = this.m_DicomOutputServerDataStowRS.stowrs_username;
                global::Converter.Properties.Settings.Default.DicomStowRsPassword = System.Convert.ToBase64String(PasswordProtection.Protect(this.m_DicomOutputServerDataStowRS.stowrs_password));
                global::Converter.Properties.Settings.Default.DicomStowRsTimeout = this.m_DicomOutputServerDataStowRS.stowrs_timeout;
            }
            
            // Each input format keeps its own settings object, so each must be saved on its own;
            // the main settings are saved last.
            global::Converter.DefaultParameters.MrxsInput.Default.Save();
            global::Converter.DefaultParameters.AperioInput.Default.Save();
            global::Converter.DefaultParameters.HamamatsuInput.Default.Save();
            global::Converter.DefaultParameters.ImageInput.Default.Save();
            global::Converter.DefaultParameters.RocheTiffInput.Default.Save();
            global::Converter.DefaultParameters.TiffInput.Default.Save();
            global::Converter.Properties.Settings.Default.Save();
        }
        
        /// <summary>
        /// Turning off three-state makes later clicks toggle only between checked and unchecked.
        /// LocalView runs first because it assigns m_connectionSelectedInput and makes the
        /// container visible. Only then is the container hidden for utilization 1. A null
        /// connection gives null, which is not equal to 1, so the container stays visible.
        /// </summary>
        private void btnSource_Checked(object sender, System.Windows.RoutedEventArgs e) {
            this.btnSource.IsThreeState = false;
            this.LocalView();
            if ((this.m_connectionSelectedInput?.utilization == 1)) {
                this.containerActionForInputSlide.Visibility = System.Windows.Visibility.Hidden;
            }
            else {
                this.containerActionForInputSlide.Visibility = System.Windows.Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Unchecking the source button switches to the layout built by ServerView.
        /// </summary>
        private void btnSource_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            this.btnSource.IsThreeState = false;
            this.ServerView();
        }
        
        /// <summary>
        /// Shows the server folder tree layout. It hides every local input-format indicator, resets
        /// the format combo to its first entry and enables the switch button. The file list is
        /// refilled from the slides of the selected server folder.
        /// </summary>
        private void LocalView() {
            // Any running recursive folder search is cancelled before the list is cleared, so
            // stale results are not added to the new view.
            this.CancelRecursiveSearch();
            this.containerActionForInputSlide.Visibility = System.Windows.Visibility.Visible;
            this.comboboxInputFormat.SelectedIndex = 0;
            this.ClearListView();
            this.inISyntax.Visibility = System.Windows.Visibility.Hidden;
            this.inAperio.Visibility = System.Windows.Visibility.Hidden;
            this.inDicom.Visibility = System.Windows.Visibility.Hidden;
            this.inHamamatsu.Visibility = System.Windows.Visibility.Hidden;
            this.inOmeTiff.Visibility = System.Windows.Visibility.Hidden;
            this.inRocheTiff.Visibility = System.Windows.Visibility.Hidden;
            this.inImage.Visibility = System.Windows.Visibility.Hidden;
            this.inMicroCT.Visibility = System.Windows.Visibility.Hidden;
            this.msgCaseViewerInput.Visibility = System.Windows.Visibility.Hidden;
            this.btnSwitch.IsEnabled = true;
            this.InitSelectAll();
            // The tree and file list are only rebuilt when the loader indicator is not showing.
            if ((this.loader.Visibility != System.Windows.Visibility.Visible)) {
                this.InitServerSource();
                FolderData? temp = (this.treeviewServerFolder.SelectedItem as FolderData);
                if ((temp != null)) {
                    this.ClearListView();
                    // A folder with null or zero slides leaves the list empty, but select-all is
                    // still reset.
                    if (((temp.Slides != null) 
                                && (temp.Slides.Count != 0))) {
                        foreach (SlideData slide in temp.Slides) {
                            this.listviewFiles.Items.Add(slide);
                        }
                    }
                    
                    this.InitSelectAll();
                }
            }
            
            // The input connection is taken from the server tree, so later input-side checks such
            // as btnSource_Checked see the tree's current login.
            this.m_connectionSelectedInput = this.m_ServerTree.m_connectionServer;
            // The session button shows the logout icon while logged in and the login icon
            // otherwise. The pack URI is built from this assembly's name so the icon resolves from
            // its own resources.
            if (this.m_ServerTree.IsLoggedIn) {
                string assemblyName = this.GetType().Assembly.GetName().Name;
                string sessionImagePath = string.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/cc-mu-btnico-logout.png");
                this.SessionImage.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(sessionImagePath));
            }
            else {
                string assemblyName = this.GetType().Assembly.GetName().Name;
                string sessionImagePath = string.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/cc-mu-btnico-login.png");
                this.SessionImage.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(sessionImagePath));
            }
            
            this.msgCaseViewerInput.Visibility = System.Windows.Visibility.Hidden;
            this.HandleServerInputWithAnonymizedFlagCase();
        }
        
        /// <summary>
        /// Shows the local folder tree layout. It restores the last used folder from settings,
        /// filters the file list by the chosen format and path, shows all input-format indicators,
        /// and enables recursive search. The switch button is disabled here; LocalView enables it
        /// again.
        /// </summary>
        private void ServerView() {
            this.CancelRecursiveSearch();
            // As in LocalView, nothing is rebuilt while the loader indicator is visible; only the
            // session icon and the anonymize checkbox are updated.
            if ((this.loader.Visibility != System.Windows.Visibility.Visible)) {
                this.SelectFolder(global::Converter.Properties.Settings.Default.LastFolder);
                this.containerActionForInputSlide.Visibility = System.Windows.Visibility.Visible;
                this.treeviewInputFolder.Visibility = System.Windows.Visibility.Visible;
                this.msgCaseViewerInput.Visibility = System.Windows.Visibility.Hidden;
                this.treeviewServerFolder.Visibility = System.Windows.Visibility.Hidden;
                this.ClearListView();
                // Filtering runs after SelectFolder so that SelectedItemFullPath already refers to
                // the restored folder.
                this.FilterInput(this.GetInputFormat(), this.SelectedItemFullPath);
                this.InitSelectAll();
                this.btnRecursiveFolder.IsEnabled = true;
                this.btnSwitch.IsEnabled = false;
                this.inISyntax.Visibility = System.Windows.Visibility.Visible;
                this.inAperio.Visibility = System.Windows.Visibility.Visible;
                this.inDicom.Visibility = System.Windows.Visibility.Visible;
                this.inHamamatsu.Visibility = System.Windows.Visibility.Visible;
                this.inOmeTiff.Visibility = System.Windows.Visibility.Visible;
                this.inRocheTiff.Visibility = System.Windows.Visibility.Visible;
                this.inImage.Visibility = System.Windows.Visibility.Visible;
                this.inMicroCT.Visibility = System.Windows.Visibility.Visible;
                this.InitSelectAll();
            }
            
            // The session icon is only updated once a server tree exists.
            if ((this.m_ServerTree != null)) {
                if (this.m_ServerTree.IsLoggedIn) {
                    string assemblyName = this.GetType().Assembly.GetName().Name;
                    string sessionImagePath = string.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/cc-mu-btnico-logout.png");
                    this.SessionImage.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(sessionImagePath));
                }
                else {
                    string assemblyName = this.GetType().Assembly.GetName().Name;
                    string sessionImagePath = string.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/cc-mu-btnico-login.png");
                    this.SessionImage.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(sessionImagePath));
                }
            }
            
            this.checkboxAnonymizeSlide.IsEnabled = true;
        }
        
        /// <summary>
        /// Changes the conversion thread priority live, but only while a conversion is running and
        /// a converter exists. The value is still saved in every case. The cast truncates, so a
        /// slider value of 2.7 becomes priority 2.
        /// </summary>
        private void sliderThreadPriority_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e) {
            if (((this.m_SlideConverter != null) 
                        && this.m_bIsConverting)) {
                int iPriority = ((int)(this.sliderThreadPriority.Value));
                SetConvertThreadPriority(this.m_SlideConverter, iPriority);
            }
            
            // Settings are saved on every change, so the last priority survives a restart even if
            // SaveDefaults never runs.
            global::Converter.Properties.Settings.Default.ThreadPriority = ((int)(this.sliderThreadPriority.Value));
            global::Converter.Properties.Settings.Default.Save();
        }
        
        /// <summary>
        /// Opens the output server login dialog and applies its result. The window is dimmed to 0.5
        /// opacity while the modal dialog is open. The dialog is prefilled from the current output
        /// connection through the static LoginInfoInstance. On OK, the output folder controls are
        /// set for the chosen utilization and a new connection object is built from what the dialog
        /// returned.
        /// </summary>
        private void btnSelectOutputServer_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Opacity = 0.5;
            try {
                if ((this.m_connectionSelectedOutput != null)) {
                    ServerLoginWindow.LoginInfoInstance = new ServerLoginWindow.LoginInfo();
                    ServerLoginWindow.LoginInfoInstance.servername = this.m_connectionSelectedOutput.server;
                    ServerLoginWindow.LoginInfoInstance.username = this.m_connectionSelectedOutput.username;
                    ServerLoginWindow.LoginInfoInstance.password = this.m_connectionSelectedOutput.password;
                    ServerLoginWindow.LoginInfoInstance.secureconnection = this.m_connectionSelectedOutput.secure;
                    // The stored utilization is an int, so 0 maps to Research and any other value
                    // maps to Diagnostics.
                    ServerLoginWindow.LoginInfoInstance.utilization = ((this.m_connectionSelectedOutput.utilization == 0) 
                                ? ServerLoginWindow.Utilization.Research
                                : ServerLoginWindow.Utilization.Diagnostics);
                }
                
                // The login runs through the connection pool's BeginConnectServer. Whether
                // utilization can be chosen depends on the licence's ConvertToCaseManager flag.
                ServerLoginWindow wnd = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Output, this.m_Licence, ServerLoginWindow.Utilization.Research);
                wnd.Owner = this;
                wnd.LoginFunction = ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer;
                wnd.EnableUtilization(true, this.m_Licence.ConvertToCaseManager);
                wnd.ShowDialog();
                // A closed dialog with a null DialogResult counts as cancelled.
                if (wnd.DialogResult.GetValueOrDefault()) {
                    // Diagnostics hides the direct-folder controls and forces the parsed folder
                    // type. Research shows them again, selects the direct folder and shows the
                    // properties button.
                    if ((ServerLoginWindow.LoginInfoInstance.utilization == ServerLoginWindow.Utilization.Diagnostics)) {
                        this.chbxServerDirectFolder.Visibility = System.Windows.Visibility.Hidden;
                        this.txtOutputServerFolder.Visibility = System.Windows.Visibility.Hidden;
                        this.btnSelectOutputServerFolder.Visibility = System.Windows.Visibility.Hidden;
                        this.chbxServerParsedFolder.IsChecked = true;
                    }
                    else {
                        this.chbxServerDirectFolder.Visibility = System.Windows.Visibility.Visible;
                        this.txtOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                        this.btnSelectOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                        this.chbxServerDirectFolder.IsChecked = true;
                        this.btnProperties.Visibility = System.Windows.Visibility.Visible;
                    }
                    
                    this.HandleServerInputWithAnonymizedFlagCase();
                    // The dialog signals success by leaving both static LoginInfoInstance and
                    // Connection set. Otherwise the output login is cleared entirely.
                    if (((ServerLoginWindow.LoginInfoInstance != null) 
                                && (ServerLoginWindow.Connection != null))) {
                        // A new ServerConnection replaces the old one instead of changing it, so a
                        // command that already holds the previous object as its OutputConnection
                        // keeps it.
                        this.m_connectionSelectedOutput = new ServerConnection();
                        this.m_connectionSelectedOutput.client = ((ClCHand.wrapper.SeClientConnectionHandler)(ServerLoginWindow.Connection));
                        this.m_connectionSelectedOutput.server = ServerLoginWindow.LoginInfoInstance.servername;
                        this.m_connectionSelectedOutput.username = ServerLoginWindow.LoginInfoInstance.username;
                        this.m_connectionSelectedOutput.password = ServerLoginWindow.LoginInfoInstance.password;
                        this.m_connectionSelectedOutput.secure = ServerLoginWindow.LoginInfoInstance.secureconnection;
                        // The enum is stored back as an int, matching the 0/non-0 mapping used
                        // when prefilling the dialog.
                        this.m_connectionSelectedOutput.utilization = ((int)(ServerLoginWindow.LoginInfoInstance.utilization));
                        // This call has to follow the assignments above, because
                        // SetOutputLoginInfo reads the username, server and secure flag from
                        // m_connectionSelectedOutput.
                        this.SetOutputLoginInfo(true);
                        // The saved default server folder is looked up on the new connection. If
                        // it is not found (null), the previously selected output folder is kept.
                        FolderData? defaultFolder = ServerSlideHandling.GetDefaultFolder(this.m_connectionSelectedOutput, global::Converter.Properties.Settings.Default.DefaultOutputServerFolder);
                        if ((defaultFolder != null)) {
                            this.m_SelectedServerOutputFolder = defaultFolder;
                        }
                    }
                    else {
                        this.m_connectionSelectedOutput = null;
                        ServerLoginWindow.LoginInfoInstance = null;
                        this.SetOutputLoginInfo(false);
                    }
                    
                    this.Opacity = 1;
                }
                else {
                    this.Opacity = 1;
                }
            }
            catch {
            }
        }
        
        private void SetOutputLoginInfo(bool bLoggedIn) {
            if (bLoggedIn) {
                string assemblyName = this.GetType().Assembly.GetName().Name;
                string sessionImagePath = string.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/cc-mu-btnico-logout.png");
                this.OutputServerSessionImage.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(sessionImagePath));
                this.panelServerOutput.IsEnabled = true;
                this.btnSelectOutputServer.ToolTip = (global::Converter.XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, global::Converter.XliffEnums.RESOURCES.labelButtonLoggedInAs) + (" " + this.m_connectionSelectedOutput.username));
                string serverInfo = ((this.m_connectionSelectedOutput.secure ? "https://" : "http://") 
                            + (this.m_connectionSelectedOutput.server + (" (" 
                            + (this.m_connectionSelectedOutput.username + ")"))));
                // The folder text is cleared only when the server line changes or the selected
                // folder belongs to another user. Logging in again as the same user on the same
                // server keeps the chosen folder shown.
                if (((this.txtOutputServer.Text != serverInfo) 
                            || ((this.m_SelectedServerOutputFolder != null) 
                            && (this.m_SelectedServerOutputFolder.username != this.m_connectionSelectedOutput.username)))) {
                    this.txtOutputServer.Text = serverInfo;
                    this.txtOutputServerFolder.Text = string.Empty;
                }
                
            }
            else {
                string assemblyName = this.GetType().Assembly.GetName().Name;
                string sessionImagePath = string.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/cc-mu-btnico-login.png");
                this.OutputServerSessionImage.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(sessionImagePath));
                this.panelServerOutput.IsEnabled = false;
                this.btnSelectOutputServer.ToolTip = string.Empty;
                this.txtOutputServer.Text = string.Empty;
                this.txtOutputServerFolder.Text = string.Empty;
            }
        }
        
        /// <summary>
        /// Queues SetOutputLoginInfo on the application dispatcher at Background priority, so it
        /// can be called from a non-UI thread. It returns before the controls are updated.
        /// </summary>
        private void SetOutputLoginInfoAsync(bool bLoggedIn) {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() => {
                        this.SetOutputLoginInfo(bLoggedIn);
                    }));
        }
        
        /// <summary>
        /// Adds a warning to a command's error message, but only when its status is Warning. The
        /// first warning replaces an empty message; later ones are appended on new lines. Adding
        /// "b" to "a" gives "a\r\nb".
        /// </summary>
        public void AddWarningText(Command c, string warning) {
            if ((c.Status == ConvertStatus.Warning)) {
                if ((c.errormessage.Length == 0)) {
                    c.errormessage = warning;
                }
                else {
                    c.errormessage = (c.errormessage + ("\r\n" + warning));
                }
            }
        }
        
        /// <summary>
        /// Tests whether path lies strictly inside baseDirPath, ignoring case. Forward slashes are
        /// turned into backslashes on both sides first. A separator is appended to the base so that
        /// "C:\data" does not match "C:\database". Equal paths return false because of that
        /// separator, which is why callers test equality separately. "C:/in/sub" under "C:\in"
        /// gives true.
        /// </summary>
        private bool IsSubPathOf(string baseDirPath, string path) {
            string normalizedPath = path.Replace('/', '\\');
            string normalizedBaseDirPath = baseDirPath.Replace('/', '\\');
            return normalizedPath.StartsWith(normalizedBaseDirPath + System.IO.Path.DirectorySeparatorChar, System.StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Queues the selected folder as one folder command, using the current output settings. The
        /// input comes from whichever tree is visible: a server folder carries its connection
        /// details, and a local tree item carries its full path. Output folder and file name come
        /// from InitOutput, and a null result stops the add. The command is then checked for folder
        /// collisions, filled with output and switch settings, persisted in the queue document and
        /// added to the list.
        /// </summary>
        private void btnAddFolderWithDefault_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Nothing is built if the output settings fail validation.
            if (!this.OutputValidationSave()) {
                return;
            }
            
            Command c = new Command();
            // The command ID is the running OrderNumber, which is incremented only after the
            // command has been added.
            c.ID = this.OrderNumber;
            c.isFolderAdd = true;
            c.InputFormat = this.GetInputFormat();
            string name = string.Empty;
            if ((this.treeviewServerFolder.Visibility == System.Windows.Visibility.Visible)) {
                FolderData? folder = (this.treeviewServerFolder.SelectedItem as FolderData);
                name = folder.name;
                c.InputType = FileType.FT_CC_SERVER;
                c.InputSlide = new SlideData();
                c.InputSlide.isFolderAdd = new bool?(true);
                c.InputSlide.path = folder.path;
                c.InputSlide.name = folder.name;
                c.InputSlide.inputtype = FileType.FT_CC_SERVER;
                c.InputSlide.servername = folder.servername;
                c.InputSlide.secureconnection = folder.secureconnection;
                c.InputSlide.utilization = folder.utilization;
                c.InputSlide.username = folder.username;
                c.InputSlide.password = folder.password;
                c.InputSlide.caller = CallerApp.Manual;
                c.InputSlide.caller = CallerApp.Manual;
                c.InputServerFolder = folder;
            }
            else if ((this.treeviewInputFolder.Visibility == System.Windows.Visibility.Visible)) {
                name = (this.treeviewInputFolder.SelectedItem as System.Windows.Controls.TreeViewItem).Header.ToString();
                string path = this.SelectedItemFullPath;
                c.InputSlide = new SlideData();
                c.InputSlide.isFolderAdd = new bool?(true);
                c.InputSlide.path = path;
                c.InputSlide.name = name;
                c.InputSlide.inputtype = FileType.FT_LOCAL;
                c.InputSlide.caller = CallerApp.Manual;
                c.InputSlide.caller = CallerApp.Manual;
                c.InputType = FileType.FT_LOCAL;
            }
            
            string output_filename = string.Empty;
            string output_folder = string.Empty;
            // When the input is a server folder and the output is local, the folder name goes
            // through ReplaceInvalidCharacters.
            if (((selectedserverfolder != null) 
                        && ((this.GetOutputType() == FileType.FT_LOCAL) && c.InputSlide.inputtype == FileType.FT_CC_SERVER))) {
                string outputname = name;
                ReplaceInvalidCharacters(ref outputname);
                name = outputname;
            }
            
            // InitOutput returns the folder at index 0 and the file name at index 1. For local
            // output, the output text box path is corrected before it is passed in.
            if ((this.GetOutputType() == FileType.FT_LOCAL)) {
                string[] res = this.InitOutput(c.InputSlide, this.CorrectPath(this.txtOutputFolder.Text), this.GetInputFormat(), this.GetOutputFormat(), true);
                if ((res != null)) {
                    output_filename = res[1];
                    output_folder = res[0];
                }
                else {
                    // Early exit!
                    return;
                }
            }
            
            // For server output without a selected server folder, no output folder is computed, so
            // output_folder stays empty.
            if (((this.m_SelectedServerOutputFolder != null) 
                        && (this.GetOutputType() == FileType.FT_CC_SERVER))) {
                string[] res = this.InitOutput(c.InputSlide, this.m_SelectedServerOutputFolder.path, this.GetInputFormat(), this.GetOutputFormat(), true);
                if ((res != null)) {
                    output_folder = res[0];
                    output_filename = res[1];
                }
                else {
                    // Early exit!
                    return;
                }
            }
            
            try {
                // Rejects output that is the input folder itself, inside it, or a parent of it.
                // For input "D:\slides", an output of "D:\slides\out" or "D:" is refused with an
                // error dialog, and nothing is queued.
                if (((c.InputSlide.path == output_folder) 
                            || (this.IsSubPathOf(c.InputSlide.path, output_folder) || this.IsSubPathOf(output_folder, c.InputSlide.path)))) {
                    ConfirmWindow dlgConfirm = new ConfirmWindow(ConfirmWindow.DialogType.eOk, global::Converter.XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, global::Converter.XliffEnums.RESOURCES.labelConvertStatusError), global::Converter.XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, global::Converter.XliffEnums.RESOURCES.labelErrorRecursiveTraversalFolderCollision));
                    dlgConfirm.Owner = this;
                    dlgConfirm.ShowDialog();
                    // Early exit!
                    return;
                }
            }
            catch {
            }
            
            c.OutputFolder = output_folder;
            // The output file name gets the "[...]" marker to show it stands for the many files of
            // a folder command.
            c.OutputFile = (output_filename + "[...]");
            c.OutputFormat = this.GetOutputFormat();
            c.OutputType = this.GetOutputType();
            c.OutputServerFolder = this.m_SelectedServerOutputFolder;
            // OutputServerPath is null whenever no server output folder is selected.
            if ((this.m_SelectedServerOutputFolder == null)) {
                c.OutputServerPath = null;
            }
            else {
                c.OutputServerPath = this.m_SelectedServerOutputFolder.path;
            }
            
            c.OutputServerFolderType = this.GetServerFolderType();
            // For barcode-parsed server output, a new FolderData is built from the current output
            // connection. Its serverpath is the folder returned by InitOutput, and it replaces the
            // selected folder assigned above.
            if (((this.GetServerFolderType() == ServerFolderType.SFT_CCBARCODEPARSE) 
                        && (c.OutputType == FileType.FT_CC_SERVER))) {
                c.OutputServerFolder = new FolderData();
                c.OutputServerFolder.serverpath = c.OutputFolder;
                c.OutputServerFolder.servername = this.m_connectionSelectedOutput.server;
                c.OutputServerFolder.username = this.m_connectionSelectedOutput.username;
                c.OutputServerFolder.password = this.m_connectionSelectedOutput.password;
                c.OutputServerFolder.secureconnection = this.m_connectionSelectedOutput.secure;
                c.OutputServerFolder.utilization = this.m_connectionSelectedOutput.utilization;
            }
            
            c.OutputConnection = this.m_connectionSelectedOutput;
            c.Status = ConvertStatus.Queued;
            c.ProgressText = App.returnStatusText(ConvertStatus.Queued);
            c.finishedsuccess = false;
            // The switches are set from the current UI first. The annotation and metadata export
            // is then turned off for the three server output types, overriding whatever the UI
            // chose.
            this.InitializeSwitches(c);
            if (((c.OutputType == FileType.FT_CC_SERVER) 
                        || ((c.OutputType == FileType.FT_DICOM_SERVER) 
                        || (c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)))) {
                // For CaseCenter server and DICOM server output do not export 
                // the annotations and metadata
                c.swExportAnnotationMetadata = false;
            }
            
            // The command is written to the persistent queue only if it can build its queue node.
            // It is added to the in-memory list either way.
            if (c.BuildQueueNode()) {
                QueueDocument.Instance.Document.Element("queue").Add(c.QueueNode);
                QueueDocument.Instance.Save();
            }
            
            this.AddCommand(c);
            this.OrderNumber = (this.OrderNumber + 1);
            this.RefreshSwitchDelete(c);
            this.SetStartButton();
        }
        
        /// <summary>
        /// The clicked button's CommandParameter holds a command ID. The matching command opens in
        /// the folder error window. First throws if no command has that ID.
        /// </summary>
        private void btnStatusOpen(object sender, System.Windows.RoutedEventArgs e) {
            int MyId = int.Parse(((System.Windows.Controls.Button)(sender)).CommandParameter.ToString());
            Command com = System.Linq.Enumerable.First(System.Linq.Enumerable.Where(this.m_Commands, t => (t.ID == MyId)));
            Converter.Windows.RecursiveFolderErrorCommandsWindow wnd = new global::Converter.Windows.RecursiveFolderErrorCommandsWindow(com);
            wnd.Owner = this;
            wnd.ShowDialog();
        }
        
        /// <summary>
        /// Makes sure a command's server input and server output have live pooled connections, and
        /// returns true only if both sides succeed. Local input or output counts as success.
        /// listAttachFailed is shared across calls. Once a server, user and secure-flag triple
        /// fails, later commands with the same triple are marked NotConnected without trying again.
        /// Each side first reattaches with the stored session id, then falls back to a full connect
        /// with the stored password.
        /// </summary>
        public bool AttachServers(Command c, System.Collections.Generic.List<System.Tuple<string, string, bool>> listAttachFailed) {
            bool attachserver = true;
            if ((c.InputType == FileType.FT_CC_SERVER)) {
                // The triple is matched exactly; the same server reached with a different user or
                // secure flag is still tried.
                if (listAttachFailed.Exists(x => ((x.Item1 == c.InputSlide.servername) 
                                && ((x.Item2 == c.InputSlide.username) 
                                && (x.Item3 == c.InputSlide.secureconnection))))) {
                    c.Status = ConvertStatus.NotConnected;
                    c.ProgressText = App.returnStatusText(c.Status);
                    attachserver = false;
                }
                else if (((ClCHand.wrapper.SeClientConnectionHandler)(ConverterService.ConnectionPoolSingleton.Instance.AttachServer(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.secureconnection, c.InputSlide.utilization, c.InputSlide.sessionid))) == null) {
                    // Connection pool may have re-connected to server with new session id
                    attachserver = false;
                    ConverterService.ConnectionPool.ConnectionResult cr;
                    // A reconnect is only tried when password, server name and user name are all
                    // present. On success, the new session id is stored on the slide so the next
                    // attach can reuse it.
                    if (((((c.InputSlide.password != null) 
                                && (c.InputSlide.servername != null)) 
                                && (c.InputSlide.username != null)) 
                                && (((ClCHand.wrapper.SeClientConnectionHandler)(ConverterService.ConnectionPoolSingleton.Instance.ConnectServer(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.password, c.InputSlide.secureconnection, c.InputSlide.utilization, out _, out string sessionid, out cr))) != null))) {
                        c.InputSlide.sessionid = sessionid;
                        attachserver = true;
                    }
                    
                    // A failed reconnect records the triple, so commands queued later for the same
                    // login skip straight to NotConnected.
                    if (!attachserver) {
                        c.Status = ConvertStatus.NotConnected;
                        c.ProgressText = App.returnStatusText(c.Status);
                        listAttachFailed.Add(new System.Tuple<string, string, bool>(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.secureconnection));
                    }
                }
                else {
                    // The first time, an input connection is built from the slide's details with
                    // an empty password. Later reconnects use the slide's own password, not this
                    // object.
                    if ((c.InputConnection == null)) {
                        ClCHand.wrapper.SeClientConnectionHandler seClient = ConverterService.ConnectionPoolSingleton.Instance.GetConnection(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.secureconnection, c.InputSlide.utilization);
                        c.InputConnection = new ServerConnection();
                        c.InputConnection.client = seClient;
                        c.InputConnection.server = c.InputSlide.servername;
                        c.InputConnection.secure = c.InputSlide.secureconnection;
                        c.InputConnection.utilization = c.InputSlide.utilization;
                        c.InputConnection.username = c.InputSlide.username;
                        c.InputConnection.password = string.Empty;
                    } else {
                        // An existing connection only has its client swapped when the pool returns
                        // one. A null lookup leaves the old client in place.
                        ClCHand.wrapper.SeClientConnectionHandler nc = ConverterService.ConnectionPoolSingleton.Instance.GetConnection(c.InputConnection.server, c.InputConnection.username, c.InputConnection.secure, c.InputConnection.utilization);
                        if (nc != null) {
                            c.InputConnection.client = nc;
                        }
                    }
                    
                    c.Status = ConvertStatus.Queued;
                    c.ProgressText = App.returnStatusText(c.Status);
                    attachserver = true;
                }
            }
            
            bool attachoutputserver = true;
            if ((c.OutputType == FileType.FT_CC_SERVER)) {
                // The output side follows the same steps as the input side, but it uses
                // OutputServerFolder and its session id.
                if (listAttachFailed.Exists(x => ((x.Item1 == c.OutputServerFolder.servername) 
                                && ((x.Item2 == c.OutputServerFolder.username) 
                                && (x.Item3 == c.OutputServerFolder.secureconnection))))) {
                    c.Status = ConvertStatus.NotConnected;
                    c.ProgressText = App.returnStatusText(c.Status);
                    attachoutputserver = false;
                }
                else if (((ClCHand.wrapper.SeClientConnectionHandler)(ConverterService.ConnectionPoolSingleton.Instance.AttachServer(c.OutputServerFolder.servername, c.OutputServerFolder.username, c.OutputServerFolder.secureconnection, c.OutputServerFolder.utilization, c.OutputServerFolder.sessionid))) == null) {
                    // Connection pool may have re-connected to server with new session id
                    attachoutputserver = false;
                    ConverterService.ConnectionPool.ConnectionResult cr;
                    if (((((c.OutputServerFolder.password != null) 
                                && (c.OutputServerFolder.servername != null)) 
                                && (c.OutputServerFolder.username != null)) 
                                && (((ClCHand.wrapper.SeClientConnectionHandler)(ConverterService.ConnectionPoolSingleton.Instance.ConnectServer(c.OutputServerFolder.servername, c.OutputServerFolder.username, c.OutputServerFolder.password, c.OutputServerFolder.secureconnection, c.OutputServerFolder.utilization, out _, out string sessionid, out cr))) != null ))) {
                        c.OutputServerFolder.sessionid = sessionid;
                        attachoutputserver = true;
                    }
                    
                    if (!attachoutputserver) {
                        c.Status = ConvertStatus.NotConnected;
                        c.ProgressText = App.returnStatusText(c.Status);
                        listAttachFailed.Add(new System.Tuple<string, string, bool>(c.OutputServerFolder.servername, c.OutputServerFolder.username, c.OutputServerFolder.secureconnection));
                    }
                }
                else {
                    if ((c.OutputConnection == null)) {
                        ClCHand.wrapper.SeClientConnectionHandler seClient = ConverterService.ConnectionPoolSingleton.Instance.GetConnection(c.OutputServerFolder.servername, c.OutputServerFolder.username, c.OutputServerFolder.secureconnection, c.OutputServerFolder.utilization);
                        c.OutputConnection = new ServerConnection();
                        c.OutputConnection.client = seClient;
                        c.OutputConnection.server = c.OutputServerFolder.servername;
                        c.OutputConnection.secure = c.OutputServerFolder.secureconnection;
                        c.OutputConnection.utilization = c.OutputServerFolder.utilization;
                        c.OutputConnection.username = c.OutputServerFolder.username;
                        c.OutputConnection.password = string.Empty;
                    } else {
                        ClCHand.wrapper.SeClientConnectionHandler nc = ConverterService.ConnectionPoolSingleton.Instance.GetConnection(c.OutputConnection.server, c.OutputConnection.username, c.OutputConnection.secure, c.OutputConnection.utilization);
                        if (nc != null) {
                            c.OutputConnection.client = nc;
                        }
                    }
                    
                    // Queued is set again only if the input side attached, so a NotConnected
                    // status from a failed input is not overwritten here.
                    if (attachserver) {
                        c.Status = ConvertStatus.Queued;
                        c.ProgressText = App.returnStatusText(c.Status);
                    }
                    attachoutputserver = true;
                }
            }
            
            return (attachserver && attachoutputserver);
        }
        
        /// <summary>
        /// Returns the pooled client for the command's input, looked up by server, user, secure
        /// flag and utilization. It returns null when the command has no input slide.
        /// </summary>
        public ClCHand.wrapper.SeClientConnectionHandler GetInputConnection(Command c) {
            if ((c.InputSlide == null)) {
                return null;
            }
            return ConverterService.ConnectionPoolSingleton.Instance.GetConnection(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.secureconnection, c.InputSlide.utilization);
        }
        
        /// <summary>
        /// Returns the pooled client for the command's output server folder, looked up by the same
        /// four values. It returns null when the command has no output server folder.
        /// </summary>
        public ClCHand.wrapper.SeClientConnectionHandler GetOutputConnection(Command c) {
            if ((c.OutputServerFolder == null)) {
                return null;
            }
            return ConverterService.ConnectionPoolSingleton.Instance.GetConnection(c.OutputServerFolder.servername, c.OutputServerFolder.username, c.OutputServerFolder.secureconnection, c.OutputServerFolder.utilization);
        }
    }
}

#pragma warning restore 1591
