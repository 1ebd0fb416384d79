/*
 * Moves the server-link settings for MRXS input between the stored
 * DefaultParameters.ServerLinkMrxsInputDX profile and the controls and property setters of the
 * Switches window. Loading builds the output server connection, ticks one output-destination
 * checkbox from the stored output type (0 local output, 1 server output, 2 DICOM server, 3
 * STOW-RS), starts an asynchronous server connection when type 1 is stored, pushes each conversion
 * option through its setter and fills the zoom-level list. Saving runs the reverse path: it
 * derives the output type from the chosen output format and checkboxes, reads the options back
 * through their getters and calls Save on the profile. Both methods act only when the slide format
 * passed in is MRXS. They share m_connectionSelectedOutput, which loading fills and saving reads.
 */
using ClCHand.wrapper;
using CommandLine;
using ConverterService;
using Converter.XliffEnums;
using Microsoft.Extensions.Localization;
using SlideConverterManagedInterface;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;



namespace Converter
{
    /// <summary>
    /// Interaction logic for Switches.xaml
    /// </summary>
    public partial class Switches : Window
    {
        #region Server Link DX

        /// <summary>
        /// Reads the stored profile into the window; for any input format other than MRXS, controls
        /// and fields are left untouched. The server connection is built before the output-type
        /// branch, so m_connectionSelectedOutput holds the stored server credentials even when
        /// local or DICOM output is selected, and a later save with server output ticked can read
        /// them.
        /// </summary>
        public void LoadServerLinkParametersFromSettingsDX(SlideConverterManagedInterface.SlideFormat eInputFormat, SlideConverterManagedInterface.SlideFormat eOutputFormat)
        {
            if (eInputFormat == SlideConverterManagedInterface.SlideFormat.MRXS)
            {
                // The stored password goes through PasswordProtection.Unprotect, the counterpart
                // of the Base64-encoded Protect result that SaveServerLinkParametersToSettingsDX
                // writes. client is left null here.
                m_connectionSelectedOutput = new ServerConnection()
                {
                    server = DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputserver,
                    username = DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputusername,
                    password = PasswordProtection.Unprotect(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputpassword),
                    secure = DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputsecureconnection,
                    utilization = DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outpututilization,
                    client = null
                };

                // Output type 0 ticks both the local-output and direct-folder checkboxes. A stored
                // value outside 0 to 3 ticks none of the four destination checkboxes.
                if (DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype == 0)
                {
                    chbxLocalOutput.IsChecked = true;
                    chbxServerDirectFolder.IsChecked = true;                    
                }
                else if (DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype == 1)
                {
                    chbxServerOutput.IsChecked = true;
                    // The connection is begun, not awaited. The method goes on filling the other
                    // settings while the pool connects, and the stored server folder is applied
                    // only from the callback.
                    ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, (servername1, username1, password1, secureconnection1, utilization1, fullservername1, sessionid1, connectionresult1, connection1) =>
                    {
                        // For any result other than Ok the callback does nothing, so the server
                        // checkbox stays ticked and the stored folder is not applied.
                        if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                        {
                            // Passes the stored folder id, and true when the stored server type is
                            // 0. Saving writes 0 when the direct-folder checkbox is ticked.
                            HandleEndConnectServer((SeClientConnectionHandler)connection1, DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputserverfolder, DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputservertype == 0);
                        }
                    });
                }
                else if (DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype == 2)
                {
                    chbxDicomServerOutput.IsChecked = true;
                }
                else if (DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype == 3)
                {
                    chbxDicomServerOutputStowRS.IsChecked = true;
                }
                
                // DICOM
                setDicomHostName(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomHostName);
                // The DICOM and STOW-RS values are loaded whatever the stored output type. Saving,
                // by contrast, writes each group only when its own checkbox is ticked.
                setDicomScpAet(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomScpAet);
                setDicomScpAec(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomScpAec);
                setDicomScpTcpIpPort(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomScpTcpIpPort);
                setDicomSendingThreadLimit(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomSendingThreadLimit);
                setDicomPerformHardStop(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomPerformHardStop);

                // DICOM STOW-RS
                setDicomStowRsURL(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsURL);
                setDicomStowRsUserName(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsUserName);
                // Unprotected the same way as the server password, matching the protected Base64
                // form that saving writes.
                setDicomStowRsPassword(PasswordProtection.Unprotect(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsPassword));
                setDicomStowRsSendingThreadLimit(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsSendingThreadLimit);
                setDicomStowRsPerformHardStop(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsPerformHardStop);
                setDicomStowRsTimeout(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsTimeout);

                // The text boxes are filled from the getters only after the setters above have
                // run, so they show the values as the setters stored them. Moving these two lines
                // above the setters would show the earlier values.
                txtDicomOutputServer.Text = getDicomHostName();
                txtDicomOutputServerStowRS.Text = getDicomStowRsURL();

                // Output Format
                setOutputFormatProperty((SlideConverterManagedInterface.SlideFormat)DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputformat);

                // Output folder
                setOutputFolder(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputfolder);

                // Output server
                setOutputServer(CreateServerDisplayName(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputserver, DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputsecureconnection));
                // The options from here on are applied whatever output type was stored, so
                // controls for formats that are not currently chosen also show their saved values.
                setTransferOnlyProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_transferonly);
                setExtendedFocusOnlyProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ExtendedFocusOnly);
                setDicomSubtypeProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomSubtype);

                // Mrxs input options
                setActionForInputSlideOfFinishedConversions(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ActionForInputSlideOfFinishedConversions);
                // Each input-slide outcome (finished, warning, failed) has its own action and its
                // own move folder, loaded as three matching pairs.
                setActionForInputSlideOfWarningConversions(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ActionForInputSlideOfWarningConversions);
                setActionForInputSlideOfFailedConversions(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ActionForInputSlideOfFailedConversions);
                setFinishedMoveFolder(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_FinishedMoveFolder);
                setWarningMoveFolder(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_WarningMoveFolder);
                setFailedMoveFolder(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_FailedMoveFolder);

                // DICOM
                setBasicOffsetProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_basicoffset);
                // Offset-table, accuracy, shared-position and tile-pool options pass straight from
                // the profile to their setters, with no range checking here.
                setUseExtendedOffsetTableProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomUseExtendedOffsetTable);
                setPixelAccuracyProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_pixelaccuracy);
                setXYAccuracyProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_xyaccuracy);
                setDepthAccuracyProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_depthaccuracy);
                setPlanePosSharedProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_sharedplanepos);
                setOpticalRefSharedProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_sharedopticalref);
                setTilePoolProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tilepool);

                // tiff
                setTiffCompressionProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffcompressionchange);
                setTiffCompressionTypeProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffcompressiontype);
                // The stored TIFF rates are integers here, while saving parses them back from the
                // strings that the rate getters return.
                setTiffCompressionRateProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffcompressionrate);

                // tiled tiff
                setTiledTiffCompressionTypeProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiledtiffcompressiontype);
                setTiledTiffCompressionRateProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiledtiffcompressionrate);
                setTiledTiffColorProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiledtiffcolor);
                setTiledTiffFileGenerationProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_TiledTiffFileGeneration);

                // for both
                setTiffTypeProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffsize);
                setTiffZeroBasedIndexProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffzerobasedindex);
                setNonTiledTiffOutputProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_NonTiledTiffOutput);
                setNonTiledTiffAutoSelectZoomLevelProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_NonTiledTiffAutoSelectZoomLevel);

                setConvertAnnotationsProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomConvertAnnotations);
                setArchiveAnnotationsProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_archiveannotations);
                setExportAnnotationMetadata(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ExportAnnotationMetadata);
                setCopyOrganStainingProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_copyorganstaining);
                setBarcodeParsingUseBarcodeProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ServerSideBarcodeParsingUseBarcode);
                // The MRXS output compression group is a change flag, a type and a JPEG rate. On
                // save the rate comes back as a string and goes through Int32.Parse.
                setChangeOutputCompression(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ChangeOutputMrxsCompression);
                setSelectedOutputCompressionType(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_SelectedOutputMrxsCompressionType);
                setSelectedOutputCompressionFactor(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_JpegInMrxsCompressionRate);
                setAnonymizeSlideProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_AnonymizeSlide);
                setOutputTileSizeProperty(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_TileSize);
                setSendDicomSeriesUID(DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_SendDicomSeriesUID);

                // The UI culture is switched to App.AppCultureOverride before the labels below are
                // looked up, so GetString resolves them in that culture. The change stays on the
                // calling thread for any later work it does.
                Thread.CurrentThread.CurrentUICulture = App.AppCultureOverride;

                // Ten entries whose list index equals their level, so SelectedIndex can be set
                // straight from the stored level. Level n pairs with the 1:2^n resolution label:
                // for example, level 3 goes with 1_8 and level 9 with 1_512.
                var itemSource = new List<ZoomlevelData>()
                {
                    new ZoomlevelData(){level = 0, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_1) },
                    new ZoomlevelData(){level = 1, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_2) },
                    new ZoomlevelData(){level = 2, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_4) },
                    new ZoomlevelData(){level = 3, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_8) },
                    new ZoomlevelData(){level = 4, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_16) },
                    new ZoomlevelData(){level = 5, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_32) },
                    new ZoomlevelData(){level = 6, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_64) },
                    new ZoomlevelData(){level = 7, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_128) },
                    new ZoomlevelData(){level = 8, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_256) },
                    new ZoomlevelData(){level = 9, label=App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_512) },
                };
                switchZoomlevel.ItemsSource = itemSource;
                // The stored value is used directly as the index, which depends on index and level
                // matching in the list above.
                switchZoomlevel.SelectedIndex = DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_zoomlevelresolution;

                // Raised only after ItemsSource and SelectedIndex are both assigned, so the flag
                // marks that the zoom-level list already holds the stored selection.
                m_bZoomLevelsRead = true;

            }
        }

        /// <summary>
        /// Writes the window's current choices into the profile and persists it; for any slide
        /// format other than MRXS nothing is written or saved. Values are read through the getter
        /// counterparts of the setters that the load method calls.
        /// </summary>
        public void SaveServerLinkParametersToSettingsDX(SlideConverterManagedInterface.SlideFormat eSlideFormat)
        {
            if (eSlideFormat == SlideConverterManagedInterface.SlideFormat.MRXS)
            {
                // Output settings
                if ((getOutputFormat() == SlideConverterManagedInterface.SlideFormat.MRXS))
                {
                    // Server output is considered only when MRXS is the output format. With DICOM
                    // the two DICOM checkboxes decide instead, and any other format stores output
                    // type 0.
                    if (chbxServerOutput.IsChecked == true)
                    {
                        if (m_connectionSelectedOutput != null)
                        {
                            // Server, secure flag, utilization and credentials are copied from
                            // m_connectionSelectedOutput, which loading built from these same
                            // settings unless it was replaced since.
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputserver = m_connectionSelectedOutput.server;
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputsecureconnection = m_connectionSelectedOutput.secure;
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outpututilization = m_connectionSelectedOutput.utilization;
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputusername = m_connectionSelectedOutput.username;
                            // The password is stored as the Base64 text of the
                            // PasswordProtection.Protect output; loading passes that string to
                            // Unprotect.
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputpassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                        }
                        else
                        {
                            // With no connection object, the stored server fields are blanked
                            // rather than kept, so the next load builds a connection with an empty
                            // server.
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputserver = "";
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputsecureconnection = false;
                            // The fallback utilization depends on which settings source opened the
                            // window: 0 for ServerLinkSettingsDX, 1 for any other source.
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outpututilization = (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) ? 0 : 1;
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputusername = "";
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputpassword = "";
                        }
                        // Type 1 is stored whether or not a connection exists. The next load then
                        // ticks server output and starts a connect attempt with the stored,
                        // possibly empty, server.
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype = 1;
                        // The two sources differ only in the folder. ServerLinkSettingsDX stores
                        // the selected folder id for both server types. The other source stores it
                        // only for the direct-folder type and otherwise keeps the previously
                        // stored folder id.
                        if (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX)
                        {
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputservertype = 0;
                            }
                            else
                            {
                                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputservertype = 1;
                            }
                            // With no folder selected, the id is stored as an empty string, never
                            // null.
                            DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputserverfolder = m_folderdataSelected?.id ?? "";
                        }
                        else
                        {
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputservertype = 0;
                                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputservertype = 1;
                            }
                        }
                    }
                    else
                    {
                        // With server output unticked, type 0 is stored, and the next load shows
                        // it as local output with the direct-folder box also ticked.
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype = 0;
                    }
                }
                else if (getOutputFormat() == SlideConverterManagedInterface.SlideFormat.DICOM)
                {
                    // Only the group for the ticked DICOM destination is written. The other group
                    // keeps its stored values, which loading still reads.
                    if (chbxDicomServerOutput.IsChecked == true)
                    {
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomHostName = getDicomHostName();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomScpAet = getDicomScpAet();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomScpAec = getDicomScpAec();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomScpTcpIpPort = getDicomScpTcpIpPort();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomSendingThreadLimit = getDicomSendingThreadLimit();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomPerformHardStop = getDicomPerformHardStop();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype = 2;
                    }
                    else if (chbxDicomServerOutputStowRS.IsChecked == true)
                    {
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsURL = getDicomStowRsURL();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsUserName = getDicomStowRsUserName();
                        // Stored in the same protected Base64 form as the server password above.
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsPassword = Convert.ToBase64String(PasswordProtection.Protect(getDicomStowRsPassword()));
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsSendingThreadLimit = getDicomStowRsSendingThreadLimit();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsPerformHardStop = getDicomStowRsPerformHardStop();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomStowRsTimeout = getDicomStowRsTimeout();
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype = 3;
                    }
                    else
                    {
                        // With neither DICOM destination ticked, type 0 is stored, so the next
                        // load ticks the local-output checkboxes.
                        DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype = 0;
                    }
                }
                else
                {
                    DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputtype = 0;
                }

                // Output Format
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputformat = (int)getOutputFormat();

                // Output Folder
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_outputfolder = getOutputFolder();

                // Dicom
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomSubtype = getDicomSubtypeProperty();
                // Format, folder and the remaining options are written for every output type,
                // mirroring the unconditional setters in the load method.
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_transferonly = getTransferOnlyProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ExtendedFocusOnly = getExtendedFocusOnlyProperty();

                // Mrxs input options
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_FinishedMoveFolder = getFinishedMoveFolder();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_WarningMoveFolder = getWarningMoveFolder();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_FailedMoveFolder = getFailedMoveFolder();

                // Dicom
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_basicoffset = getBasicOffsetProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomUseExtendedOffsetTable = getUseExtendedOffsetTableProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_pixelaccuracy = getPixelAccuracyProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_xyaccuracy = getXYAccuracyProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_depthaccuracy = getDepthAccuracyProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_sharedplanepos = getPlanePosSharedProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_sharedopticalref = getOpticalRefSharedProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tilepool = getTilePoolProperty();

                // tiff
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffcompressionchange = getTiffCompressionProperty();
                // Int32.Parse throws for text that is not a whole number in Int32 range. That
                // stops the method before Save, leaving the profile partly updated in memory but
                // not persisted.
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffcompressionrate = Int32.Parse(getTiffCompressionRateProperty());
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffcompressiontype = getTiffCompressionTypeProperty();

                // tiled tiff
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiledtiffcompressiontype = getTiledTiffCompressionTypeProperty();
                // The tiled TIFF rate is stored only when the tiled compression type is 0. For
                // other types the rate text is not parsed and the previously stored rate stays in
                // the profile.
                if (getTiledTiffCompressionTypeProperty() == 0)
                {
                    DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiledtiffcompressionrate = Int32.Parse(getTiledTiffCompressionRateProperty());
                }
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiledtiffcolor = getTiledTiffColorProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_TiledTiffFileGeneration = getTiledTiffFileGenerationProperty();

                // for both
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffsize = getTiffTypeProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_tiffzerobasedindex = getTiffZeroBasedIndexProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_NonTiledTiffOutput = getNonTiledTiffOutputProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_NonTiledTiffAutoSelectZoomLevel = getNonTiledTiffAutoSelectZoomLevelProperty();

                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_DicomConvertAnnotations = getConvertAnnotationsProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_archiveannotations = getArchiveAnnotationsProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ExportAnnotationMetadata = getExportAnnotationMetadata();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_TileSize = getOutputTileSizeProperty();
                // Read through its getter, while loading sets switchZoomlevel.SelectedIndex
                // directly from the stored value.
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_zoomlevelresolution = getZoomlevelResolutionProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_copyorganstaining = getCopyOrganStainingProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_ChangeOutputMrxsCompression = getChangeOutputCompression();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                // Parsed like the TIFF rates, so factor text that is not a number stops the save
                // here with an exception.
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_AnonymizeSlide = getAnonymizeSlideProperty();
                DefaultParameters.ServerLinkMrxsInputDX.Default.ServerLinkMrxsInputDX_SendDicomSeriesUID = getSendDicomSeriesUID();

                // Nothing reaches persistent storage until this call, and an exception in any step
                // above skips it.
                DefaultParameters.ServerLinkMrxsInputDX.Default.Save();
            }
        }

        #endregion // Server Link
    }
}
