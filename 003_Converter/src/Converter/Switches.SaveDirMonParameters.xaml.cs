/*
 * Copies the current choices of the Switches window into the settings object kept for one input
 * slide format, then calls Save() on that object. SaveDirMonParametersToSettings switches on the
 * input format and, in each case, first picks the output destination from checkbox states. It then
 * copies the format's options, which it reads through the window's get… helpers. Connection and
 * folder data come from m_connectionSelectedOutput and m_folderdataSelected, which this method
 * only reads. Keys that a branch does not write keep whatever value they held before, and Save()
 * runs only after every assignment in its case.
 */
using Converter.DefaultParameters;
using SlideConverterManagedInterface;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Media;
using System.Windows.Threading;

namespace Converter
{
    /// <summary>
    /// Interaction logic for Switches.xaml
    /// </summary>
    public partial class Switches : Window
    {
        /// <summary>
        /// The argument is the input slide format whose settings are written, not the output
        /// format, which is read from getOutputFormat(). For example, a call with SlideFormat.NDPI
        /// writes only the NDPI settings class, whatever output format the window shows. Nothing is
        /// returned: the effect is the changed and saved settings object.
        /// </summary>
        public void SaveDirMonParametersToSettings(SlideFormat eSlideFormat)
        {
            // Exactly nine input formats have a case: MRXS, DICOM, ISYNTAX, SVS, NDPI, OME_TIFF,
            // ROCHE, TIFF and JPG. Any other value matches no case, so the method writes nothing
            // and saves nothing. Each case writes to its own settings class, so saving one input
            // format never changes the values stored for another.
            switch (eSlideFormat)
            {
                // MRXS input is the only case with three kinds of remote output: the FT_CC_SERVER
                // target, a DICOM server and a DICOM STOW-RS endpoint. The destination is chosen
                // by an if/else-if chain, so the first test that matches wins and the later ones
                // are not evaluated.
                case SlideFormat.MRXS:
                    // Server output counts here only when the output format is also MRXS. If
                    // chbxServerOutput stays checked while the output is DICOM, this test fails
                    // and the DICOM tests below decide. IsChecked is a nullable bool, so comparing
                    // it with true treats an indeterminate (null) checkbox the same as an
                    // unchecked one.
                    if (getOutputFormat() == SlideFormat.MRXS && chbxServerOutput.IsChecked == true)
                    {
                        // With a connection chosen, its server, secure flag, utilization, user
                        // name and password are stored as a set. The else branch below writes
                        // empty values for the same five keys, so both paths leave the five keys
                        // consistent with each other.
                        if (m_connectionSelectedOutput != null)
                        {
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputserver = m_connectionSelectedOutput.server;
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DirMonMrxsInput.Default.DirMonMrxsInput_outpututilization = m_connectionSelectedOutput.utilization;
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputusername = m_connectionSelectedOutput.username;
                            // The password goes through PasswordProtection.Protect, and that
                            // method's byte-array result becomes Base64 text so that it fits a
                            // string setting. Reading the password back takes Base64 decoding
                            // first and then the matching reverse of Protect, in that order.
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                        }
                        else
                        {
                            // With server output on but no connection selected, the connection
                            // keys are set to empty, false and 0 rather than skipped. A connection
                            // saved by an earlier call is therefore not left in place next to the
                            // new server output choice.
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputserver = string.Empty;
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputsecureconnection = false;
                            DirMonMrxsInput.Default.DirMonMrxsInput_outpututilization = 0;
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputusername = string.Empty;
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputpassword = string.Empty;
                        }

                        // The output type is written after the connection block, so FT_CC_SERVER
                        // is stored whether a connection was selected or not.
                        DirMonMrxsInput.Default.DirMonMrxsInput_outputtype = (int)FileType.FT_CC_SERVER;
                        // A checked chbxServerDirectFolder stores the SFT_CCFOLDER server type
                        // together with a folder id. Otherwise SFT_CCBARCODEPARSE is stored. An
                        // indeterminate checkbox takes the barcode-parse path because of the ==
                        // true test.
                        if (chbxServerDirectFolder.IsChecked == true)
                        {
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputservertype = (int)ServerFolderType.SFT_CCFOLDER;
                            // When no folder is selected, or the selected folder's id is null, the
                            // ?. and ?? operators store an empty string instead of null.
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            // The server folder key is not written in this branch, so a folder id
                            // saved by an earlier call stays in the settings next to the
                            // barcode-parse server type.
                            DirMonMrxsInput.Default.DirMonMrxsInput_outputservertype = (int)ServerFolderType.SFT_CCBARCODEPARSE;
                        }
                    }
                    else if (getOutputFormat() == SlideFormat.DICOM && chbxDicomServerOutput.IsChecked == true)
                    {
                        // Reached only when the output format is DICOM and chbxDicomServerOutput
                        // is checked. The host name, the two AE values, port, sending thread limit
                        // and hard-stop flag are stored exactly as their helpers return them, with
                        // no checks here. If the STOW-RS box is checked as well, this branch still
                        // wins because it is tested first, and the STOW-RS keys are not written.
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomHostName = getDicomHostName();
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomScpAet = getDicomScpAet();
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomScpAec = getDicomScpAec();
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomScpTcpIpPort = getDicomScpTcpIpPort();
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomSendingThreadLimit = getDicomSendingThreadLimit();
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomPerformHardStop = getDicomPerformHardStop();

                        // FT_DICOM_SERVER is stored as the output type. The FT_CC_SERVER
                        // connection keys and the STOW-RS keys are not cleared in this branch, so
                        // their earlier values remain in the settings.
                        DirMonMrxsInput.Default.DirMonMrxsInput_outputtype = (int)FileType.FT_DICOM_SERVER;
                    }
                    else if (getOutputFormat() == SlideFormat.DICOM && chbxDicomServerOutputStowRS.IsChecked == true)
                    {
                        // Reached only when the output is DICOM, the DICOM server box is not
                        // checked and the STOW-RS box is checked. The URL, user name and timeout
                        // are stored as their helpers return them.
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsURL = getDicomStowRsURL();
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsUserName = getDicomStowRsUserName();
                        // The STOW-RS password takes the same two steps as the server password:
                        // PasswordProtection.Protect first, then conversion to Base64 text.
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsPassword = Convert.ToBase64String(PasswordProtection.Protect(getDicomStowRsPassword()));
                        DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsTimeout = getDicomStowRsTimeout();

                        // Marks the STOW-RS destination. The DICOM server keys written by the
                        // branch above are left untouched here and keep any earlier values.
                        DirMonMrxsInput.Default.DirMonMrxsInput_outputtype = (int)FileType.FT_DICOM_SERVER_STOWRS;
                    }
                    else
                    {
                        // Local output is the fallback for every other combination. Examples are
                        // MRXS output with chbxServerOutput unchecked, or DICOM output with
                        // neither DICOM box checked. Only the output type changes; all server,
                        // DICOM and STOW-RS keys keep their stored values.
                        DirMonMrxsInput.Default.DirMonMrxsInput_outputtype = (int)FileType.FT_LOCAL;
                    }
                    // From here to Save() the MRXS case writes the same keys whatever destination
                    // was chosen. The output format is stored as the integer value of the
                    // SlideFormat enum, so anything reading it back must cast it to SlideFormat.
                    DirMonMrxsInput.Default.DirMonMrxsInput_outputformat = (int)getOutputFormat();
                    // The output folder is written for every destination, including the server
                    // ones, not only for local output.
                    DirMonMrxsInput.Default.DirMonMrxsInput_outputfolder = getOutputFolder();
                    DirMonMrxsInput.Default.DirMonMrxsInput_DicomSubtype = getDicomSubtypeProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_transferonly = getTransferOnlyProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_ExtendedFocusOnly = getExtendedFocusOnlyProperty();
                    // There is one action per conversion result (finished, warning, failed). Each
                    // of the three move folders below is stored whatever action is selected for
                    // its result.
                    DirMonMrxsInput.Default.DirMonMrxsInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                    DirMonMrxsInput.Default.DirMonMrxsInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                    DirMonMrxsInput.Default.DirMonMrxsInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                    DirMonMrxsInput.Default.DirMonMrxsInput_FinishedMoveFolder = getFinishedMoveFolder();
                    DirMonMrxsInput.Default.DirMonMrxsInput_WarningMoveFolder = getWarningMoveFolder();
                    DirMonMrxsInput.Default.DirMonMrxsInput_FailedMoveFolder = getFailedMoveFolder();
                    // The basic offset flag, the extended offset table flag and the annotation
                    // conversion flag are copied straight from their helpers, whatever output
                    // format is selected.
                    DirMonMrxsInput.Default.DirMonMrxsInput_basicoffset = getBasicOffsetProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_DicomUseExtendedOffsetTable = getUseExtendedOffsetTableProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_DicomConvertAnnotations = getConvertAnnotationsProperty();
                    // The three accuracy values and the two sharing flags below are stored without
                    // range checks in this method, so any limits must be enforced by the helpers
                    // or the controls behind them.
                    DirMonMrxsInput.Default.DirMonMrxsInput_pixelaccuracy = getPixelAccuracyProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_xyaccuracy = getXYAccuracyProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_depthaccuracy = getDepthAccuracyProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_sharedplanepos = getPlanePosSharedProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_sharedopticalref = getOpticalRefSharedProperty();
                    // The tile pool value and the TIFF compression change flag are stored even
                    // when the output format is not TIFF, so they persist across output format
                    // switches.
                    DirMonMrxsInput.Default.DirMonMrxsInput_tilepool = getTilePoolProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_tiffcompressionchange = getTiffCompressionProperty();
                    // int.Parse reads the rate text with the current culture, so "80" becomes 80.
                    // Empty or non-numeric text throws FormatException, and a number outside the
                    // int range throws OverflowException. Either exception leaves the method
                    // before Save(). The keys above are then already assigned on
                    // DirMonMrxsInput.Default but are not saved by this call.
                    DirMonMrxsInput.Default.DirMonMrxsInput_tiffcompressionrate = int.Parse(getTiffCompressionRateProperty());
                    DirMonMrxsInput.Default.DirMonMrxsInput_tiffcompressiontype = getTiffCompressionTypeProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_tiledtiffcompressiontype = getTiledTiffCompressionTypeProperty();
                    // The tiled TIFF rate is written only when the tiled TIFF type is JPEG. For
                    // any other type the stored rate is left unchanged and its text is never
                    // parsed, so invalid text in that field cannot throw here.
                    if (getTiledTiffCompressionTypeProperty() == (int)TiledTiffCompressionType.TiledTiffCompressionJpeg)
                    {
                        // Uses the same int.Parse rules as the TIFF rate above. For example, "90"
                        // is stored as 90, and a failure here skips every key from the tiled TIFF
                        // color onward, along with Save().
                        DirMonMrxsInput.Default.DirMonMrxsInput_tiledtiffcompressionrate = int.Parse(getTiledTiffCompressionRateProperty());
                    }
                    DirMonMrxsInput.Default.DirMonMrxsInput_tiledtiffcolor = getTiledTiffColorProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_TiledTiffFileGeneration = getTiledTiffFileGenerationProperty();
                    // The tiffsize key receives the value of getTiffTypeProperty. The neighbouring
                    // keys take the color, file generation and zero-based index values from their
                    // own helpers.
                    DirMonMrxsInput.Default.DirMonMrxsInput_tiffsize = getTiffTypeProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_tiffzerobasedindex = getTiffZeroBasedIndexProperty();
                    // The two non-tiled TIFF values, the output choice and the automatic zoom
                    // level selection, are stored independently. This method does not check
                    // whether they agree with each other.
                    DirMonMrxsInput.Default.DirMonMrxsInput_NonTiledTiffOutput = getNonTiledTiffOutputProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_NonTiledTiffAutoSelectZoomLevel = getNonTiledTiffAutoSelectZoomLevelProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_archiveannotations = getArchiveAnnotationsProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_ExportAnnotationMetadata = getExportAnnotationMetadata();
                    // Tile size and zoom level resolution are copied from their helpers together
                    // with the annotation and organ/staining flags around them.
                    DirMonMrxsInput.Default.DirMonMrxsInput_TileSize = getOutputTileSizeProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_zoomlevelresolution = getZoomlevelResolutionProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_copyorganstaining = getCopyOrganStainingProperty();
                    // The barcode parsing flag is stored even when server output is off or the
                    // direct-folder mode is chosen. This method never ties it to
                    // SFT_CCBARCODEPARSE.
                    DirMonMrxsInput.Default.DirMonMrxsInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                    DirMonMrxsInput.Default.DirMonMrxsInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                    DirMonMrxsInput.Default.DirMonMrxsInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                    // This is the third int.Parse in this case. If it fails, all keys above are
                    // already assigned and only the anonymize flag, the series UID flag and Save()
                    // are skipped. The compression factor text is parsed even when the
                    // change-compression flag is off, so invalid text here throws regardless of
                    // that flag.
                    DirMonMrxsInput.Default.DirMonMrxsInput_JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
                    DirMonMrxsInput.Default.DirMonMrxsInput_AnonymizeSlide = getAnonymizeSlideProperty();
                    // The anonymize and series UID flags are the last values assigned before
                    // saving.
                    DirMonMrxsInput.Default.DirMonMrxsInput_SendDicomSeriesUID = getSendDicomSeriesUID();
                    // Save() is the only persisting call in this case and comes after every
                    // assignment. Moving it earlier would save a partly updated set of MRXS keys.
                    DirMonMrxsInput.Default.Save();
                    break;
                // DICOM input can go only to the FT_CC_SERVER target or to local output. This case
                // has no DICOM server or STOW-RS branch, and the output format is not tested
                // before server output is chosen.
                case SlideFormat.DICOM:
                    // Unlike the MRXS case, a checked chbxServerOutput alone selects server
                    // output, whatever output format is shown.
                    if (chbxServerOutput.IsChecked == true)
                    {
                        // The connection copy works as in the MRXS case. The same five keys are
                        // written in the same order, here on DirMonDicomInput.Default.
                        if (m_connectionSelectedOutput != null)
                        {
                            DirMonDicomInput.Default.DirMonDicomInput_outputserver = m_connectionSelectedOutput.server;
                            DirMonDicomInput.Default.DirMonDicomInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DirMonDicomInput.Default.DirMonDicomInput_outpututilization = m_connectionSelectedOutput.utilization;
                            DirMonDicomInput.Default.DirMonDicomInput_outputusername = m_connectionSelectedOutput.username;
                            // The password is passed through PasswordProtection.Protect and then
                            // stored as Base64 text. An empty result is stored only when no
                            // connection is selected.
                            DirMonDicomInput.Default.DirMonDicomInput_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                        }
                        else
                        {
                            // With no connection, the five keys are cleared so that an earlier
                            // connection for DICOM input does not remain next to the server output
                            // choice.
                            DirMonDicomInput.Default.DirMonDicomInput_outputserver = string.Empty;
                            DirMonDicomInput.Default.DirMonDicomInput_outputsecureconnection = false;
                            DirMonDicomInput.Default.DirMonDicomInput_outpututilization = 0;
                            DirMonDicomInput.Default.DirMonDicomInput_outputusername = string.Empty;
                            DirMonDicomInput.Default.DirMonDicomInput_outputpassword = string.Empty;
                        }

                        // FT_CC_SERVER is stored for both outcomes of the connection test above.
                        DirMonDicomInput.Default.DirMonDicomInput_outputtype = (int)FileType.FT_CC_SERVER;
                        if (chbxServerDirectFolder.IsChecked == true)
                        {
                            DirMonDicomInput.Default.DirMonDicomInput_outputservertype = (int)ServerFolderType.SFT_CCFOLDER;
                            // When no folder is selected, or its id is null, an empty string is
                            // stored. In the barcode-parse branch below this key is left as it
                            // was.
                            DirMonDicomInput.Default.DirMonDicomInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            DirMonDicomInput.Default.DirMonDicomInput_outputservertype = (int)ServerFolderType.SFT_CCBARCODEPARSE;
                        }
                    }
                    else
                    {
                        // In the local branch, the connection, server type and folder keys keep
                        // their earlier values. Only the output type is overwritten.
                        DirMonDicomInput.Default.DirMonDicomInput_outputtype = (int)FileType.FT_LOCAL;
                    }
                    // The output format is stored as the integer value of the SlideFormat enum,
                    // read fresh from the window.
                    DirMonDicomInput.Default.DirMonDicomInput_outputformat = (int)getOutputFormat();
                    DirMonDicomInput.Default.DirMonDicomInput_outputfolder = getOutputFolder();
                    DirMonDicomInput.Default.DirMonDicomInput_ExtendedFocusOnly = getExtendedFocusOnlyProperty();
                    // The extended-focus flag and rotate are both stored for DICOM input. Among
                    // the other cases, rotate appears only for ISYNTAX, SVS and NDPI, and the
                    // extended-focus flag only for MRXS and OME_TIFF.
                    DirMonDicomInput.Default.DirMonDicomInput_rotate = getRotateProperty();
                    DirMonDicomInput.Default.DirMonDicomInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                    DirMonDicomInput.Default.DirMonDicomInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                    DirMonDicomInput.Default.DirMonDicomInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                    DirMonDicomInput.Default.DirMonDicomInput_FinishedMoveFolder = getFinishedMoveFolder();
                    DirMonDicomInput.Default.DirMonDicomInput_WarningMoveFolder = getWarningMoveFolder();
                    DirMonDicomInput.Default.DirMonDicomInput_FailedMoveFolder = getFailedMoveFolder();
                    // The barcode flag and the three compression values are written for every
                    // destination, as in the other cases.
                    DirMonDicomInput.Default.DirMonDicomInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                    DirMonDicomInput.Default.DirMonDicomInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                    DirMonDicomInput.Default.DirMonDicomInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                    // This is the only int.Parse in this case. For example, "85" is stored as 85.
                    // A FormatException or OverflowException here skips the four keys after it and
                    // Save().
                    DirMonDicomInput.Default.DirMonDicomInput_JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
                    DirMonDicomInput.Default.DirMonDicomInput_AnonymizeSlide = getAnonymizeSlideProperty();
                    DirMonDicomInput.Default.DirMonDicomInput_SendDicomSeriesUID = getSendDicomSeriesUID();
                    // The annotation conversion flag is stored together with a maximum number of
                    // transferred annotations. The MRXS case stores the conversion flag but no
                    // maximum.
                    DirMonDicomInput.Default.DirMonDicomInput_DicomConvertAnnotations = getConvertAnnotationsProperty();
                    DirMonDicomInput.Default.DirMonDicomInput_MaxNumberOfTransferredAnnotations = getMaxNrOfTransferredAnnotations();
                    // Persists DirMonDicomInput.Default only after all keys of this case have been
                    // assigned.
                    DirMonDicomInput.Default.Save();
                    break;
                // ISYNTAX input uses the same destination logic as DICOM input. It stores rotate
                // but no extended-focus, annotation or series UID key.
                case SlideFormat.ISYNTAX:
                    // Here too, a checked chbxServerOutput alone selects FT_CC_SERVER, with no
                    // test of the output format.
                    if (chbxServerOutput.IsChecked == true)
                    {
                        if (m_connectionSelectedOutput != null)
                        {
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputserver = m_connectionSelectedOutput.server;
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputusername = m_connectionSelectedOutput.username;
                            // The password is stored before utilization in this block. Each
                            // assignment is independent, so the order of the five keys has no
                            // effect on the stored result.
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outpututilization = m_connectionSelectedOutput.utilization;
                        }
                        else
                        {
                            // With no connection selected, the five connection keys get empty,
                            // false and 0 values so that nothing from an earlier save survives.
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputserver = string.Empty;
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputsecureconnection = false;
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputusername = string.Empty;
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputpassword = string.Empty;
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outpututilization = 0;
                        }

                        // Written after either connection branch, so the server output type does
                        // not depend on a connection being selected.
                        DirMonISyntaxInput.Default.DirMonISyntaxInput_outputtype = (int)FileType.FT_CC_SERVER;
                        if (chbxServerDirectFolder.IsChecked == true)
                        {
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputservertype = (int)ServerFolderType.SFT_CCFOLDER;
                            // If no folder or no id is present, an empty string is stored instead
                            // of null.
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            // The barcode-parse type leaves the stored folder key unchanged.
                            DirMonISyntaxInput.Default.DirMonISyntaxInput_outputservertype = (int)ServerFolderType.SFT_CCBARCODEPARSE;
                        }
                    }
                    else
                    {
                        // Local output writes only the output type. Every server-related key keeps
                        // its earlier value.
                        DirMonISyntaxInput.Default.DirMonISyntaxInput_outputtype = (int)FileType.FT_LOCAL;
                    }
                    // The output format is stored as an int, and the output folder is written for
                    // every destination.
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_outputformat = (int)getOutputFormat();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_outputfolder = getOutputFolder();
                    // Rotate comes from the same helper that the DICOM, SVS and NDPI cases use.
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_rotate = getRotateProperty();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_FinishedMoveFolder = getFinishedMoveFolder();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_WarningMoveFolder = getWarningMoveFolder();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_FailedMoveFolder = getFailedMoveFolder();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                    // A compression factor text such as "75" is stored as 75. Invalid or
                    // out-of-range text throws before the anonymize flag and Save() are reached.
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
                    DirMonISyntaxInput.Default.DirMonISyntaxInput_AnonymizeSlide = getAnonymizeSlideProperty();
                    // Saves the ISYNTAX settings object after its last assignment.
                    DirMonISyntaxInput.Default.Save();
                    break;
                // SVS input writes its own settings class. Its key set and destination logic match
                // the ISYNTAX case.
                case SlideFormat.SVS:
                    // A checked chbxServerOutput selects server output. Null or false falls
                    // through to local output.
                    if (chbxServerOutput.IsChecked == true)
                    {
                        if (m_connectionSelectedOutput != null)
                        {
                            DirMonAperioInput.Default.DirMonAperioInput_outputserver = m_connectionSelectedOutput.server;
                            DirMonAperioInput.Default.DirMonAperioInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DirMonAperioInput.Default.DirMonAperioInput_outputusername = m_connectionSelectedOutput.username;
                            // The password takes the same Protect-then-Base64 path as the other
                            // cases before it is stored.
                            DirMonAperioInput.Default.DirMonAperioInput_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                            DirMonAperioInput.Default.DirMonAperioInput_outpututilization = m_connectionSelectedOutput.utilization;
                        }
                        else
                        {
                            // The connection keys are cleared when server output is on but no
                            // connection is selected.
                            DirMonAperioInput.Default.DirMonAperioInput_outputserver = string.Empty;
                            DirMonAperioInput.Default.DirMonAperioInput_outputsecureconnection = false;
                            DirMonAperioInput.Default.DirMonAperioInput_outputusername = string.Empty;
                            DirMonAperioInput.Default.DirMonAperioInput_outputpassword = string.Empty;
                            DirMonAperioInput.Default.DirMonAperioInput_outpututilization = 0;
                        }

                        // FT_CC_SERVER is stored after the connection block, so it is set even
                        // when the connection keys were just cleared.
                        DirMonAperioInput.Default.DirMonAperioInput_outputtype = (int)FileType.FT_CC_SERVER;
                        if (chbxServerDirectFolder.IsChecked == true)
                        {
                            DirMonAperioInput.Default.DirMonAperioInput_outputservertype = (int)ServerFolderType.SFT_CCFOLDER;
                            // The folder id is stored, or an empty string if no folder or no id is
                            // present.
                            DirMonAperioInput.Default.DirMonAperioInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            DirMonAperioInput.Default.DirMonAperioInput_outputservertype = (int)ServerFolderType.SFT_CCBARCODEPARSE;
                        }
                    }
                    else
                    {
                        // Local output leaves all stored server keys as they were.
                        DirMonAperioInput.Default.DirMonAperioInput_outputtype = (int)FileType.FT_LOCAL;
                    }
                    // The output format is stored as an int; the output folder and rotate follow.
                    DirMonAperioInput.Default.DirMonAperioInput_outputformat = (int)getOutputFormat();
                    DirMonAperioInput.Default.DirMonAperioInput_outputfolder = getOutputFolder();
                    DirMonAperioInput.Default.DirMonAperioInput_rotate = getRotateProperty();
                    DirMonAperioInput.Default.DirMonAperioInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                    DirMonAperioInput.Default.DirMonAperioInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                    DirMonAperioInput.Default.DirMonAperioInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                    DirMonAperioInput.Default.DirMonAperioInput_FinishedMoveFolder = getFinishedMoveFolder();
                    DirMonAperioInput.Default.DirMonAperioInput_WarningMoveFolder = getWarningMoveFolder();
                    DirMonAperioInput.Default.DirMonAperioInput_FailedMoveFolder = getFailedMoveFolder();
                    DirMonAperioInput.Default.DirMonAperioInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                    DirMonAperioInput.Default.DirMonAperioInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                    DirMonAperioInput.Default.DirMonAperioInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                    // The compression factor is parsed with int.Parse under the current culture. A
                    // failure skips the anonymize flag and Save().
                    DirMonAperioInput.Default.DirMonAperioInput_JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
                    DirMonAperioInput.Default.DirMonAperioInput_AnonymizeSlide = getAnonymizeSlideProperty();
                    // Saves the SVS settings only after every key has been assigned.
                    DirMonAperioInput.Default.Save();
                    break;
                // NDPI input is the only case that stores brightness, contrast and gamma. It also
                // stores rotate and uses the same destination logic as the other non-MRXS cases.
                case SlideFormat.NDPI:
                    if (chbxServerOutput.IsChecked == true)
                    {
                        if (m_connectionSelectedOutput != null)
                        {
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputserver = m_connectionSelectedOutput.server;
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputusername = m_connectionSelectedOutput.username;
                            // The password is stored as Base64 text of
                            // PasswordProtection.Protect's result.
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outpututilization = m_connectionSelectedOutput.utilization;
                        }
                        else
                        {
                            // The connection keys are set to empty, false and 0 when no connection
                            // is selected.
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputserver = string.Empty;
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputsecureconnection = false;
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputusername = string.Empty;
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputpassword = string.Empty;
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outpututilization = 0;
                        }

                        // The server output type is written regardless of whether a connection
                        // exists.
                        DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputtype = (int)FileType.FT_CC_SERVER;
                        if (chbxServerDirectFolder.IsChecked == true)
                        {
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputservertype = (int)ServerFolderType.SFT_CCFOLDER;
                            // The folder id is stored, with an empty string as the fallback.
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputservertype = (int)ServerFolderType.SFT_CCBARCODEPARSE;
                        }
                    }
                    else
                    {
                        // In the local case the server keys stay as they were.
                        DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputtype = (int)FileType.FT_LOCAL;
                    }
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputformat = (int)getOutputFormat();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputfolder = getOutputFolder();
                    // Brightness, contrast and gamma are stored exactly as their helpers return
                    // them, with no range checks or conversions in this method.
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_hamamatsubrightness = getHamamatsuBrightnessProperty();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_hamamatsucontrast = getHamamatsuContrastProperty();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_hamamatsugamma = getHamamatsuGammaProperty();
                    // Rotate follows the three image adjustments, then come the result actions and
                    // move folders shared with the other cases.
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_rotate = getRotateProperty();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_FinishedMoveFolder = getFinishedMoveFolder();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_WarningMoveFolder = getWarningMoveFolder();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_FailedMoveFolder = getFailedMoveFolder();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                    // Same parse rule as the other cases: "60" becomes 60, and invalid text throws
                    // before the anonymize flag and Save().
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
                    DirMonHamamatsuInput.Default.DirMonHamamatsuInput_AnonymizeSlide = getAnonymizeSlideProperty();
                    // Persists the NDPI settings after all assignments.
                    DirMonHamamatsuInput.Default.Save();
                    break;
                // OME_TIFF input stores no rotate key. It does store the extended-focus flag,
                // which is assigned after the anonymize flag.
                case SlideFormat.OME_TIFF:
                    if (chbxServerOutput.IsChecked == true)
                    {
                        if (m_connectionSelectedOutput != null)
                        {
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputserver = m_connectionSelectedOutput.server;
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputusername = m_connectionSelectedOutput.username;
                            // The password goes through Protect and is stored as Base64 text, like
                            // in every other case.
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outpututilization = m_connectionSelectedOutput.utilization;
                        }
                        else
                        {
                            // The five connection keys are cleared when no connection is selected.
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputserver = string.Empty;
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputsecureconnection = false;
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputusername = string.Empty;
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputpassword = string.Empty;
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outpututilization = 0;
                        }

                        // FT_CC_SERVER is set for both connection outcomes.
                        DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputtype = (int)FileType.FT_CC_SERVER;
                        if (chbxServerDirectFolder.IsChecked == true)
                        {
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputservertype = (int)ServerFolderType.SFT_CCFOLDER;
                            // The folder id is stored, or an empty string if none is present.
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputservertype = (int)ServerFolderType.SFT_CCBARCODEPARSE;
                        }
                    }
                    else
                    {
                        // Local output changes only the output type key.
                        DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputtype = (int)FileType.FT_LOCAL;
                    }
                    // The output format is stored as an int, and the output folder follows for any
                    // destination.
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputformat = (int)getOutputFormat();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputfolder = getOutputFolder();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_FinishedMoveFolder = getFinishedMoveFolder();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_WarningMoveFolder = getWarningMoveFolder();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_FailedMoveFolder = getFailedMoveFolder();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                    // If int.Parse fails here, the anonymize flag, the extended-focus flag and
                    // Save() are all skipped, because all three come after this line.
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_AnonymizeSlide = getAnonymizeSlideProperty();
                    // This is the last key of the case, assigned just before Save(). A key added
                    // after Save() would not be persisted by this call.
                    DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ExtendedFocusOnly = getExtendedFocusOnlyProperty();
                    // Saves the OME_TIFF settings object.
                    DirMonOmeTiffInput.Default.Save();
                    break;
                // ROCHE input stores the fewest format-specific keys: no rotate, extended-focus or
                // resolution key. Otherwise it matches the ISYNTAX case.
                case SlideFormat.ROCHE:
                    // A checked chbxServerOutput selects server output; otherwise output is local.
                    if (chbxServerOutput.IsChecked == true)
                    {
                        if (m_connectionSelectedOutput != null)
                        {
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputserver = m_connectionSelectedOutput.server;
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputusername = m_connectionSelectedOutput.username;
                            // The password is stored as Base64 text of the Protect result.
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outpututilization = m_connectionSelectedOutput.utilization;
                        }
                        else
                        {
                            // The connection keys are cleared if server output is chosen without a
                            // connection.
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputserver = string.Empty;
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputsecureconnection = false;
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputusername = string.Empty;
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputpassword = string.Empty;
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outpututilization = 0;
                        }

                        // The server output type is written in both connection outcomes.
                        DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputtype = (int)FileType.FT_CC_SERVER;
                        if (chbxServerDirectFolder.IsChecked == true)
                        {
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputservertype = (int)ServerFolderType.SFT_CCFOLDER;
                            // The folder id is stored, with an empty-string fallback for a missing
                            // folder or id.
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputservertype = (int)ServerFolderType.SFT_CCBARCODEPARSE;
                        }
                    }
                    else
                    {
                        // Local output keeps every stored server value.
                        DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputtype = (int)FileType.FT_LOCAL;
                    }
                    // The output format and folder are written for every destination.
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputformat = (int)getOutputFormat();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputfolder = getOutputFolder();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_FinishedMoveFolder = getFinishedMoveFolder();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_WarningMoveFolder = getWarningMoveFolder();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_FailedMoveFolder = getFailedMoveFolder();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                    // A failed parse of the compression factor skips the anonymize flag and
                    // Save().
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
                    DirMonRocheTiffInput.Default.DirMonRocheTiffInput_AnonymizeSlide = getAnonymizeSlideProperty();
                    // Persists the ROCHE settings after every assignment.
                    DirMonRocheTiffInput.Default.Save();
                    break;
                // TIFF input stores a resolution together with x and y copies of it. It stores no
                // rotate, anonymize or extended-focus key.
                case SlideFormat.TIFF:
                    // Server output depends on chbxServerOutput alone, as in every case except
                    // MRXS.
                    if (chbxServerOutput.IsChecked == true)
                    {
                        if (m_connectionSelectedOutput != null)
                        {
                            DirMonTiffInput.Default.DirMonTiffInput_outputserver = m_connectionSelectedOutput.server;
                            DirMonTiffInput.Default.DirMonTiffInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DirMonTiffInput.Default.DirMonTiffInput_outputusername = m_connectionSelectedOutput.username;
                            // The password takes the same Protect-then-Base64 path before it is
                            // stored.
                            DirMonTiffInput.Default.DirMonTiffInput_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                            DirMonTiffInput.Default.DirMonTiffInput_outpututilization = m_connectionSelectedOutput.utilization;
                        }
                        else
                        {
                            // The connection keys are cleared when no connection is selected.
                            DirMonTiffInput.Default.DirMonTiffInput_outputserver = string.Empty;
                            DirMonTiffInput.Default.DirMonTiffInput_outputsecureconnection = false;
                            DirMonTiffInput.Default.DirMonTiffInput_outputusername = string.Empty;
                            DirMonTiffInput.Default.DirMonTiffInput_outputpassword = string.Empty;
                            DirMonTiffInput.Default.DirMonTiffInput_outpututilization = 0;
                        }

                        // FT_CC_SERVER is stored whether or not the connection keys were just
                        // cleared.
                        DirMonTiffInput.Default.DirMonTiffInput_outputtype = (int)FileType.FT_CC_SERVER;
                        if (chbxServerDirectFolder.IsChecked == true)
                        {
                            DirMonTiffInput.Default.DirMonTiffInput_outputservertype = (int)ServerFolderType.SFT_CCFOLDER;
                            // The folder id is stored, or an empty string when it is missing.
                            DirMonTiffInput.Default.DirMonTiffInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            DirMonTiffInput.Default.DirMonTiffInput_outputservertype = (int)ServerFolderType.SFT_CCBARCODEPARSE;
                        }
                    }
                    else
                    {
                        // Local output writes only the output type.
                        DirMonTiffInput.Default.DirMonTiffInput_outputtype = (int)FileType.FT_LOCAL;
                    }
                    // The output format is stored as an int, and the output folder is written for
                    // any destination.
                    DirMonTiffInput.Default.DirMonTiffInput_outputformat = (int)getOutputFormat();
                    DirMonTiffInput.Default.DirMonTiffInput_outputfolder = getOutputFolder();
                    DirMonTiffInput.Default.DirMonTiffInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                    DirMonTiffInput.Default.DirMonTiffInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                    DirMonTiffInput.Default.DirMonTiffInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                    DirMonTiffInput.Default.DirMonTiffInput_FinishedMoveFolder = getFinishedMoveFolder();
                    DirMonTiffInput.Default.DirMonTiffInput_WarningMoveFolder = getWarningMoveFolder();
                    DirMonTiffInput.Default.DirMonTiffInput_FailedMoveFolder = getFailedMoveFolder();
                    // double.Parse uses the current culture's decimal separator. For example,
                    // "0,25" under a comma-decimal culture gives 0.25. Empty or invalid text
                    // throws FormatException, which skips the remaining keys and Save().
                    DirMonTiffInput.Default.DirMonTiffInput_resolution = double.Parse(getResolutionProperty(), CultureInfo.CurrentCulture);
                    // The x and y resolutions are both copied from the single value just stored.
                    // An input of 0.25 gives x = 0.25 and y = 0.25, so this method never saves
                    // different x and y values.
                    DirMonTiffInput.Default.DirMonTiffInput_xresolution = DirMonTiffInput.Default.DirMonTiffInput_resolution;
                    DirMonTiffInput.Default.DirMonTiffInput_yresolution = DirMonTiffInput.Default.DirMonTiffInput_resolution;
                    DirMonTiffInput.Default.DirMonTiffInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                    DirMonTiffInput.Default.DirMonTiffInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                    DirMonTiffInput.Default.DirMonTiffInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                    // The compression factor parse comes after the resolution parse, so either
                    // parse can stop the method before Save().
                    DirMonTiffInput.Default.DirMonTiffInput_JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
                    // Saves the TIFF settings once all keys, including the three resolution
                    // values, are assigned.
                    DirMonTiffInput.Default.Save();
                    break;
                // JPG input writes the image input settings class with the same key set as the
                // TIFF case, including one resolution copied to x and y.
                case SlideFormat.JPG:
                    // A checked chbxServerOutput selects server output; null or false leads to
                    // local output.
                    if (chbxServerOutput.IsChecked == true)
                    {
                        if (m_connectionSelectedOutput != null)
                        {
                            DirMonImageInput.Default.DirMonImageInput_outputserver = m_connectionSelectedOutput.server;
                            DirMonImageInput.Default.DirMonImageInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DirMonImageInput.Default.DirMonImageInput_outputusername = m_connectionSelectedOutput.username;
                            // The password is protected and then stored as Base64 text.
                            DirMonImageInput.Default.DirMonImageInput_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                            DirMonImageInput.Default.DirMonImageInput_outpututilization = m_connectionSelectedOutput.utilization;
                        }
                        else
                        {
                            // The five connection keys are cleared when there is no selected
                            // connection.
                            DirMonImageInput.Default.DirMonImageInput_outputserver = string.Empty;
                            DirMonImageInput.Default.DirMonImageInput_outputsecureconnection = false;
                            DirMonImageInput.Default.DirMonImageInput_outputusername = string.Empty;
                            DirMonImageInput.Default.DirMonImageInput_outputpassword = string.Empty;
                            DirMonImageInput.Default.DirMonImageInput_outpututilization = 0;
                        }

                        // The server output type is stored after either connection branch.
                        DirMonImageInput.Default.DirMonImageInput_outputtype = (int)FileType.FT_CC_SERVER;
                        if (chbxServerDirectFolder.IsChecked == true)
                        {
                            DirMonImageInput.Default.DirMonImageInput_outputservertype = (int)ServerFolderType.SFT_CCFOLDER;
                            // The folder id is stored, with an empty string when no folder or id
                            // is present.
                            DirMonImageInput.Default.DirMonImageInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            DirMonImageInput.Default.DirMonImageInput_outputservertype = (int)ServerFolderType.SFT_CCBARCODEPARSE;
                        }
                    }
                    else
                    {
                        // Local output leaves the server keys unchanged.
                        DirMonImageInput.Default.DirMonImageInput_outputtype = (int)FileType.FT_LOCAL;
                    }
                    // The output format is stored as an int, followed by the output folder.
                    DirMonImageInput.Default.DirMonImageInput_outputformat = (int)getOutputFormat();
                    DirMonImageInput.Default.DirMonImageInput_outputfolder = getOutputFolder();
                    DirMonImageInput.Default.DirMonImageInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                    DirMonImageInput.Default.DirMonImageInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                    DirMonImageInput.Default.DirMonImageInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                    DirMonImageInput.Default.DirMonImageInput_FinishedMoveFolder = getFinishedMoveFolder();
                    DirMonImageInput.Default.DirMonImageInput_WarningMoveFolder = getWarningMoveFolder();
                    DirMonImageInput.Default.DirMonImageInput_FailedMoveFolder = getFailedMoveFolder();
                    // Parsed with the current culture as in the TIFF case. Text that fails to
                    // parse throws before the x/y copies and Save() are reached.
                    DirMonImageInput.Default.DirMonImageInput_resolution = double.Parse(getResolutionProperty(), CultureInfo.CurrentCulture);
                    // Both axes mirror the single resolution value, so one typed value sets all
                    // three keys.
                    DirMonImageInput.Default.DirMonImageInput_xresolution = DirMonImageInput.Default.DirMonImageInput_resolution;
                    DirMonImageInput.Default.DirMonImageInput_yresolution = DirMonImageInput.Default.DirMonImageInput_resolution;
                    DirMonImageInput.Default.DirMonImageInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                    DirMonImageInput.Default.DirMonImageInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                    DirMonImageInput.Default.DirMonImageInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                    // The compression factor text, for example "70", is stored as 70. Invalid text
                    // throws before Save().
                    DirMonImageInput.Default.DirMonImageInput_JpegInMrxsCompressionRate = int.Parse(getSelectedOutputCompressionFactor());
                    // Persists the image input settings after the last assignment.
                    DirMonImageInput.Default.Save();
                    break;
            }
        }
    }
}
