/*
 * Shows and hides the option groups and switches of the Switches window to fit a chosen input and
 * output slide format, whether the dialog is opened for editing, and the window's
 * m_eSettingsSource value. The outer switch selects on the input format. MRXS and MICRO_CT inputs
 * first set a baseline and then branch again on the output format, while the other listed inputs
 * set the same controls whatever the output is. A few branches also change check, enabled or
 * expanded state, such as forcing chbxLocalOutput on or locking switchTransferOnly. Every path
 * ends with the three init calls and a check of the owning MainWindow's btnSource. Within a case,
 * later setVisible and setHidden calls override earlier ones for the same control, so the order of
 * calls decides the final state.
 */
using System;
using System.Windows;
using SlideIO.wrapper;
using System.Windows.Controls;
using SlideConverterManagedInterface;
using ClCHand.wrapper;

namespace Converter
{
    public partial class Switches : Window
    {
        /// <summary>
        /// Sets visibility of the window's groups from an input format, an output format and an
        /// edit flag; returns nothing. The result depends on the current value of m_eSettingsSource
        /// and, for some branches, on check states already in the window: chbxServerOutput,
        /// switchChangeOutputCompression, switchTiledTiffFileGeneration and the owner's btnSource.
        /// Controls that a given branch does not mention keep whatever state an earlier call or the
        /// user left, so calling this method again with a different pair does not fully reset the
        /// window.
        /// </summary>
        public void setSwitchesVisibility(SlideFormat inputformat, SlideFormat outputformat, bool isedit)
        {
            // The as cast yields null when the window has no owner or the owner is not a
            // MainWindow. The value is read only at the end, behind a null check.
            MainWindow main = Owner as MainWindow;
            // The three server containers are collapsed before any branching, so each combination
            // starts from a known state for them, and only the cases that need a container make it
            // Visible again. An input format with no case below gets only these three resets
            // before the init calls run.
            containerOutputServerFolder.Visibility = System.Windows.Visibility.Collapsed;
            containerDicomServer.Visibility = System.Windows.Visibility.Collapsed;
            containerDicomServerStowRS.Visibility = System.Windows.Visibility.Collapsed;
            // Input formats without a case here fall through with every other control unchanged.
            switch (inputformat)
            {
                // MRXS input first sets a baseline for all groups and then lets the inner switch
                // on the output format adjust it. For example, MRXS to DICOM hides
                // groupboxDicomSubtype here and shows it again in the DICOM output case.
                case SlideFormat.MRXS:
                    setHidden(groupboxDicomParameters);
                    setHidden(groupboxDicomSubtype);
                    setHidden(groupboxHamamatsuColor);
                    setHidden(groupboxZoomlevel);
                    setHidden(groupboxTiffSettings);
                    setHidden(groupboxTiffImage);
                    setVisible(groupboxOther);
                    // TIFF compression, tiled TIFF compression and FL color start visible for MRXS
                    // input. Among the output cases, SVS, ROCHE, default and NOT_IMPLEMENTED never
                    // hide groupboxTiffCompression, so it stays visible for those outputs.
                    setVisible(groupboxTiffCompression);
                    setVisible(groupboxTiledTiffCompression);
                    setVisible(groupboxFLColor);
                    setVisible(groupboxAnnotation);
                    // Baseline annotation switches for MRXS input: convert is hidden, while
                    // archive and export metadata are shown. The DICOM output case reverses
                    // convert and archive.
                    setHidden(switchConvertAnnotations);
                    setVisible(switchArchiveAnnotations);
                    setVisible(switchExportAnnotationMetadata);
                    setHidden(groupboxResolution);
                    setHidden(switchRotate);
                    setHidden(switchTransferOnly);
                    setHidden(switchExtendedFocusOnly);
                    setHidden(groupboxFLFileGeneration);
                    setHidden(groupboxTiffIndex);
                    // The MRXS compression group stays visible only for MRXS and NOT_IMPLEMENTED
                    // outputs. Every other listed output case hides it.
                    setVisible(groupboxMrxsCompression);
                    // Anonymize starts hidden. The output cases show it only for the listed
                    // sources or edit mode and have no else branch. For ANNOTATION_XML, default
                    // and NOT_IMPLEMENTED outputs it is never shown, whatever the source.
                    setHidden(switchAnonymizeSlide);
                    setHidden(groupboxServerCommunication);
                    setHidden(groupboxVolume);
               
                    // The action groups follow a three-way rule for MRXS input. External call
                    // settings or edit mode show all three groups. ServerLinkSettingsRX shows
                    // finished and warning only. Any other source hides all three, including
                    // ServerLinkSettingsDX and DirMonitoringSettings. This is narrower than for
                    // most other inputs, where DX also shows them.
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) || isedit)
                    {
                        setVisible(groupboxActionForFinished);
                        setVisible(groupboxActionForWarning);
                        setVisible(groupboxActionForFailed);

                    }
                    else
                    {
                        // RX settings show the finished and warning actions but keep the failed
                        // action hidden.
                        if (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX)
                        {
                            setVisible(groupboxActionForFinished);
                            setVisible(groupboxActionForWarning);
                            setHidden(groupboxActionForFailed);
                        }
                        else
                        {
                            setHidden(groupboxActionForFinished);
                            setHidden(groupboxActionForWarning);
                            setHidden(groupboxActionForFailed);
                        }
                    }

