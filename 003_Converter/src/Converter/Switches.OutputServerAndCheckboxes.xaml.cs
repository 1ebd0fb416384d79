/*
 * Code-behind for the Switches window's output destination and its option switches. The server
 * login button passes the current connection to ServerLoginWindow through the static
 * LoginInfoInstance, then looks up the connection from ConnectionPoolSingleton by the same key
 * fields, stores it in m_connectionSelectedOutput and redraws the server controls with
 * setOutputLoginInfo; the folder button then picks a folder on that connection. The two DICOM
 * buttons edit the Dicom* fields through their own dialogs and copy them back only when the dialog
 * returns true. The TIFF selection handlers show or hide dependent controls. The checkbox handlers
 * keep transfer-only, archive annotations and extended focus from being checked together, and
 * ignore changes during a conversion unless the settings come from an external call or a server
 * link.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Linq.Expressions;
using System.Reflection;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using SlideConverterManaged;
using SlideConverterManagedInterface;

using System.Runtime.ExceptionServices;
using ErrorLog;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Localization;
using Converter.XliffEnums;

namespace Converter
{
    public partial class Switches : Window
    {

        /// <summary>
        /// Opens the folder browser for the connection chosen through btnSelectOutputServer_Click,
        /// passing the current folder choice so the dialog can start from it.
        /// </summary>
        void btnSelectOutputServerFolder_Click(object sender, RoutedEventArgs e)
        {
            ServerFolderWindow dlg = new ServerFolderWindow(false, m_connectionSelectedOutput, m_folderdataSelected, m_Licence);
            dlg.actwindow = this;
            dlg.isMain = false; dlg.isJustLogin = false;
            try
            {
                // The dialog's folder choice is read only when ShowDialog returns false and the
                // dialog's own closed flag is unset with a non-null selection.
                if (dlg.ShowDialog() == false)
                {
                    if (!dlg.closed && dlg.selection != null)
                    {
                        // The stored selection keeps the folder's username, which
                        // setOutputLoginInfo later compares with the connection's user to decide
                        // whether the folder text must be cleared.
                        m_folderdataSelected = dlg.selection;
                        txtOutputServer.Text = dlg.selection.serverpath;
                        // Tooltip is the localized label text, a space, then the selected user
                        // name, e.g. the label followed by " user1".
                        txtOutputServer.ToolTip = XliffStringLocalizerEnumExtension.GetString(Converter.App.ResourceLocalizer, RESOURCES.labelButtonLoggedInAs) + " " + dlg.selection.username;
                        txtOutputServerFolder.Text = dlg.selection.directorypath;
                    }
                    // Restores full opacity once the modal dialog has closed.
                    this.Opacity = 1.0;
                }
            }
            catch
            {
                // On any exception from the dialog, the folder fields stay unchanged but the
                // window is still returned to full opacity.
                this.Opacity = 1.0;
            }
        }

        /// <summary>
        /// Keeps the compression rate controls in step with the selected compression type; the
        /// logic sits in initTiledTiffCompression.
        /// </summary>
        void switchTiledTiffCompressionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            initTiledTiffCompression();
        }

        /// <summary>
        /// Keeps the zoom level controls in step with the tiled or non-tiled TIFF choice; the logic
        /// sits in initTiffImageType.
        /// </summary>
        void switchTiffImage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            initTiffImageType();
        }

        /// <summary>
        /// With automatic zoom level selection on, the manual zoom level group is collapsed and
        /// locked; initTiffImageType applies the same rule when the image type changes.
        /// </summary>
        void switchNonTiledAutoSelectZoomLevel_Checked(object sender, RoutedEventArgs e)
        {
            groupboxZoomlevel.IsExpanded = false;
            groupboxZoomlevel.IsEnabled = false;
        }

        /// <summary>
        /// Turning automatic zoom selection off opens and unlocks the manual zoom level group
        /// again.
        /// </summary>
        void switchNonTiledAutoSelectZoomLevel_Unchecked(object sender, RoutedEventArgs e)
        {
            groupboxZoomlevel.IsExpanded = true;
            groupboxZoomlevel.IsEnabled = true;
        }

        void switchTiledTiffFileGeneration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, or any id other than the two below, leaves the FL colour group
            // exactly as it is.
            if (switchTiledTiffFileGeneration.SelectedValue != null)
            {
                switch (switchTiledTiffFileGeneration.SelectedValue.ToString())
                {
                    // Channel-wise generation opens and enables the FL colour group;
                    // pseudo-colourized generation collapses and disables it.
                    case ("tiledtiffFileGenerationChannelWise"):
                        groupboxFLColor.IsExpanded = true;
                        groupboxFLColor.IsEnabled = true;
                        break;
                    case ("tiledtiffFileGenerationPseudoColorized"):
                        groupboxFLColor.IsExpanded = false;
                        groupboxFLColor.IsEnabled = false;
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Shows the compression rate control only for the JPEG compression id and hides and
        /// disables it for any other id; a null selection changes nothing.
        /// </summary>
        void initTiledTiffCompression()
        {
            if (switchTiledTiffCompressionType.SelectedValue != null)
            {
                string id = switchTiledTiffCompressionType.SelectedValue.ToString();
                if (id == "tiledtiffCompressionJpeg")
                {
                    containerTiledTiffCompressionRate.Visibility = Visibility.Visible;
                    switchTiledTiffCompressionRate.IsEnabled = true;
                }
                else
                {
                    containerTiledTiffCompressionRate.Visibility = Visibility.Collapsed;
                    switchTiledTiffCompressionRate.IsEnabled = false;
                }
                // Called after the rate control's enabled state is set, so the check sees the
                // state for the new compression type.
                CheckTiledTiffCompressionRateIsError();
            }
        }

        /// <summary>
        /// Decides zoom level visibility from the TIFF image type; a null selection changes
        /// nothing.
        /// </summary>
        void initTiffImageType()
        {
            if (switchTiffImage.SelectedValue != null)
            {
                string id = switchTiffImage.SelectedValue.ToString();
                // Tiled output hides the automatic zoom option and always opens the manual zoom
                // level group, whatever the automatic switch holds.
                if (id == "tiffImageTiled")
                {
                    containerNonTiledAutoSelectZoomLevel.Visibility = Visibility.Collapsed;
                    switchNonTiledAutoSelectZoomLevel.IsEnabled = false;

                    groupboxZoomlevel.IsExpanded = true;
                    groupboxZoomlevel.IsEnabled = true;

                }
                else
                {
                    containerNonTiledAutoSelectZoomLevel.Visibility = Visibility.Visible;
                    switchNonTiledAutoSelectZoomLevel.IsEnabled = true;

                    // For non-tiled output the zoom group follows the automatic switch: checked
                    // collapses and disables it, while unchecked or null opens and enables it.
                    if (switchNonTiledAutoSelectZoomLevel.IsChecked == true)
                    {
                        groupboxZoomlevel.IsExpanded = false;
                        groupboxZoomlevel.IsEnabled = false;
                    }
                    else
                    {
                        groupboxZoomlevel.IsExpanded = true;
                        groupboxZoomlevel.IsEnabled = true;
                    }

                }
            }
        }

        /// <summary>
        /// Runs the output server login: prefill the dialog from the current connection, show it,
        /// then on success fetch the pooled connection and redraw the server controls; on cancel,
        /// reflect any explicit login already in the pool for the command's output connection.
        /// </summary>
        private void btnSelectOutputServer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_connectionSelectedOutput != null)
                {
                    // Prefills the static login info that the dialog reads. Stored utilization 0
                    // maps to Research and any other number to Slidearchive, e.g. 2 becomes
                    // Slidearchive.
                    ServerLoginWindow.LoginInfoInstance = new ServerLoginWindow.LoginInfo
                    {
                        servername = m_connectionSelectedOutput.server,
                        username = m_connectionSelectedOutput.username,
                        password = m_connectionSelectedOutput.password,
                        secureconnection = m_connectionSelectedOutput.secure,
                        utilization = (ServerLoginWindow.Utilization)((m_connectionSelectedOutput.utilization == 0) ? (int)ServerLoginWindow.Utilization.Research : (int)ServerLoginWindow.Utilization.Slidearchive)
                    };

                }

                ServerLoginWindow loginDialog;

                // Settings coming from a command open the dialog in Edit mode, any other source in
                // Settings mode; the utilization comes from the current connection or defaults to
                // Research when there is none.
                if (m_eSettingsSource == SettingsSource.Command)
                {
                    if (m_connectionSelectedOutput != null)
                        loginDialog = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Edit, m_Licence, (ServerLoginWindow.Utilization)m_connectionSelectedOutput.utilization);
                    else
                        loginDialog = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Edit, m_Licence, ServerLoginWindow.Utilization.Research);
                }
                else
                {
                    if (m_connectionSelectedOutput != null)
                        loginDialog = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Settings, m_Licence, (ServerLoginWindow.Utilization)m_connectionSelectedOutput.utilization);
                    else
                        loginDialog = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Settings, m_Licence, ServerLoginWindow.Utilization.Research);
                }

                loginDialog.Owner = this;
                // The dialog is given the pool's BeginConnectServer as its login routine, so
                // GetConnection below can find the result by server, user, secure flag and
                // utilization.
                loginDialog.LoginFunction = ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer;

                if (m_cmdSelected?.InputSlide.caller == CallerApp.TMA)
                    loginDialog.EnableUtilization(true, false);

                // The second argument to EnableUtilization comes from the licence's
                // ConvertToCaseManager flag.
                if (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX || m_eSettingsSource == SettingsSource.ServerLinkSettingsDX)
                    loginDialog.EnableUtilization(true, m_Licence.ConvertToCaseManager);
                else
                    loginDialog.EnableUtilization(true, m_Licence.ConvertToCaseManager);


                // Modal; afterwards both DialogResult and the static LoginInfoInstance, which the
                // dialog may change, are read.
                loginDialog.ShowDialog();
                // Proceeds only on a true result with login info still present.
                if (loginDialog?.DialogResult.HasValue == true && loginDialog!.DialogResult.Value && ServerLoginWindow.LoginInfoInstance != null)
                {
                    // Looks the connection up with the same four key values the dialog logged in
                    // with; null means the pool holds no matching connection.
                    var client = (ClCHand.wrapper.SeClientConnectionHandler?)ConverterService.ConnectionPoolSingleton.Instance.GetConnection(
                        ServerLoginWindow.LoginInfoInstance.servername,
                        ServerLoginWindow.LoginInfoInstance.username,
                        ServerLoginWindow.LoginInfoInstance.secureconnection,
                        (int)ServerLoginWindow.LoginInfoInstance.utilization
                    );

                    if (client != null)
                    {
                        // Replaces the previous selection with a new ServerConnection holding the
                        // pooled client and the login details, including the password.
                        m_connectionSelectedOutput = new ServerConnection
                        {
                            client = client,
                            server = ServerLoginWindow.LoginInfoInstance.servername,
                            username = ServerLoginWindow.LoginInfoInstance.username,
                            password = ServerLoginWindow.LoginInfoInstance.password,
                            secure = ServerLoginWindow.LoginInfoInstance.secureconnection,
                            utilization = (int)ServerLoginWindow.LoginInfoInstance.utilization
                        };

                        // Whether the pool marks this connection as explicitly logged decides if
                        // setOutputLoginInfo shows the logged-in or the logged-out state.
                        bool isExplicitlyLogged = ConverterService.ConnectionPoolSingleton.Instance.IsConnectionExplicitly(client);

                        setOutputLoginInfo(isExplicitlyLogged);
                    }
                    else
                    {
                        // Without a client, both the selection and the static login info are
                        // cleared, so a later click does not prefill the dialog from them, and the
                        // server fields are emptied.
                        m_connectionSelectedOutput = null;
                        ServerLoginWindow.LoginInfoInstance = null;
                        setOutputLoginInfo(false);
                    }
                }

                // Cancel path. An empty connection list changes nothing; otherwise each entry
                // matching the command's output server and user with an explicit login redraws the
                // logged-in state, and each other entry shows the login icon and disables the
                // server panel.
                if (loginDialog?.DialogResult == false)
                {
                    var connectionList = ConverterService.ConnectionPoolSingleton.Instance.GetConnectionList();

                    foreach (var item in connectionList)
                    {
                        if (m_cmdSelected?.OutputConnection?.server == item.ServerNameEntered &&
                            m_cmdSelected?.OutputConnection?.username == item.UserName &&
                            item.IsExplicitlyLogged)
                        {
                            setOutputLoginInfo(true);
                        }
                        else
                        {
                            UpdateOutputServerSessionBtnImageIcon(false);
                            panelServerOutput.IsEnabled = false;
                        }
                    }
                }

                // Opacity is restored only when no exception occurred; exceptions are written to
                // the error log with the caller's information.
                this.Opacity = 1.0;
            }
            catch (Exception ex)
            {
                ErrorLogSingleton.Instance.AddExceptionToLogFile(CallerInfo.GetCurrent(), ex);
            }
        }

        /// <summary>
        /// Edits the DICOM output host, calling and called AE titles, port, sending thread limit
        /// and hard-stop flag, starting from the current field values.
        /// </summary>
        private void btnSelectDicomOutputServer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ServerLoginWindowDicom dlgDcm = new ServerLoginWindowDicom() {
                    Owner = this,
                    ServerName = DicomHostName, ScpAet = DicomScpAet, ScpAec = DicomScpAec, ScpPort = DicomScpPort, SendingThreadLimit = DicomSendingThreadLimit, PerformHardStop = DicomPerformHardStop
                };
                dlgDcm.ShowDialog();
                // Only a true result copies all six values back and shows the host name; cancel or
                // close keeps the previous values.
                if (dlgDcm.DialogResult.HasValue && dlgDcm.DialogResult.Value)
                {
                    txtDicomOutputServer.Text = dlgDcm.ServerName;
                    DicomHostName = dlgDcm.ServerName;
                    DicomScpAet = dlgDcm.ScpAet;
                    DicomScpAec = dlgDcm.ScpAec;
                    DicomScpPort = dlgDcm.ScpPort;
                    DicomSendingThreadLimit = dlgDcm.SendingThreadLimit;
                    DicomPerformHardStop = dlgDcm.PerformHardStop;
                }
                this.Opacity = 1.0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern for DICOMweb STOW-RS output: URL, user name, password and timeout are
        /// edited in the dialog and copied back only on a true result.
        /// </summary>
        private void btnSelectDicomOutputServerStowRS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ServerLoginWindowDicomStowRS dlgDcm = new ServerLoginWindowDicomStowRS() {
                    Owner = this,
                    StowRsURL = DicomStowRsURL, StowRsUserName = DicomStowRsUserName, StowRsPassword = DicomStowRsPassword, StowRsTimeout = DicomStowRsTimeout
                };
                dlgDcm.ShowDialog();
                if (dlgDcm.DialogResult.HasValue && dlgDcm.DialogResult.Value)
                {
                    txtDicomOutputServerStowRS.Text = dlgDcm.StowRsURL;
                    DicomStowRsURL = dlgDcm.StowRsURL;
                    DicomStowRsUserName = dlgDcm.StowRsUserName;
                    DicomStowRsPassword = dlgDcm.StowRsPassword;
                    DicomStowRsTimeout = dlgDcm.StowRsTimeout;
                }
                this.Opacity = 1.0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Redraws the output server controls. When loggedin is true it requires
        /// m_connectionSelectedOutput to be non-null, because its username, secure flag, server and
        /// utilization are read directly.
        /// </summary>
        public void setOutputLoginInfo(bool loggedin)
        {
            if (loggedin)
            {
                UpdateOutputServerSessionBtnImageIcon(true);

                this.panelServerOutput.IsEnabled = true;
                this.btnSelectOutputServer.ToolTip = XliffStringLocalizerEnumExtension.GetString(Converter.App.ResourceLocalizer, RESOURCES.labelButtonLoggedInAs) + " " + m_connectionSelectedOutput.username;
                this.txtOutputServer.ToolTip = XliffStringLocalizerEnumExtension.GetString(Converter.App.ResourceLocalizer, RESOURCES.labelButtonLoggedInAs) + " " + m_connectionSelectedOutput.username;
                string serverpath = (m_connectionSelectedOutput.secure ? "https://" : "http://") + m_connectionSelectedOutput.server;
                // A different server path means any folder picked earlier belongs to another
                // server, so the folder text is cleared.
                if (this.txtOutputServer.Text != serverpath) // new destination server
                {
                    this.txtOutputServerFolder.Text = "";
                    this.txtOutputServer.Text = serverpath;
                    this.txtOutputServer.ToolTip = XliffStringLocalizerEnumExtension.GetString(Converter.App.ResourceLocalizer, RESOURCES.labelButtonLoggedInAs) + " " + m_connectionSelectedOutput.username;
                }
                else
                {
                    // Same server but a folder chosen under another username also clears the
                    // folder; with the same user the previously selected folder is kept.
                    if (m_folderdataSelected != null && m_folderdataSelected.username != m_connectionSelectedOutput.username)
                    {
                        // new user
                        this.txtOutputServerFolder.Text = "";
                        this.txtOutputServer.Text = serverpath;
                        this.txtOutputServer.ToolTip = XliffStringLocalizerEnumExtension.GetString(Converter.App.ResourceLocalizer, RESOURCES.labelButtonLoggedInAs) + " " + m_connectionSelectedOutput.username;
                    } // same previously selected path
                }
                // Research connections show the direct-folder controls and enable anonymize and
                // copy organ staining; with MRXS input the MRXS compression group is shown instead
                // of the server communication group.
                if (m_connectionSelectedOutput.utilization == (uint)ServerLoginWindow.Utilization.Research)
                {
                    this.chbxServerDirectFolder.Visibility = Visibility.Visible;
                    this.txtOutputServerFolder.Visibility = Visibility.Visible;
                    this.btnSelectOutputServerFolder.Visibility = Visibility.Visible;
                    this.switchAnonymizeSlide.IsEnabled = true;
                    this.switchCopyOrganStaining.IsEnabled = true;

                    if (m_eInputFormat == SlideFormat.MRXS)
                    {
                        setVisible(this.groupboxMrxsCompression);
                        setHidden(this.groupboxServerCommunication);
                    }
                }
                else
                {
                    // Other utilizations force the parsed folder option because the direct folder
                    // controls are hidden, and copy organ staining is unchecked and locked.
                    this.chbxServerParsedFolder.IsChecked = true;
                    this.chbxServerDirectFolder.Visibility = Visibility.Collapsed;
                    this.txtOutputServerFolder.Visibility = Visibility.Collapsed;
                    this.btnSelectOutputServerFolder.Visibility = Visibility.Collapsed;
                    this.switchCopyOrganStaining.IsChecked = false;
                    this.switchCopyOrganStaining.IsEnabled = false;
                    if (m_eInputFormat == SlideFormat.MRXS)
                    {
                        setVisible(this.groupboxServerCommunication);
                    }
                }
            }
            else
            {
                // Logged-out state: clears server and folder text and tooltips, disables the
                // server panel and hides the groups that only apply to a server destination.
                UpdateOutputServerSessionBtnImageIcon(false);

                this.btnSelectOutputServer.ToolTip = "";
                this.panelServerOutput.IsEnabled = false;
                this.txtOutputServer.Text = "";
                this.txtOutputServer.ToolTip = "";
                this.txtOutputServerFolder.Text = "";

                this.groupboxMrxsCompression.Visibility = Visibility.Collapsed;
                this.groupboxAnnotation.Visibility = Visibility.Collapsed;
                this.groupboxOther.Visibility = Visibility.Collapsed;

                // Parsed folder is forced on and the direct-folder controls hidden, matching the
                // non-Research branch above.
                this.chbxServerParsedFolder.IsChecked = true;
                this.chbxServerDirectFolder.Visibility = Visibility.Collapsed;
                this.txtOutputServerFolder.Visibility = Visibility.Collapsed;
                this.btnSelectOutputServerFolder.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Chooses the session button icon: the logout image when logged in, the login image
        /// otherwise.
        /// </summary>
        private void UpdateOutputServerSessionBtnImageIcon(bool bLoggedIn)
        {
            string assemblyName = this.GetType().Assembly.GetName().Name;
            string resourcePath = bLoggedIn ? "Resources/Icons/cc-mu-btnico-logout.png" : "Resources/Icons/cc-mu-btnico-login.png";
            string resolvedUri = $"pack://application:,,,/{assemblyName};component/{resourcePath}";

            OutputServerSessionImage.Source = new BitmapImage(new Uri(resolvedUri));
        }

        /// <summary>
        /// True only when the settings come from a command and the selected output connection holds
        /// a client object; every other source returns false even with a connection.
        /// </summary>
        public bool IsConnectedWithCurrentSettings()
        {
            if (m_eSettingsSource == SettingsSource.Command && m_connectionSelectedOutput != null && m_connectionSelectedOutput.client != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The checked and unchecked handlers only forward the new state; the rules live in the
        /// Handle* methods below.
        /// </summary>
        void switchTransferOnly_Checked(object sender, RoutedEventArgs e)
        {
            this.HandleTransferOnlyChecked(true);
        }

        void switchTransferOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            this.HandleTransferOnlyChecked(false);
        }

        void switchExtendedFocusOnly_Checked(object sender, RoutedEventArgs e)
        {
            this.HandleExtendedFocusOnlyChecked(true);
        }

        void switchExtendedFocusOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            this.HandleExtendedFocusOnlyChecked(false);
        }

        void switchConvertAnnotations_Checked(object sender, RoutedEventArgs e)
        {

        }

        void switchConvertAnnotations_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        void switchArchiveAnnotations_Checked(object sender, RoutedEventArgs e)
        {
            this.HandleArchiveAnnotationsChecked(true);
        }

        void switchArchiveAnnotations_Unchecked(object sender, RoutedEventArgs e)
        {
            this.HandleArchiveAnnotationsChecked(false);
        }

        void switchExportAnnotationMetadata_Checked(object sender, RoutedEventArgs e)
        {

        }

        void switchExportAnnotationMetadata_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// MRXS compression and transfer-only exclude each other: checking compression clears and
        /// locks transfer-only, and unchecking only unlocks it without re-checking.
        /// </summary>
        void switchMrxsCompression_Checked(object sender, RoutedEventArgs e)
        {
            this.switchTransferOnly.IsChecked = false;
            this.switchTransferOnly.IsEnabled = false;

        }

        void switchMrxsCompression_Unchecked(object sender, RoutedEventArgs e)
        {
            this.switchTransferOnly.IsEnabled = true;
        }

        /// <summary>
        /// Local output allows exporting annotation metadata when no conversion is running, and
        /// always for command-sourced settings.
        /// </summary>
        void switchLocalOutput_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_bIsConverting && this.switchExportAnnotationMetadata != null)
            {
                this.switchExportAnnotationMetadata.IsEnabled = true;
            }

            if (m_eSettingsSource == SettingsSource.Command)
            {
                this.switchExportAnnotationMetadata.IsEnabled = true;
            }

            // Anonymize and copy organ staining are enabled for TIFF output only; other formats
            // leave them as they are.
            if (this.getOutputFormat() == SlideFormat.TIFF)
            {
                this.switchAnonymizeSlide.IsEnabled = true;
                this.switchCopyOrganStaining.IsEnabled = true;

            }

            // MRXS input shows the MRXS compression group in place of the server communication
            // group, as setOutputLoginInfo does for Research connections.
            if (m_eInputFormat == SlideFormat.MRXS)
            {
                setVisible(this.groupboxMrxsCompression);
                setHidden(this.groupboxServerCommunication);
            }
        }

        void switchLocalOutput_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        void switchServerOutput_Checked(object sender, RoutedEventArgs e)
        {
            // With the parsed folder option checked, the barcode rules in
            // HandleServerParsedFolderChecked are applied.
            if (this.chbxServerParsedFolder.IsChecked.Value)
            {
                this.HandleServerParsedFolderChecked();
            }

            // Server output always unchecks and locks annotation metadata export.
            if (this.switchExportAnnotationMetadata != null)
            {
                this.switchExportAnnotationMetadata.IsChecked = false;
                this.switchExportAnnotationMetadata.IsEnabled = false;
            }
        }

        void switchServerOutput_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        void switchServerParsedFolder_Checked(object sender, RoutedEventArgs e)
        {
        }

        void switchServerParsedFolder_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }

        void switchUseSlideNameAsBarcode_Checked(object sender, RoutedEventArgs e)
        {

        }

        void switchUseSlideNameAsBarcode_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// For the "inMrxs" and "inDicom" input ids, anonymizing forces the slide name to be used
        /// as barcode and locks that checkbox; other inputs are not changed.
        /// </summary>
        void switchAnonymizeSlide_Checked(object sender, RoutedEventArgs e)
        {
            if (this.txtInputFormat.Text == "inMrxs" || this.txtInputFormat.Text == "inDicom")
            {
                this.checkboxUseSlideNameAsBarcode.IsEnabled = false;
                this.checkboxUseSlideNameAsBarcode.IsChecked = true;
            }
        }

        void switchAnonymizeSlide_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking anonymize unlocks the barcode checkbox but leaves its checked state as
            // set.
            if (this.txtInputFormat.Text == "inMrxs" || this.txtInputFormat.Text == "inDicom")
            {
                this.checkboxUseSlideNameAsBarcode.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shows anonymize only for input TIFF, SVS, DICOM, MRXS or ISYNTAX combined with output
        /// TIFF, SVS, DICOM or MRXS. E.g. ISYNTAX to TIFF shows it, while TIFF to ISYNTAX hides it.
        /// </summary>
        private void HandleAnonymizeSlideVisibility(SlideFormat input, SlideFormat output)
        {
            switch (input)
            {
                case SlideFormat.TIFF:
                case SlideFormat.SVS:
                case SlideFormat.DICOM:
                case SlideFormat.MRXS:
                case SlideFormat.ISYNTAX:
                    {
                        switch (output)
                        {
                            case SlideFormat.TIFF: //17.03.2020
                            case SlideFormat.SVS:
                            case SlideFormat.DICOM:
                            case SlideFormat.MRXS:
                                {
                                    setVisible(this.switchAnonymizeSlide);
                                }
                                break;
                            default:
                                {
                                    setHidden(this.switchAnonymizeSlide);
                                }
                                break;
                        }
                    }
                    break;
                default:
                    {
                        setHidden(this.switchAnonymizeSlide);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the use-slide-name-as-barcode checkbox for parsed server folders.
        /// </summary>
        private void HandleServerParsedFolderChecked()
        {
            if (m_eSettingsSource == SettingsSource.Command)
            {
                // Command-sourced MRXS or DICOM input takes the checked state from the command,
                // checked exactly when its barcode source is BCS_SLIDENAME; the enabled state is
                // left as it is.
                if (this.txtInputFormat.Text == "inMrxs" || this.txtInputFormat.Text == "inDicom")
                {
                    this.checkboxUseSlideNameAsBarcode.IsChecked = (this.m_cmdEdit.OutputBarcodeSource == BarcodeSource.BCS_SLIDENAME);
                }
                else
                {
                    // For every other input id the slide name is always used as barcode, so the
                    // checkbox is checked and locked.
                    this.checkboxUseSlideNameAsBarcode.IsEnabled = false;
                    this.checkboxUseSlideNameAsBarcode.IsChecked = true;
                }
            }
            else
            {
                if (this.txtInputFormat.Text == "inMrxs" || this.txtInputFormat.Text == "inDicom")
                {
                    // Outside command settings, MRXS or DICOM input leaves the checkbox editable
                    // only while anonymize is unchecked, the same rule the anonymize handlers
                    // apply.
                    this.checkboxUseSlideNameAsBarcode.IsEnabled = (this.switchAnonymizeSlide.IsChecked == false);
                }
                else
                {
                    this.checkboxUseSlideNameAsBarcode.IsEnabled = false;
                    this.checkboxUseSlideNameAsBarcode.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Transfer-only excludes archive annotations and extended focus. It does nothing while the
        /// switch is not visible.
        /// </summary>
        private void HandleTransferOnlyChecked(bool bChecked)
        {
            if (this.switchTransferOnly.Visibility != Visibility.Visible)
            {
                return;
            }

            // Shared guard in the three Handle* methods: during a conversion, toggles change
            // dependent switches only for ExternalCallSettings, ServerLinkSettingsRX and
            // ServerLinkSettingsDX sources.
            if (m_bIsConverting && m_eSettingsSource != SettingsSource.ExternalCallSettings && m_eSettingsSource != SettingsSource.ServerLinkSettingsRX && m_eSettingsSource != SettingsSource.ServerLinkSettingsDX)
            {
                return;
            }

            if (bChecked)
            {
                this.switchArchiveAnnotations.IsChecked = false;
                this.switchArchiveAnnotations.IsEnabled = false;
                this.switchExtendedFocusOnly.IsChecked = false;
                this.switchExtendedFocusOnly.IsEnabled = false;

                // TIFF input, or DICOM input with MRXS output, also clears and locks the
                // change-output-compression switch; other format pairs leave it untouched.
                if (m_eInputFormat == SlideFormat.TIFF || (m_eInputFormat == SlideFormat.DICOM && m_eOutputFormat == SlideFormat.MRXS))
                {
                    this.switchChangeOutputCompression.IsChecked = false;
                    this.switchChangeOutputCompression.IsEnabled = false;
                }
            }
            else
            {
                // Unchecking only unlocks the dependent switches; none is re-checked.
                this.switchArchiveAnnotations.IsEnabled = true;
                this.switchExtendedFocusOnly.IsEnabled = true;

                if (m_eInputFormat == SlideFormat.TIFF || (m_eInputFormat == SlideFormat.DICOM && m_eOutputFormat == SlideFormat.MRXS))
                {
                    this.switchChangeOutputCompression.IsEnabled = true;
                }
            }
        }

        private void HandleExtendedFocusOnlyChecked(bool bChecked)
        {
            if (m_bIsConverting && m_eSettingsSource != SettingsSource.ExternalCallSettings && m_eSettingsSource != SettingsSource.ServerLinkSettingsRX && m_eSettingsSource != SettingsSource.ServerLinkSettingsDX)
            {
                return;
            }

            // Checking extended focus clears and locks transfer-only.
            if (bChecked)
            {
                this.switchTransferOnly.IsChecked = false;
                this.switchTransferOnly.IsEnabled = false;
            }
            else
            {
                // Transfer-only is unlocked only when change-output-compression is explicitly
                // unchecked; true or null keeps it locked.
                if (this.switchChangeOutputCompression.IsChecked == false)
                {
                    this.switchTransferOnly.IsEnabled = true;
                }
            }
        }

        private void HandleArchiveAnnotationsChecked(bool bChecked)
        {
            if (m_bIsConverting && m_eSettingsSource != SettingsSource.ExternalCallSettings && m_eSettingsSource != SettingsSource.ServerLinkSettingsRX && m_eSettingsSource != SettingsSource.ServerLinkSettingsDX)
            {
                return;
            }

            // Archive annotations follows the same rule as extended focus: checking it clears and
            // locks transfer-only, and unchecking it unlocks transfer-only only if output
            // compression is explicitly off.
            if (bChecked)
            {
                this.switchTransferOnly.IsChecked = false;
                this.switchTransferOnly.IsEnabled = false;
            }
            else
            {
                if (this.switchChangeOutputCompression.IsChecked == false)
                {
                    this.switchTransferOnly.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Shows the "other" group when at least one of its five switches is visible and hides it
        /// otherwise; always returns true.
        /// </summary>
        private bool HandleGoupboxOtherVisibility()
        {
            if (this.switchRotate.Visibility == Visibility.Visible ||
                this.switchTransferOnly.Visibility == Visibility.Visible ||
                this.switchExtendedFocusOnly.Visibility == Visibility.Visible ||
                this.switchAnonymizeSlide.Visibility == Visibility.Visible ||
                this.switchCopyOrganStaining.Visibility == Visibility.Visible
               )
            {
                setVisible(this.groupboxOther);
            }
            else
            {
                setHidden(this.groupboxOther);
            }

            return true;
        }

        /// <summary>
        /// Sets the post-conversion action groups from the caller of the selected command's input
        /// slide; returns false without changes when there is no command or input slide.
        /// </summary>
        private bool HandleCallerBasedControlsVisibility()
        {
            if (this.m_cmdSelected == null || this.m_cmdSelected.InputSlide == null)
            {
                return false;
            }

            switch (this.m_cmdSelected.InputSlide.caller)
            {
                // Manual input shows only the manual-input action group; CaseViewer hides all four
                // groups.
                case CallerApp.Manual:
                    {
                        setVisible(this.groupboxActionForManualInput);

                        setHidden(this.groupboxActionForFinished);
                        setHidden(this.groupboxActionForWarning);
                        setHidden(this.groupboxActionForFailed);
                    }
                    break;
                case CallerApp.CaseViewer:
                    {
                        setHidden(this.groupboxActionForManualInput);

                        setHidden(this.groupboxActionForFinished);
                        setHidden(this.groupboxActionForWarning);
                        setHidden(this.groupboxActionForFailed);

                    }
                    break;
                // TMA, external command and scanner callers see the finished, warning and failed
                // action groups instead of the manual-input one.
                case CallerApp.TMA:
                case CallerApp.ExternalCommand:
                case CallerApp.Scanner:
                    {
                        setHidden(this.groupboxActionForManualInput);

                        setVisible(this.groupboxActionForFinished);
                        setVisible(this.groupboxActionForWarning);
                        setVisible(this.groupboxActionForFailed);
                    }
                    break;
                // Folder monitoring shows the same three groups but hides each "no action" radio,
                // so a real action must be chosen.
                case CallerApp.FolderMonitoring:
                    {
                        setHidden(this.groupboxActionForManualInput);

                        setVisible(this.groupboxActionForFinished);
                        setVisible(this.groupboxActionForWarning);
                        setVisible(this.groupboxActionForFailed);

                        this.radioFinishedNoAction.Visibility = Visibility.Collapsed;
                        this.radioWarningNoAction.Visibility = Visibility.Collapsed;
                        this.radioFailedNoAction.Visibility = Visibility.Collapsed;
                    }
                    break;
                case CallerApp.ServerLink:
                    {
                        setHidden(this.groupboxActionForManualInput);

                        // Research server links collapse only the move blocks in the finished and
                        // warning groups and the failed group, leaving the finished and warning
                        // groups as they were; other utilizations hide all three groups.
                        if (m_cmdSelected.InputSlide.utilization == (uint)ServerLoginWindow.Utilization.Research)
                        {
                            this.containerActionForFinishedMoveBlock.Visibility = Visibility.Collapsed;
                            this.containerActionForWarningMoveBlock.Visibility = Visibility.Collapsed;

                            this.groupboxActionForFailed.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            setHidden(this.groupboxActionForFinished);
                            setHidden(this.groupboxActionForWarning);
                            setHidden(this.groupboxActionForFailed);
                        }
                    }break;
            }

            // Callers not listed above leave the groups unchanged, and the method still returns
            // true.
            return true;
        }
    }
}
