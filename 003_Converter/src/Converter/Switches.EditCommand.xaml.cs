/*
 * Lets the Switches window edit an existing conversion Command instead of creating new ones.
 * EditCommand copies the command's input details, conversion parameters, input-slide actions and
 * output destination into the controls. initFinished then locks most of them when the command has
 * already run or conversions are running. btnSaveEditSwitches_Click validates the controls and
 * writes them back into m_cmdEdit, sets m_bChanged and closes the window. Smaller helpers map an
 * input format to a label key, normalise a path, show slider values as text and pick a local
 * output folder.
 */
using Converter.XliffEnums;
using SlideConverterManagedInterface;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Converter
{
    public partial class Switches : Window
    {
        #region Public properties

        public SlideFormat SelectedOutputFormat { get; set; }

        /// <summary>
        /// The DICOM destination values can be read from outside the window, but only this class
        /// can assign them.
        /// </summary>
        public string DicomHostName { get; private set; }

        public string DicomScpAet { get; private set; }

        public string DicomScpAec { get; private set; }

        public int DicomScpPort { get; private set; }

        public int DicomSendingThreadLimit { get; private set; }

        public bool DicomPerformHardStop { get; private set; }

        public string DicomStowRsURL { get; private set; }

        public string DicomStowRsUserName { get; private set; }

        public string DicomStowRsPassword { get; private set; }

        public int DicomStowRsSendingThreadLimit { get; private set; }

        public bool DicomStowRsPerformHardStop { get; private set; }

        public int DicomStowRsTimeout { get; private set; }

        #endregion

        #region Public functions

        /// <summary>
        /// Sets up the dialog for editing. It caches the command's server folder and connection so
        /// that saving can reuse them when the user picks no new server folder, and it swaps the
        /// Add button for the Save button.
        /// </summary>
        public void EditCommand(Command cmd)
        {
            m_bIsEditing = true;

            m_folderdataSelected = cmd.OutputServerFolder;
            m_connectionSelectedOutput = cmd.OutputConnection;

            btnAddCommands.Visibility = Visibility.Collapsed;
            btnSaveEditSwitches.Visibility = Visibility.Visible;

            // Fills the zoom level sizes for the command's output format before its parameters are
            // loaded into the controls.
            RetrieveAndFillZoomLevelSizes(cmd, cmd.OutputFormat);

            groupboxSourceOfSlide.Visibility = Visibility.Visible;
            groupboxInputFile.Visibility = Visibility.Visible;
            groupboxOutputFolder.Visibility = Visibility.Visible;

            // Runs before the streamed-slide check below, and neither step re-enables anything. A
            // container disabled by either step therefore stays disabled.
            initFinished(cmd);

            if (cmd.InputSlide.write == 0 && cmd.InputSlide.inputtype == FileType.FT_CC_SERVER) // the slide is pc streamed, disable it from action
            {
                containerActionForManualInput.IsEnabled = false;
            }

            // Shows the key string from ConvertInputFormat as it is, for example "inMrxs" for an
            // MRXS input.
            txtInputFormat.Text = ConvertInputFormat(cmd.InputFormat);
            LoadParametersFromCommand(cmd, cmd.InputFormat, cmd.OutputFormat);

            txtInputFile.Text = cmd.InputSlide.displaypath;
            // TMA, ExternalCommand and Scanner all show the same external-call label. A caller
            // value not listed leaves txtSourceOfSlide unchanged.
            switch(cmd.InputSlide.caller)
            {
                case CallerApp.Manual:
                    txtSourceOfSlide.Text = App.ResourceLocalizer.GetString(RESOURCES.labelConverter);
                    break;
                case CallerApp.CaseViewer:
                    txtSourceOfSlide.Text = App.ResourceLocalizer.GetString(RESOURCES.labelCaseViewer);
                    break;
                case CallerApp.TMA:
                    txtSourceOfSlide.Text = App.ResourceLocalizer.GetString(RESOURCES.labelExternalCall);
                    break;
                case CallerApp.ExternalCommand:
                    txtSourceOfSlide.Text = App.ResourceLocalizer.GetString(RESOURCES.labelExternalCall);
                    break;
                case CallerApp.Scanner:
                    txtSourceOfSlide.Text = App.ResourceLocalizer.GetString(RESOURCES.labelExternalCall);
                    break;
                case CallerApp.FolderMonitoring:
                    txtSourceOfSlide.Text = App.ResourceLocalizer.GetString(RESOURCES.labelDirectoryMonitoring);
                    break;
                case CallerApp.ServerLink:
                    txtSourceOfSlide.Text = App.ResourceLocalizer.GetString(RESOURCES.labelServerLink);
                    break;
                default:
                    break;
            }

            // Runs after the parameters are loaded. The group box visibility it sets decides which
            // radio group the block below fills.
            setSwitchesVisibility(cmd.InputFormat, cmd.OutputFormat, true);

            m_connectionSelectedOutput = cmd.OutputConnection;

            // The radios are set only when the settings come from the command. For the
            // manual-input group, a warning value of 1 wins whatever the finished value is:
            // finished 0 with warning 1 selects radioDeleteInputIfSuccessOrWarning. Finished 1
            // with warning 0 selects radioDeleteInputIfSuccess, and any other pair selects no
            // action.
            if (m_eSettingsSource == SettingsSource.Command)
            {
                if (groupboxActionForManualInput.Visibility == Visibility.Visible)
                {
                    if (cmd.swActionForInputSlideOfFinishedConversions == 1 && cmd.swActionForInputSlideOfWarningConversions != 1)
                        radioDeleteInputIfSuccess.IsChecked = true;
                    else if (cmd.swActionForInputSlideOfWarningConversions == 1)
                        radioDeleteInputIfSuccessOrWarning.IsChecked = true;
                    else
                        radioNoActionForInput.IsChecked = true;
                }
                else if (groupboxActionForFinished.Visibility == Visibility.Visible)
                {
                    // Values 0, 1 and 2 pick no action, delete or move. Any other value leaves the
                    // finished radios as they were.
                    if (cmd.swActionForInputSlideOfFinishedConversions == 0)
                        radioFinishedNoAction.IsChecked = true;
                    else if (cmd.swActionForInputSlideOfFinishedConversions == 1)
                        radioFinishedDeleteInputSlide.IsChecked = true;
                    else if (cmd.swActionForInputSlideOfFinishedConversions == 2)
                        radioFinishedMoveInputSlide.IsChecked = true;
                }
            }

            // Only the checkbox for the command's output type is checked. An output type not
            // listed here leaves all the output controls untouched.
            if (cmd.OutputType == FileType.FT_LOCAL)
            {
                setOutputFolder(cmd.OutputFolder);
                chbxLocalOutput.IsChecked = true;
            }
            else if (cmd.OutputType == FileType.FT_CC_SERVER)
            {
                txtOutputServer.Text = cmd.OutputServerFolder.serverpath;
                // The tooltip is the localized logged-in label, a space, then the user name stored
                // in the command's server folder.
                txtOutputServer.ToolTip = App.ResourceLocalizer.GetString(RESOURCES.labelButtonLoggedInAs) + " " + cmd.OutputServerFolder.username;

                chbxServerOutput.IsChecked = true;

                if (cmd.OutputServerFolderType == ServerFolderType.SFT_CCFOLDER)
                {
                    chbxServerDirectFolder.IsChecked = true;
                    txtOutputServerFolder.Text = cmd.OutputServerFolder.directorypath;
                }
                else if (cmd.OutputServerFolderType == ServerFolderType.SFT_CCBARCODEPARSE)
                {
                    chbxServerParsedFolder.IsChecked = true;
                }

                // Clears the local folder text because a server destination is in use.
                txtOutputFolder.Text = string.Empty;
            }
            else if(cmd.OutputType == FileType.FT_DICOM_SERVER)
            {
                txtDicomOutputServer.Text = cmd.swDicomHostName;
                chbxDicomServerOutput.IsChecked = true;
            }
            else if(cmd.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
            {
                txtDicomOutputServerStowRS.Text = cmd.swDicomStowRsURL;
                chbxDicomServerOutputStowRS.IsChecked = true;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Locks the dialog in two cases. The first is when the command's status is Finished,
        /// InProgress, Stopping or Warning. The second is when any conversion is running, whatever
        /// the command's status. Both branches disable the same controls, listed in a different
        /// order, and hide the Save button with Hidden rather than Collapsed, so its layout space
        /// is kept. When neither case holds, nothing is changed.
        /// </summary>
        private void initFinished(Command cmd)
        {
            if (cmd.Status == ConvertStatus.Finished || cmd.Status == ConvertStatus.InProgress || cmd.Status == ConvertStatus.Stopping || cmd.Status == ConvertStatus.Warning)
            {
                btnSaveEditSwitches.Visibility = Visibility.Hidden;
                containerOutputFormat.IsEnabled = false;
                containerOutputFolder.IsEnabled = false;
                containerCustom.IsEnabled = false;
                containerDicomParameters.IsEnabled = false;
                containerDicomServer.IsEnabled = false;
                containerDicomServerStowRS.IsEnabled = false;
                containerDicomSubtype.IsEnabled = false;
                containerHamamatsuColor.IsEnabled = false;
                containerOther.IsEnabled = false;
                containerTiledTiffCompression.IsEnabled = false;
                containerTiffImage.IsEnabled = false;
                containerTiledTiffColor.IsEnabled = false;
                switchTiffCompression.IsEnabled = false;
                containerTiffCompression.IsEnabled = false;
                containerTiffCompressionRate.IsEnabled = false;
                containerTiffSettings.IsEnabled = false;
                containerTiffIndex.IsEnabled = false;
                switchChangeOutputCompression.IsEnabled = false;
                containerOutputServerFolder.IsEnabled = false;
                switchConvertAnnotations.IsEnabled = false;
                switchArchiveAnnotations.IsEnabled = false;
                switchExportAnnotationMetadata.IsEnabled = false;
                containerResolution.IsEnabled = false;
                switchZoomlevel.IsEnabled = false;
                containerFileGeneration.IsEnabled = false;
                containerMrxsCompression.IsEnabled = false;
                switchAnonymizeSlide.IsEnabled = false;
                containerSlicingDirection.IsEnabled = false;
                
                containerActionForManualInput.IsEnabled = false;
                containerActionForFinished.IsEnabled = false;
                containerActionForWarning.IsEnabled = false;
                containerActionForFailed.IsEnabled = false;
            }
            else if (m_bIsConverting) // action block for all running conversions or else Stop and logic will block whole UI
            {
                btnSaveEditSwitches.Visibility = Visibility.Hidden;
                containerOutputFormat.IsEnabled = false;
                containerOutputFolder.IsEnabled = false;
                containerCustom.IsEnabled = false;
                containerDicomParameters.IsEnabled = false;
                containerDicomServer.IsEnabled = false;
                containerDicomServerStowRS.IsEnabled = false;
                containerDicomSubtype.IsEnabled = false;
                containerHamamatsuColor.IsEnabled = false;
                containerOther.IsEnabled = false;
                containerTiledTiffColor.IsEnabled = false;
                containerTiledTiffCompression.IsEnabled = false;
                containerTiffImage.IsEnabled = false;
                switchTiffCompression.IsEnabled = false;
                containerTiffCompression.IsEnabled = false;
                containerTiffCompressionRate.IsEnabled = false;
                containerTiffSettings.IsEnabled = false;
                containerTiffIndex.IsEnabled = false;
                switchChangeOutputCompression.IsEnabled = false;
                containerOutputServerFolder.IsEnabled = false;
                switchConvertAnnotations.IsEnabled = false;
                switchArchiveAnnotations.IsEnabled = false;
                switchExportAnnotationMetadata.IsEnabled = false;
                containerResolution.IsEnabled = false;
                switchZoomlevel.IsEnabled = false;
                containerFileGeneration.IsEnabled = false;
                containerMrxsCompression.IsEnabled = false;

                containerActionForManualInput.IsEnabled = false;
                containerActionForFinished.IsEnabled = false;
                containerActionForWarning.IsEnabled = false;
                containerActionForFailed.IsEnabled = false;
                switchAnonymizeSlide.IsEnabled = false;
                containerSlicingDirection.IsEnabled = false;

            }
        }

        /// <summary>
        /// Does nothing and leaves the window open if CheckSwitchesIsOK fails. Otherwise
        /// SaveParametersToCommand runs first, and the input-slide action values written after it
        /// take precedence over whatever it stored for those switches.
        /// </summary>
        private void btnSaveEditSwitches_Click(object sender, RoutedEventArgs e)
        {
            if (CheckSwitchesIsOK())
            {
                SaveParametersToCommand(m_cmdEdit);

                if (m_eSettingsSource == SettingsSource.Command)
                {
                    if (groupboxActionForManualInput.Visibility == Visibility.Visible)
                    {
                        // Manual-input mapping as finished/warning values: no action is 0/0,
                        // delete on success is 1/0, and delete on success or warning is 1/1. If no
                        // radio is checked, both keep their earlier values.
                        if (radioNoActionForInput.IsChecked.GetValueOrDefault())
                        {
                            m_cmdEdit.swActionForInputSlideOfFinishedConversions = 0;
                            m_cmdEdit.swActionForInputSlideOfWarningConversions = 0;
                        }
                        else if (radioDeleteInputIfSuccess.IsChecked.GetValueOrDefault())
                        {
                            m_cmdEdit.swActionForInputSlideOfFinishedConversions = 1;
                            m_cmdEdit.swActionForInputSlideOfWarningConversions = 0;
                        }
                        else if (radioDeleteInputIfSuccessOrWarning.IsChecked.GetValueOrDefault())
                        {
                            m_cmdEdit.swActionForInputSlideOfFinishedConversions = 1;
                            m_cmdEdit.swActionForInputSlideOfWarningConversions = 1;
                        }

                        // In this branch the failed-conversion action is always reset to 0,
                        // whatever radio is checked.
                        m_cmdEdit.swActionForInputSlideOfFailedConversions = 0;
                    }
                    else if (groupboxActionForFinished.Visibility == Visibility.Visible)
                    {
                        // Only the finished action is written here; the warning and failed actions
                        // keep their values.
                        if (radioFinishedNoAction.IsChecked.GetValueOrDefault())
                            m_cmdEdit.swActionForInputSlideOfFinishedConversions = 0;
                        else if (radioFinishedDeleteInputSlide.IsChecked.GetValueOrDefault())
                            m_cmdEdit.swActionForInputSlideOfFinishedConversions = 1;
                        else if (radioFinishedMoveInputSlide.IsChecked.GetValueOrDefault())
                            m_cmdEdit.swActionForInputSlideOfFinishedConversions = 2;
                    }
                }

                // Recomputes the progress text from the command's current status.
                m_cmdEdit.ProgressText = App.returnStatusText(m_cmdEdit.Status);

                m_cmdEdit.OutputFormat = getOutputFormat();

                // The output checkboxes are tested in order, and the first checked one sets the
                // output type. If none is checked, OutputType and its related fields are left as
                // they were.
                if (chbxLocalOutput.IsChecked.GetValueOrDefault())
                {
                    m_cmdEdit.OutputFolder = getOutputFolder();
                    m_cmdEdit.OutputType = FileType.FT_LOCAL;
                }
                else if (chbxServerOutput.IsChecked.GetValueOrDefault())
                {
                    m_cmdEdit.OutputConnection = m_connectionSelectedOutput;
                    m_cmdEdit.OutputType = FileType.FT_CC_SERVER;
                    // The direct-folder branch also needs a folder cached by EditCommand or chosen
                    // later. When direct folder is checked but m_folderdataSelected is null, the
                    // parsed-folder test runs instead.
                    if (chbxServerDirectFolder.IsChecked.GetValueOrDefault() && m_folderdataSelected != null)
                    {
                        m_cmdEdit.OutputServerFolderType = ServerFolderType.SFT_CCFOLDER;
                        m_cmdEdit.OutputServerFolder = m_folderdataSelected;
                        m_cmdEdit.OutputServerPath = m_folderdataSelected.path;
                    }
                    else if (chbxServerParsedFolder.IsChecked.GetValueOrDefault())
                    {
                        // The barcode-parse destination has no picked folder, so a FolderData is
                        // built from the server text and the selected connection's server, user,
                        // secure flag, utilization and password.
                        m_cmdEdit.OutputServerFolder = new FolderData
                        {
                            serverpath = txtOutputServer.Text,
                            servername = m_connectionSelectedOutput.server,
                            username = m_connectionSelectedOutput.username,
                            secureconnection = m_connectionSelectedOutput.secure,
                            utilization = m_connectionSelectedOutput.utilization,
                            password = m_connectionSelectedOutput.password
                        };
                        m_cmdEdit.OutputServerPath = m_cmdEdit.OutputServerFolder.serverpath;

                        m_cmdEdit.OutputServerFolderType = ServerFolderType.SFT_CCBARCODEPARSE;
                        // Uses the slide name as the barcode when the checkbox is checked;
                        // otherwise it uses the slide's barcode.
                        m_cmdEdit.OutputBarcodeSource = checkboxUseSlideNameAsBarcode.IsChecked.Value ? BarcodeSource.BCS_SLIDENAME : BarcodeSource.BCS_BARCODE;
                    }
                }
                else if (chbxDicomServerOutput.IsChecked.GetValueOrDefault())
                {
                    // For both DICOM destinations only the output type is set here.
                    m_cmdEdit.OutputType = FileType.FT_DICOM_SERVER;
                }
                else if (chbxDicomServerOutputStowRS.IsChecked.GetValueOrDefault())
                {
                    m_cmdEdit.OutputType = FileType.FT_DICOM_SERVER_STOWRS;
                }

                // Set before Close so that code reading the window after it closes can tell that
                // the edit was saved.
                m_bChanged = true;
                Close();
            }
        }

        /// <summary>
        /// Returns a key string rather than display text. Any format not listed, for example a
        /// format added later to SlideFormat, gives "inNotImplemented".
        /// </summary>
        private string ConvertInputFormat(SlideConverterManagedInterface.SlideFormat value)
        {
            switch (value)
            {
                case SlideFormat.MRXS: return "inMrxs";
                case SlideFormat.DICOM: return "inDicom";
                case SlideFormat.ISYNTAX: return "inISyntax";
                case SlideFormat.NDPI: return "inHamamatsu";
                case SlideFormat.SVS: return "inAperio";
                case SlideFormat.OME_TIFF: return "inOmeTiff";
                case SlideFormat.ROCHE:  return "inRocheTiff";
                case SlideFormat.JPG: return "inImage";
                default: return "inNotImplemented";
            }
        }

        /// <summary>
        /// Normalises a folder path. It expects a non-null string, because Trim is called on it.
        /// Example: "  D:\Slides\\ " is trimmed to "D:\Slides\\", and TrimEnd then removes both
        /// trailing backslashes to give "D:\Slides".
        /// </summary>
        private string CorrectPath(string strSource)
        {
            if (strSource == string.Empty)
                return string.Empty;

            char[] charsToTrim = { '\\' };
            string result = strSource.Trim();

            // TrimEnd removes every trailing backslash, not just one, so "\\\\" becomes an empty
            // string and is returned empty.
            result = result.TrimEnd(charsToTrim);

            // A bare drive must keep its backslash: "C:\" becomes "C:" after trimming and then
            // "C:\" again here.
            if (result.Length > 0 && result.Last() == ':')
                result += @"\";

            return result;
        }

        private void switchBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shows one decimal in the current culture, so 1.26 appears as "1.3", or "1,3" where
            // the culture uses a decimal comma. The contrast and gamma handlers below work the
            // same way.
            LabelSwitchBrightness.Text = switchBrightness.Value.ToString("F1", System.Globalization.CultureInfo.CurrentCulture);
        }

        private void switchContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            LabelSwitchContrast.Text = switchContrast.Value.ToString("F1", System.Globalization.CultureInfo.CurrentCulture);
        }

        private void switchGamma_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            LabelSwitchGamma.Text = switchGamma.Value.ToString("F1", System.Globalization.CultureInfo.CurrentCulture);
        }

        #endregion

        /// <summary>
        /// Uses the Windows Forms folder dialog and ignores its result code. Only a non-empty
        /// SelectedPath is passed to setOutputFolder, so closing the dialog with no selection
        /// leaves the output folder unchanged.
        /// </summary>
        private void btnBrowseOutputFolder_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.ShowDialog();
            if (folderBrowserDialog.SelectedPath.ToString() != "")
            {
                setOutputFolder(folderBrowserDialog.SelectedPath.ToString());
            }
        }
    }
}
