/*
 * Fills the Switches window with the saved directory-monitor settings for one input slide format.
 * LoadDirMonParametersFromSettings picks a settings group from eInputFormat and rebuilds
 * m_connectionSelectedOutput from that group. It ticks the checkbox for the stored output type,
 * and when that type is 1 it starts a server connection whose callback passes the result to
 * HandleEndConnectServer. It then pushes each stored value into the window through its set
 * methods, and the set of values differs per case. Fields and controls that a case does not touch
 * keep whatever they held before the call.
 */
using ConverterService;
using Converter.XliffEnums;
using SlideConverterManagedInterface;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Converter
{
public partial class Switches : Window
{
   /// <summary>
   /// Each case reads one settings group through its Default instance and ends with its own return,
   /// so no case falls through into the next. The server connection started in the output-type
   /// branch reports back through a delegate, so HandleEndConnectServer can run after the later set
   /// calls, or after this method has returned. The method writes checkbox, text box and combo box
   /// properties directly, so it has to run on the thread that owns this WPF window.
   /// </summary>
   public void LoadDirMonParametersFromSettings(SlideFormat eInputFormat, SlideFormat eOutputFormat)
   {
      // Nine input formats have a case here. Any other SlideFormat value goes to the default
      // branch and returns at once, leaving m_connectionSelectedOutput and every control as they
      // were.
      switch (eInputFormat)
      {
         // This case does more than any other: it is the only one that handles output types 2 and
         // 3, applies the DICOM network and STOW-RS settings, the TIFF settings and the offset and
         // accuracy settings, and fills the zoom-level combo box.
         case SlideFormat.MRXS:
            // A new ServerConnection replaces whatever the field held before, and its client is
            // always null here. The stored password goes through PasswordProtection.Unprotect
            // before it is placed in the object, so the field holds the result of that call, not
            // the stored text. The object is built before the output-type check, so it is
            // refreshed even when the output is local and no connection is started.
            m_connectionSelectedOutput = new ServerConnection
            {
               server = DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputserver,
               username = DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputusername,
               password = PasswordProtection.Unprotect(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputpassword),
               secure = DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputsecureconnection,
               utilization = DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outpututilization,
               client = null
            };
            // The stored output type selects a checkbox: 0 is local output, 1 is server output, 2
            // is DICOM server output and 3 is STOW-RS output. Any other value ticks nothing. The
            // branches only ever set IsChecked to true and never clear the other boxes, so a box
            // ticked earlier stays ticked unless something else unticks it.
            if (DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputtype == 0)
            {
               // For local output this case also ticks chbxServerDirectFolder. The DICOM, ISYNTAX
               // and SVS cases tick only chbxLocalOutput for type 0.
               chbxLocalOutput.IsChecked = new bool?(true);
               chbxServerDirectFolder.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputtype == 1)
            {
               // The checkbox is ticked before the connection is requested, so the window shows
               // server output even while the connection is pending or if it fails.
               chbxServerOutput.IsChecked = new bool?(true);
               // The five connection arguments come from the ServerConnection just stored in
               // m_connectionSelectedOutput, so this call has to stay after that assignment. The
               // outcome comes back through the delegate instead of a return value. Of the
               // delegate's parameters, only connectionresult1 and connection1 are read.
               ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, delegate (string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1)
               {
                  // Only a result equal to ConnectionPool.ConnectionResult.Ok goes on. Any other
                  // result ends the delegate without a message, and the server checkbox stays
                  // ticked with no folder applied.
                  if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                  {
                     // connection1 arrives as an object and is cast to SeClientConnectionHandler,
                     // so the cast throws if the pool passes back a different type. The folder and
                     // server type are read from settings when the delegate runs, not when the
                     // connection was started. The comparison turns the stored server type into a
                     // flag: 0 gives true, and 1, 2 or any other value gives false.
                     HandleEndConnectServer((ClCHand.wrapper.SeClientConnectionHandler)connection1, DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputserverfolder, DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputservertype == 0);
                  }
               });
            }
            else if (DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputtype == 2)
            {
               // Output type 2 only ticks the DICOM output checkbox. No connection is started
               // here, and the host, AE titles and port needed for it are applied just below,
               // whatever the output type.
               chbxDicomServerOutput.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputtype == 3)
            {
               // Output type 3 ticks the STOW-RS checkbox. Its URL, user name, password, thread
               // limit, hard-stop flag and timeout are set further down, in the same block as the
               // DICOM settings.
               chbxDicomServerOutputStowRS.IsChecked = new bool?(true);
            }
            // The DICOM network values and the STOW-RS values are applied for every output type,
            // not only for types 2 and 3, so they are already in place if the user changes the
            // output type in the window.
            setDicomHostName(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomHostName);
            setDicomScpAet(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomScpAet);
            setDicomScpAec(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomScpAec);
            setDicomScpTcpIpPort(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomScpTcpIpPort);
            setDicomSendingThreadLimit(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomSendingThreadLimit);
            setDicomPerformHardStop(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomPerformHardStop);
            setDicomStowRsURL(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsURL);
            setDicomStowRsUserName(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsUserName);
            // The STOW-RS password goes through PasswordProtection.Unprotect, just as the server
            // password does when the connection object is built.
            setDicomStowRsPassword(PasswordProtection.Unprotect(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsPassword));
            setDicomStowRsSendingThreadLimit(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsSendingThreadLimit);
            setDicomStowRsPerformHardStop(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsPerformHardStop);
            setDicomStowRsTimeout(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomStowRsTimeout);
            // The text box is filled from getDicomHostName after setDicomHostName has run. Moving
            // this line above the setter would show whatever host name was held before this
            // method.
            txtDicomOutputServer.Text = getDicomHostName();
            // The STOW-RS text box is filled the same way, from getDicomStowRsURL after
            // setDicomStowRsURL, so it has to stay below that call.
            txtDicomOutputServerStowRS.Text = getDicomStowRsURL();
            // The stored output format is an integer cast to SlideFormat. A C# enum cast does not
            // validate the value, so a number with no named member still reaches
            // setOutputFormatProperty.
            setOutputFormatProperty((SlideFormat)DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputformat);
            // The local folder is applied whatever the output type, so a stored folder stays
            // available if the user switches to local output.
            setOutputFolder(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputfolder);
            // The server display name is built from the stored server name and secure-connection
            // flag. It does not depend on whether the connection started above succeeds, and it is
            // set even for local output.
            setOutputServer(CreateServerDisplayName(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputserver, DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_outputsecureconnection));
            setTransferOnlyProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_transferonly);
            setExtendedFocusOnlyProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_ExtendedFocusOnly);
            setDicomSubtypeProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomSubtype);
            // Each outcome (finished, warning, failed) gets its own action for the input slide
            // and, below, its own move folder, both read from separate settings. Every case except
            // default sets all six of these values.
            setActionForInputSlideOfFinishedConversions(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_ActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_ActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_ActionForInputSlideOfFailedConversions);
            // All three move folders are set whatever actions were chosen above, so each folder
            // value is kept even when its action does not use it.
            setFinishedMoveFolder(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_FinishedMoveFolder);
            setWarningMoveFolder(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_WarningMoveFolder);
            setFailedMoveFolder(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_FailedMoveFolder);
            // The basic offset, extended offset table, annotation conversion, accuracy and shared
            // position and optical reference values are applied only in this case and, for
            // annotation conversion, in the DICOM case.
            setBasicOffsetProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_basicoffset);
            setUseExtendedOffsetTableProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomUseExtendedOffsetTable);
            setConvertAnnotationsProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_DicomConvertAnnotations);
            // The three accuracy values (pixel, XY and depth) are read from separate settings and
            // passed on as stored. No range is checked here.
            setPixelAccuracyProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_pixelaccuracy);
            setXYAccuracyProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_xyaccuracy);
            setDepthAccuracyProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_depthaccuracy);
            setPlanePosSharedProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_sharedplanepos);
            setOpticalRefSharedProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_sharedopticalref);
            // From the tile pool through to the non-tiled output settings, this case alone applies
            // the TIFF values: compression change, compression type and rate for plain and tiled
            // TIFF, tiled colour, file generation, size, zero-based index and the non-tiled
            // options.
            setTilePoolProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_tilepool);
            // The compression-change flag and the type and rate that follow are set one after
            // another. Nothing here makes the type or rate depend on the flag, so all three stored
            // values reach the window.
            setTiffCompressionProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_tiffcompressionchange);
            setTiffCompressionTypeProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_tiffcompressiontype);
            setTiffCompressionRateProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_tiffcompressionrate);
            setTiledTiffCompressionTypeProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_tiledtiffcompressiontype);
            setTiledTiffCompressionRateProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_tiledtiffcompressionrate);
            setTiledTiffColorProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_tiledtiffcolor);
            setTiledTiffFileGenerationProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_TiledTiffFileGeneration);
            setTiffTypeProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_tiffsize);
            setTiffZeroBasedIndexProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_tiffzerobasedindex);
            // The non-tiled output flag and the setting that picks its zoom level automatically
            // are set one after another. The zoom-level list that this flag can use is filled
            // further down.
            setNonTiledTiffOutputProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_NonTiledTiffOutput);
            setNonTiledTiffAutoSelectZoomLevelProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_NonTiledTiffAutoSelectZoomLevel);
            // Annotation archiving, annotation metadata export, organ and staining copy and
            // barcode parsing are passed through from this group's settings without change.
            setArchiveAnnotationsProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_archiveannotations);
            setExportAnnotationMetadata(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_ExportAnnotationMetadata);
            setCopyOrganStainingProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_copyorganstaining);
            setBarcodeParsingUseBarcodeProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_ServerSideBarcodeParsingUseBarcode);
            // The change-compression flag, compression type and JPEG rate form a group that every
            // case except default sets, each from its own settings group under the same setting
            // names.
            setChangeOutputCompression(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_ChangeOutputMrxsCompression);
            setSelectedOutputCompressionType(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_JpegInMrxsCompressionRate);
            // Anonymisation is set here and in every other case except TIFF and JPG, which leave
            // the window's anonymise value as it was.
            setAnonymizeSlideProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_AnonymizeSlide);
            // The output tile size is applied only in this case and is passed on as stored.
            setOutputTileSizeProperty(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_TileSize);
            // The DICOM series UID flag is applied here and in the DICOM case only.
            setSendDicomSeriesUID(DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_SendDicomSeriesUID);
            // The thread's UI culture is set to App.AppCultureOverride before the zoom labels are
            // fetched, so resource lookups that follow the current UI culture return text in the
            // override language. The assignment is not undone afterwards, so the UI thread keeps
            // this culture after the method returns.
            Thread.CurrentThread.CurrentUICulture = App.AppCultureOverride;
            // The zoom list is rebuilt on every call for this format. It holds ten entries whose
            // list index equals their level, so the stored value can serve directly as the combo
            // box index.
            List<Switches.ZoomlevelData> itemsource = new List<Switches.ZoomlevelData>
            {
               new Switches.ZoomlevelData
               {
                  // Level n pairs with a label for 1 to 2 to the power n, so each level halves the
                  // resolution of the one before. For example, level 3 uses the 1_8 label and
                  // level 9 uses the 1_512 label.
                  level = 0,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_1)
               },
               new Switches.ZoomlevelData
               {
                  level = 1,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_2)
               },
               new Switches.ZoomlevelData
               {
                  level = 2,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_4)
               },
               new Switches.ZoomlevelData
               {
                  level = 3,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_8)
               },
               new Switches.ZoomlevelData
               {
                  level = 4,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_16)
               },
               new Switches.ZoomlevelData
               {
                  level = 5,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_32)
               },
               new Switches.ZoomlevelData
               {
                  level = 6,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_64)
               },
               new Switches.ZoomlevelData
               {
                  level = 7,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_128)
               },
               new Switches.ZoomlevelData
               {
                  level = 8,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_256)
               },
               new Switches.ZoomlevelData
               {
                  level = 9,
                  label = App.ResourceLocalizer.GetString(RESOURCES.labelPropertyZoomlevelResolution_1_512)
               }
            };
            // The list is assigned as ItemsSource before SelectedIndex is set, so the index refers
            // to these ten entries and not to what the combo box held before.
            switchZoomlevel.ItemsSource = itemsource;
            // The stored zoom resolution is used as an index: a stored 4 selects the level-4
            // entry, labelled 1:16. Because the list covers levels 0 to 9, only stored values in
            // that range match an entry.
            switchZoomlevel.SelectedIndex = DefaultParameters.DirMonMrxsInput.Default.DirMonMrxsInput_zoomlevelresolution;
            // The flag is set only after the list and the selection are in place. No other case in
            // this method sets it.
            m_bZoomLevelsRead = true;
            // Returning here skips all the other cases. The later cases do not touch the zoom
            // list, the TIFF values or the DICOM network values.
            return;
         // This case handles only output types 0 and 1. For type 0 it ticks only chbxLocalOutput
         // and leaves chbxServerDirectFolder unchanged.
         case SlideFormat.DICOM:
            // The connection object is built as in the first case, but from this format's settings
            // group, with the password passed through Unprotect and client set to null.
            m_connectionSelectedOutput = new ServerConnection
            {
               server = DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputserver,
               username = DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputusername,
               password = PasswordProtection.Unprotect(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputpassword),
               secure = DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputsecureconnection,
               utilization = DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outpututilization,
               client = null
            };
            // Stored values 2 and 3 tick nothing here, because this case has no DICOM or STOW-RS
            // output branch.
            if (DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputtype == 0)
            {
               chbxLocalOutput.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputtype == 1)
            {
               chbxServerOutput.IsChecked = new bool?(true);
               // The connection is started only for type 1, through the same callback pattern as
               // the first case.
               ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, delegate (string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1)
               {
                  if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                  {
                     // The folder and the server-type flag come from this group's settings and are
                     // read when the callback runs. A stored server type of 0 passes true.
                     HandleEndConnectServer((ClCHand.wrapper.SeClientConnectionHandler)connection1, DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputserverfolder, DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputservertype == 0);
                  }
               });
            }
            // As in every case, the output format is cast from an integer, and the folder and
            // server display name are set whatever the output type.
            setOutputFormatProperty((SlideFormat)DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputformat);
            setOutputFolder(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputfolder);
            setOutputServer(CreateServerDisplayName(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputserver, DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_outputsecureconnection));
            // Extended-focus-only is applied here, in the first case and in the OME_TIFF case, and
            // nowhere else in this method.
            setExtendedFocusOnlyProperty(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_ExtendedFocusOnly);
            // Rotation is applied in this case and in the ISYNTAX, SVS and NDPI cases only. The
            // other formats leave the rotate value in the window unchanged.
            setRotateProperty(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_rotate);
            setActionForInputSlideOfFinishedConversions(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_ActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_ActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_ActionForInputSlideOfFailedConversions);
            setFinishedMoveFolder(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_FinishedMoveFolder);
            setWarningMoveFolder(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_WarningMoveFolder);
            setFailedMoveFolder(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_FailedMoveFolder);
            setBarcodeParsingUseBarcodeProperty(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_ServerSideBarcodeParsingUseBarcode);
            setChangeOutputCompression(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_ChangeOutputMrxsCompression);
            setSelectedOutputCompressionType(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_JpegInMrxsCompressionRate);
            setAnonymizeSlideProperty(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_AnonymizeSlide);
            // Series UID sending and annotation conversion are shared with the first case. The
            // limit on transferred annotations that follows is set only in this case.
            setSendDicomSeriesUID(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_SendDicomSeriesUID);
            setConvertAnnotationsProperty(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_DicomConvertAnnotations);
            // This case alone sets the maximum number of transferred annotations, and it passes
            // the stored count on unchanged.
            setMaxNrOfTransferredAnnotations(DefaultParameters.DirMonDicomInput.Default.DirMonDicomInput_MaxNumberOfTransferredAnnotations);
            return;
         // This case follows the DICOM case for the output type: 0 ticks local output only, 1
         // ticks server output and connects, and any other value ticks nothing.
         case SlideFormat.ISYNTAX:
            // The connection object is rebuilt from this format's settings group, with the same
            // Unprotect call on the password and client set to null.
            m_connectionSelectedOutput = new ServerConnection
            {
               server = DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputserver,
               username = DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputusername,
               password = PasswordProtection.Unprotect(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputpassword),
               secure = DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputsecureconnection,
               utilization = DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outpututilization,
               client = null
            };
            if (DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputtype == 0)
            {
               chbxLocalOutput.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputtype == 1)
            {
               chbxServerOutput.IsChecked = new bool?(true);
               ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, delegate (string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1)
               {
                  if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                  {
                     HandleEndConnectServer((ClCHand.wrapper.SeClientConnectionHandler)connection1, DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputserverfolder, DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputservertype == 0);
                  }
               });
            }
            // After the output values, this case sets rotation, the three outcome actions with
            // their folders, barcode parsing, the compression group and anonymisation. It sets
            // none of the DICOM, TIFF or zoom values.
            setOutputFormatProperty((SlideFormat)DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputformat);
            setOutputFolder(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputfolder);
            setOutputServer(CreateServerDisplayName(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputserver, DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_outputsecureconnection));
            setRotateProperty(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_rotate);
            setActionForInputSlideOfFinishedConversions(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_ActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_ActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_ActionForInputSlideOfFailedConversions);
            setFinishedMoveFolder(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_FinishedMoveFolder);
            setWarningMoveFolder(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_WarningMoveFolder);
            setFailedMoveFolder(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_FailedMoveFolder);
            setBarcodeParsingUseBarcodeProperty(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_ServerSideBarcodeParsingUseBarcode);
            setChangeOutputCompression(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_ChangeOutputMrxsCompression);
            setSelectedOutputCompressionType(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_JpegInMrxsCompressionRate);
            setAnonymizeSlideProperty(DefaultParameters.DirMonISyntaxInput.Default.DirMonISyntaxInput_AnonymizeSlide);
            return;
         // This case matches the ISYNTAX case step for step, reading its own settings group: local
         // output without the direct-folder box, an optional server connection, then rotation,
         // outcome handling, barcode, compression and anonymisation.
         case SlideFormat.SVS:
            m_connectionSelectedOutput = new ServerConnection
            {
               server = DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputserver,
               username = DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputusername,
               password = PasswordProtection.Unprotect(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputpassword),
               secure = DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputsecureconnection,
               utilization = DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outpututilization,
               client = null
            };
            // As in the DICOM and ISYNTAX cases, output type 0 ticks chbxLocalOutput only.
            if (DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputtype == 0)
            {
               chbxLocalOutput.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputtype == 1)
            {
               chbxServerOutput.IsChecked = new bool?(true);
               ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, delegate (string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1)
               {
                  if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                  {
                     HandleEndConnectServer((ClCHand.wrapper.SeClientConnectionHandler)connection1, DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputserverfolder, DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputservertype == 0);
                  }
               });
            }
            setOutputFormatProperty((SlideFormat)DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputformat);
            setOutputFolder(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputfolder);
            setOutputServer(CreateServerDisplayName(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputserver, DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_outputsecureconnection));
            setRotateProperty(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_rotate);
            setActionForInputSlideOfFinishedConversions(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_ActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_ActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_ActionForInputSlideOfFailedConversions);
            setFinishedMoveFolder(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_FinishedMoveFolder);
            setWarningMoveFolder(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_WarningMoveFolder);
            setFailedMoveFolder(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_FailedMoveFolder);
            setBarcodeParsingUseBarcodeProperty(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_ServerSideBarcodeParsingUseBarcode);
            setChangeOutputCompression(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_ChangeOutputMrxsCompression);
            setSelectedOutputCompressionType(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_JpegInMrxsCompressionRate);
            setAnonymizeSlideProperty(DefaultParameters.DirMonAperioInput.Default.DirMonAperioInput_AnonymizeSlide);
            return;
         // For local output this case ticks chbxServerDirectFolder as well, like the first case.
         // It is also the only case with brightness, contrast and gamma values.
         case SlideFormat.NDPI:
            m_connectionSelectedOutput = new ServerConnection
            {
               server = DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputserver,
               username = DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputusername,
               password = PasswordProtection.Unprotect(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputpassword),
               secure = DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputsecureconnection,
               utilization = DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outpututilization,
               client = null
            };
            if (DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputtype == 0)
            {
               chbxLocalOutput.IsChecked = new bool?(true);
               chbxServerDirectFolder.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputtype == 1)
            {
               chbxServerOutput.IsChecked = new bool?(true);
               // The connection starts from the object stored just above, and a successful result
               // is handed on through the same callback pattern as the first case.
               ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, delegate (string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1)
               {
                  if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                  {
                     HandleEndConnectServer((ClCHand.wrapper.SeClientConnectionHandler)connection1, DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputserverfolder, DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputservertype == 0);
                  }
               });
            }
            setOutputFormatProperty((SlideFormat)DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputformat);
            setOutputFolder(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputfolder);
            setOutputServer(CreateServerDisplayName(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputserver, DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_outputsecureconnection));
            // Brightness, contrast and gamma are set one after another from this group's settings
            // and appear in no other case. They are passed on without range checks.
            setHamamatsuBrightnessProperty(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_hamamatsubrightness);
            setHamamatsuContrastProperty(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_hamamatsucontrast);
            setHamamatsuGammaProperty(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_hamamatsugamma);
            // Rotation comes after the image adjustments here. The calls do not depend on each
            // other, so this order has no effect on the values that reach the window.
            setRotateProperty(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_rotate);
            setActionForInputSlideOfFinishedConversions(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ActionForInputSlideOfFailedConversions);
            setFinishedMoveFolder(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_FinishedMoveFolder);
            setWarningMoveFolder(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_WarningMoveFolder);
            setFailedMoveFolder(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_FailedMoveFolder);
            setBarcodeParsingUseBarcodeProperty(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ServerSideBarcodeParsingUseBarcode);
            setChangeOutputCompression(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_ChangeOutputMrxsCompression);
            setSelectedOutputCompressionType(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_JpegInMrxsCompressionRate);
            setAnonymizeSlideProperty(DefaultParameters.DirMonHamamatsuInput.Default.DirMonHamamatsuInput_AnonymizeSlide);
            return;
         // This case ticks chbxServerDirectFolder for local output and sets extended-focus-only
         // last, after anonymisation. It sets no rotation.
         case SlideFormat.OME_TIFF:
            m_connectionSelectedOutput = new ServerConnection
            {
               server = DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputserver,
               username = DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputusername,
               password = PasswordProtection.Unprotect(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputpassword),
               secure = DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputsecureconnection,
               utilization = DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outpututilization,
               client = null
            };
            // Output type 0 ticks both the local output and the direct-folder checkboxes. Only
            // types 0 and 1 are handled.
            if (DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputtype == 0)
            {
               chbxLocalOutput.IsChecked = new bool?(true);
               chbxServerDirectFolder.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputtype == 1)
            {
               chbxServerOutput.IsChecked = new bool?(true);
               ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, delegate (string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1)
               {
                  if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                  {
                     HandleEndConnectServer((ClCHand.wrapper.SeClientConnectionHandler)connection1, DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputserverfolder, DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputservertype == 0);
                  }
               });
            }
            setOutputFormatProperty((SlideFormat)DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputformat);
            setOutputFolder(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputfolder);
            setOutputServer(CreateServerDisplayName(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputserver, DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_outputsecureconnection));
            setActionForInputSlideOfFinishedConversions(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ActionForInputSlideOfFailedConversions);
            setFinishedMoveFolder(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_FinishedMoveFolder);
            setWarningMoveFolder(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_WarningMoveFolder);
            setFailedMoveFolder(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_FailedMoveFolder);
            setBarcodeParsingUseBarcodeProperty(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ServerSideBarcodeParsingUseBarcode);
            setChangeOutputCompression(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ChangeOutputMrxsCompression);
            setSelectedOutputCompressionType(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_JpegInMrxsCompressionRate);
            setAnonymizeSlideProperty(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_AnonymizeSlide);
            // Extended-focus-only is the last call in this case. Because the calls are
            // independent, its position among them does not change the result.
            setExtendedFocusOnlyProperty(DefaultParameters.DirMonOmeTiffInput.Default.DirMonOmeTiffInput_ExtendedFocusOnly);
            return;
         // This case has the same shape as the OME_TIFF case without extended-focus-only: output
         // choice, optional connection, output values, outcome handling, barcode, compression and
         // anonymisation.
         case SlideFormat.ROCHE:
            m_connectionSelectedOutput = new ServerConnection
            {
               server = DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputserver,
               username = DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputusername,
               password = PasswordProtection.Unprotect(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputpassword),
               secure = DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputsecureconnection,
               utilization = DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outpututilization,
               client = null
            };
            // For local output this case ticks both the local and the direct-folder checkboxes.
            // Types other than 0 and 1 leave every checkbox unchanged.
            if (DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputtype == 0)
            {
               chbxLocalOutput.IsChecked = new bool?(true);
               chbxServerDirectFolder.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputtype == 1)
            {
               chbxServerOutput.IsChecked = new bool?(true);
               ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, delegate (string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1)
               {
                  if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                  {
                     HandleEndConnectServer((ClCHand.wrapper.SeClientConnectionHandler)connection1, DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputserverfolder, DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputservertype == 0);
                  }
               });
            }
            setOutputFormatProperty((SlideFormat)DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputformat);
            setOutputFolder(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputfolder);
            setOutputServer(CreateServerDisplayName(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputserver, DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_outputsecureconnection));
            setActionForInputSlideOfFinishedConversions(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ActionForInputSlideOfFailedConversions);
            setFinishedMoveFolder(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_FinishedMoveFolder);
            setWarningMoveFolder(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_WarningMoveFolder);
            setFailedMoveFolder(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_FailedMoveFolder);
            setBarcodeParsingUseBarcodeProperty(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ServerSideBarcodeParsingUseBarcode);
            setChangeOutputCompression(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_ChangeOutputMrxsCompression);
            setSelectedOutputCompressionType(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_JpegInMrxsCompressionRate);
            setAnonymizeSlideProperty(DefaultParameters.DirMonRocheTiffInput.Default.DirMonRocheTiffInput_AnonymizeSlide);
            return;
         // This case adds a resolution value and leaves out anonymisation, so the window's
         // anonymise setting stays as it was before the call.
         case SlideFormat.TIFF:
            m_connectionSelectedOutput = new ServerConnection
            {
               server = DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputserver,
               username = DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputusername,
               password = PasswordProtection.Unprotect(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputpassword),
               secure = DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputsecureconnection,
               utilization = DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outpututilization,
               client = null
            };
            // Local output ticks the direct-folder checkbox too. The server branch connects as in
            // the other cases.
            if (DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputtype == 0)
            {
               chbxLocalOutput.IsChecked = new bool?(true);
               chbxServerDirectFolder.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputtype == 1)
            {
               chbxServerOutput.IsChecked = new bool?(true);
               ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, delegate (string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1)
               {
                  if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                  {
                     HandleEndConnectServer((ClCHand.wrapper.SeClientConnectionHandler)connection1, DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputserverfolder, DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputservertype == 0);
                  }
               });
            }
            setOutputFormatProperty((SlideFormat)DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputformat);
            setOutputFolder(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputfolder);
            setOutputServer(CreateServerDisplayName(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputserver, DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_outputsecureconnection));
            setActionForInputSlideOfFinishedConversions(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_ActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_ActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_ActionForInputSlideOfFailedConversions);
            setFinishedMoveFolder(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_FinishedMoveFolder);
            setWarningMoveFolder(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_WarningMoveFolder);
            setFailedMoveFolder(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_FailedMoveFolder);
            // Resolution is applied here and in the JPG case only, each from its own settings
            // group.
            setResolutionProperty(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_resolution);
            setBarcodeParsingUseBarcodeProperty(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_ServerSideBarcodeParsingUseBarcode);
            setChangeOutputCompression(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_ChangeOutputMrxsCompression);
            setSelectedOutputCompressionType(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(DefaultParameters.DirMonTiffInput.Default.DirMonTiffInput_JpegInMrxsCompressionRate);
            return;
         // This case mirrors the TIFF case with the image settings group: it sets resolution and
         // the compression group, and leaves anonymisation and rotation unchanged.
         case SlideFormat.JPG:
            m_connectionSelectedOutput = new ServerConnection
            {
               server = DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputserver,
               username = DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputusername,
               password = PasswordProtection.Unprotect(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputpassword),
               secure = DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputsecureconnection,
               utilization = DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outpututilization,
               client = null
            };
            // Output type 0 ticks the local and direct-folder checkboxes, and type 1 connects, as
            // in the TIFF case.
            if (DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputtype == 0)
            {
               chbxLocalOutput.IsChecked = new bool?(true);
               chbxServerDirectFolder.IsChecked = new bool?(true);
            }
            else if (DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputtype == 1)
            {
               chbxServerOutput.IsChecked = new bool?(true);
               ConnectionPoolSingleton.Instance.BeginConnectServer(m_connectionSelectedOutput.server, m_connectionSelectedOutput.username, m_connectionSelectedOutput.password, m_connectionSelectedOutput.secure, m_connectionSelectedOutput.utilization, delegate (string servername1, string username1, string password1, bool secureconnection1, int utilization1, string fullservername1, string sessionid1, int connectionresult1, object connection1)
               {
                  if (connectionresult1 == (int)ConnectionPool.ConnectionResult.Ok)
                  {
                     HandleEndConnectServer((ClCHand.wrapper.SeClientConnectionHandler)connection1, DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputserverfolder, DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputservertype == 0);
                  }
               });
            }
            setOutputFormatProperty((SlideFormat)DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputformat);
            setOutputFolder(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputfolder);
            setOutputServer(CreateServerDisplayName(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputserver, DefaultParameters.DirMonImageInput.Default.DirMonImageInput_outputsecureconnection));
            setActionForInputSlideOfFinishedConversions(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_ActionForInputSlideOfFinishedConversions);
            setActionForInputSlideOfWarningConversions(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_ActionForInputSlideOfWarningConversions);
            setActionForInputSlideOfFailedConversions(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_ActionForInputSlideOfFailedConversions);
            setFinishedMoveFolder(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_FinishedMoveFolder);
            setWarningMoveFolder(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_WarningMoveFolder);
            setFailedMoveFolder(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_FailedMoveFolder);
            // The stored resolution is passed on unchanged, as in the TIFF case.
            setResolutionProperty(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_resolution);
            setBarcodeParsingUseBarcodeProperty(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_ServerSideBarcodeParsingUseBarcode);
            setChangeOutputCompression(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_ChangeOutputMrxsCompression);
            setSelectedOutputCompressionType(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_SelectedOutputMrxsCompressionType);
            setSelectedOutputCompressionFactor(DefaultParameters.DirMonImageInput.Default.DirMonImageInput_JpegInMrxsCompressionRate);
            return;
         // Formats with no case return without touching any field or control, so the window keeps
         // the values from its previous state or from an earlier call.
         default:
            return;
      }
   }
}
}
