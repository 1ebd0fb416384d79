/*
 * Moves the conversion switches between the application's stored settings
 * (`Properties.Settings.Default`) and the window's setter and getter methods.
 * `InitDefaultParameters` picks a loader by `m_eSettingsSource` and then calls
 * `setSwitchesVisibility` with the final flag false. `LoadManualParametersFromSettings` pushes
 * each stored value into the window through its setter. `SaveManualParametersToSettings` reads the
 * values back through the getters and persists them with `Default.Save()`. Both methods choose the
 * compression slots by the same `MICRO_CT`-to-`DICOM` test, so a round trip only hits the same
 * slots when both are called with the same format pair.
 */
using System;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using SlideConverterManagedInterface;
using static Converter.Properties.Settings;

namespace Converter
{
    /// <summary>
    /// Interaction logic for Switches.xaml
    /// </summary>
    public partial class Switches : Window
    {
        private int m_iPixelAccuracy;
        private int m_iXYAccuracy;
        private int m_iDepthAccuracy;
        private int m_iTileSize;
        private int m_iTilePoolSize;
        private int m_iMaxNrOfTransferredAnnotations;
        private bool m_bUseBasicOffsetTable;
        private bool m_bSharedPlanePosition;
        private bool m_bSharedOpticalReference;
        private Licence m_Licence;

        public Command m_cmdEdit;
        public bool m_bChanged;
        public bool m_bIsConverting;
        public SlideFormat m_eInputFormat;
        public SlideFormat m_eOutputFormat;
        /// <summary>
        /// Selects which loader `InitDefaultParameters` runs; a value matched by none of its five
        /// branches leaves every switch and its visibility unchanged.
        /// </summary>
        public SettingsSource m_eSettingsSource;
        public bool m_bIsEditing;
        public SlideFormat m_eDefaultFormat;
        public FolderData m_folderdataSelected;
        public Command m_cmdSelected;
        public ServerConnection m_connectionSelectedOutput;
        public bool m_bZoomLevelsRead;

        /// <summary>
        /// Init the switches by the actual data: the input and the actual output.
        /// </summary>
        /// <param name="eInputFormat">The input format</param>
        /// <param name="eOutputFormat">The actual output format</param>
        public void InitDefaultParameters(SlideFormat eInputFormat, SlideFormat eOutputFormat)
        {
            // In the four non-manual branches the `eOutputFormat` argument is ignored and the
            // output format comes from `getOutputFormat()` instead, both for loading and for
            // visibility.
            if (m_eSettingsSource == SettingsSource.ExternalCallSettings)
            {
                LoadExternalCallParametersFromSettings(eInputFormat, getOutputFormat());
                setSwitchesVisibility(eInputFormat, getOutputFormat(), false);
            }
            else if (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX)
            {
                LoadServerLinkParametersFromSettingsRX(eInputFormat, getOutputFormat());
                setSwitchesVisibility(eInputFormat, getOutputFormat(), false);
            }
            else if (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX)
            {
                LoadServerLinkParametersFromSettingsDX(eInputFormat, getOutputFormat());
                setSwitchesVisibility(eInputFormat, getOutputFormat(), false);
            }
            else if (m_eSettingsSource == SettingsSource.DirMonitoringSettings)
            {
                LoadDirMonParametersFromSettings(eInputFormat, getOutputFormat());
                setSwitchesVisibility(eInputFormat, getOutputFormat(), false);
            }
            else if (m_eSettingsSource == SettingsSource.ManualSettings)
            {
                // Only the manual branch uses the caller's output format, so the
                // `MICRO_CT`/`DICOM` slot choice inside the loader follows the formats passed in
                // here.
                LoadManualParametersFromSettings(eInputFormat, eOutputFormat);
                setSwitchesVisibility(eInputFormat, eOutputFormat, false);
            }
        }

