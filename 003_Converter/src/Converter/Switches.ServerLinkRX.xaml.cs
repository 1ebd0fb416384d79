/*
 * Loads and saves the server-link conversion settings for MRXS input, moving values between the
 * ServerLinkMrxsInputRX settings group and the Switches window's controls and property setters.
 * The load method fills a server connection record, picks the output target from a stored numeric
 * output type (0 local, 1 slide server, 2 DICOM, 3 DICOM STOW-RS) and, for a slide server, starts
 * an asynchronous connect whose callback finishes the folder setup. The save method works the
 * other way: it derives the output type from the chosen output format and checked boxes, writes
 * the target-specific fields for that target only, then writes the shared options and persists the
 * group with Save. Both methods do nothing unless the given format is MRXS.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ClCHand.wrapper;
using ConverterService;
using SlideConverterManagedInterface;
using SlideIO.wrapper;
using SlideReaderTDH.wrapper;
using Converter.XliffEnums;
using Hyperlink = System.Windows.Documents.Hyperlink;

namespace Converter
{
    /// <summary>
    /// Interaction logic for Switches.xaml
    /// </summary>
    public partial class Switches : Window
    {
        /// <summary>
        /// Copies every stored MRXS server-link setting into the window: connection details, output
        /// target, DICOM and STOW-RS parameters, format, folders, per-outcome slide actions,
        /// accuracy and TIFF options, and the zoom-level list. The output target and the remote
        /// connection are restored before the remaining property setters run.
        /// </summary>
        public void LoadServerLinkParametersFromSettingsRX(SlideFormat eInputFormat, SlideFormat eOutputFormat)
        {
            #region .RX

            // Only MRXS input has settings in this group; for any other input format the method
            // returns without touching the window.
            if (eInputFormat.Equals(SlideConverterManagedInterface.SlideFormat.MRXS))
            {
                // Rebuilds the output connection record from settings on every MRXS load, whatever
                // the stored output type. The password is stored protected, so Unprotect turns it
                // back into the plain form the connection and the save path use. client stays null
                // because no connection exists yet; for output type 1 one is opened asynchronously
                // below.
                this.m_connectionSelectedOutput = new ServerConnection
                {
                    server = Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputserver,
                    username = Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputusername,
                    password = PasswordProtection.Unprotect(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputpassword),
                    secure = Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputsecureconnection,
                    utilization = Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outpututilization,
                    client = null
                };

                // The stored output type matches the codes the save method writes: 0 local, 1
                // slide server, 2 DICOM, 3 STOW-RS. Any other value checks no output box.
                if (Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputtype == 0)
                {
                    // Local output (type 0) also checks the direct-folder box, so the server
                    // folder mode shows as direct when the user later switches to server output.
                    chbxLocalOutput.IsChecked = true;
                    chbxServerDirectFolder.IsChecked = true;
                }
                else if (Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputtype == 1)
                {
                    chbxServerOutput.IsChecked = true;
                    // Starts a non-blocking connect through the shared pool with the credentials
                    // just loaded. The callback gets nine values, but only the result code and the
                    // connection object are used. Other output types never open a connection here.
                    ConnectionPoolSingleton.Instance.BeginConnectServer(this.m_connectionSelectedOutput.server, this.m_connectionSelectedOutput.username, this.m_connectionSelectedOutput.password, this.m_connectionSelectedOutput.secure, this.m_connectionSelectedOutput.utilization, (servername1, username1, password1, secureconnection1, utilization1, fullservername1, sessionid1, connectionresult1, connection1) =>
                    {
                        // The folder setup continues only when the pool reports Ok; any other
                        // result is dropped in this callback, and the server box stays checked
                        // without a selected folder.
                        if ((int)ConnectionPool.ConnectionResult.Ok == connectionresult1)
                        {
                            // Hands the live connection, the stored server folder id and a
                            // direct-folder flag to HandleEndConnectServer. The flag is true when
                            // the stored server type is 0, the value the save method writes when
                            // the direct-folder box is checked.
                            this.HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputserverfolder, Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputservertype == 0);
                        }
                    });
                }
                else if (Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputtype == 2)
                {
                    // DICOM (DIMSE) output only checks its box. Its host, AE titles and port are
                    // restored below for every output type.
                    this.chbxDicomServerOutput.IsChecked = true;
                }
                else if (Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputtype == 3)
                {
                    this.chbxDicomServerOutputStowRS.IsChecked = true;
                }

                // These DICOM network parameters are loaded whatever output type is selected, so
                // switching to DICOM output later shows the last saved values.
                setDicomHostName(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomHostName);
                setDicomScpAet(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomScpAet);
                setDicomScpAec(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomScpAec);
                setDicomScpTcpIpPort(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomScpTcpIpPort);
                setDicomSendingThreadLimit(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomSendingThreadLimit);
                setDicomPerformHardStop(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomPerformHardStop);

                // STOW-RS parameters, also loaded for every output type. The save method writes
                // them only when STOW-RS output is chosen.
                setDicomStowRsURL(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsURL);
                setDicomStowRsUserName(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsUserName);
                // The STOW-RS password is stored protected like the server password and is
                // unprotected before it reaches the setter.
                setDicomStowRsPassword(PasswordProtection.Unprotect(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsPassword));
                setDicomStowRsSendingThreadLimit(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsSendingThreadLimit);
                setDicomStowRsPerformHardStop(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsPerformHardStop);
                setDicomStowRsTimeout(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsTimeout);

                // The two summary text boxes are read back through the getters after the setters
                // ran, so they show whatever value the setters finally stored.
                this.txtDicomOutputServer.Text = this.getDicomHostName();
                this.txtDicomOutputServerStowRS.Text = this.getDicomStowRsURL();

                // The output format is stored as its integer enum value (see the cast in the save
                // method) and is cast back to SlideFormat here.
                setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputformat);
                setOutputFolder(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputfolder);
                // Combines the stored server name with a secure-connection flag into the text
                // shown for the output server, not the raw host name.
                setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputserver, Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputsecureconnection));

                // The remaining setters restore one stored value each, and each has a matching
                // getter call in the save method.
                setTransferOnlyProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_transferonly);
                setExtendedFocusOnlyProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ExtendedFocusOnly);
                setDicomSubtypeProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomSubtype);

                // Restores what happens to an input slide after a finished, warning or failed
                // conversion, with the move folders for each case below.
                setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ActionForInputSlideOfFinishedConversions);
                setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ActionForInputSlideOfWarningConversions);
                setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ActionForInputSlideOfFailedConversions);

                setFinishedMoveFolder(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_FinishedMoveFolder);
                setWarningMoveFolder(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_WarningMoveFolder);
                setFailedMoveFolder(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_FailedMoveFolder);

                // Offset table, accuracy, shared plane position and optical reference, and tile
                // pool options.
                setBasicOffsetProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_basicoffset);
                setUseExtendedOffsetTableProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomUseExtendedOffsetTable);
                setPixelAccuracyProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_pixelaccuracy);
                setXYAccuracyProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_xyaccuracy);
                setDepthAccuracyProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_depthaccuracy);
                setPlanePosSharedProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_sharedplanepos);
                setOpticalRefSharedProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_sharedopticalref);
                setTilePoolProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tilepool);

                // The TIFF compression rate is stored as an int, but the save method reads it back
                // from a text getter and parses it.
                setTiffCompressionProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffcompressionchange);
                setTiffCompressionTypeProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffcompressiontype);
                setTiffCompressionRateProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffcompressionrate);

                // Tiled TIFF options. The save method writes the tiled rate only when the
                // compression type is 0, so a stored rate can outlive a type change.
                setTiledTiffCompressionTypeProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiledtiffcompressiontype);
                setTiledTiffCompressionRateProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiledtiffcompressionrate);
                setTiledTiffColorProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiledtiffcolor);
                setTiledTiffFileGenerationProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_TiledTiffFileGeneration);

                setTiffTypeProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffsize);
                setTiffZeroBasedIndexProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffzerobasedindex);
                setNonTiledTiffOutputProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_NonTiledTiffOutput);
                setNonTiledTiffAutoSelectZoomLevelProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_NonTiledTiffAutoSelectZoomLevel);

                // Annotation, metadata, organ/staining, barcode, MRXS compression, anonymization,
                // tile size and series UID options.
                setConvertAnnotationsProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomConvertAnnotations);
                setArchiveAnnotationsProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_archiveannotations);
                setExportAnnotationMetadata(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ExportAnnotationMetadata);
                setCopyOrganStainingProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_copyorganstaining);
                setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ServerSideBarcodeParsingUseBarcode);
                setChangeOutputCompression(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ChangeOutputMrxsCompression);
                setSelectedOutputCompressionType(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_SelectedOutputMrxsCompressionType);
                setSelectedOutputCompressionFactor(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_JpegInMrxsCompressionRate);
                setAnonymizeSlideProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_AnonymizeSlide);
                setOutputTileSizeProperty(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_TileSize);
                setSendDicomSeriesUID(Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_SendDicomSeriesUID);

                // Sets the UI culture on the current thread before the resource lookups so the
                // zoom-level labels come back in the application's override language. The change
                // stays on the thread after this method returns.
                System.Threading.Thread.CurrentThread.CurrentUICulture = App.AppCultureOverride;
                // Ten zoom levels, from 0 at full resolution (1:1) to 9 at 1:512, each level
                // halving the previous one. The list is in level order, so a level number is also
                // its list index.
                List<ZoomlevelData> lstSource = new List<ZoomlevelData>
                {
                    new ZoomlevelData() { level=0, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_1) },
                    new ZoomlevelData() { level=1, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_2) },
                    new ZoomlevelData() { level=2, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_4) },
                    new ZoomlevelData() { level=3, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_8) },
                    new ZoomlevelData() { level=4, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_16) },
                    new ZoomlevelData() { level=5, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_32) },
                    new ZoomlevelData() { level=6, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_64) },
                    new ZoomlevelData() { level=7, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_128) },
                    new ZoomlevelData() { level=8, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_256) },
                    new ZoomlevelData() { level=9, label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_512) },
                };
                // A fresh list is bound on every load, which replaces any earlier items.
                switchZoomlevel.ItemsSource = lstSource;
                // The stored value is used directly as the list index. For example, a stored 3
                // selects the 1:8 entry. A stored value outside 0 to 9 has no matching entry in
                // the list.
                switchZoomlevel.SelectedIndex = Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_zoomlevelresolution;
                // Marks the zoom list as filled; the flag is set only after both the items and the
                // selection are in place.
                this.m_bZoomLevelsRead = true;
            }

            #endregion
        }

        /// <summary>
        /// Writes the window's current state back into the ServerLinkMrxsInputRX group and persists
        /// it. Target-specific fields are written only for the chosen target, and fields of the
        /// other targets keep their earlier stored values.
        /// </summary>
        public void SaveServerLinkParametersToSettingsRX(SlideFormat eSlideFormat)
        {
            #region .RX

            // Same guard as the load method: only MRXS input is saved here.
            if (eSlideFormat.Equals(SlideConverterManagedInterface.SlideFormat.MRXS))
            {
                // Slide-server output (type 1) needs both MRXS output format and the server box
                // checked. With any other format, a checked server box falls through to the later
                // branches.
                if (SlideConverterManagedInterface.SlideFormat.MRXS == this.getOutputFormat() && this.chbxServerOutput.IsChecked.GetValueOrDefault())
                {
                    // With no selected connection, the server fields are cleared to empty and
                    // false/0 instead of keeping stale credentials.
                    if (this.m_connectionSelectedOutput != null)
                    {
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputserver = this.m_connectionSelectedOutput.server;
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputsecureconnection = this.m_connectionSelectedOutput.secure;
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outpututilization = this.m_connectionSelectedOutput.utilization;
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputusername = this.m_connectionSelectedOutput.username;
                        // The password is protected and Base64-encoded for storage. The load
                        // method passes this stored string to Unprotect, closing the round trip.
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(this.m_connectionSelectedOutput.password));
                    }
                    else
                    {
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputserver = string.Empty;
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputsecureconnection = false;
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outpututilization = 0;
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputusername = string.Empty;
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputpassword = string.Empty;
                    }
                    // The code 1 is what makes the next load re-check the server box and
                    // reconnect.
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputtype = 1;
                    // Direct-folder mode stores server type 0 and the selected folder's id. With
                    // no folder selected, the id is stored as an empty string.
                    if (this.chbxServerDirectFolder.IsChecked.GetValueOrDefault())
                    {
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputservertype = 0;
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputserverfolder = this.m_folderdataSelected?.id ?? "";
                    }
                    else
                    {
                        // Server type 1 leaves the stored folder id unchanged, and the next load
                        // passes a false direct-folder flag.
                        Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputservertype = 1;
                    }
                }
                else if (SlideFormat.DICOM == this.getOutputFormat() && this.chbxDicomServerOutput.IsChecked.GetValueOrDefault())
                {
                    // The DICOM branch is tested before the STOW-RS branch, so if both DICOM boxes
                    // are checked the DIMSE target wins and STOW-RS settings are not written.
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomHostName = this.getDicomHostName();
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomScpAet = this.getDicomScpAet();
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomScpAec = this.getDicomScpAec();
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomScpTcpIpPort = this.getDicomScpTcpIpPort();
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomSendingThreadLimit = this.getDicomSendingThreadLimit();
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomPerformHardStop = this.getDicomPerformHardStop();
                    // Output type 2 restores the DICOM box on the next load.
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputtype = 2;
                }
                else if (SlideFormat.DICOM == this.getOutputFormat() && this.chbxDicomServerOutputStowRS.IsChecked.GetValueOrDefault())
                {
                    // STOW-RS branch, reached only with DICOM output format, the STOW-RS box
                    // checked and the plain DICOM box unchecked.
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsURL = this.getDicomStowRsURL();
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsUserName = this.getDicomStowRsUserName();
                    // The password is protected and Base64-encoded the same way as the server
                    // password.
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsPassword = Convert.ToBase64String(PasswordProtection.Protect(this.getDicomStowRsPassword()));
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsSendingThreadLimit = this.getDicomStowRsSendingThreadLimit();
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsPerformHardStop = this.getDicomStowRsPerformHardStop();
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomStowRsTimeout = this.getDicomStowRsTimeout();
                    // Output type 3 restores the STOW-RS box on the next load.
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputtype = 3;
                }
                else
                {
                    // Every other combination saves as local output (type 0), including a server
                    // or DICOM box checked with a non-matching output format.
                    Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputtype = 0;
                }

                // Stores the enum's integer value; the load method casts it back to SlideFormat.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputformat = (int)this.getOutputFormat();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_outputfolder = this.getOutputFolder();

                // The following assignments run for every output type and mirror the setter calls
                // in the load method.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomSubtype = this.getDicomSubtypeProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_transferonly = this.getTransferOnlyProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ExtendedFocusOnly = this.getExtendedFocusOnlyProperty();

                // Per-outcome actions for the input slide, then their move folders.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ActionForInputSlideOfFinishedConversions = this.getActionForInputSlideOfFinishedConversions();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ActionForInputSlideOfWarningConversions = this.getActionForInputSlideOfWarningConversions();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ActionForInputSlideOfFailedConversions = this.getActionForInputSlideOfFailedConversions();

                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_FinishedMoveFolder = this.getFinishedMoveFolder();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_WarningMoveFolder = this.getWarningMoveFolder();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_FailedMoveFolder = this.getFailedMoveFolder();

                // Offset table, accuracy and sharing options, matching the load order.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_basicoffset = this.getBasicOffsetProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomUseExtendedOffsetTable = this.getUseExtendedOffsetTableProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_pixelaccuracy = this.getPixelAccuracyProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_xyaccuracy = this.getXYAccuracyProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_depthaccuracy = this.getDepthAccuracyProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_sharedplanepos = this.getPlanePosSharedProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_sharedopticalref = this.getOpticalRefSharedProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tilepool = this.getTilePoolProperty();

                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffcompressionchange = this.getTiffCompressionProperty();
                // The rate getter returns text and int.Parse needs a plain integer. On any other
                // text it throws, the method stops before Save runs, and nothing is persisted.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffcompressionrate = int.Parse(this.getTiffCompressionRateProperty());
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffcompressiontype = this.getTiffCompressionTypeProperty();

                // The tiled compression type is always written, but the rate below only for type
                // 0.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiledtiffcompressiontype = this.getTiledTiffCompressionTypeProperty();
				// For any other tiled compression type the stored rate is left as it was.
				if (getTiledTiffCompressionTypeProperty() == 0)
				{
					Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiledtiffcompressionrate = int.Parse(this.getTiledTiffCompressionRateProperty());
				}
                // Tiled TIFF color and file generation options.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiledtiffcolor = this.getTiledTiffColorProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_TiledTiffFileGeneration = this.getTiledTiffFileGenerationProperty();

                // TIFF size (read through the type getter), zero-based index and non-tiled TIFF
                // options.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffsize = this.getTiffTypeProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_tiffzerobasedindex = this.getTiffZeroBasedIndexProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_NonTiledTiffOutput = this.getNonTiledTiffOutputProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_NonTiledTiffAutoSelectZoomLevel = this.getNonTiledTiffAutoSelectZoomLevelProperty();

                // Annotation conversion, archiving and metadata export options.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_DicomConvertAnnotations = this.getConvertAnnotationsProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_archiveannotations = this.getArchiveAnnotationsProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ExportAnnotationMetadata = this.getExportAnnotationMetadata();

                // The zoom level is saved through the getter, and the load method uses the stored
                // value as the list index.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_TileSize = this.getOutputTileSizeProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_zoomlevelresolution = this.getZoomlevelResolutionProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_copyorganstaining = this.getCopyOrganStainingProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ServerSideBarcodeParsingUseBarcode = this.getBarcodeParsingUseBarcodeProperty();
                
                // MRXS output compression options. The JPEG rate below comes from a text getter
                // and is parsed like the TIFF rates.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_ChangeOutputMrxsCompression = this.getChangeOutputCompression();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_SelectedOutputMrxsCompressionType = this.getSelectedOutputCompressionType();
                // Like the TIFF rate, a non-integer factor string makes int.Parse throw before
                // Save is reached.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_JpegInMrxsCompressionRate = int.Parse(this.getSelectedOutputCompressionFactor());
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_AnonymizeSlide = this.getAnonymizeSlideProperty();
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.ServerLinkMrxsInputRX_SendDicomSeriesUID = this.getSendDicomSeriesUID();

                // Persists all values assigned above in one call. Nothing in this group is written
                // until this line runs.
                Converter.DefaultParameters.ServerLinkMrxsInputRX.Default.Save();
            }

            #endregion
        }
    }
}
