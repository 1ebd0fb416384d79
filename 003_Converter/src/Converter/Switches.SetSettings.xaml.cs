using System.Linq;
using System.Windows;
using System;
using CommandLine;
using System.Windows.Media;
using System.Windows.Controls;
using SlideConverterManagedInterface;

namespace Converter {
    public partial class Switches : Window {

        #region Method for Setting values in Settings window

        private void SetSettings(SettingsSource eSettingsSource, SlideFormat oformat, SlideFormat eInputFormat) {
            // Source of slide
            switch (eSettingsSource) {
                case SettingsSource.SERVER:
                    txtSourceOfSlide.Text = "Server";
                    break;
                case SettingsSource.FILES:
                    txtSourceOfSlide.Text = "Files";
                    break;
                default:
                    break;
            }

            //INPUT file
            switch (Settings.sInputParam) {
                case null:
                    break;
                case "":
                    break;
                default:
                    txtInputFile.Text = Settings.sInputParam;
                    break;
            }


            // Output format switch
            switch (OutputFormat) {
                case SlideFormat.MRXS:
                    switchOutputFormat.SelectedIndex = 0;
                    break;
                case SlideFormat.Dicom:
                    switchOutputFormat.SelectedIndex = 1;
                    break;
                case SlideFormat.Roche:
                    switchOutputFormat.SelectedIndex = 2;
                    break;
                case SlideFormat.TiledTiff:
                    switchOutputFormat.SelectedIndex = 3;
                    break;
                case SlideFormat.Aperio:
                    switchOutputFormat.SelectedIndex = 4;
                    break;
                case SlideFormat.AnnotationsXml:
                    switchOutputFormat.SelectedIndex = 5;
                    break;
                default:
                    // Dicom as Dicom
                    switchOutputFormat.SelectedIndex = 1;
                    break;
            }


            // Output location
            switch (eSettingsSource) {
                case SettingsSource.SERVER:
                    chbxLocalOutput.IsChecked = false;

                    switch (Settings.ServerOutput) {
                        case EServerOutput.DIRECT:
                            chbxServerOutput.IsChecked = false;
                            chbxServerParsedFolder.IsChecked = false;
                            chbxServerDirectFolder.IsChecked = false;
                            break;
                        case EServerOutput.PARSED:
                            chbxServerOutput.IsChecked = true;
                            chbxServerParsedFolder.IsChecked = true;
                            chbxServerDirectFolder.IsChecked = false;
                            break;
                        case EServerOutput.DIRECT_FOLDER:
                            chbxServerOutput.IsChecked = true;
                            chbxServerParsedFolder.IsChecked = false;
                            chbxServerDirectFolder.IsChecked = true;
                            break;
                        default:
                            // DEFAULT IS: output action from FILE!!!
                            chbxLocalOutput.IsChecked = true;

                            // Filename and barcode checkbox states
                            if (Settings.UseSlideNameAsBarcode) {
                                checkboxUseSlideNameAsBarcode.IsChecked = true;
                            }
                            else {
                                checkboxUseSlideNameAsBarcode.IsChecked = false;
                            }
                            break;
                    }

                    break;
                case SettingsSource.FILES:
                default:
                    chbxServerOutput.IsChecked = false;
                    chbxServerParsedFolder.IsChecked = false;
                    chbxServerDirectFolder.IsChecked = false;

                    switch (Settings.LocalOutput) {
                        case EOutput.OUT_FILES:
                            chbxLocalOutput.IsChecked = true;
                            txtOutputFolder.Text = sTargetPath;
                            break;
                        case EOutput.OUT_SERVER:
                            chbxLocalOutput.IsChecked = false;
                            break;
                        default:
                            // DEFAULT: files or sourcelocation
                            chbxLocalOutput.IsChecked = true;
                            switch (Settings.FileOutput) {
                                case EFileOutput.OUTPUT_FILES:
                                    txtOutputFolder.Text = sTargetPath;
                                    txtOutputFolder.IsEnabled = true;
                                    btnSelectOutputFolder.IsEnabled = true;
                                    break;
                                case EFileOutput.INPUT_FILES_LOCATION:
                                    txtOutputFolder.Text = "";
                                    txtOutputFolder.IsEnabled = false;
                                    btnSelectOutputFolder.IsEnabled = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                    break;
            }

            //OUTPUT format tiled
            int iDicomSubtype = 0;
            switch (wrapper.getDicomSubtype()) {
                case (int)TDH.PATHO.DicomSubtype.TILED_FULL:
                    iDicomSubtype = 0;
                    break;
                case (int)TDH.PATHO.DicomSubtype.TILED_SPARSE_NORMAL:
                    iDicomSubtype = 1;
                    break;
                case (int)TDH.PATHO.DicomSubtype.TILED_SPARSE_MORTON:
                    iDicomSubtype = 2;
                    break;
                default:
                    break;
            }
            switchDicomSubtype.SelectedIndex = iDicomSubtype;

            // Set BIT DEPTH switch
            LabelSwitchBrightness.Text = "Brightness (" + Settings.dOutputBitDepthBrightness.ToString() + ")";
            switchBrightness.Value = Settings.dOutputBitDepthBrightness;

            LabelSwitchContrast.Text = "Contrast (" + Settings.dOutputBitDepthContrast.ToString() + ")";
            switchContrast.Value = Settings.dOutputBitDepthContrast;

            LabelSwitchGamma.Text = "Gamma (" + Settings.dOutputBitDepthGamma.ToString() + ")";
            switchGamma.Value = Settings.dOutputBitDepthGamma;

            // Set TIFF Imaging mode
            if (Settings.bForceConvertToTiled) {
                switchTiffImage.SelectedIndex = 0;
            } else if (Settings.bForceConvertToNonTiled) {
                switchTiffImage.SelectedIndex = 1;
                switchTiledTiffCompressionType.IsEnabled = false;
                switchTiledTiffCompressionRate.IsEnabled = false;
            }
            else if (OutputFormat == SlideFormat.TiledTiff) {
                switchTiffImage.SelectedIndex = 0;
            }
            else {
                switchTiffImage.SelectedIndex = 1;
                switchTiledTiffCompressionType.IsEnabled = false;
                switchTiledTiffCompressionRate.IsEnabled = false;
            }

            // Set NON-TILED TIFF Auto selection of ZoomLevel
            if (Settings.bNonTiledZoomlevelAutoSelect) {
                switchNonTiledAutoSelectZoomLevel.IsChecked = true;
                groupboxZoomlevel.IsExpanded = false;
            }
            else {
                switchNonTiledAutoSelectZoomLevel.IsChecked = false;
                groupboxZoomlevel.IsExpanded = true;
            }


            // Tiled Tiff Compression switches
            switchTiledTiffCompressionType.SelectedIndex = Settings.tiledtiffModeIndex; //0: Layers, 1:Channels
            switch (Settings.iTiledTiffCompressionType) {
                case -1: //NOT SET!
                    break;
                case 0://JPEG
                    switchTiledTiffCompressionType.SelectedIndex = 0;
                    switchTiledTiffCompressionRate.Text = Settings.iTiledTiffCompress.ToString();
                    break;
                case 1://CompressForArray - Layers: RGB PNG (flat_encoded_as_datajpg), Channels: GRAY PNG (via ChunkedPixelBuffer)
                    if (Settings.tiledtiffModeIndex == 0)//Layers: RGB PNG (flat_encoded_as_datajpg)
                        switchTiledTiffCompressionType.SelectedIndex = 2;
                    else if (Settings.tiledtiffModeIndex == 1)//Channels: GRAY PNG (via ChunkedPixelBuffer)
                        switchTiledTiffCompressionType.SelectedIndex = 3;
                    break;
                case 2://DirectArray - Layers: RGB raw (flat), Channels: GRAY raw (flat/ by Allocated block)
                    if (Settings.tiledtiffModeIndex == 0)//Layers: RGB raw (flat)
                        switchTiledTiffCompressionType.SelectedIndex = 4;
                    else if (Settings.tiledtiffModeIndex == 1)//Channels: GRAY raw (flat/ by Channel, BUT Layers here)
                        switchTiledTiffCompressionType.SelectedIndex = 5;
                    break;
                default:
                    break;
            }

            // Resolution switch
            switchResolution.Text = Settings.dOutputResolution.ToString();

            // MRXS (Mirax) compression switches
            switchSelectedOutputCompressionType.SelectedIndex = Settings.mrxsModeIndex; //0: JPEG, 1: PngLossless, 2:Jpeg2000
            switch (Settings.iMrxsCompressionType) {
                case -1: //NOT SET!
                    break;
                case 0://JPEG
                    switchSelectedOutputCompressionType.SelectedIndex = 0;
                    switchSelectedOutputCompressionFactor.Text = Settings.iMrxsCompress.ToString();
                    break;
                case 1://CompressForArray - Layers: CompressForArray -> RGB PNG (flat_encoded_as_datajpg), Channels: Not used
                    if (Settings.tiledtiffModeIndex == 0)//Layers: 
                        switchSelectedOutputCompressionType.SelectedIndex = 1;
                    break;
                case 2://DirectArray - Layers: Not used, Channels: compression by channel
                    if (Settings.tiledtiffModeIndex == 1)//Channels:
                        switchSelectedOutputCompressionType.SelectedIndex = 2;
                    break;
                default:
                    break;
            }


            // FL file generation settings
            switchTiledTiffFileGeneration.SelectedIndex = Settings.tiledtiffModeIndex;
            switchMrxsCompression_Changed();


            // FL Color settings
            switchTiledTiffColorGrayscale.IsChecked = Settings.bTiledtiffChannelToGrayscale;
            switchTiledTiffColorRGB.IsChecked = !Settings.bTiledtiffChannelToGrayscale;


            // Tiff settings Format type
            switch (Settings.iTiffType) {
                case 0: //Automatic: TIFF or BigTIFF depending on file size
                    switchTiffType.SelectedIndex = 0;
                    break;
                case 1: //STANDARD TIFF
                    switchTiffType.SelectedIndex = 1;
                    break;
                case 2: //BigTIFF
                    switchTiffType.SelectedIndex = 2;
                    break;
                default:
                    break;
            }


            // Annotations
            switchConvertAnnotations.IsChecked = Settings.bConvertFocusPointSetsToAnnotation;
            switchArchiveAnnotations.IsChecked = Settings.bArchiveAnnotations;
            switchExportAnnotationMetadata.IsChecked = Settings.bExportAnnotationMetadata;



            // Tiff settings - Addressing BASE
            if (Settings.bIsTiffZeroBasedIndexAddressing) {
                switchTiffZeroBasedIndex.IsChecked = true;
            }
            else {
                switchTiffZeroBasedIndex.IsChecked = false;
            }


            // Other settings - Rotate output
            if (Settings.bRotateSlide) {
                switchRotate.IsChecked = true;
            }
            else {
                switchRotate.IsChecked = false;
            }

            // Other settings - Transfer only of image data
            if (Settings.TRANSFER_RAW_SECTION) {
                switchTransferOnly.IsChecked = true;
            }
            else {
                switchTransferOnly.IsChecked = false;
            }

            // Other settings - Extended Focus
            if (Settings.bExtendedFocusOnly) {
                switchExtendedFocusOnly.IsChecked = true;
            }
            else {
                switchExtendedFocusOnly.IsChecked = false;
            }

            // Other settings - Anonymize

            if (Settings.ANONYMIZE_IMAGE) {
                switchAnonymizeSlide.IsChecked = true;
            }
            else {
                switchAnonymizeSlide.IsChecked = false;
            }

            if (Settings.bCopyStainingComponents) {
                switchCopyOrganStaining.IsChecked = true;
            }
            else {
                switchCopyOrganStaining.IsChecked = false;
            }

            // Custom settings
            if (Settings.sCustomSwitches != "") {
                switchCustom.Text = Settings.sCustomSwitches;
            }
            else {
                switchCustom.Text = "<<CUSTOM_SWITCHES>>";
            }


            // Server settings - DicomSeriesUID sending
            if (Settings.SEND_DICOM_SERIES_UID) {
                switchSendDicomSeriesUID.IsChecked = true;
            }
            else {
                switchSendDicomSeriesUID.IsChecked = false;
            }

            // Actions for input slide
            radioNoActionForInput.IsChecked = true;
            switch (Settings.eActionAfterSucceded) {
                case EActionAfterSucceded.OPEN:
                    radioNoActionForInput.IsChecked = true;
                    break;
                case EActionAfterSucceded.MOVE:
                    break;
                case EActionAfterSucceded.MOVE_IF_SUCEED:
                    radioDeleteInputIfSuccess.IsChecked = true;
                    break;
                case EActionAfterSucceded.MOVE_IF_SUCEED_OR_WARNING:
                    radioDeleteInputIfSuccessOrWarning.IsChecked = true;
                    break;
                default:
                    radioNoActionForInput.IsChecked = true;
                    break;
            }


            // VOLUME settings
            switchSlicingDirection.SelectedIndex = Settings.iSliceDirection;


            // Actions for input slides
            switch (Settings.eActionAfterFinished) {
                case EActionAfterFinished.OPEN:
                    radioFinishedNoAction.IsChecked = true;
                    break;
                case EActionAfterFinished.DELETE:
                    radioFinishedDeleteInputSlide.IsChecked = true;
                    break;
                case EActionAfterFinished.MOVE:
                    radioFinishedMoveInputSlide.IsChecked = true;
                    txtFinishedMoveFolder.Text = sSuccessFolder;
                    break;
                default:
                    break;
            }

            switch (Settings.eActionOnWarning) {
                case EActionAfterFinished.OPEN:
                    radioWarningNoAction.IsChecked = true;
                    break;
                case EActionAfterFinished.DELETE:
                    radioWarningDeleteInputSlide.IsChecked = true;
                    break;
                case EActionAfterFinished.MOVE:
                    radioWarningMoveInputSlide.IsChecked = true;
                    txtWarningMoveFolder.Text = sWarningFolder;
                    break;
                default:
                    break;
            }

            switch (Settings.eActionOnFail) {
                case EActionAfterFinished.OPEN:
                    radioFailedNoAction.IsChecked = true;
                    break;
                case EActionAfterFinished.MOVE:
                    radioFailedMoveInputSlide.IsChecked = true;
                    txtFailedMoveFolder.Text = sFailFolder;
                    break;
                default:
                    break;
            }

            switchDicomMaxFrameNumber.Text = CTDicomControl.getMaximumFrameCountPerInstance().ToString();

            if (CTDicomControl.isDefaultMaxFrameCountPerInstanceOverridden()) {
                chbCTDicomOverrideDefaultMaxFrameCountPerInstance.IsChecked = true;
            }
            else {
                chbCTDicomOverrideDefaultMaxFrameCountPerInstance.IsChecked = false;
            }

            findValuesAndSetSwitches();
        }
        #endregion Method for Setting values in Settings window
    }
}
