/*
 * Loads the saved defaults for one input slide format into this window's controls and internal
 * state. The input format picks one settings group, and each case reads only from its own group.
 * From that group the method builds the selected output server connection and ticks the output
 * destination box. When server output is saved, it starts a connection through the shared
 * connection pool, and a success callback finishes the server folder setup through
 * HandleEndConnectServer. Each stored option is then passed to its setter, and the options differ
 * by format. The MRXS case also fills the zoom level list and sets m_bZoomLevelsRead.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

using ClCHand.wrapper;
using Converter.XliffEnums;
using SlideConverterManagedInterface;
using SlideIO.wrapper;

namespace Converter
{
    /// <summary>
    /// Interaction logic for Switches.xaml
    /// </summary>
    public partial class Switches : Window
    {
        /// <summary>
        /// Copies the stored defaults for eInputFormat into the window. It writes directly to named
        /// controls such as chbxLocalOutput, chbxServerOutput and switchZoomlevel, so those
        /// controls must already exist when it is called. The same sequence runs in every case:
        /// build the output connection, pick the output destination, then push each option. The
        /// connection object has to come first because the connect call reads from it.
        /// </summary>
        public void LoadExternalCallParametersFromSettings(SlideFormat eInputFormat, SlideFormat eOutputFormat)
        {
            // The switch has no default branch. A SlideFormat with no case here leaves every
            // control and field unchanged, because nothing runs after the switch. Each case keeps
            // its statements inside its own braces and ends with break, so the cases cannot fall
            // through into one another.
            switch (eInputFormat)
            {
                // DICOM input reads only from DefaultParameters.DicomInput. Besides the common
                // output and post-processing options, it is one of the cases that loads extended
                // focus only, the DICOM series UID, annotation conversion and the limit on
                // transferred annotations.
                case SlideFormat.DICOM:
                {
                    // The selected output connection is replaced before anything else so that
                    // BeginConnectServer below can read its fields. The password is stored in
                    // protected form and is turned back into usable text with
                    // PasswordProtection.Unprotect before it goes into the object. client starts
                    // as null. The live connection handler reaches this window only through the
                    // callback further down.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.DicomInput.Default.DicomInput_outputserver,
                        username = Converter.DefaultParameters.DicomInput.Default.DicomInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.DicomInput.Default.DicomInput_outputpassword),
                        secure = Converter.DefaultParameters.DicomInput.Default.DicomInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.DicomInput.Default.DicomInput_outpututilization,
                        client = null
                    };

                    // outputtype 0 selects local output and 1 selects server output. Any other
                    // stored value ticks neither box in this case, and no connection is started.
                    // The method only ever sets IsChecked to true; it never clears a box, so a box
                    // that was already ticked stays ticked.
                    if (Converter.DefaultParameters.DicomInput.Default.DicomInput_outputtype == 0) {
                        // For DICOM input, local output ticks only chbxLocalOutput. The later
                        // formats also tick chbxServerDirectFolder.
                        chbxLocalOutput.IsChecked = true;
                    } else if (Converter.DefaultParameters.DicomInput.Default.DicomInput_outputtype == 1) {
                        // The server box is ticked at once, before the connection result is known.
                        // It stays ticked even if the connection later fails.
                        chbxServerOutput.IsChecked = true;
                        // The connection is requested with the five fields just stored in
                        // m_connectionSelectedOutput. The anonymous delegate is the completion
                        // callback. Its body reads the server folder and server type from the
                        // settings when it runs, not when this call is made.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization,
                            delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                                // Only a result equal to ConnectionResult.Ok continues. Every
                                // other result is ignored here, so the server folder and server
                                // type are not applied on failure.
                                if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // The pool hands back the connection as object, and the cast
                                    // to SeClientConnectionHandler throws InvalidCastException if
                                    // it is any other type. The last argument is true only when
                                    // outputservertype is 0. For example, a stored 1 passes false.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.DicomInput.Default.DicomInput_outputserverfolder, Converter.DefaultParameters.DicomInput.Default.DicomInput_outputservertype == 0);
                                }
                            });
                    }

                    // The stored int is cast to SlideFormat. A C# enum cast does not check whether
                    // the number is a defined member, so any stored value passes through
                    // unchanged.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.DicomInput.Default.DicomInput_outputformat);
                    // The local output folder is loaded whatever outputtype was chosen. Switching
                    // between local and server output later therefore finds both values filled.
                    setOutputFolder(Converter.DefaultParameters.DicomInput.Default.DicomInput_outputfolder);
                    // The server label is built from the saved server name and secure flag, not
                    // from the connection result. It can therefore show before the connection
                    // completes, and it still shows if the connection fails.
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.DicomInput.Default.DicomInput_outputserver, Converter.DefaultParameters.DicomInput.Default.DicomInput_outputsecureconnection));
                    // Among the first four cases, only this one loads extended focus only.
                    // OME_TIFF loads it too, but at the end of its list.
                    setExtendedFocusOnlyProperty(Converter.DefaultParameters.DicomInput.Default.DicomInput_ExtendedFocusOnly);
                    // Rotation is loaded for DICOM, ISYNTAX, SVS and NDPI input only. The other
                    // cases do not touch the rotate setting.
                    setRotateProperty(Converter.DefaultParameters.DicomInput.Default.DicomInput_rotate);
                    // These three calls set what happens to the input slide after a conversion
                    // finishes cleanly, with warnings, or with failure. Each outcome has its own
                    // setting.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.DicomInput.Default.DicomInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.DicomInput.Default.DicomInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.DicomInput.Default.DicomInput_ActionForInputSlideOfFailedConversions);
                    // The three move folders pair with the three actions above by outcome:
                    // finished, warning, failed. Every case loads them together with the actions.
                    setFinishedMoveFolder(Converter.DefaultParameters.DicomInput.Default.DicomInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.DicomInput.Default.DicomInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.DicomInput.Default.DicomInput_FailedMoveFolder);
                    // This is the server-side barcode parsing flag. Every case loads it.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.DicomInput.Default.DicomInput_ServerSideBarcodeParsingUseBarcode);
                    // These three calls belong together: whether to change the output compression,
                    // which compression type to use, and the compression factor. Here the factor
                    // comes from the JPEG-in-MRXS rate setting. MICRO_CT is the only case that
                    // picks these from a different pair of settings.
                    setChangeOutputCompression(Converter.DefaultParameters.DicomInput.Default.DicomInput_ChangeOutputMrxsCompression);
                    setSelectedOutputCompressionType(Converter.DefaultParameters.DicomInput.Default.DicomInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.DicomInput.Default.DicomInput_JpegInMrxsCompressionRate);
                    // Anonymization is loaded for every format except TIFF, JPG and MICRO_CT.
                    setAnonymizeSlideProperty(Converter.DefaultParameters.DicomInput.Default.DicomInput_AnonymizeSlide);
                    // The DICOM series UID option is loaded only here and in the MRXS case.
                    setSendDicomSeriesUID(Converter.DefaultParameters.DicomInput.Default.DicomInput_SendDicomSeriesUID);
                    // Annotation conversion is loaded here and in MRXS. The annotation count limit
                    // on the next line is loaded only for DICOM input.
                    setConvertAnnotationsProperty(Converter.DefaultParameters.DicomInput.Default.DicomInput_DicomConvertAnnotations);
                    setMaxNrOfTransferredAnnotations(Converter.DefaultParameters.DicomInput.Default.DicomInput_MaxNumberOfTransferredAnnotations);

                // This ends the DICOM case. Nothing follows the switch, so the method returns
                // here.
                break;
}
                // ISYNTAX input reads from DefaultParameters.ISyntaxInput. It has the same shape
                // as the DICOM case but skips extended focus only, the series UID and the
                // annotation options.
                case SlideFormat.ISYNTAX:
                {
                    // As in every case, the connection object is rebuilt from this format's own
                    // group before the connect call reads it. The password is again unprotected
                    // first.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputserver,
                        username = Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputpassword),
                        secure = Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outpututilization,
                        client = null
                    };

                    // outputtype 0 ticks only the local box here. Values other than 0 or 1 tick no
                    // box.
                    if (Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputtype == 0) {
                        chbxLocalOutput.IsChecked = true;
                    } else if (Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputtype == 1) {
                        chbxServerOutput.IsChecked = true;
                        // This connects with the stored fields. The callback reads the
                        // ISyntaxInput server folder and type from settings at the time it runs.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization,
                            delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                                // Failed connections are ignored silently. The server box was
                                // already ticked above and stays ticked.
                                if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // On success the handler, the saved server folder, and true
                                    // when outputservertype is 0 are passed on.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputserverfolder, Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputservertype == 0);
                                }
                            });
                    }

                    // Output format, local folder and server display name are set in the same
                    // order as in the other cases.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputformat);
                    setOutputFolder(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputfolder);
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputserver, Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputsecureconnection));
                    // Rotation is loaded for this format.
                    setRotateProperty(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_rotate);
                    // The actions and move folders for finished, warning and failed conversions
                    // are loaded as a group.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ActionForInputSlideOfFailedConversions);
                    setFinishedMoveFolder(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_FailedMoveFolder);
                    // Barcode parsing and the three compression options come from the ISyntaxInput
                    // group.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ServerSideBarcodeParsingUseBarcode);
                    setChangeOutputCompression(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ChangeOutputMrxsCompression);
                    setSelectedOutputCompressionType(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_JpegInMrxsCompressionRate);
                    // Anonymization is the last option loaded for ISYNTAX input.
                    setAnonymizeSlideProperty(Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_AnonymizeSlide);

                // This ends the ISYNTAX case.
                break;
}
                // MRXS input reads from DefaultParameters.MrxsInput. It loads the most options of
                // any case. These include DICOM network and STOW-RS targets, DICOM encoding
                // options, TIFF and tiled TIFF output, and the zoom level list.
                case SlideFormat.MRXS:
                {
                    // The server connection is built before the output type check because type 1
                    // connects with these exact fields.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputserver,
                        username = Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputpassword),
                        secure = Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outpututilization,
                        client = null
                    };

                    // MRXS is the first case with four output types: 0 local, 1 server, 2 DICOM
                    // server and 3 DICOM STOW-RS. Only type 1 starts a connection here.
                    if (Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputtype == 0) {
                        chbxLocalOutput.IsChecked = true;
                        // Local output here also ticks chbxServerDirectFolder, as it does in the
                        // NDPI, OME_TIFF, ROCHE, TIFF, JPG and MICRO_CT cases.
                        chbxServerDirectFolder.IsChecked = true;
                    } else if (Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputtype == 1) {
                        chbxServerOutput.IsChecked = true;
                        // This is the same pooled connect and callback as in the other cases. The
                        // utilization value is simply wrapped onto the next line.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure,
                            m_connectionSelectedOutput.utilization,
                            delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                            // Only an Ok result reaches HandleEndConnectServer.
                            if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // The MRXS server folder is read and the server type is
                                    // compared with 0 when the callback runs.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputserverfolder, Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputservertype == 0);
                                }
                            });
                    } else if (Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputtype == 2) {
                        // DICOM server output only ticks the box. Its host, AE titles and port are
                        // loaded below whatever type was chosen.
                        chbxDicomServerOutput.IsChecked = true;
                    } else if (Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputtype == 3) {
                        // STOW-RS output also only ticks its box. The URL, credentials and limits
                        // are loaded below.
                        chbxDicomServerOutputStowRS.IsChecked = true;
                    }

                    // All DICOM network settings are loaded even when local or server output is
                    // chosen. Switching the output type later therefore finds them filled.
                    setDicomHostName(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomHostName);
                    setDicomScpAet(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomScpAet);
                    setDicomScpAec(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomScpAec);
                    // The TCP/IP port, thread limit and hard stop flag are set here for the DICOM
                    // network target, and the STOW-RS target has its own counterparts below.
                    setDicomScpTcpIpPort(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomScpTcpIpPort);
                    setDicomSendingThreadLimit(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomSendingThreadLimit);
                    setDicomPerformHardStop(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomPerformHardStop);
                    // The STOW-RS URL and user name are passed to their setters as stored.
                    setDicomStowRsURL(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsURL);
                    setDicomStowRsUserName(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsUserName);
                    // The STOW-RS password is stored protected, like the server password, and is
                    // unprotected before it is handed to its setter.
                    setDicomStowRsPassword(PasswordProtection.Unprotect(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsPassword));
                    // The STOW-RS thread limit, hard stop flag and timeout are kept separate from
                    // the DICOM network values above.
                    setDicomStowRsSendingThreadLimit(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsSendingThreadLimit);
                    setDicomStowRsPerformHardStop(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsPerformHardStop);
                    setDicomStowRsTimeout(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsTimeout);

                    // The two text boxes are filled through the getters, so they show whatever the
                    // setters above stored. These lines must stay after the setters, or the boxes
                    // would show the earlier values.
                    txtDicomOutputServer.Text = getDicomHostName();
                    txtDicomOutputServerStowRS.Text = getDicomStowRsURL();
                    // The output format, folder and server label follow the same pattern as every
                    // case.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputformat);
                    setOutputFolder(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputfolder);
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputserver, Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputsecureconnection));
                    // Transfer only is loaded only for MRXS input.
                    setTransferOnlyProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_transferonly);
                    setExtendedFocusOnlyProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ExtendedFocusOnly);
                    // The DICOM subtype is loaded only for MRXS input.
                    setDicomSubtypeProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomSubtype);
                    // The post-conversion actions and move folders are loaded by outcome, as in
                    // every case.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ActionForInputSlideOfFailedConversions);
                    setFinishedMoveFolder(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_FailedMoveFolder);
                    // These calls load the DICOM encoding options: basic offset, extended offset
                    // table and annotation conversion.
                    setBasicOffsetProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_basicoffset);
                    setUseExtendedOffsetTableProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomUseExtendedOffsetTable);
                    setConvertAnnotationsProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomConvertAnnotations);
                    // The pixel, XY and depth accuracy values are loaded next, followed by the
                    // shared plane position and shared optical reference flags.
                    setPixelAccuracyProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_pixelaccuracy);
                    setXYAccuracyProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_xyaccuracy);
                    setDepthAccuracyProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_depthaccuracy);
                    setPlanePosSharedProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_sharedplanepos);
                    setOpticalRefSharedProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_sharedopticalref);

                    // These load the tile pool setting and the plain TIFF compression group:
                    // whether to change compression, its type and its rate.
                    setTilePoolProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tilepool);
                    setTiffCompressionProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffcompressionchange);
                    setTiffCompressionTypeProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffcompressiontype);
                    setTiffCompressionRateProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffcompressionrate);

                    // The tiled TIFF group has its own compression type and rate, kept apart from
                    // the plain TIFF ones above, plus color and file generation.
                    setTiledTiffCompressionTypeProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiledtiffcompressiontype);
                    setTiledTiffCompressionRateProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiledtiffcompressionrate);
                    setTiledTiffColorProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiledtiffcolor);
                    setTiledTiffFileGenerationProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_TiledTiffFileGeneration);

                    // The tiffsize setting feeds setTiffTypeProperty, which is followed by the
                    // zero-based index and the non-tiled TIFF options.
                    setTiffTypeProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffsize);
                    setTiffZeroBasedIndexProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffzerobasedindex);
                    setNonTiledTiffOutputProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_NonTiledTiffOutput);
                    setNonTiledTiffAutoSelectZoomLevelProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_NonTiledTiffAutoSelectZoomLevel);
                    // Annotation archiving, annotation metadata export and organ staining copy are
                    // loaded only for MRXS input.
                    setArchiveAnnotationsProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_archiveannotations);
                    setExportAnnotationMetadata(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ExportAnnotationMetadata);
                    setCopyOrganStainingProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_copyorganstaining);
                    
                    // Barcode parsing, the compression trio, anonymization and output tile size
                    // follow. The tile size is loaded only here.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ServerSideBarcodeParsingUseBarcode);
                    setChangeOutputCompression(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ChangeOutputMrxsCompression);
                    setSelectedOutputCompressionType(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_JpegInMrxsCompressionRate);
                    setAnonymizeSlideProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_AnonymizeSlide);
                    setOutputTileSizeProperty(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_TileSize);

                    // The DICOM series UID is loaded here as in the DICOM case, but annotation
                    // count limits are not loaded for MRXS.
                    setSendDicomSeriesUID(Converter.DefaultParameters.MrxsInput.Default.MrxsInput_SendDicomSeriesUID);
                    // The current thread's UI culture is set to the application override before
                    // the zoom labels are looked up. Any lookup that depends on that culture
                    // therefore returns text in the override language. This change stays on the
                    // calling thread after the method returns.
                    Thread.CurrentThread.CurrentUICulture = App.AppCultureOverride;
                    // Each entry pairs a level with its localized label. Level n stands for a
                    // resolution of one over two to the power n. For example, level 0 is 1:1,
                    // level 4 is 1:16 and level 9 is 1:512, which gives ten entries in all.
                    List<ZoomlevelData> zoomLevels = new List<ZoomlevelData> {
                                new ZoomlevelData { level=0, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_1)},
                                new ZoomlevelData { level=1, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_2) },
                                new ZoomlevelData { level=2, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_4)},
                                new ZoomlevelData { level=3, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_8)},
                                new ZoomlevelData { level=4, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_16)},
                                new ZoomlevelData { level=5, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_32)},
                                new ZoomlevelData { level=6, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_64)},
                                new ZoomlevelData { level=7, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_128)},
                                new ZoomlevelData { level=8, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_256)},
                                new ZoomlevelData { level=9, label = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelPropertyZoomlevelResolution_1_512)}
                    };
                    // ItemsSource is assigned before SelectedIndex so the index refers to this
                    // list. The entries are in level order, so index n selects level n. For
                    // example, a stored 3 selects the 1:8 entry.
                    switchZoomlevel.ItemsSource = zoomLevels;
                    // The stored zoom level resolution is used directly as the list index.
                    switchZoomlevel.SelectedIndex = Converter.DefaultParameters.MrxsInput.Default.MrxsInput_zoomlevelresolution;
                    // The flag is set only after the list is in place and an entry is selected. No
                    // other case sets it.
                    m_bZoomLevelsRead = true;

                // This ends the MRXS case.
                break;
}
                // SVS input reads from DefaultParameters.AperioInput. It loads the same options as
                // ISYNTAX.
                case SlideFormat.SVS:
                {
                    // The Aperio output connection is built before the connect call reads it, with
                    // the password unprotected.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.AperioInput.Default.AperioInput_outputserver,
                        username = Converter.DefaultParameters.AperioInput.Default.AperioInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.AperioInput.Default.AperioInput_outputpassword),
                        secure = Converter.DefaultParameters.AperioInput.Default.AperioInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.AperioInput.Default.AperioInput_outpututilization,
                        client = null
                    };

                    // Local output ticks only chbxLocalOutput here, like DICOM and ISYNTAX.
                    if (Converter.DefaultParameters.AperioInput.Default.AperioInput_outputtype == 0) {
                        chbxLocalOutput.IsChecked = true;
                    } else if (Converter.DefaultParameters.AperioInput.Default.AperioInput_outputtype == 1) {
                        chbxServerOutput.IsChecked = true;
                        // For server output this connects with the stored fields, and the callback
                        // handles success only.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization,
                            delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                                if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // The Aperio server folder is passed on with true when
                                    // outputservertype is 0.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.AperioInput.Default.AperioInput_outputserverfolder, Converter.DefaultParameters.AperioInput.Default.AperioInput_outputservertype == 0);
                                }
                            });
                    }

                    // The format, folders, server label and rotation come next.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.AperioInput.Default.AperioInput_outputformat);
                    setOutputFolder(Converter.DefaultParameters.AperioInput.Default.AperioInput_outputfolder);
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.AperioInput.Default.AperioInput_outputserver, Converter.DefaultParameters.AperioInput.Default.AperioInput_outputsecureconnection));
                    setRotateProperty(Converter.DefaultParameters.AperioInput.Default.AperioInput_rotate);
                    // The actions and move folders for each conversion outcome are loaded
                    // together.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.AperioInput.Default.AperioInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.AperioInput.Default.AperioInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.AperioInput.Default.AperioInput_ActionForInputSlideOfFailedConversions);
                    setFinishedMoveFolder(Converter.DefaultParameters.AperioInput.Default.AperioInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.AperioInput.Default.AperioInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.AperioInput.Default.AperioInput_FailedMoveFolder);
                    // Barcode parsing, compression and anonymization finish the SVS case.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.AperioInput.Default.AperioInput_ServerSideBarcodeParsingUseBarcode);
                    setChangeOutputCompression(Converter.DefaultParameters.AperioInput.Default.AperioInput_ChangeOutputMrxsCompression);
                    setSelectedOutputCompressionType(Converter.DefaultParameters.AperioInput.Default.AperioInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.AperioInput.Default.AperioInput_JpegInMrxsCompressionRate);
                    setAnonymizeSlideProperty(Converter.DefaultParameters.AperioInput.Default.AperioInput_AnonymizeSlide);

                // This ends the SVS case.
                break;
}
                // NDPI input reads from DefaultParameters.HamamatsuInput. It is the only case that
                // loads brightness, contrast and gamma.
                case SlideFormat.NDPI:
                {
                    // The Hamamatsu output connection is built first, with the stored password
                    // unprotected.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputserver,
                        username = Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputpassword),
                        secure = Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outpututilization,
                        client = null
                    };

                    // Local output ticks both chbxLocalOutput and chbxServerDirectFolder.
                    if (Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputtype == 0) {
                        chbxLocalOutput.IsChecked = true;
                        chbxServerDirectFolder.IsChecked = true;
                    } else if (Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputtype == 1) {
                        chbxServerOutput.IsChecked = true;
                        // This is the server output connect. The callback below is indented
                        // differently but behaves like the others.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization,
                        delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                            if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // On Ok, the handler is passed with the Hamamatsu server
                                    // folder and the server type test.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputserverfolder, Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputservertype == 0);
                                }
                        });
                    }

                    // The output format, folder and server label are set as in the other cases.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputformat);
                    setOutputFolder(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputfolder);
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputserver, Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputsecureconnection));
                    // Brightness, contrast and gamma are each passed to their own setter.
                    setHamamatsuBrightnessProperty(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_hamamatsubrightness);
                    setHamamatsuContrastProperty(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_hamamatsucontrast);
                    setHamamatsuGammaProperty(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_hamamatsugamma);
                    // Rotation is loaded here, the last case that loads it.
                    setRotateProperty(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_rotate);
                    // The conversion outcome actions and move folders are loaded together.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ActionForInputSlideOfFailedConversions);
                    setFinishedMoveFolder(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_FailedMoveFolder);
                    // Barcode parsing, the compression trio and anonymization close the NDPI case.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ServerSideBarcodeParsingUseBarcode);
                    setChangeOutputCompression(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ChangeOutputMrxsCompression);
                    setSelectedOutputCompressionType(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_JpegInMrxsCompressionRate);
                    setAnonymizeSlideProperty(Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_AnonymizeSlide);

                // This ends the NDPI case.
                break;
}
                // OME_TIFF input reads from DefaultParameters.OmeTiffInput and loads no rotation.
                case SlideFormat.OME_TIFF:
                {
                    // The OME-TIFF output connection is built before the connect call, with the
                    // password unprotected.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputserver,
                        username = Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputpassword),
                        secure = Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outpututilization,
                        client = null
                    };

                    // Local output ticks both the local and server direct folder boxes.
                    if (Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputtype == 0) {
                        chbxLocalOutput.IsChecked = true;
                        chbxServerDirectFolder.IsChecked = true;
                    } else if (Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputtype == 1) {
                        chbxServerOutput.IsChecked = true;
                        // The pooled connect uses the stored fields, and its callback only reacts
                        // to Ok.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, 
                            m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization,
                            delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                                if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // The OME-TIFF server folder and the test outputservertype ==
                                    // 0 go to HandleEndConnectServer.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputserverfolder, Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputservertype == 0);
                                }
                            });
                    }

                    // The output format, folder and server label are set.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputformat);
                    setOutputFolder(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputfolder);
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputserver, Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputsecureconnection));
                    // The outcome actions and move folders are loaded as one group.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ActionForInputSlideOfFailedConversions);
                    setFinishedMoveFolder(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_FailedMoveFolder);
                    // Barcode parsing, compression and anonymization are loaded for OME-TIFF.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ServerSideBarcodeParsingUseBarcode);
                    setChangeOutputCompression(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ChangeOutputMrxsCompression);
                    setSelectedOutputCompressionType(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_JpegInMrxsCompressionRate);
                    setAnonymizeSlideProperty(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_AnonymizeSlide);
                    // Extended focus only is loaded last here, unlike the DICOM and MRXS cases.
                    setExtendedFocusOnlyProperty(Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ExtendedFocusOnly);

                // This ends the OME_TIFF case.
                break;
}
                // ROCHE input reads from DefaultParameters.RocheTiffInput. It loads the common
                // options only.
                case SlideFormat.ROCHE:
                {
                    // The Roche output connection is built from its group, with the password
                    // unprotected.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputserver,
                        username = Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputpassword),
                        secure = Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outpututilization,
                        client = null
                    };

                    // Local output ticks both the local and server direct folder boxes.
                    if (Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputtype == 0) {
                        chbxLocalOutput.IsChecked = true;
                        chbxServerDirectFolder.IsChecked = true;
                    } else if (Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputtype == 1) {
                        chbxServerOutput.IsChecked = true;
                        // This connects with the stored fields. The callback checks for Ok.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, 
                            m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization,
                            delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                                if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // On success the Roche server folder and the server type test
                                    // are passed on.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputserverfolder, Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputservertype == 0);
                                }
                            });
                    }

                    // The output format, folder and server label are set.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputformat);
                    setOutputFolder(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputfolder);
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputserver, Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputsecureconnection));
                    // The outcome actions and move folders are loaded together.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ActionForInputSlideOfFailedConversions);
                    setFinishedMoveFolder(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_FailedMoveFolder);
                    // Barcode parsing, compression and anonymization finish the ROCHE case.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ServerSideBarcodeParsingUseBarcode);
                    setChangeOutputCompression(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ChangeOutputMrxsCompression);
                    setSelectedOutputCompressionType(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_JpegInMrxsCompressionRate);
                    setAnonymizeSlideProperty(Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_AnonymizeSlide);

                // This ends the ROCHE case.
                break;
}
                // TIFF input reads from DefaultParameters.TiffInput. It loads resolution and no
                // anonymization.
                case SlideFormat.TIFF:
                {
                    // The TIFF output connection is built first, with the stored password
                    // unprotected.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.TiffInput.Default.TiffInput_outputserver,
                        username = Converter.DefaultParameters.TiffInput.Default.TiffInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.TiffInput.Default.TiffInput_outputpassword),
                        secure = Converter.DefaultParameters.TiffInput.Default.TiffInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.TiffInput.Default.TiffInput_outpututilization,
                        client = null
                    };

                    // Local output ticks both the local and server direct folder boxes.
                    if (Converter.DefaultParameters.TiffInput.Default.TiffInput_outputtype == 0) {
                        chbxLocalOutput.IsChecked = true;
                        chbxServerDirectFolder.IsChecked = true;
                    } else if (Converter.DefaultParameters.TiffInput.Default.TiffInput_outputtype == 1) {
                        chbxServerOutput.IsChecked = true;
                        // Server output connects with the stored fields.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, 
                            m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization,
                            delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                                if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // The TiffInput server folder is read when the callback runs.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.TiffInput.Default.TiffInput_outputserverfolder, Converter.DefaultParameters.TiffInput.Default.TiffInput_outputservertype == 0);
                                }
                            });
                    }

                    // The output format, folder and server label are set.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.TiffInput.Default.TiffInput_outputformat);
                    setOutputFolder(Converter.DefaultParameters.TiffInput.Default.TiffInput_outputfolder);
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.TiffInput.Default.TiffInput_outputserver, Converter.DefaultParameters.TiffInput.Default.TiffInput_outputsecureconnection));
                    // The outcome actions and move folders are loaded together.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.TiffInput.Default.TiffInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.TiffInput.Default.TiffInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.TiffInput.Default.TiffInput_ActionForInputSlideOfFailedConversions);
                    setFinishedMoveFolder(Converter.DefaultParameters.TiffInput.Default.TiffInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.TiffInput.Default.TiffInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.TiffInput.Default.TiffInput_FailedMoveFolder);
                    // Resolution is loaded only for TIFF and JPG input.
                    setResolutionProperty(Converter.DefaultParameters.TiffInput.Default.TiffInput_resolution);
                    // Barcode parsing and the compression trio close this case. Anonymization is
                    // not loaded.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.TiffInput.Default.TiffInput_ServerSideBarcodeParsingUseBarcode);
                    setChangeOutputCompression(Converter.DefaultParameters.TiffInput.Default.TiffInput_ChangeOutputMrxsCompression);
                    setSelectedOutputCompressionType(Converter.DefaultParameters.TiffInput.Default.TiffInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.TiffInput.Default.TiffInput_JpegInMrxsCompressionRate);

                    // This ends the TIFF case.
                    break;
}
                // JPG input reads from DefaultParameters.ImageInput and mirrors the TIFF case.
                case SlideFormat.JPG:
                {
                    // The image output connection is built first, with the password unprotected.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.ImageInput.Default.ImageInput_outputserver,
                        username = Converter.DefaultParameters.ImageInput.Default.ImageInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.ImageInput.Default.ImageInput_outputpassword),
                        secure = Converter.DefaultParameters.ImageInput.Default.ImageInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.ImageInput.Default.ImageInput_outpututilization,
                        client = null
                    };

                    // Local output ticks both the local and server direct folder boxes.
                    if (Converter.DefaultParameters.ImageInput.Default.ImageInput_outputtype == 0) {
                        chbxLocalOutput.IsChecked = true;
                        chbxServerDirectFolder.IsChecked = true;
                    } else if (Converter.DefaultParameters.ImageInput.Default.ImageInput_outputtype == 1) {
                        chbxServerOutput.IsChecked = true;
                        // Server output starts the pooled connect with the stored fields.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, 
                            m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization,
                            delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                                if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // On Ok, the ImageInput server folder and the server type test
                                    // are passed on.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.ImageInput.Default.ImageInput_outputserverfolder, Converter.DefaultParameters.ImageInput.Default.ImageInput_outputservertype == 0);
                                }
                            });
                    }

                    // The output format, folder and server label are set.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.ImageInput.Default.ImageInput_outputformat);
                    setOutputFolder(Converter.DefaultParameters.ImageInput.Default.ImageInput_outputfolder);
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.ImageInput.Default.ImageInput_outputserver, Converter.DefaultParameters.ImageInput.Default.ImageInput_outputsecureconnection));
                    // The outcome actions and move folders are loaded together.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.ImageInput.Default.ImageInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.ImageInput.Default.ImageInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.ImageInput.Default.ImageInput_ActionForInputSlideOfFailedConversions);
                    setFinishedMoveFolder(Converter.DefaultParameters.ImageInput.Default.ImageInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.ImageInput.Default.ImageInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.ImageInput.Default.ImageInput_FailedMoveFolder);
                    // Resolution is loaded as in the TIFF case.
                    setResolutionProperty(Converter.DefaultParameters.ImageInput.Default.ImageInput_resolution);
                    // Barcode parsing and compression end the JPG case. Anonymization is not
                    // loaded.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.ImageInput.Default.ImageInput_ServerSideBarcodeParsingUseBarcode);
                    setChangeOutputCompression(Converter.DefaultParameters.ImageInput.Default.ImageInput_ChangeOutputMrxsCompression);
                    setSelectedOutputCompressionType(Converter.DefaultParameters.ImageInput.Default.ImageInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.ImageInput.Default.ImageInput_JpegInMrxsCompressionRate);

                // This ends the JPG case.
                break;
}
                // MICRO_CT input reads from DefaultParameters.MicroCTInput. It is the only case
                // that picks its compression settings according to the saved output format, and it
                // adds the volume and frame count options.
                case SlideFormat.MICRO_CT:
                {
                    // The micro CT output connection is built first, with the password
                    // unprotected.
                    m_connectionSelectedOutput = new ServerConnection
                    {
                        server = Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputserver,
                        username = Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputusername,
                        password = PasswordProtection.Unprotect(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputpassword),
                        secure = Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputsecureconnection,
                        utilization = Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outpututilization,
                        client = null
                    };

                    // Local output ticks both the local and server direct folder boxes.
                    if (Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputtype == 0) {
                        chbxLocalOutput.IsChecked = true;
                        chbxServerDirectFolder.IsChecked = true;
                    } else if (Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputtype == 1) {
                        chbxServerOutput.IsChecked = true;
                        // Server output starts the pooled connect.
                        ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, 
                            m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization,
                            delegate(string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1) {
                                if (connectionresult1 == (int)ConverterService.ConnectionPool.ConnectionResult.Ok) {
                                    // The MicroCTInput server folder and the server type test go
                                    // to HandleEndConnectServer.
                                    HandleEndConnectServer((SeClientConnectionHandler)connection1, Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputserverfolder, Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputservertype == 0);
                                }
                            });
                    }

                    // The output format is set from the same stored value that decides the
                    // compression choice below.
                    setOutputFormatProperty((SlideFormat)Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputformat);
                    setOutputFolder(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputfolder);
                    setOutputServer(CreateServerDisplayName(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputserver, Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputsecureconnection));
                    // The outcome actions and move folders are loaded together.
                    setActionForInputSlideOfFinishedConversions(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ActionForInputSlideOfFinishedConversions);
                    setActionForInputSlideOfWarningConversions(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ActionForInputSlideOfWarningConversions);
                    setActionForInputSlideOfFailedConversions(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ActionForInputSlideOfFailedConversions);
                    setFinishedMoveFolder(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_FinishedMoveFolder);
                    setWarningMoveFolder(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_WarningMoveFolder);
                    setFailedMoveFolder(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_FailedMoveFolder);
                    // Barcode parsing and the change-compression flag are loaded as in the other
                    // cases.
                    setBarcodeParsingUseBarcodeProperty(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ServerSideBarcodeParsingUseBarcode);
                    setChangeOutputCompression(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ChangeOutputMrxsCompression);
                    // When the saved output format equals SlideFormat.DICOM, the DICOM CT
                    // compression type is used; otherwise the MRXS compression type is used. For
                    // example, a saved DICOM output loads SelectedOutputDicomCTCompressionType.
                    setSelectedOutputCompressionType(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputformat == (int)SlideFormat.DICOM
                                                ? Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_SelectedOutputDicomCTCompressionType
                                                : Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_SelectedOutputMrxsCompressionType);
                    // The factor follows the same test. DICOM output loads the DICOM CT
                    // compression factor, and any other output loads the JPEG-in-MRXS rate, so
                    // type and factor always come from the same pair.
                    setSelectedOutputCompressionFactor(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputformat == (int)SlideFormat.DICOM
                                                    ? Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_SelectedOutputDicomCTCompressionFactor
                                                    : Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_JpegInMrxsCompressionRate);
                    
                    // Volume slicing direction and binning are loaded only for micro CT input.
                    setVolumeSlicingDirectionProperty(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_VolumeSlicingDirection);
                    setVolumeBinningProperty(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_VolumeBinning);
                    // The frame count limit per DICOM instance and its override flag are loaded
                    // together.
                    setCTDicomMaxFrameCountPerInstance(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_CTDicomMaxFrameCountPerInstance);
                    setCTDicomOverrideDefaultMaxFrameCountPerInstance(Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_CTDicomOverrideDefaultMaxFrameCountPerInstance);

                // This ends the MICRO_CT case and the last branch of the switch.
                break;
}
            }
        }
    }
}