        /// <summary>
        /// Setting switches by internally stored preference
        /// </summary>
        /// <param name="eInputFormat">Input format</param>
        /// <param name="eOutputFormat">Output format</param>
        public void LoadManualParametersFromSettings(SlideFormat eInputFormat, SlideFormat eOutputFormat)
        {
            // Each setter is given the stored default directly; nothing here checks ranges, so a
            // stored value the setter cannot take is handled, if at all, by the setter.
            setHamamatsuBrightnessProperty(Default.HamamatsuBrightness);
            setHamamatsuContrastProperty(Default.HamamatsuContrast);
            setHamamatsuGammaProperty(Default.HamamatsuGamma);
            setRotateProperty(Default.Rotate);
            setTransferOnlyProperty(Default.TransferOnly);
            setExtendedFocusOnlyProperty(Default.ExtendedFocusOnly);
            setBasicOffsetProperty(Default.DicomBasicOffset);
            setUseExtendedOffsetTableProperty(Default.DicomUseExtendedOffsetTable);
            setConvertAnnotationsProperty(Default.DicomConvertAnnotations);
            setPixelAccuracyProperty(Default.DicomPixelAccuracy);
            setXYAccuracyProperty(Default.DicomXYAccuracy);
            setDepthAccuracyProperty(Default.DicomDepthAccuracy);
            setPlanePosSharedProperty(Default.DicomSharedPlanePos);
            setOpticalRefSharedProperty(Default.DicomSharedOpticalRef);
            setTilePoolProperty(Default.DicomTilePool);
            setDicomHostName(Default.DicomHostName);
            setDicomScpAet(Default.DicomScpAet);
            setDicomScpAec(Default.DicomScpAec);
            setDicomScpTcpIpPort(Default.DicomScpTcpIpPort);
            setDicomSendingThreadLimit(Default.DicomSendingThreadLimit);
            setDicomPerformHardStop(Default.DicomPerformHardStop);

            // The STOW-RS group mirrors the DICOM SCP group above: endpoint, credentials, thread
            // limit, hard stop, plus a timeout.
            setDicomStowRsURL(Default.DicomStowRsURL);
            setDicomStowRsUserName(Default.DicomStowRsUserName);
            // An empty stored password is passed on as empty without calling `Unprotect`. Any
            // other value is the Base64 text written by `SaveManualParametersToSettings` and is
            // handed to `Unprotect` before reaching the setter.
            setDicomStowRsPassword(Default.DicomStowRsPassword == string.Empty ? string.Empty : PasswordProtection.Unprotect(Default.DicomStowRsPassword));
            setDicomStowRsSendingThreadLimit(Default.DicomStowRsSendingThreadLimit);
            setDicomStowRsPerformHardStop(Default.DicomStowRsPerformHardStop);
            setDicomStowRsTimeout(Default.DicomStowRsTimeout);

            // Runs after `setDicomHostName` and `setDicomStowRsURL` so the two text boxes show the
            // values just stored through those setters; moving these lines earlier would show
            // stale text.
            txtDicomOutputServer.Text = getDicomHostName();
            txtDicomOutputServerStowRS.Text = getDicomStowRsURL();
            setDicomSubtypeProperty(Default.DicomSubtype);
            setTiffCompressionProperty(Default.TiffCompressionChange);
            setTiffCompressionTypeProperty(Default.TiffCompressionType);
            setTiffCompressionRateProperty(Default.TiffCompressionRate);
            setTiledTiffCompressionTypeProperty(Default.TiledTiffCompressionType);
            setTiledTiffCompressionRateProperty(Default.TiledTiffCompressionRate);
            setTiledTiffColorProperty(Default.TiledTiffColor);
            setTiffTypeProperty(Default.TiffType);
            setTiffZeroBasedIndexProperty(Default.TiffZeroBasedIndex);
            setNonTiledTiffOutputProperty(Default.NonTiledTiffOutput);
            setNonTiledTiffAutoSelectZoomLevelProperty(Default.NonTiledTiffAutoSelectZoomLevel);
            setResolutionProperty(Default.Resolution);
            setArchiveAnnotationsProperty(Default.ArchiveAnnotations);
            setExportAnnotationMetadata(Default.ExportAnnotationMetadata);
            setCopyOrganStainingProperty(Default.CopyOrganStaining);
            setTiledTiffFileGenerationProperty(Default.TiledTiffFileGeneration);

            setChangeOutputCompression(Default.ChangeOutputMrxsCompression);
            // Only the pair input `MICRO_CT` with output `DICOM` reads the CT slots
            // (`SelectedOutputDicomCTCompressionType`/`Factor`). Every other pair reads
            // `SelectedOutputMrxsCompressionType` and `JpegInMrxsCompressionRate`. The same test
            // is repeated on the next line so type and factor always come from one slot.
            setSelectedOutputCompressionType(eInputFormat == SlideFormat.MICRO_CT && eOutputFormat == SlideFormat.DICOM ? Default.SelectedOutputDicomCTCompressionType : Default.SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(eInputFormat == SlideFormat.MICRO_CT && eOutputFormat == SlideFormat.DICOM ? Default.SelectedOutputDicomCTCompressionFactor : Default.JpegInMrxsCompressionRate);
            setAnonymizeSlideProperty(Default.AnonymizeSlide);
            setOutputTileSizeProperty(Default.TileSize);
            setMaxNrOfTransferredAnnotations(Default.MaxNumberOfTransferredAnnotations);
            setSendDicomSeriesUID(Default.SendDicomSeriesUID);
            setVolumeSlicingDirectionProperty(Default.VolumeSlicingDirection);
            setVolumeBinningProperty(Default.VolumeBinning);
            setCTDicomMaxFrameCountPerInstance(Default.CTDicomMaxFrameCountPerInstance);
            setCTDicomOverrideDefaultMaxFrameCountPerInstance(Default.CTDicomOverrideDefaultMaxFrameCountPerInstance);
        }

        /// <summary>
        /// Save the switches in the internal settings variable
        /// </summary>
        /// <param name="eInputFormat">Input format</param>
        /// <param name="eOutputFormat">Output format</param>
        public void SaveManualParametersToSettings(SlideFormat eInputFormat, SlideFormat eOutputFormat)
        {
            //save the stuff into settings.
            // Page1
            Default.HamamatsuBrightness = getHamamatsuBrightnessProperty();
            Default.HamamatsuContrast = getHamamatsuContrastProperty();
            Default.HamamatsuGamma = getHamamatsuGammaProperty();
            Default.Rotate = getRotateProperty();
            Default.TransferOnly = getTransferOnlyProperty();
            Default.ExtendedFocusOnly = getExtendedFocusOnlyProperty();

            // DICOM
            Default.DicomBasicOffset = getBasicOffsetProperty();
            Default.DicomUseExtendedOffsetTable = getUseExtendedOffsetTableProperty();
            Default.DicomConvertAnnotations = getConvertAnnotationsProperty();
            Default.DicomPixelAccuracy = getPixelAccuracyProperty();
            Default.DicomXYAccuracy = getXYAccuracyProperty();
            Default.DicomDepthAccuracy = getDepthAccuracyProperty();
            Default.DicomSharedPlanePos = getPlanePosSharedProperty();
            Default.DicomSharedOpticalRef = getOpticalRefSharedProperty();
            Default.DicomTilePool = getTilePoolProperty();

            //storing DICOM server configuration
            Default.DicomHostName = getDicomHostName();
            Default.DicomScpAet = getDicomScpAet();
            Default.DicomScpAec = getDicomScpAec();
            Default.DicomScpTcpIpPort = getDicomScpTcpIpPort();
            Default.DicomSendingThreadLimit = getDicomSendingThreadLimit();
            Default.DicomPerformHardStop = getDicomPerformHardStop();
            Default.DicomStowRsURL = getDicomStowRsURL();
            Default.DicomStowRsUserName = getDicomStowRsUserName();
            // `Protect` returns bytes, which are Base64-encoded so they fit a string setting. The
            // password is protected even when empty, while loading skips `Unprotect` only for an
            // empty stored string.
            Default.DicomStowRsPassword = System.Convert.ToBase64String(PasswordProtection.Protect(getDicomStowRsPassword()));
            Default.DicomStowRsSendingThreadLimit = getDicomStowRsSendingThreadLimit();
            Default.DicomStowRsPerformHardStop = getDicomStowRsPerformHardStop();
            Default.DicomStowRsTimeout = getDicomStowRsTimeout();

            Default.DicomSubtype = getDicomSubtypeProperty();

            // Tiff
            // Compression
            Default.TiffCompressionChange = getTiffCompressionProperty();
            // The rate is stored only while JPEG is the selected TIFF compression; with any other
            // type the previously stored rate is kept, so switching back to JPEG later restores
            // it. `int.Parse` throws `FormatException` on non-integer text. That leaves this
            // method before `Default.Save`, with earlier assignments changed only in memory.
            if (getTiffCompressionTypeProperty() == (int)TiffCompressionType.TiffCompressionJpeg)
            {
                Default.TiffCompressionRate = int.Parse(getTiffCompressionRateProperty());
            }
            // The type is written after the rate check; the check reads the getter, not the
            // setting, so this order does not change which rate is kept.
            Default.TiffCompressionType = getTiffCompressionTypeProperty();

            Default.TiledTiffCompressionType = getTiledTiffCompressionTypeProperty();
            // Same rule as the plain TIFF rate: the tiled rate is parsed and stored only when
            // tiled JPEG compression is selected.
            if (getTiledTiffCompressionTypeProperty() == (int)TiledTiffCompressionType.TiledTiffCompressionJpeg)
            {
                Default.TiledTiffCompressionRate = int.Parse(getTiledTiffCompressionRateProperty());
            }
            Default.TiledTiffColor = getTiledTiffColorProperty();
            Default.TiledTiffFileGeneration = getTiledTiffFileGenerationProperty();

            Default.TiffType = getTiffTypeProperty();
            Default.TiffZeroBasedIndex = getTiffZeroBasedIndexProperty();
            Default.NonTiledTiffOutput = getNonTiledTiffOutputProperty();
            Default.NonTiledTiffAutoSelectZoomLevel = getNonTiledTiffAutoSelectZoomLevelProperty();
            // The text is parsed with the current culture, so "0,25" is read as a quarter under a
            // comma-decimal culture but fails under an invariant-style one. The parsed value is
            // copied to `Xresolution` and `Yresolution`, so both axes always end up equal to
            // `Resolution`.
            Default.Resolution = double.Parse(getResolutionProperty(), System.Globalization.CultureInfo.CurrentCulture);
            Default.Xresolution = Default.Resolution;
            Default.Yresolution = Default.Resolution;
            Default.ArchiveAnnotations = getArchiveAnnotationsProperty();
            Default.ExportAnnotationMetadata = getExportAnnotationMetadata();
            // `ZoomlevelResolution` is stored here but not pushed back by
            // `LoadManualParametersFromSettings`.
            Default.ZoomlevelResolution = getZoomlevelResolutionProperty();
            Default.CopyOrganStaining = getCopyOrganStainingProperty();

            Default.ChangeOutputMrxsCompression = getChangeOutputCompression();
            // Must use the same test as the loader. For example, input `MICRO_CT` with output
            // `DICOM` writes the CT type and factor, leaving the MRXS values untouched; any other
            // pair writes the MRXS slots and leaves the CT ones. The factor text is parsed with
            // `int.Parse`, so non-integer text throws before anything is saved.
            if (eInputFormat == SlideFormat.MICRO_CT && eOutputFormat == SlideFormat.DICOM)
            {
                Default.SelectedOutputDicomCTCompressionType = getSelectedOutputCompressionType();
                Default.SelectedOutputDicomCTCompressionFactor = int.Parse(getSelectedOutputCompressionFactor());
            }
            else
            {
                Default.SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                // The factor for every non-CT pair lands in `JpegInMrxsCompressionRate`, the same
                // setting the loader reads back for that case.
                Default.JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
            }

            Default.AnonymizeSlide = getAnonymizeSlideProperty();
            Default.TileSize = getOutputTileSizeProperty();
            Default.MaxNumberOfTransferredAnnotations = getMaxNrOfTransferredAnnotations();

            Default.SendDicomSeriesUID = getSendDicomSeriesUID();

            Default.VolumeSlicingDirection = getVolumeSlicingDirectionProperty();
            Default.VolumeBinning = getVolumeBinningProperty();

            Default.CTDicomMaxFrameCountPerInstance = getCTDicomMaxFrameCountPerInstance();
            Default.CTDicomOverrideDefaultMaxFrameCountPerInstance = getCTDicomOverrideDefaultMaxFrameCountPerInstance();

            // `ApplicationSettingsBase.Save` writes the changed values to the settings store;
            // without it every assignment above would last only for the running process.
            Default.Save();
        }
    }
}