                    containerDicomServer.Visibility = System.Windows.Visibility.Collapsed;
                    // The inner switch refines the MRXS baseline by output format. NOT_IMPLEMENTED
                    // leaves the baseline untouched, and output formats without a case here go to
                    // default.
                    switch (outputformat)
                    {
                        // With no implemented output, the baseline from above stands as is: the
                        // containers stay collapsed and the TIFF compression, tiled TIFF
                        // compression and FL color groups stay visible.
                        case SlideFormat.NOT_IMPLEMENTED:
                            break;
                        // MRXS to MRXS is the only MRXS input pairing that shows the output server
                        // folder container.
                        case SlideFormat.MRXS:
                            containerOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                            containerDicomServer.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServerStowRS.Visibility = System.Windows.Visibility.Collapsed;
                            setHidden(groupboxTiffCompression);
                            setHidden(groupboxTiledTiffCompression);
                            setHidden(groupboxFLColor);
                            setHidden(groupboxTiffSettings);
                            // IsChecked is a nullable bool, so this test holds only for an
                            // explicit unchecked state, not for null. When server output is off,
                            // local output is switched on so that one destination is selected.
                            // When server output is on, local output keeps its state.
                            if (chbxServerOutput.IsChecked == false)
                            {
                                chbxLocalOutput.IsChecked = true;
                            }
                            //shows the switch only when "tiff" is selected as output format
                            setVisible(switchCopyOrganStaining);
                            setHidden(groupboxZoomlevel);
                            setVisible(groupboxAnnotation);
                            setHidden(groupboxZoomlevel);
                            setHidden(groupboxFLFileGeneration);
                            setVisible(groupboxMrxsCompression);
                            // Unlike the action-group test above, directory monitoring and
                            // ServerLinkSettingsDX also qualify here. Any of the four listed
                            // sources, or edit mode, shows anonymize.
                            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                                (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                                m_eSettingsSource == SettingsSource.ServerLinkSettingsRX ||
                                m_eSettingsSource == SettingsSource.ServerLinkSettingsDX ||
                                isedit)
                            {
                                setVisible(switchAnonymizeSlide);
                            }
                            setVisible(switchExtendedFocusOnly);
                            // The visibility is set directly rather than through setVisible. The
                            // enabled state below is then tied to switchChangeOutputCompression.
                            switchTransferOnly.Visibility = System.Windows.Visibility.Visible;
                            // Changing output compression and transfer only are kept exclusive
                            // here. A checked compression switch unchecks and disables transfer
                            // only. Otherwise transfer only is re-enabled but left unchecked if it
                            // was cleared, so the user must tick it again. A null IsChecked on the
                            // compression switch takes the else branch.
                            if (switchChangeOutputCompression.IsChecked == true)
                            {
                                switchTransferOnly.IsChecked = false;
                                switchTransferOnly.IsEnabled = false;
                            }
                            else
                            {
                                switchTransferOnly.IsEnabled = true;
                            }
                            break;
                        // For MRXS input, DICOM output is the only case that shows the DICOM
                        // server and STOW-RS containers and the server communication group. The
                        // output server folder stays collapsed.
                        case SlideFormat.DICOM:
                            containerDicomServer.Visibility = System.Windows.Visibility.Visible;
                            containerOutputServerFolder.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServerStowRS.Visibility = System.Windows.Visibility.Visible;
                            setHidden(groupboxDicomParameters);
                            // The DICOM subtype group is shown while the DICOM parameters group
                            // stays hidden.
                            setVisible(groupboxDicomSubtype);
                            setHidden(groupboxTiffCompression);
                            setHidden(groupboxTiledTiffCompression);
                            setHidden(groupboxFLColor);
                            setHidden(groupboxTiffSettings);
                            setVisible(groupboxAnnotation);
                            // These calls reverse the MRXS baseline: convert annotations becomes
                            // visible and archive annotations is hidden, while export metadata
                            // stays shown.
                            setVisible(switchConvertAnnotations);
                            setHidden(switchArchiveAnnotations);
                            setVisible(switchExportAnnotationMetadata);
                            setHidden(groupboxZoomlevel);
                            setHidden(groupboxZoomlevel);
                            setHidden(switchCopyOrganStaining);
                            setHidden(groupboxFLFileGeneration);
                            setHidden(groupboxMrxsCompression);
                            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                                (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                                (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                                (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                                isedit)
                            {
                                setVisible(switchAnonymizeSlide);
                            }
                            setHidden(switchTransferOnly);
                            setVisible(switchExtendedFocusOnly);
                            // Server communication is shown for MRXS input only with DICOM output;
                            // the baseline hid it.
                            setVisible(groupboxServerCommunication);
                            break;
                        // SVS output forces local output on unconditionally, unlike MRXS output,
                        // which does so only when server output is off. The TIFF compression group
                        // keeps its baseline visibility, and TIFF settings keep their baseline
                        // hidden state.
                        case SlideFormat.SVS:
                            containerOutputServerFolder.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServer.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServerStowRS.Visibility = System.Windows.Visibility.Collapsed;
                            setHidden(switchTransferOnly);
                            setHidden(groupboxZoomlevel);
                            chbxLocalOutput.IsChecked = true;
                            setVisible(groupboxAnnotation);
                            setHidden(switchArchiveAnnotations);
                            setVisible(switchExportAnnotationMetadata);
                            setHidden(groupboxTiledTiffCompression);
                            setHidden(groupboxFLColor);
                            setHidden(groupboxZoomlevel);
                            setHidden(switchCopyOrganStaining);
                            setHidden(groupboxFLFileGeneration);
                            setHidden(groupboxMrxsCompression);
                            // groupboxOther and anonymize are shown together for the four listed
                            // sources or edit mode. Otherwise groupboxOther is hidden and
                            // anonymize stays hidden from the baseline.
                            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                                               (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                                               (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                                               (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                                               isedit)
                            {
                                setVisible(groupboxOther);
                                setVisible(switchAnonymizeSlide);
                            }
                            else
                            {
                                setHidden(groupboxOther);
                            }
                            break;
                        // TIFF and SIMPLE_TIFF outputs share one branch and get identical
                        // settings.
                        case SlideFormat.TIFF:
                        case SlideFormat.SIMPLE_TIFF:
                            containerOutputServerFolder.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServer.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServerStowRS.Visibility = System.Windows.Visibility.Collapsed;
                            // For MRXS input, this branch is the only one that shows TIFF
                            // settings, TIFF image, TIFF index, zoom level and FL file generation.
                            setVisible(groupboxTiffSettings);
                            setVisible(groupboxTiffImage);

                            chbxLocalOutput.IsChecked = true;
                            setVisible(groupboxAnnotation);
                            setHidden(switchArchiveAnnotations);
                            setVisible(switchExportAnnotationMetadata);
                            setVisible(groupboxTiffIndex);
                            setHidden(groupboxTiffCompression);
                            setVisible(groupboxTiledTiffCompression);
                            setVisible(groupboxZoomlevel);
                            setHidden(switchCopyOrganStaining);
                            setVisible(groupboxFLFileGeneration);
                            setHidden(groupboxMrxsCompression);
                            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                                (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                                (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                                (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                                isedit)
                            {
                                setVisible(switchAnonymizeSlide);
                            }
                            setHidden(switchTransferOnly);
                            setVisible(switchExtendedFocusOnly);
                            // SelectedValue is checked for null before ToString is called on it.
                            // With a value present, FL color is made visible directly, and its
                            // expansion and enabled state then follow the chosen generation mode.
                            if ((switchTiledTiffFileGeneration.SelectedValue) != null)
                            {
                                groupboxFLColor.Visibility = Visibility.Visible;
                                switch ((switchTiledTiffFileGeneration.SelectedValue).ToString())
                                {
                                    // Channel-wise generation opens FL color and lets the user
                                    // edit it.
                                    case "tiledtiffFileGenerationChannelWise":
                                        groupboxFLColor.IsExpanded = true;
                                        groupboxFLColor.IsEnabled = true;
                                        break;
                                    // Pseudo-colorized generation keeps FL color visible but
                                    // collapses and disables it. A value matching neither string
                                    // sets only visibility, and expansion and enabled state keep
                                    // their earlier values.
                                    case "tiledtiffFileGenerationPseudoColorized":
                                        groupboxFLColor.IsExpanded = false;
                                        groupboxFLColor.IsEnabled = false;
                                        break;

                                }
                            }
                            else
                            {
                                // With nothing selected, FL color is shown through setVisible, and
                                // its expansion and enabled state are left as they were.
                                setVisible(groupboxFLColor);
                            }
                            break;
                        // ROCHE output makes the same calls as SVS output, including the
                        // unconditional local output and the source-dependent groupboxOther.
                        case SlideFormat.ROCHE:
                            containerOutputServerFolder.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServer.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServerStowRS.Visibility = System.Windows.Visibility.Collapsed;
                            setHidden(switchTransferOnly);
                            setHidden(groupboxZoomlevel);
                            chbxLocalOutput.IsChecked = true;
                            setVisible(groupboxAnnotation);
                            setHidden(switchArchiveAnnotations);
                            setVisible(switchExportAnnotationMetadata);
                            setHidden(groupboxTiledTiffCompression);
                            setHidden(groupboxFLColor);
                            setHidden(groupboxZoomlevel);
                            setHidden(switchCopyOrganStaining);
                            setHidden(groupboxFLFileGeneration);
                            setHidden(groupboxMrxsCompression);
                            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                            (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                            isedit
)
                            {
                                setVisible(groupboxOther);
                                setVisible(switchAnonymizeSlide);
                            }
                            else
                            {
                                setHidden(groupboxOther);
                            }
                            break;
                        // Annotation XML output hides nearly every group, including the annotation
                        // group itself. groupboxOther appears only in edit mode, regardless of the
                        // settings source, and anonymize stays hidden from the baseline.
                        case SlideFormat.ANNOTATION_XML:
                            containerOutputServerFolder.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServer.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServerStowRS.Visibility = System.Windows.Visibility.Collapsed;
                            setHidden(groupboxTiffSettings);
                            setHidden(groupboxTiffImage);
                            chbxLocalOutput.IsChecked = true;
                            setHidden(groupboxAnnotation);
                            setHidden(groupboxTiffIndex);
                            setHidden(groupboxTiffCompression);
                            setHidden(groupboxTiledTiffCompression);
                            setHidden(switchTransferOnly);
                            setHidden(groupboxZoomlevel);
                            setHidden(switchCopyOrganStaining);
                            setHidden(groupboxFLFileGeneration);
                            setHidden(groupboxMrxsCompression);
                            setHidden(groupboxFLColor);
                            if (isedit)
                            {
                                setVisible(groupboxOther);
                            }
                            else
                            {
                                setHidden(groupboxOther);
                            }
                            break;
                        // Output formats without a case hide groupboxOther regardless of source or
                        // edit mode. TIFF compression keeps its baseline visibility, and local
                        // output is forced on.
                        default:
                            containerOutputServerFolder.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServer.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServerStowRS.Visibility = System.Windows.Visibility.Collapsed;
                            setHidden(switchTransferOnly);
                            setHidden(groupboxZoomlevel);
                            chbxLocalOutput.IsChecked = true;
                            setVisible(groupboxAnnotation);
                            setHidden(switchArchiveAnnotations);
                            setVisible(switchExportAnnotationMetadata);
                            setHidden(groupboxOther);
                            setHidden(groupboxTiledTiffCompression);
                            setHidden(groupboxFLColor);
                            setHidden(groupboxZoomlevel);
                            setHidden(switchCopyOrganStaining);
                            setHidden(groupboxFLFileGeneration);
                            setHidden(groupboxMrxsCompression);
                            break;
                    }
                    break;
                // DICOM input shows the output server folder whatever the output format, since
                // there is no inner switch. The DICOM server and STOW-RS containers stay collapsed
                // from the reset at the top.
                case SlideFormat.DICOM:
                    containerOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                    setHidden(groupboxHamamatsuColor);
                    setHidden(switchRotate);
                    setHidden(groupboxTiledTiffCompression);
                    setHidden(groupboxFLColor);
                    setHidden(groupboxDicomParameters);
                    setHidden(groupboxDicomSubtype);
                    setHidden(groupboxTiffIndex);
                    setHidden(groupboxTiffCompression);
                    setHidden(groupboxTiffSettings);
                    setHidden(groupboxTiffImage);
                    setHidden(groupboxResolution);
                    setHidden(groupboxZoomlevel);
                    setHidden(switchCopyOrganStaining);
                    setHidden(groupboxFLFileGeneration);
                    setHidden(groupboxServerCommunication);
                    setHidden(groupboxVolume);
                    setVisible(groupboxAnnotation);
                    // For DICOM input, convert annotations is shown and both archive and export
                    // metadata are hidden.
                    setVisible(switchConvertAnnotations);
                    setHidden(switchArchiveAnnotations);
                    setHidden(switchExportAnnotationMetadata);
                    // For DICOM, ISYNTAX, SVS, OME_TIFF, ROCHE, JPG and NDPI inputs, the action
                    // groups are shown for external call, RX or DX server link settings, or edit
                    // mode. Directory monitoring hides them.
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                        isedit)
                    {
                        setVisible(groupboxActionForFinished);
                        setVisible(groupboxActionForWarning);
                        setVisible(groupboxActionForFailed);

                    }
                    else
                    {
                        setHidden(groupboxActionForFinished);
                        setHidden(groupboxActionForWarning);
                        setHidden(groupboxActionForFailed);
                    }
                    // groupboxOther is always visible for DICOM input. Anonymize follows the wider
                    // source list, which also includes directory monitoring, and here an else
                    // branch hides it explicitly.
                    setVisible(groupboxOther);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                            (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                            isedit)
                    {
                        setVisible(switchAnonymizeSlide);
                    }
                    else
                    {
                        setHidden(switchAnonymizeSlide);
                    }
                    setHidden(switchTransferOnly);
                    setVisible(switchExtendedFocusOnly);
                    setVisible(groupboxMrxsCompression);
                    // Server communication is visible for DICOM input. The only other place that
                    // shows it is MRXS input with DICOM output.
                    setVisible(groupboxServerCommunication);
                    break;
                // ISYNTAX input shows rotate and hides the annotation group. Both groupboxOther
                // and anonymize follow the wider source list, which includes directory monitoring.
                case SlideFormat.ISYNTAX:
                    containerOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                    setHidden(groupboxHamamatsuColor);
                    setVisible(switchRotate);
                    setHidden(groupboxTiledTiffCompression);
                    setHidden(groupboxFLColor);
                    setHidden(groupboxDicomParameters);
                    setHidden(groupboxDicomSubtype);
                    setHidden(switchTransferOnly);
                    setHidden(switchExtendedFocusOnly);
                    setHidden(groupboxTiffIndex);
                    setHidden(groupboxTiffCompression);
                    setHidden(groupboxTiffSettings);
                    setHidden(groupboxTiffImage);
                    setHidden(groupboxResolution);
                    setHidden(groupboxAnnotation);
                    setHidden(groupboxZoomlevel);
                    setHidden(switchCopyOrganStaining);
                    setHidden(groupboxFLFileGeneration);
                    setVisible(groupboxMrxsCompression);
                    setHidden(groupboxServerCommunication);
                    setHidden(groupboxVolume);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                        isedit)
                    {
                        setVisible(groupboxActionForFinished);
                        setVisible(groupboxActionForWarning);
                        setVisible(groupboxActionForFailed);
                    }
                    else
                    {
                        setHidden(groupboxActionForFinished);
                        setHidden(groupboxActionForWarning);
                        setHidden(groupboxActionForFailed);
                    }
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                            (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) || isedit)
                    {
                        setVisible(groupboxOther);
                        setVisible(switchAnonymizeSlide);
                    }
                    else
                    {
                        setHidden(groupboxOther);
                        setHidden(switchAnonymizeSlide);
                    }
                    break;
                // SVS input matches ISYNTAX except that groupboxOther is always visible and only
                // anonymize depends on the source.
                case SlideFormat.SVS:
                    containerOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                    setHidden(groupboxHamamatsuColor);
                    setHidden(groupboxDicomParameters);
                    setHidden(groupboxDicomSubtype);
                    setHidden(groupboxTiffCompression);
                    setHidden(groupboxTiledTiffCompression);
                    setHidden(groupboxFLColor);
                    setHidden(groupboxTiffSettings);
                    setHidden(groupboxTiffImage);
                    setHidden(groupboxResolution);
                    setVisible(switchRotate);
                    setHidden(groupboxTiffIndex);
                    setHidden(groupboxAnnotation);
                    setHidden(switchTransferOnly);
                    setHidden(switchExtendedFocusOnly);
                    setHidden(groupboxZoomlevel);
                    setHidden(switchCopyOrganStaining);
                    setHidden(groupboxFLFileGeneration);
                    setVisible(groupboxMrxsCompression);
                    setHidden(groupboxServerCommunication);
                    setHidden(groupboxVolume);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                        isedit)
                    {
                        setVisible(groupboxActionForFinished);
                        setVisible(groupboxActionForWarning);
                        setVisible(groupboxActionForFailed);
                    }
                    else
                    {
                        setHidden(groupboxActionForFinished);
                        setHidden(groupboxActionForWarning);
                        setHidden(groupboxActionForFailed);
                    }
                    setVisible(groupboxOther);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                            (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                            isedit)
                    {
                        setVisible(switchAnonymizeSlide);
                    }
                    else
                    {
                        setHidden(switchAnonymizeSlide);
                    }
                    break;
                // OME_TIFF input keeps groupboxOther always visible and hides rotate, unlike SVS
                // and ISYNTAX inputs.
                case SlideFormat.OME_TIFF:
                    containerOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                    setHidden(groupboxHamamatsuColor);
                    setHidden(groupboxDicomParameters);
                    setHidden(groupboxDicomSubtype);
                    setHidden(switchRotate);
                    setHidden(groupboxTiffIndex);
                    setHidden(groupboxTiffCompression);
                    setHidden(groupboxTiledTiffCompression);
                    setHidden(groupboxFLColor);
                    setHidden(groupboxTiffSettings);
                    setHidden(groupboxTiffImage);
                    setHidden(groupboxResolution);
                    setHidden(switchTransferOnly);
                    setVisible(switchExtendedFocusOnly);
                    setHidden(groupboxAnnotation);
                    setHidden(groupboxZoomlevel);
                    setHidden(switchCopyOrganStaining);
                    setHidden(groupboxFLFileGeneration);
                    setVisible(groupboxMrxsCompression);
                    setHidden(groupboxServerCommunication);
                    setHidden(groupboxVolume);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                        isedit)
                    {
                        setVisible(groupboxActionForFinished);
                        setVisible(groupboxActionForWarning);
                        setVisible(groupboxActionForFailed);
                    }
                    else
                    {
                        setHidden(groupboxActionForFinished);
                        setHidden(groupboxActionForWarning);
                        setHidden(groupboxActionForFailed);
                    }
                    setVisible(groupboxOther);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                            (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                            isedit)
                    {
                        setVisible(switchAnonymizeSlide);
                    }
                    else
                    {
                        setHidden(switchAnonymizeSlide);
                    }
                    // Because this call comes last in the case, extended focus only ends up hidden
                    // for OME_TIFF input despite the earlier setVisible.
                    setHidden(switchExtendedFocusOnly);
                    break;
                // ROCHE input hides groupboxOther unconditionally, yet anonymize is still set from
                // the source list.
                case SlideFormat.ROCHE:
                    containerOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                    setHidden(groupboxHamamatsuColor);
                    setHidden(groupboxDicomParameters);
                    setHidden(groupboxDicomSubtype);
                    setHidden(switchRotate);
                    setHidden(groupboxOther);
                    setHidden(groupboxTiffIndex);
                    setHidden(groupboxTiffCompression);
                    setHidden(groupboxTiledTiffCompression);
                    setHidden(groupboxFLColor);
                    setHidden(groupboxTiffSettings);
                    setHidden(groupboxTiffImage);
                    setHidden(groupboxResolution);
                    setHidden(switchTransferOnly);
                    setHidden(switchExtendedFocusOnly);
                    setHidden(groupboxAnnotation);
                    setHidden(groupboxZoomlevel);
                    setHidden(switchCopyOrganStaining);
                    setHidden(groupboxFLFileGeneration);
                    setVisible(groupboxMrxsCompression);
                    setHidden(groupboxServerCommunication);
                    setHidden(groupboxVolume);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                        isedit)
                    {
                        setVisible(groupboxActionForFinished);
                        setVisible(groupboxActionForWarning);
                        setVisible(groupboxActionForFailed);
                    }
                    else
                    {
                        setHidden(groupboxActionForFinished);
                        setHidden(groupboxActionForWarning);
                        setHidden(groupboxActionForFailed);
                    }
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                            (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                            isedit)
                    {
                        setVisible(switchAnonymizeSlide);
                    }
                    else
                    {
                        setHidden(switchAnonymizeSlide);
                    }
                    break;
                // JPG input is the only input that shows the resolution group. Anonymize and
                // groupboxOther are always hidden, and only the action groups depend on the
                // source.
                case SlideFormat.JPG:
                    containerOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                    setHidden(groupboxHamamatsuColor);
                    setHidden(groupboxDicomParameters);
                    setHidden(groupboxDicomSubtype);
                    setHidden(switchRotate);
                    setHidden(groupboxOther);
                    setHidden(groupboxTiffCompression);
                    setHidden(groupboxTiledTiffCompression);
                    setHidden(groupboxFLColor);
                    setHidden(groupboxTiffSettings);
                    setHidden(groupboxTiffImage);
                    setVisible(groupboxResolution);
                    setHidden(switchTransferOnly);
                    setHidden(switchExtendedFocusOnly);
                    setHidden(groupboxAnnotation);
                    setHidden(groupboxTiffIndex);
                    setHidden(groupboxZoomlevel);
                    setHidden(switchCopyOrganStaining);
                    setHidden(groupboxFLFileGeneration);
                    setVisible(groupboxMrxsCompression);
                    setHidden(switchAnonymizeSlide);
                    setHidden(groupboxServerCommunication);
                    setHidden(groupboxVolume);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                        isedit)
                    {
                        setVisible(groupboxActionForFinished);
                        setVisible(groupboxActionForWarning);
                        setVisible(groupboxActionForFailed);
                    }
                    else
                    {
                        setHidden(groupboxActionForFinished);
                        setHidden(groupboxActionForWarning);
                        setHidden(groupboxActionForFailed);
                    }
                    break;
                // NDPI input is the only input that shows the Hamamatsu color group. It also shows
                // rotate, and its other groups follow the same pattern as SVS input.
                case SlideFormat.NDPI:
                    containerOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                    setVisible(groupboxHamamatsuColor);
                    setVisible(switchRotate);
                    setHidden(groupboxTiledTiffCompression);
                    setHidden(groupboxFLColor);
                    setHidden(groupboxDicomParameters);
                    setHidden(groupboxDicomSubtype);
                    setHidden(switchTransferOnly);
                    setHidden(switchExtendedFocusOnly);
                    setHidden(groupboxTiffCompression);
                    setHidden(groupboxTiffSettings);
                    setHidden(groupboxTiffImage);
                    setHidden(groupboxResolution);
                    setHidden(groupboxVolume);
                    setHidden(groupboxAnnotation);
                    setHidden(groupboxTiffIndex);
                    setHidden(groupboxZoomlevel);
                    setHidden(switchCopyOrganStaining);
                    setHidden(groupboxFLFileGeneration);
                    setVisible(groupboxMrxsCompression);
                    setHidden(groupboxServerCommunication);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                        (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                        isedit)
                    {
                        setVisible(groupboxActionForFinished);
                        setVisible(groupboxActionForWarning);
                        setVisible(groupboxActionForFailed);
                    }
                    else
                    {
                        setHidden(groupboxActionForFinished);
                        setHidden(groupboxActionForWarning);
                        setHidden(groupboxActionForFailed);
                    }
                    setVisible(groupboxOther);
                    if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) ||
                            (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) ||
                            (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ||
                            isedit)
                    {
                        setVisible(switchAnonymizeSlide);
                    }
                    else
                    {
                        setHidden(switchAnonymizeSlide);
                    }
                    break;
                // MICRO_CT input branches on output again. Outputs other than MRXS and DICOM
                // change nothing here beyond the container reset at the top. The action groups and
                // anonymize share a narrower test that only external call settings or edit mode
                // satisfy.
                case SlideFormat.MICRO_CT:
                    switch (outputformat)
                    {
                        // MRXS output shows the volume group but hides the CT DICOM binning and
                        // max frame count containers, and the output server folder is visible.
                        case SlideFormat.MRXS:
                            containerOutputServerFolder.Visibility = System.Windows.Visibility.Visible;
                            setHidden(groupboxHamamatsuColor);
                            setHidden(groupboxDicomParameters);
                            setHidden(groupboxDicomSubtype);
                            setHidden(switchRotate);
                            setHidden(groupboxOther);
                            setHidden(groupboxTiffCompression);
                            setHidden(groupboxTiledTiffCompression);
                            setHidden(groupboxFLColor);
                            setHidden(groupboxTiffSettings);
                            setHidden(groupboxTiffImage);
                            setHidden(groupboxResolution);
                            setHidden(switchTransferOnly);
                            setHidden(switchExtendedFocusOnly);
                            setHidden(groupboxAnnotation);
                            setHidden(groupboxTiffIndex);
                            setHidden(groupboxZoomlevel);
                            setHidden(switchCopyOrganStaining);
                            setHidden(groupboxFLFileGeneration);
                            setVisible(groupboxMrxsCompression);
                            setHidden(groupboxServerCommunication);
                            setVisible(groupboxVolume);
                            setHidden(containerCTDicomBinning);
                            setHidden(containerCTDicomMaxFrameCountPerInstance);
                            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) || isedit)
                            {
                                setVisible(groupboxActionForFinished);
                                setVisible(groupboxActionForWarning);
                                setVisible(groupboxActionForFailed);
                                setVisible(switchAnonymizeSlide);
                            }
                            else
                            {
                                setHidden(groupboxActionForFinished);
                                setHidden(groupboxActionForWarning);
                                setHidden(groupboxActionForFailed);
                                setHidden(switchAnonymizeSlide);
                            }
                            break;
                        // For MICRO_CT input, DICOM output collapses all three server containers,
                        // unlike MRXS input with DICOM output. The annotation group is hidden
                        // while convert and export metadata are set visible. The CT binning and
                        // max frame count containers are shown.
                        case SlideFormat.DICOM:
                            containerOutputServerFolder.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServer.Visibility = System.Windows.Visibility.Collapsed;
                            containerDicomServerStowRS.Visibility = System.Windows.Visibility.Collapsed;
                            setHidden(groupboxTiffCompression);
                            setHidden(groupboxTiledTiffCompression);
                            setHidden(groupboxTiffSettings);
                            setHidden(groupboxTiffImage);
                            setHidden(groupboxTiffIndex);
                            setHidden(groupboxHamamatsuColor);
                            setHidden(groupboxFLColor);
                            setHidden(groupboxZoomlevel);
                            setHidden(groupboxFLFileGeneration);
                            setHidden(groupboxResolution);
                            setHidden(groupboxDicomSubtype);
                            setHidden(groupboxServerCommunication);
                            setHidden(groupboxDicomParameters);
                            setHidden(groupboxAnnotation);
                            setVisible(switchConvertAnnotations);
                            setHidden(switchArchiveAnnotations);
                            setVisible(switchExportAnnotationMetadata);
                            setVisible(groupboxMrxsCompression);
                            setVisible(groupboxVolume);
                            setVisible(containerCTDicomBinning);
                            setVisible(containerCTDicomMaxFrameCountPerInstance);
                            setHidden(switchRotate);
                            setHidden(switchTransferOnly);
                            setHidden(switchExtendedFocusOnly);
                            setHidden(switchCopyOrganStaining);
                            setHidden(groupboxOther);
                            // The action groups and anonymize are shown together only for external
                            // call settings or edit mode.
                            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) || isedit)
                            {
                                setVisible(groupboxActionForFinished);
                                setVisible(groupboxActionForWarning);
                                setVisible(groupboxActionForFailed);
                                setVisible(switchAnonymizeSlide);
                            }
                            else
                            {
                                setHidden(groupboxActionForFinished);
                                setHidden(groupboxActionForWarning);
                                setHidden(groupboxActionForFailed);
                                setHidden(switchAnonymizeSlide);
                            }
                            break;
                    }
                    break;
            }
            // These three calls run for every input and output pair, including input formats with
            // no case above, and only after all visibility changes are done.
            initTiffCompression();
            initTiledTiffCompression();
            initTiffImageType();

            // With no MainWindow owner this block is skipped and the manual input action group
            // keeps its state.
            if (main != null)
            {
                // The manual input action group is only ever shown here, never hidden. When
                // btnSource is unchecked or null, the group keeps whatever visibility it had
                // before.
                if (main.btnSource.IsChecked == true)
                {
                    setVisible(groupboxActionForManualInput);
                }
            }
        }
    }
}
