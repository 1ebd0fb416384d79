/*
 * Moves conversion switch values between a Command object and the controls and fields of the
 * Switches window, in both directions. LoadParametersFromCommand hands each switch on the command
 * to a matching setter, which sets a checkbox, radio button, combo box, text box or slider, or
 * stores the value in a member field or property that has no control here. SaveParametersToCommand
 * reads the same settings back through getters, parsing numeric text boxes with int.Parse or
 * double.Parse. Several setters turn integer codes into combo box tag strings and normalise or
 * ignore codes they don't know, so a load followed by a save can change a value.
 * HandleEndConnectServer and CreateServerDisplayName update the output-server fields once a server
 * connection attempt has ended.
 */
using System;
using System.Globalization;
using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using CommandLine;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Win32;
using SlideAC.wrapper;
using SlideConverterManagedInterface;
using SlideIO.wrapper;
using SlideReaderTDH.wrapper;
using System.Windows.Controls.Primitives;

namespace Converter
{
    /// <summary>
    /// Interaction logic for Switches.xaml
    /// </summary>
    public partial class Switches : Window
    {
        #region public functions
        /// <summary>
        /// Pushes every switch in c into the window, one setter call per switch. eInputFormat and
        /// eOutputFormat are not read in this body. Setters that map integer codes to combo box
        /// tags simply skip codes they don't know, so the control keeps whatever it showed before.
        /// Other setters replace an unknown code with a default. Calling this and then
        /// SaveParametersToCommand therefore may not reproduce c exactly.
        /// </summary>
        public void LoadParametersFromCommand(Command c, SlideFormat eInputFormat, SlideFormat eOutputFormat)
        {
            // general converting parameters

            setOutputFormatProperty(c.OutputFormat);

            // The TIFF setters only set controls. The compression type setter does nothing for
            // code 2, so that code keeps the previous combo box selection.
            setTiffCompressionProperty(c.swTiffCompressionChange);
            setTiffCompressionTypeProperty(c.swTiffCompressionType);
            setTiffCompressionRateProperty(c.swTiffCompressionRate);
            setTiledTiffCompressionTypeProperty(c.swTiledTiffCompressionType);
            setTiledTiffCompressionRateProperty(c.swTiledTiffCompressionRate);
            setTiledTiffColorProperty(c.swTiledTiffColor);
            setTiledTiffFileGenerationProperty(c.swTiledTiffFileGeneration);
            setTiffTypeProperty(c.swTiffType);
            setTiffZeroBasedIndexProperty(c.swTiffZeroBasedIndex);
            setNonTiledTiffOutputProperty(c.swNonTiledTiffOutput);
            setNonTiledTiffAutoSelectZoomLevelProperty(c.swNonTiledTiffAutoSelectZoomLevel);

            // The Hamamatsu values go straight into sliders. Their getters parse the slider value
            // back through a culture-independent string.
            setHamamatsuBrightnessProperty(c.swHamaBrightness);
            setHamamatsuContrastProperty(c.swHamaContrast);
            setHamamatsuGammaProperty(c.swHamaGamma);


            // The tile size is normalised: anything other than 256, 512 or 1024 is stored as 1024
            // in m_iTileSize.
            setOutputTileSizeProperty(c.swOutputTileSize);
            setMaxNrOfTransferredAnnotations(c.swMaxNumberOfTransferredAnnotations);
            setRotateProperty(c.swRotate);
            setTransferOnlyProperty(c.swTransferOnly);
            setExtendedFocusOnlyProperty(c.swExtendedFocusOnly);
            // Action codes are 0 (no action), 1 (delete) and 2 (move). For failed conversions code
            // 1 selects the no-action radio button, so it comes back as 0 on save.
            setActionForInputSlideOfFinishedConversions(c.swActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(c.swActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(c.swActionForInputSlideOfFailedConversions);
            setFinishedMoveFolder(c.swFinishedMoveFolder);
            setWarningMoveFolder(c.swWarningMoveFolder);
            setFailedMoveFolder(c.swFailedMoveFolder);



            // Basic offset, the three accuracies, plane position, optical reference and tile pool
            // are kept in member fields rather than controls. They therefore pass through
            // unchanged, except the tile pool, which accepts only values from 1 to 100.
            setMaxFrameProperty(c.swDicomMaxFrame);
            setBasicOffsetProperty(c.swDicomBasicOffset);
            setUseExtendedOffsetTableProperty(c.swDicomUseExtendedOffsetTable);
            setConvertAnnotationsProperty(c.swDicomConvertAnnotations);
            setPixelAccuracyProperty(c.swDicomPixelAcc);
            setXYAccuracyProperty(c.swDicomXYAcc);
            setDepthAccuracyProperty(c.swDicomDepthAcc);
            setPlanePosSharedProperty(c.swDicomPlanePos);
            setOpticalRefSharedProperty(c.swDicomOpticalRef);
            setTilePoolProperty(c.swDicomTilePool);

            // The DICOM network settings are kept in properties with no control in this code.
            // Their getters return exactly what was set here.
            setDicomHostName(c.swDicomHostName);
            setDicomScpAet(c.swDicomScpAet);
            setDicomScpAec(c.swDicomScpAec);
            setDicomScpTcpIpPort(c.swDicomScpTcpIpPort);
            setDicomSendingThreadLimit(c.swDicomSendingThreadLimit);
            setDicomPerformHardStop(c.swDicomPerformHardStop);
            setDicomSubtypeProperty(c.swDicomSubtype);

            // The STOW-RS settings, including the password, are held as plain properties and
            // copied back unchanged on save.
            setDicomStowRsURL(c.swDicomStowRsURL);
            setDicomStowRsUserName(c.swDicomStowRsUserName);
            setDicomStowRsPassword(c.swDicomStowRsPassword);
            setDicomStowRsSendingThreadLimit(c.swDicomStowRsSendingThreadLimit);
            setDicomStowRsPerformHardStop(c.swDicomStowRsPerformHardStop);
            setDicomStowRsTimeout(c.swDicomStowRsTimeoutInSeconds);

            setResolutionProperty(c.swXResolution); // yresolution is same as xresolution
            setZoomlevelResolutionProperty(c.swZoomlevelResolution);
            setArchiveAnnotationsProperty(c.swArchiveAnnotations);
            setExportAnnotationMetadata(c.swExportAnnotationMetadata);
            setCopyOrganStainingProperty(c.swCopyOrganStaining);
            // Only output compression codes 2, 3 and 5 have their own entries. Any other code
            // shows JPEG, the same as code 3.
            setChangeOutputCompression(c.swChangeOutputCompression);
            setSelectedOutputCompressionType(c.swSelectedOutputCompressionType);
            setSelectedOutputCompressionFactor(c.swSelectedOutputCompressionFactor);
            setAnonymizeSlideProperty(c.swAnonymizeSlide);

            // A slicing direction outside 0 to 2 is shown as 2. Binning is checked only for the
            // value 2.
            setVolumeSlicingDirectionProperty(c.swVolumeSlicingDirection);
            setVolumeBinningProperty(c.swVolumeBinning);
            setCTDicomMaxFrameCountPerInstance(c.swCTDicomMaxFrameCountPerInstance);
            setCTDicomOverrideDefaultMaxFrameCountPerInstance(c.swCTDicomOverrideDefaultMaxFrameCountPerInstance);

            setSendDicomSeriesUID(c.SendDicomSeriesUID);
        }

        /// <summary>
        /// Copies the current window state back into c. The int.Parse and double.Parse calls throw
        /// FormatException if the user has typed non-numeric text into a rate, factor, frame or
        /// resolution box, and in that case c is left partly updated. Settings kept in fields or
        /// properties are written back as they were last set, not read from any control.
        /// </summary>
        public void SaveParametersToCommand(Command c)
        {
            // general converting parameters
            c.swTiffCompressionChange = getTiffCompressionProperty();
            c.swTiffCompressionType = getTiffCompressionTypeProperty();
            // int.Parse uses the current culture here. The setter wrote the text with
            // int.ToString, so an untouched value round-trips.
            c.swTiffCompressionRate = int.Parse(getTiffCompressionRateProperty());
            c.swTiledTiffCompressionType = getTiledTiffCompressionTypeProperty();
            c.swTiledTiffCompressionRate = int.Parse(getTiledTiffCompressionRateProperty());
            c.swTiledTiffColor = getTiledTiffColorProperty();
            c.swTiledTiffFileGeneration = getTiledTiffFileGenerationProperty();
            c.swTiffType = getTiffTypeProperty();
            c.swTiffZeroBasedIndex = getTiffZeroBasedIndexProperty();
            c.swNonTiledTiffOutput = getNonTiledTiffOutputProperty();
            c.swNonTiledTiffAutoSelectZoomLevel = getNonTiledTiffAutoSelectZoomLevelProperty();

            c.swHamaBrightness = getHamamatsuBrightnessProperty();
            c.swHamaContrast = getHamamatsuContrastProperty();
            c.swHamaGamma = getHamamatsuGammaProperty();


            c.swOutputTileSize = getOutputTileSizeProperty();
            c.swMaxNumberOfTransferredAnnotations = getMaxNrOfTransferredAnnotations();
            c.swRotate = getRotateProperty();
            c.swTransferOnly = getTransferOnlyProperty();
            c.swExtendedFocusOnly = getExtendedFocusOnlyProperty();
            c.swActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
            c.swActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
            c.swActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
            c.swFinishedMoveFolder = getFinishedMoveFolder();
            c.swWarningMoveFolder = getWarningMoveFolder();
            c.swFailedMoveFolder = getFailedMoveFolder();
            // getMaxFrameProperty returns the text box value only in one specific error case.
            // Otherwise it returns "0", so swDicomMaxFrame is usually saved as 0, whatever the box
            // shows.
            c.swDicomMaxFrame = int.Parse(getMaxFrameProperty());
            c.swDicomBasicOffset = getBasicOffsetProperty();
            c.swDicomUseExtendedOffsetTable = getUseExtendedOffsetTableProperty();
            c.swDicomConvertAnnotations = getConvertAnnotationsProperty();
            c.swDicomPixelAcc = getPixelAccuracyProperty();
            c.swDicomXYAcc = getXYAccuracyProperty();
            c.swDicomDepthAcc = getDepthAccuracyProperty();
            c.swDicomPlanePos = getPlanePosSharedProperty();
            c.swDicomOpticalRef = getOpticalRefSharedProperty();
            c.swDicomTilePool = getTilePoolProperty();

            c.swDicomHostName = getDicomHostName();
            c.swDicomScpAet = getDicomScpAet();
            c.swDicomScpAec = getDicomScpAec();
            c.swDicomScpTcpIpPort = getDicomScpTcpIpPort();
            c.swDicomSendingThreadLimit = getDicomSendingThreadLimit();
            c.swDicomPerformHardStop = getDicomPerformHardStop();
            c.swDicomStowRsURL = getDicomStowRsURL();
            c.swDicomStowRsUserName = getDicomStowRsUserName();
            c.swDicomStowRsPassword = getDicomStowRsPassword();
            c.swDicomStowRsSendingThreadLimit = getDicomStowRsSendingThreadLimit();
            c.swDicomStowRsPerformHardStop = getDicomStowRsPerformHardStop();
            c.swDicomStowRsTimeoutInSeconds = getDicomStowRsTimeout();
            c.swDicomSubtype = getDicomSubtypeProperty();

            // The same resolution text is parsed twice, once for X and once for Y.
            // setResolutionProperty wrote it with the current culture, and it is parsed with the
            // current culture too. For example, 0.25 under a comma-decimal culture is shown as
            // "0,25" and parses back to 0.25.
            c.swXResolution = double.Parse(getResolutionProperty(), CultureInfo.CurrentCulture);
            c.swYResolution = double.Parse(getResolutionProperty(), CultureInfo.CurrentCulture);
            c.swArchiveAnnotations = getArchiveAnnotationsProperty();
            c.swExportAnnotationMetadata = getExportAnnotationMetadata();
            c.swZoomlevelResolution = getZoomlevelResolutionProperty();
            c.swCopyOrganStaining = getCopyOrganStainingProperty();
            c.swChangeOutputCompression = getChangeOutputCompression();
            c.swSelectedOutputCompressionType = getSelectedOutputCompressionType();
            // int.Parse with the current culture. A blank or non-numeric compression factor throws
            // FormatException here, after the earlier fields of c have already been assigned.
            c.swSelectedOutputCompressionFactor = int.Parse(getSelectedOutputCompressionFactor());

            c.swAnonymizeSlide = getAnonymizeSlideProperty();
            c.SendDicomSeriesUID = getSendDicomSeriesUID();

            c.swVolumeSlicingDirection = getVolumeSlicingDirectionProperty();
            c.swVolumeBinning = getVolumeBinningProperty();
            c.swCTDicomMaxFrameCountPerInstance = getCTDicomMaxFrameCountPerInstance();
            c.swCTDicomOverrideDefaultMaxFrameCountPerInstance = getCTDicomOverrideDefaultMaxFrameCountPerInstance();
        }
        #endregion

        #region private functions

        /// <summary>
        /// Runs when a server connection attempt ends. A null client means no connection was made,
        /// so nothing is changed. Otherwise the client is stored in m_connectionSelectedOutput, and
        /// the folder choice depends on bFolderTypeCCFolder: the server's default folder for
        /// strOutputServerFolder is looked up and shown, or the parsed-folder checkbox is ticked.
        /// Last, the server name is shown with its scheme and the login info is marked as logged
        /// in.
        /// </summary>
        private void HandleEndConnectServer(ClCHand.wrapper.SeClientConnectionHandler clc, string strOutputServerFolder, bool bFolderTypeCCFolder)
        {
            if (clc == null)
            {
                return;
            }
            // The client must be stored before GetDefaultFolder runs, because that call receives
            // m_connectionSelectedOutput.
            m_connectionSelectedOutput.client = clc;

            if (bFolderTypeCCFolder == true)
            {
                FolderData fd = ServerSlideHandling.GetDefaultFolder(m_connectionSelectedOutput, strOutputServerFolder);
                // If no default folder comes back, the earlier m_folderdataSelected and folder
                // text stay as they were.
                if (fd != null)
                {
                    m_folderdataSelected = fd;
                    txtOutputServerFolder.Text = m_folderdataSelected.directorypath;
                }
            }
            else
            {
                chbxServerParsedFolder.IsChecked = true;
            }
            txtOutputServer.Text = CreateServerDisplayName(m_connectionSelectedOutput.server, m_connectionSelectedOutput.secure);
            setOutputLoginInfo(true);
        }



        private string CreateServerDisplayName(string strServerName, bool bSecureConnection)
        {
            if (strServerName == string.Empty)
            {
                return string.Empty;
            }

            string retVal = bSecureConnection ? "https://" : "http://";
            return retVal + strServerName;
        }
        #endregion

        #region setter functions
        public void setHamamatsuBrightnessProperty(double prop)
        {
            switchBrightness.Value = prop;
        }

        public void setHamamatsuContrastProperty(double prop)
        {
            switchContrast.Value = prop;
        }

        public void setHamamatsuGammaProperty(double prop)
        {
            switchGamma.Value = prop;
        }

        /// <summary>
        /// Same effect as assigning prop to IsChecked directly. The getter reads IsChecked.Value,
        /// so the checkbox must never be left in the indeterminate state.
        /// </summary>
        public void setRotateProperty(bool prop)
        {
            if (prop)
            {
                switchRotate.IsChecked = true;
            }
            else
            {
                switchRotate.IsChecked = false;
            }
        }

        public void setTransferOnlyProperty(bool prop)
        {
            if (prop)
            {
                switchTransferOnly.IsChecked = true;
            }
            else
            {
                switchTransferOnly.IsChecked = false;
            }
        }

        public void setExtendedFocusOnlyProperty(bool prop)
        {
            if (prop)
            {
                switchExtendedFocusOnly.IsChecked = true;
            }
            else
            {
                switchExtendedFocusOnly.IsChecked = false;
            }
        }

        /// <summary>
        /// Codes other than 0, 1 and 2 match no case, and the radio group keeps its current
        /// selection.
        /// </summary>
        public void setActionForInputSlideOfFinishedConversions(int val)
        {
            switch (val)
            {
                case 0: radioFinishedNoAction.IsChecked = true; break;
                case 1: radioFinishedDeleteInputSlide.IsChecked = true; break;
                case 2: radioFinishedMoveInputSlide.IsChecked = true; break;
            }
        }

        public void setActionForInputSlideOfWarningConversions(int val)
        {
            switch (val)
            {
                case 0: radioWarningNoAction.IsChecked = true; break;
                case 1: radioWarningDeleteInputSlide.IsChecked = true; break;
                case 2: radioWarningMoveInputSlide.IsChecked = true; break;
            }
        }

        /// <summary>
        /// No delete option exists for failed conversions. Codes 0 and 1 both select no action, and
        /// any other code except 2 leaves the radio group unchanged.
        /// </summary>
        public void setActionForInputSlideOfFailedConversions(int val)
        {
            switch (val)
            {
                case 0:
                case 1: radioFailedNoAction.IsChecked = true; break;
                case 2: radioFailedMoveInputSlide.IsChecked = true; break;
            }
        }

        public void setFinishedMoveFolder(string prop)
        {
            txtFinishedMoveFolder.Text = prop;
        }

        public void setWarningMoveFolder(string prop)
        {
            txtWarningMoveFolder.Text = prop;
        }

        public void setFailedMoveFolder(string prop)
        {
            txtFailedMoveFolder.Text = prop;
        }

        public void setMaxFrameProperty(int prop)
        {
            switchDicomMaxFrameNumber.Text = prop.ToString();
        }

        /// <summary>
        /// Stored only in m_bUseBasicOffsetTable. getBasicOffsetProperty returns it as is.
        /// </summary>
        public void setBasicOffsetProperty(bool prop)
        {
            m_bUseBasicOffsetTable = prop;
        }

        public void setUseExtendedOffsetTableProperty(bool prop)
        {
            switchUseExtendedOffsetTable.IsChecked = prop;
        }

        public void setConvertAnnotationsProperty(bool prop)
        {
            switchConvertAnnotations.IsChecked = prop;
        }

        /// <summary>
        /// Stored in m_iPixelAccuracy with no range check. getPixelAccuracyProperty returns it
        /// unchanged.
        /// </summary>
        public void setPixelAccuracyProperty(int prop)
        {
            m_iPixelAccuracy = prop;
        }

        public void setXYAccuracyProperty(int prop)
        {
            m_iXYAccuracy = prop;
        }

        public void setDepthAccuracyProperty(int prop)
        {
            m_iDepthAccuracy = prop;
        }

        public void setPlanePosSharedProperty(bool prop)
        {
            m_bSharedPlanePosition = prop;
        }

        public void setOpticalRefSharedProperty(bool prop)
        {
            m_bSharedOpticalReference = prop;
        }

        /// <summary>
        /// Values outside 1 to 100 are ignored, so m_iTilePoolSize keeps its previous value. For
        /// example, 0 or 150 changes nothing, while 40 is stored.
        /// </summary>
        public void setTilePoolProperty(int prop)
        {
            if (prop > 0 && prop <= 100)
            {
                m_iTilePoolSize = prop;
            }
        }

        public void setDicomHostName(string prop)
        {
            DicomHostName = prop;
        }
        public void setDicomScpAet(string prop)
        {
            DicomScpAet = prop;
        }
        public void setDicomScpAec(string prop)
        {
            DicomScpAec = prop;
        }
        public void setDicomScpTcpIpPort(int prop)
        {
            DicomScpPort = prop;
        }

        public void setDicomSendingThreadLimit(int prop)
        {
            DicomSendingThreadLimit = prop;
        }

        public void setDicomPerformHardStop(bool prop)
        {
            DicomPerformHardStop = prop;
        }

        public void setDicomStowRsURL(string prop)
        {
            DicomStowRsURL = prop;
        }
        public void setDicomStowRsUserName(string prop)
        {
            DicomStowRsUserName = prop;
        }
        public void setDicomStowRsPassword(string prop)
        {
            DicomStowRsPassword = prop;
        }

        public void setDicomStowRsSendingThreadLimit(int prop)
        {
            DicomStowRsSendingThreadLimit = prop;
        }

        public void setDicomStowRsPerformHardStop(bool prop)
        {
            DicomStowRsPerformHardStop = prop;
        }

        public void setDicomStowRsTimeout(int prop)
        {
            DicomStowRsTimeout = prop;
        }
        public void setTiffCompressionProperty(bool prop)
        {
            if (prop)
            {
                switchTiffCompression.IsChecked = true;
            }
            else
            {
                switchTiffCompression.IsChecked = false;
            }
        }

        /// <summary>
        /// The code is turned into a combo box tag: 0 gives an empty SelectedValue, 1 gives BMP and
        /// 3 gives JPEG. Code 2 and any unlisted code leave the selection unchanged.
        /// </summary>
        public void setTiffCompressionTypeProperty(int prop)
        {
            switch (prop)
            {
                case 0:
                    switchTiffCompressionType.SelectedValue = "";
                    break;
                case 1:
                    switchTiffCompressionType.SelectedValue = "tiffCompressionBmp";
                    break;
                case 2:
                    break;
                case 3:
                    switchTiffCompressionType.SelectedValue = "tiffCompressionJpeg";
                    break;
            }
        }

        public void setTiffCompressionRateProperty(int prop)
        {
            switchTiffCompressionRate.Text = prop.ToString();
        }

        /// <summary>
        /// Codes 0 to 4 pick one of five tags, from JPEG to uncompressed native. Other codes leave
        /// the current selection.
        /// </summary>
        public void setTiledTiffCompressionTypeProperty(int prop)
        {
            switch (prop)
            {
                case 0:
                    switchTiledTiffCompressionType.SelectedValue = "tiledtiffCompressionJpeg";
                    break;
                case 1:
                    switchTiledTiffCompressionType.SelectedValue = "tiledtiffCompressionCompressed8bit";
                    break;
                case 2:
                    switchTiledTiffCompressionType.SelectedValue = "tiledtiffCompressionCompressedNative";
                    break;
                case 3:
                    switchTiledTiffCompressionType.SelectedValue = "tiledtiffCompressionUncompressed8bit";
                    break;
                case 4:
                    switchTiledTiffCompressionType.SelectedValue = "tiledtiffCompressionUncompressedNative";
                    break;
            }
        }

        public void setTiledTiffCompressionRateProperty(int prop)
        {
            switchTiledTiffCompressionRate.Text = prop.ToString();
        }

        /// <summary>
        /// Only 1 selects grayscale. Every other value, including 0 and negative values, selects
        /// RGB.
        /// </summary>
        public void setTiledTiffColorProperty(int prop)
        {
            if (prop == 1)
            {
                switchTiledTiffColorGrayscale.IsChecked = true;
            }
            else
            {
                switchTiledTiffColorRGB.IsChecked = true;
            }
        }

        /// <summary>
        /// Example: 2048 falls to the default branch and is stored as 1024, while 512 is kept as it
        /// is.
        /// </summary>
        public void setOutputTileSizeProperty(int prop)
        {
            switch (prop)
            {
                case 256:
                case 512:
                case 1024:
                    break;
                default:
                    prop = 1024;
                    break;
            }
            m_iTileSize = prop;
        }

        public void setMaxNrOfTransferredAnnotations(int prop)
        {
            m_iMaxNrOfTransferredAnnotations = prop;
        }

        /// <summary>
        /// An unknown code falls back to the full tiled subtype, the same as code 0.
        /// </summary>
        public void setDicomSubtypeProperty(int prop)
        {
            switch (prop)
            {
                case 0:
                    switchDicomSubtype.SelectedValue = "dicomsubtypeTiledFull";
                    break;
                case 1:
                    switchDicomSubtype.SelectedValue = "dicomsubtypeTiledSparseNormal";
                    break;
                case 2:
                    switchDicomSubtype.SelectedValue = "dicomsubtypeTiledSparseMorton";
                    break;
                default:
                    switchDicomSubtype.SelectedValue = "dicomsubtypeTiledFull";
                    break;
            }
        }

        /// <summary>
        /// -1 selects automatic, 0 simple TIFF and 1 BigTIFF. Other codes leave the selection
        /// unchanged.
        /// </summary>
        public void setTiffTypeProperty(int prop)
        {
            switch (prop)
            {
                case -1:
                    switchTiffType.SelectedValue = "tiffTypeAutomatic";
                    break;
                case 0:
                    switchTiffType.SelectedValue = "tiffTypeSimpleTiff";
                    break;
                case 1:
                    switchTiffType.SelectedValue = "tiffTypeBigTiff";
                    break;
            }
        }

        public void setTiffZeroBasedIndexProperty(bool prop)
        {
            if (prop)
            {
                switchTiffZeroBasedIndex.IsChecked = true;
            }
            else
            {
                switchTiffZeroBasedIndex.IsChecked = false;
            }
        }

        /// <summary>
        /// true selects the non-tiled tag and false the tiled tag, so the combo box always gets one
        /// of the two.
        /// </summary>
        public void setNonTiledTiffOutputProperty(bool prop)
        {
            switchTiffImage.SelectedValue = prop ? "tiffImageNonTiled" : "tiffImageTiled";
        }

        public void setNonTiledTiffAutoSelectZoomLevelProperty(bool prop)
        {
            switchNonTiledAutoSelectZoomLevel.IsChecked = prop;
        }

        /// <summary>
        /// Formatted with the current culture. SaveParametersToCommand parses with the same
        /// culture, so the decimal separator matches.
        /// </summary>
        public void setResolutionProperty(double prop)
        {
            switchResolution.Text = prop.ToString();
        }

        public void setArchiveAnnotationsProperty(bool prop)
        {
            if (prop)
            {
                switchArchiveAnnotations.IsChecked = true;
            }
            else
            {
                switchArchiveAnnotations.IsChecked = false;
            }
        }

        public void setExportAnnotationMetadata(bool prop)
        {
            switchExportAnnotationMetadata.IsChecked = prop;
        }

        /// <summary>
        /// The value is used directly as a list position, so its meaning depends on the order of
        /// the items in switchZoomlevel.
        /// </summary>
        public void setZoomlevelResolutionProperty(int prop)
        {
            switchZoomlevel.SelectedIndex = prop;
        }

        public void setCopyOrganStainingProperty(bool prop)
        {
            if (prop)
            {
                switchCopyOrganStaining.IsChecked = true;
            }
            else
            {
                switchCopyOrganStaining.IsChecked = false;
            }
        }

        /// <summary>
        /// Inverted mapping: true unchecks the slide-name-as-barcode checkbox and false checks it.
        /// </summary>
        public void setBarcodeParsingUseBarcodeProperty(bool prop)
        {
            checkboxUseSlideNameAsBarcode.IsChecked = !prop;
        }

        /// <summary>
        /// 0 selects channel-wise and 1 pseudo-colorized. Other codes leave the selection
        /// unchanged.
        /// </summary>
        public void setTiledTiffFileGenerationProperty(int prop)
        {
            switch (prop)
            {
                case 0:
                    switchTiledTiffFileGeneration.SelectedValue = "tiledtiffFileGenerationChannelWise";
                    break;
                case 1:
                    switchTiledTiffFileGeneration.SelectedValue = "tiledtiffFileGenerationPseudoColorized";
                    break;
            }
        }

        public void setChangeOutputCompression(bool prop)
        {
            switchChangeOutputCompression.IsChecked = prop;
        }

        /// <summary>
        /// Returns without doing anything while the combo box field is null. Otherwise 2 selects
        /// PNG lossless, 5 JPEG 2000, and 3 or any other code JPEG; for example, 4 shows JPEG.
        /// </summary>
        public void setSelectedOutputCompressionType(int prop)
        {
            if (switchSelectedOutputCompressionType == null)
            {
                return;
            }

            switch (prop)
            {
                case 2:
                    switchSelectedOutputCompressionType.SelectedValue = "mrxsCompressionPngLossless";
                    break;
                case 3:
                    switchSelectedOutputCompressionType.SelectedValue = "mrxsCompressionJpeg";
                    break;
                case 5:
                    switchSelectedOutputCompressionType.SelectedValue = "mrxsCompressionJpeg2000";
                    break;
                default:
                    switchSelectedOutputCompressionType.SelectedValue = "mrxsCompressionJpeg";
                    break;
            }
        }

        public void setSelectedOutputCompressionFactor(int prop)
        {
            switchSelectedOutputCompressionFactor.Text = prop.ToString();
        }

        public void setAnonymizeSlideProperty(bool prop)
        {
            switchAnonymizeSlide.IsChecked = prop;
        }

        public void setSendDicomSeriesUID(bool prop)
        {
            switchSendDicomSeriesUID.IsChecked = prop;
        }

        /// <summary>
        /// Example: -1 or 7 falls outside 0 to 2 and selects index 2, while 1 selects index 1.
        /// </summary>
        public void setVolumeSlicingDirectionProperty(int prop)
        {
            switchSlicingDirection.SelectedIndex = ((prop >= 0) && (prop <= 2)) ? prop : 2;
        }

        /// <summary>
        /// Only the value 2 checks the binning box. 0, 1 and every other value uncheck it.
        /// </summary>
        public void setVolumeBinningProperty(int prop)
        {
            chbBinning.IsChecked = (prop == 2);
        }

        public void setCTDicomMaxFrameCountPerInstance(int prop)
        {
            switchCTDicomMaxFrameCountPerInstance.Text = prop.ToString();
        }

        public void setCTDicomOverrideDefaultMaxFrameCountPerInstance(bool prop)
        {
            chbCTDicomOverrideDefaultMaxFrameCountPerInstance.IsChecked = prop;
        }
        #endregion

        #region Hamamatsu

        /// <summary>
        /// Slider.Value is formatted with the current culture, so a comma decimal separator is
        /// replaced with a dot before the invariant parse. For example, "1,5" becomes "1.5", which
        /// gives 1.5.
        /// </summary>
        public double getHamamatsuBrightnessProperty()
        {
            return double.Parse(switchBrightness.Value.ToString().Replace(",", "."), CultureInfo.InvariantCulture);
        }

        public double getHamamatsuContrastProperty()
        {
            return double.Parse(switchContrast.Value.ToString().Replace(",", "."), CultureInfo.InvariantCulture);
        }

        public double getHamamatsuGammaProperty()
        {
            return double.Parse(switchGamma.Value.ToString().Replace(",", "."), CultureInfo.InvariantCulture);
        }

        #endregion
        #region getter functions
        /// <summary>
        /// IsChecked is a nullable bool, and .Value throws InvalidOperationException if it is null.
        /// The rotate checkbox therefore has to stay two-state.
        /// </summary>
        public bool getRotateProperty()
        {
            return switchRotate.IsChecked.Value;
        }

        public bool getTransferOnlyProperty()
        {
            return switchTransferOnly.IsChecked.Value;
        }

        public bool getExtendedFocusOnlyProperty()
        {
            return switchExtendedFocusOnly.IsChecked.Value;
        }



        /// <summary>
        /// The radio buttons are checked in order and the first one checked wins. If none is
        /// checked, 0 (no action) is returned.
        /// </summary>
        public int getActionForInputSlideOfFinishedConversions()
        {
            if (radioFinishedNoAction.IsChecked == true)
            {
                return 0;
            }
            else if (radioFinishedDeleteInputSlide.IsChecked == true)
            {
                return 1;
            }
            else if (radioFinishedMoveInputSlide.IsChecked == true)
            {
                return 2;
            }
            else
                return 0;
        }

        public int getActionForInputSlideOfWarningConversions()
        {
            if (radioWarningNoAction.IsChecked == true)
            {
                return 0;
            }
            else if (radioWarningDeleteInputSlide.IsChecked == true)
            {
                return 1;
            }
            else if (radioWarningMoveInputSlide.IsChecked == true)
            {
                return 2;
            }
            else
                return 0;
        }

        /// <summary>
        /// Returns only 0 or 2, with no delete option. If neither radio button is checked, the
        /// result is 0.
        /// </summary>
        public int getActionForInputSlideOfFailedConversions()
        {
            if (radioFailedNoAction.IsChecked == true)
            {
                return 0;
            }
            else if (radioFailedMoveInputSlide.IsChecked == true)
            {
                return 2;
            }
            else
                return 0;
        }

        public string getFinishedMoveFolder()
        {
            return txtFinishedMoveFolder.Text;
        }

        public string getWarningMoveFolder()
        {
            return txtWarningMoveFolder.Text;
        }

        public string getFailedMoveFolder()
        {
            return txtFailedMoveFolder.Text;
        }

        /// <summary>
        /// Gives the text box value only when all of these hold: settings come from a command, that
        /// command has error status, the DICOM group is visible, and the low 32 bits of its HResult
        /// equal 0xB0000001. The mask makes a negative int work: -1342177279 widens to
        /// 0xFFFFFFFFB0000001, and masking gives 0xB0000001. In every other case "0" is returned.
        /// </summary>
        public string getMaxFrameProperty()
        {
            if (m_eSettingsSource == SettingsSource.Command && m_cmdSelected != null
                && m_cmdSelected.Status == ConvertStatus.Error
                && groupboxDicomParameters != null && groupboxDicomParameters.Visibility == Visibility.Visible
                && ((m_cmdSelected.ConversionHResult & 0xFFFFFFFFL) == 0xB0000001L))
            {
                return switchDicomMaxFrameNumber.Text;
            }
            else
            {
                return "0";
            }
        }

        public bool getBasicOffsetProperty()
        {
            return m_bUseBasicOffsetTable;
        }

        /// <summary>
        /// Unlike the getters that use IsChecked.Value, this one treats an indeterminate (null)
        /// state as false instead of throwing.
        /// </summary>
        public bool getUseExtendedOffsetTableProperty()
        {
            return switchUseExtendedOffsetTable.IsChecked ?? false;
        }

        public bool getConvertAnnotationsProperty()
        {
            return switchConvertAnnotations.IsChecked ?? false;
        }

        public int getPixelAccuracyProperty()
        {
            return m_iPixelAccuracy;
        }

        public int getXYAccuracyProperty()
        {
            return m_iXYAccuracy;
        }

        public int getDepthAccuracyProperty()
        {
            return m_iDepthAccuracy;
        }

        public bool getPlanePosSharedProperty()
        {
            return m_bSharedPlanePosition;
        }

        public bool getOpticalRefSharedProperty()
        {
            return m_bSharedOpticalReference;
        }

        /// <summary>
        /// Returns the last value setTilePoolProperty accepted, which lies between 1 and 100, or
        /// the field's initial value if nothing has been accepted yet.
        /// </summary>
        public int getTilePoolProperty()
        {
            return m_iTilePoolSize;
        }

        /// <summary>
        /// Returns DicomHostName exactly as setDicomHostName stored it, with no validation.
        /// </summary>
        public string getDicomHostName()
        {
            return DicomHostName;
        }
        public string getDicomScpAet()
        {
            return DicomScpAet;
        }
        public string getDicomScpAec()
        {
            return DicomScpAec;
        }
        /// <summary>
        /// DicomScpPort is returned as stored. No port range check is made here or in
        /// setDicomScpTcpIpPort.
        /// </summary>
        public int getDicomScpTcpIpPort()
        {
            return DicomScpPort;
        }

        public int getDicomSendingThreadLimit()
        {
            return DicomSendingThreadLimit;
        }

        public bool getDicomPerformHardStop()
        {
            return DicomPerformHardStop;
        }
        public string getDicomStowRsURL()
        {
            return DicomStowRsURL;
        }
        public string getDicomStowRsUserName()
        {
            return DicomStowRsUserName;
        }
        /// <summary>
        /// Returns the STOW-RS password property as stored, unchanged.
        /// </summary>
        public string getDicomStowRsPassword()
        {
            return DicomStowRsPassword;
        }
        #endregion

    }
}
