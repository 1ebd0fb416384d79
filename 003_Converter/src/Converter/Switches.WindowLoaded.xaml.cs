/*
 * Sets up the conversion settings dialog when it finishes loading. It applies default parameters,
 * then adjusts which controls are visible and enabled based on the settings source, and for a
 * selected command also on that command's status, connection and stored options. Several later
 * steps read control state set by earlier ones: the move-input labels depend on which action
 * groupboxes are still visible, and the dependent-option handlers depend on the checkbox values
 * already in place. The final steps set the DICOM series caption, the server output controls, the
 * output folder per licence and the organ-staining switch.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ClCHand.wrapper;
using ConverterService;
using static ConverterService.ConnectionPool;
using SlideConverterManaged;
using SlideConverterManagedInterface;
using SlideReaderTDH.wrapper;
using SlideConverter2.wrapper;
using Microsoft.Win32;
using static Converter.MainWindow;
using Converter.XliffEnums;

namespace Converter
{
    /// <summary>
    /// Interaction logic for Switches.xaml
    /// </summary>
    public partial class Switches : Window
    {
        /// <summary>
        /// The source of the settings decides which parts of the dialog are shown; Command is the
        /// only value that also loads state from a selected command.
        /// </summary>
        public enum SettingsSource { ManualSettings, ExternalCallSettings, DirMonitoringSettings, Command, ServerLinkSettingsRX, ServerLinkSettingsDX }

        /// <summary>
        /// The default parameters must be applied first, because every later step reads or
        /// overrides the control values they set.
        /// </summary>
        private void Window_Loaded(object s, RoutedEventArgs args)
        {
            this.InitDefaultParameters(m_eInputFormat, m_eOutputFormat);

            if (eSettingsSource == SettingsSource.ManualSettings)
                setOutputFormatProperty(oformat);

            // Any output format selection made by the calls above happens before this handler is
            // attached, so the handler does not run for those initial changes.
            switchOutputFormat.SelectionChanged += switchOutputFormat_SelectionChanged;
            // Zoom level sizes are only looked up when the dialog is not editing existing
            // settings.
            if (!m_bIsEditing)
                RetrieveAndFillZoomLevelSizes(null, SlideFormat.NOT_IMPLEMENTED);
            switchTiffCompression.Checked += switchTiffCompression_Checked;
            setVisible(groupboxOther);
            setHidden(groupboxDicomParameters);

            if (m_eSettingsSource == SettingsSource.Command)
            {
                // Login info is marked when the command already carries an output client.
                if (m_cmdSelected.OutputConnection!=null && m_cmdSelected.OutputConnection.client!=null)
                {
                    this.setOutputLoginInfo(true);
                }

                // Login info is also marked when any pooled connection matches the command's
                // output server and user name and is explicitly logged in; more than one match
                // simply repeats the same call.
                foreach (ConnectionParams cp in ConnectionPoolSingleton.Instance.GetConnectionList())
                {
                    if (m_cmdSelected.OutputConnection != null && m_cmdSelected.OutputConnection.server==cp.ServerNameEntered && m_cmdSelected.OutputConnection.username==cp.UserName && cp.IsExplicitlyLogged)
                        this.setOutputLoginInfo(true);
                }

                this.HandleCallerBasedControlsVisibility();

                // Commands that are finished, running, stopping or ended with a warning keep their
                // annotation options locked.
                if (m_cmdSelected.Status == ConvertStatus.Finished || m_cmdSelected.Status == ConvertStatus.InProgress ||
                    m_cmdSelected.Status == ConvertStatus.Stopping || m_cmdSelected.Status == ConvertStatus.Warning)
                {
                    switchConvertAnnotations.IsEnabled = false;
                    switchArchiveAnnotations.IsEnabled = false;
                    switchExportAnnotationMetadata.IsEnabled = false;
                }
                else // even if we are executing this conversion it means it did not start yet, do not allow changing parameters
                {
                    switchConvertAnnotations.IsEnabled = !m_bIsConverting;                    

                    switchArchiveAnnotations.IsEnabled = !m_bIsConverting;                    

                    // Annotation metadata export additionally needs local output; a null
                    // (indeterminate) checkbox state counts as unchecked because of the == true
                    // test.
                    switchExportAnnotationMetadata.IsEnabled = this.chbxLocalOutput.IsChecked == true && !m_bIsConverting;
                }

                // For commands added as folders, the direct server folder is forced on, and both
                // the parsed-folder option and slide-name-as-barcode are locked.
                if (m_cmdSelected.isFolderAdd)
                {
                    this.chbxServerDirectFolder.IsChecked = true;
                    this.chbxServerParsedFolder.IsEnabled = false;
                    this.checkboxUseSlideNameAsBarcode.IsEnabled = false;
                }

                // The mask keeps only the low 32 bits of the result before comparing it with this
                // specific code, so a value that was widened with sign extension still matches.
                if (m_cmdSelected.Status == ConvertStatus.Error &&
                    (m_cmdSelected.ConversionHResult & 0xFFFFFFFF) == 0xB0000001L)
                {
                    setVisible(groupboxDicomParameters);
                }

                // The two action codes map to one radio button each: (0,0) no action, (1,0) delete
                // on success, (1,1) delete on success or warning; any other pair leaves the radios
                // unchanged.
                if (m_cmdSelected.swActionForInputSlideOfFinishedConversions == 0 && m_cmdSelected.swActionForInputSlideOfWarningConversions == 0)
                    this.radioNoActionForInput.IsChecked = true;
                else if (m_cmdSelected.swActionForInputSlideOfFinishedConversions == 1 && m_cmdSelected.swActionForInputSlideOfWarningConversions == 0)
                {
                    this.radioDeleteInputIfSuccess.IsChecked = true;
                }
                else if (m_cmdSelected.swActionForInputSlideOfFinishedConversions == 1 && m_cmdSelected.swActionForInputSlideOfWarningConversions == 1)
                {
                    this.radioDeleteInputIfSuccessOrWarning.IsChecked = true;
                }

                // An input slide with utilization 1 hides the manual-input actions and re-applies
                // the anonymization checkbox rules.
                if (m_cmdSelected.InputSlide.utilization == 1)
                {
                    this.groupboxActionForManualInput.Visibility = Visibility.Collapsed;
                    HandleAnonymazationCheckboxWithForceAnonymizationFlag();
                }
            }
            else if (m_eSettingsSource == SettingsSource.ManualSettings)
            {
                this.setHidden(groupboxActionForManualInput);
            }
            else if (m_eSettingsSource == SettingsSource.ExternalCallSettings) // external calls
            {
                this.setHidden(groupboxActionForManualInput);
            }
            else if (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX)
            {
                // Server link RX shows only the finished and warning actions, and hides their move
                // blocks.
                this.setHidden(groupboxActionForManualInput);
                setVisible(groupboxActionForFinished);
                setVisible(groupboxActionForWarning);
                setHidden(groupboxActionForFailed);

                this.containerActionForFinishedMoveBlock.Visibility = Visibility.Collapsed;
                this.containerActionForWarningMoveBlock.Visibility = Visibility.Collapsed;
            }
            else if (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX)
            {
                // Server link DX hides all four action groupboxes, so none of the move-input
                // labels below are set.
                this.setHidden(groupboxActionForManualInput);
                this.setHidden(groupboxActionForFinished);
                this.setHidden(groupboxActionForWarning);
                this.setHidden(groupboxActionForFailed);
            }
            else if (m_eSettingsSource == SettingsSource.DirMonitoringSettings)
            {
                this.setHidden(groupboxActionForManualInput);
            }

            // Visibility is checked after the source-specific branch above, so labels are only
            // updated for groupboxes that branch left visible. MRXS input gets the local variant
            // of the label.
            if (this.groupboxActionForFinished.Visibility == Visibility.Visible)
                this.radioFinishedMoveInputSlide.Content = (eInputFormat == SlideFormat.MRXS) ?
                    App.ResourceLocalizer.GetString(RESOURCES.labelPropertyMoveInputSlideLocal) :
                    App.ResourceLocalizer.GetString(RESOURCES.labelPropertyMoveInputSlide);

            if (this.groupboxActionForWarning.Visibility == Visibility.Visible)
                this.radioWarningMoveInputSlide.Content = (eInputFormat == SlideFormat.MRXS) ?
                    App.ResourceLocalizer.GetString(RESOURCES.labelPropertyMoveInputSlideLocal) :
                    App.ResourceLocalizer.GetString(RESOURCES.labelPropertyMoveInputSlide);

            if (this.groupboxActionForFailed.Visibility == Visibility.Visible)
                this.radioFailedMoveInputSlide.Content = (eInputFormat == SlideFormat.MRXS) ?
                    App.ResourceLocalizer.GetString(RESOURCES.labelPropertyMoveInputSlideLocal) :
                    App.ResourceLocalizer.GetString(RESOURCES.labelPropertyMoveInputSlide);

            //Use slide name as barcode when input is MRXS or DICOM, if anonymization is not checked
            if (eInputFormat == SlideFormat.MRXS || eInputFormat == SlideFormat.DICOM)
                this.checkboxUseSlideNameAsBarcode.IsEnabled = switchAnonymizeSlide.IsChecked == false;
            else // for other formats, the option is useless
            {
                // For formats other than MRXS and DICOM, the option is forced on and locked.
                this.checkboxUseSlideNameAsBarcode.IsEnabled = false;
                this.checkboxUseSlideNameAsBarcode.IsChecked = true;
            }

            // These handlers run after the checkbox states above are final, so each one sees the
            // loaded values rather than defaults.
            HandleServerParsedFolderChecked();

            if (switchTransferOnly.IsChecked == true)
                HandleTransferOnlyChecked(true);

            if (switchExtendedFocusOnly.IsChecked == true)
                HandleExtendedFocusOnlyChecked(true);

            if (switchArchiveAnnotations.IsChecked == true)

                HandleArchiveAnnotationsChecked(true);

            HandleGoupboxOtherVisibility();

            HandleSelectedOutputCompressionType();

            // set DICOM button caption

            if (m_eSettingsSource == SettingsSource.ExternalCallSettings || m_eSettingsSource == SettingsSource.DirMonitoringSettings ||
                m_eSettingsSource == SettingsSource.ServerLinkSettingsRX || m_eSettingsSource == SettingsSource.ServerLinkSettingsDX)
                this.switchSendDicomSeriesUID.Content = App.ResourceLocalizer.GetString(RESOURCES.labelPropertySendDicomSeriesUID_DCM_to_MRXS);
            else if (m_eSettingsSource == SettingsSource.ManualSettings)
            {
                if (eInputFormat == SlideFormat.MRXS)
                    this.switchSendDicomSeriesUID.Content = App.ResourceLocalizer.GetString(RESOURCES.labelPropertySendDicomSeriesUID_MRXS_to_DCM);
                else if (eInputFormat == SlideFormat.DICOM)
                {
                    this.switchSendDicomSeriesUID.Content = App.ResourceLocalizer.GetString(RESOURCES.labelPropertySendDicomSeriesUID_DCM_to_MRXS);
                    // For DICOM input, MRXS is selected before the DICOM item is removed, so the
                    // removed item is no longer the current selection and DICOM-to-DICOM output
                    // cannot be chosen.
                    this.switchOutputFormat.SelectedItem = outMrxs;
                    this.switchOutputFormat.Items.Remove(outDicom);
                }
            }

            this.switchSendDicomSeriesUID.IsEnabled = true;
                        
            // Show / hide DICOM server output (only if connecting/connected)
            if (m_eSettingsSource == SettingsSource.ExternalCallSettings || m_eSettingsSource == SettingsSource.DirMonitoringSettings)
            {
                // With the null-conditional operator, a null output connection yields null, which
                // is not equal to 0. For example, with no connection selected the server folder
                // controls are collapsed.
                if (m_connectionSelectedOutput?.utilization == 0)
                {
                    this.chbxServerDirectFolder.Visibility = Visibility.Visible;
                    this.txtOutputServerFolder.Visibility = Visibility.Visible;
                    this.btnSelectOutputServerFolder.Visibility = Visibility.Visible;
                }
                else
                {
                    this.chbxServerDirectFolder.Visibility = Visibility.Collapsed;
                    this.txtOutputServerFolder.Visibility = Visibility.Collapsed;
                    this.btnSelectOutputServerFolder.Visibility = Visibility.Collapsed;                    
                }
            }
            else if (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX || m_eSettingsSource == SettingsSource.ServerLinkSettingsDX)
            {
                // Server link sources always show the slide-name-as-barcode option, enabled only
                // while anonymization is unchecked. This overrides the input-format rule applied
                // earlier.
                this.checkboxUseSlideNameAsBarcode.Visibility = Visibility.Visible;
                this.checkboxUseSlideNameAsBarcode.IsEnabled = switchAnonymizeSlide.IsChecked == false;
            }

            if (getOutputFormat() == SlideFormat.MRXS)
            {
                // Without the local MRXS licence option, the local folder is hidden and server
                // output is forced on.
                if (m_Licence.ConvertToLocalMrxs)
                {
                    this.containerOutputFolder.Visibility = Visibility.Visible;
                    this.chbxServerOutput.IsEnabled = true;
                }
                else
                {
                    this.containerOutputFolder.Visibility = Visibility.Collapsed;
                    this.chbxServerOutput.IsEnabled = true;
                    this.chbxServerOutput.IsChecked = true;
                }
            }
            else
            {
                this.containerOutputFolder.Visibility = Visibility.Visible;
            }

            if (m_eSettingsSource == SettingsSource.ManualSettings)
            {
                // This step requires the owner to be a MainWindow. A null utilization is not equal
                // to 1, so the staining switch is left unchanged in that case.
                if (((MainWindow)this.Owner).m_connectionSelectedOutput?.utilization == 1)
                {
                    this.switchCopyOrganStaining.IsChecked = false;
                    this.switchCopyOrganStaining.IsEnabled = false;
                }
            }
        }
    }
}
