/*
 * Configures a slide-conversion engine from a queued command and walks server folder trees for
 * slides. ConvertSearchServerSubfolder lists the children of one server folder. If that listing
 * throws, it retries once over a reattached or newly opened pooled connection. It builds a
 * FolderData for each child that passes the rights check, reads that child's folder parameters,
 * and passes it to SlideSearchServer, saving and restoring the output-folder fields around that
 * call. SetSettings configures an ISlideConverter: it first sets input and output paths and slide
 * objects for the command's source and destination types, then calls the smaller SetConvert*
 * helpers only for the format pairs each applies to. Some helpers write the same converter
 * properties, so the call order in SetSettings decides which value is left in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using ClCHand.wrapper;
using Converter;

using SlideIO.wrapper;
using SlideAC.wrapper;
using SlideReaderTDH.wrapper;
using SlideConverter2.wrapper;

using System.IO.Pipes;
using SlideConverterManagedInterface;

namespace Converter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The folder must already carry id, path, serverpath, directorypath and a non-null
        /// folderhierarchy, because every child copies or extends these values. The stop flag is
        /// only checked between children, so a stop request ends the loop before the next child
        /// rather than inside SlideSearchServer.
        /// </summary>
        private void ConvertSearchServerSubfolder(Command c, FolderData folder, String outputserverfolderid)
        {
            var sId = folder.id;

            // A null connection ends the call with an exception before anything is listed.
            ClCHand.wrapper.SeClientConnectionHandler clientConnection = GetInputConnection(c);
            if (clientConnection == null)
                throw new Exception("Input Connection Failed");

            object objids, objnames, objrights, objReserved1, objReserved2, objReserved3, objtypes;
            // The listing gets one retry. After the first failure the error's HResult goes to the
            // pool along with the connection. A command with a session id reattaches to that
            // session. Otherwise the pooled entry is dropped and a fresh login is made with the
            // stored password. A second failure is not retried and surfaces only as
            // "GetSubFolderList Failed", without the inner exception.
            try
            {
                clientConnection.GetSubFolderList(sId, false, out objids, out objnames, out objrights, out objReserved1, out objReserved2, out objReserved3, out objtypes);
            }
            catch (Exception err)
            {
                // Maybe disconnect happened in the meantime
                ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)err.HResult, clientConnection);
                if (c.InputSlide.sessionid != null)
                {
                    clientConnection = ConverterService.ConnectionPoolSingleton.Instance.AttachSession(c.InputSlide.sessionid, c.InputSlide.servername,
                        c.InputSlide.secureconnection, c.InputSlide.utilization);
                }
                else
                {
                    // The pooled entry for this server, user, security and utilization key is
                    // removed before ConnectServer is called with the same key and the stored
                    // password.
                    ConverterService.ConnectionPoolSingleton.Instance.RemoveConnection(c.InputSlide.servername, c.InputSlide.username, c.InputSlide
                        .secureconnection, c.InputSlide.utilization);
                    string slotError, description;
                    ConverterService.ConnectionPool.ConnectionResult connectionResult;
                    clientConnection = ConverterService.ConnectionPoolSingleton.Instance.ConnectServer(c.InputSlide.servername, c.InputSlide.username, c
                        .InputSlide.password, c.InputSlide.secureconnection, c.InputSlide.utilization, out slotError, out description, out connectionResult);
                }
                // A null connection from either branch ends the walk here, so the second listing
                // below always runs on a non-null handler.
                if (clientConnection == null)
                    throw new Exception("AttachSession or ConnectServer Failed");
                try
                {
                    clientConnection.GetSubFolderList(sId, false, out objids, out objnames, out objrights, out objReserved1, out objReserved2, out objReserved3, out objtypes);
                }
                catch
                {
                    throw new Exception("GetSubFolderList Failed");
                }

            }
            // The outputs arrive as untyped objects and are cast with as. If objids is not a
            // string array, ids is null, the loop is skipped, and the folder behaves as if it had
            // no subfolders.
            String[] ids = objids as string[];
            String[] names = objnames as string[];
            int[] types = objtypes as int[];
            // The rights array is read as rights[1, k, i], where k 0 to 3 feed read, write, save
            // and underdelete for child i, as assigned below. Only the first index value 1 is ever
            // read.
            object[,,] rights = objrights as object[,,];

            if (ids != null)
                for (int i = 0; i < ids.Length; i++)
                {

                    if (m_bStopAll)
                        break;



                    // Only children whose underdelete value prints as "0" are processed. For
                    // example, if rights[1, 3, 2] is "1", child 2 is skipped and the loop moves on
                    // to child 3.
                    if (rights[1, 3, i].ToString() == "0")
                    {
                        var sSubFolder_id = ids[i].ToString();

                        var _Folderdata = new FolderData();
                        _Folderdata.id = sSubFolder_id;
                        _Folderdata.name = names[i];
                        _Folderdata.displayname = names[i];
                        // The integer type code is cast straight into FolderType, so its values
                        // must line up with that enum.
                        _Folderdata.type = (FolderType)types[i];
                        // int.Parse throws on a non-numeric rights value. Nothing here catches it,
                        // so it ends the whole walk, not just this child.
                        _Folderdata.read = int.Parse(rights[1, 0, i].ToString());
                        _Folderdata.write = int.Parse(rights[1, 1, i].ToString());
                        _Folderdata.save = int.Parse(rights[1, 2, i].ToString());
                        _Folderdata.underdelete = int.Parse(rights[1, 3, i].ToString());
                        _Folderdata.parent = folder;
                        // The connection settings and credentials come from the command's input
                        // server folder, so every child carries the same server, user, security
                        // and utilization values.
                        _Folderdata.servername = c.InputServerFolder.servername;
                        _Folderdata.username = c.InputServerFolder.username;
                        _Folderdata.password = c.InputServerFolder.password;
                        _Folderdata.secureconnection = c.InputServerFolder.secureconnection;
                        _Folderdata.utilization = c.InputServerFolder.utilization;
                        _Folderdata.folderloaded = false;
                        _Folderdata.slidesloaded = false;
                        // Paths grow by one segment per level. A parent path "/A" and a child
                        // named "B" give "/A/B". directorypath is built the same way, while
                        // serverpath is inherited unchanged.
                        _Folderdata.path = folder.path + "/" + _Folderdata.name;
                        _Folderdata.IsSelected = false;
                        // The folder gets a single FT_NULL item while folderloaded and
                        // slidesloaded are both false, so it holds a placeholder instead of real
                        // subfolders.
                        _Folderdata.Items.Add(new FolderData() { type = FolderType.FT_NULL });
                        _Folderdata.serverpath = _Folderdata.parent.serverpath;
                        _Folderdata.directorypath = _Folderdata.parent.directorypath + "/" + _Folderdata.name;

                        // get other folder params
                        ISeClientConnectionHandler2 cch = (ISeClientConnectionHandler2)clientConnection;
                        // All eight parameter codes are requested in one call. The result is then
                        // read only at fixed positions 6 and 7 of its second dimension, which are
                        // the last two entries of this eight-entry request.
                        int[] FP_type = {
                                           1, 2,  3,
                                           4,  5,  6,
                                           7,  8
                                       };
                        object obj1 = null, objvalues = null, obj4 = null;
                        // Unlike the listing, this call gets no retry. On failure the connection
                        // may be dropped from the pool, and the exception abandons the remaining
                        // siblings too.
                        try
                        {
                            cch.GetFolderParams(_Folderdata.id, FP_type, out obj1, out objvalues, out obj4);
                        }
                        catch (Exception err)
                        {
                            // Maybe disconnect happened in the meantime
                            ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)err.HResult, clientConnection);

                            throw new Exception("GetFolderParams Failed");
                        }
                        cch = null;

                        object[,] values = objvalues as object[,];
                        string objIsSkannerFolder = values[1, 6].ToString();

                        var bIsScannerFolder = int.Parse(objIsSkannerFolder) == 1;

                        // When the command anonymizes slides, the folder description is blanked so
                        // the server's text does not reach the output.
                        string sFolderDescription = (c.swAnonymizeSlide == true) ? string.Empty : values[1, 7].ToString();


                        _Folderdata.description = sFolderDescription;


                        //Tag the folder with its hierarchy
                        _Folderdata.folderhierarchy = new List<FolderHierarchy>();
                        // The child's hierarchy copies the parent's entries and then appends
                        // itself. Count is read after AddRange, so the new entry's id is its
                        // 1-based depth. For example, a parent with 2 entries gives the child 3
                        // entries, and its own entry has id 3.
                        _Folderdata.folderhierarchy.AddRange(folder.folderhierarchy);
                        _Folderdata.folderhierarchy.Add(new FolderHierarchy() { id = _Folderdata.folderhierarchy.Count + 1, folder = _Folderdata });
                        // Both output-folder fields are saved before SlideSearchServer and
                        // restored after it. This way each sibling starts from the same output
                        // folder, whatever the previous child's search changed.
                        string sOldOutputPath = m_strOutputFolder;
                        string sOldOutputPathCorrected = m_strOutputFolderCorrected;

                        // The same outputserverfolderid is passed to every child, however deep.
                        SlideSearchServer(c, _Folderdata, outputserverfolderid);

                        //Restore output path
                        m_strOutputFolder = sOldOutputPath;
                        m_strOutputFolderCorrected = sOldOutputPathCorrected;

                    }
                    else
                        continue;

                }
        }
        /// <summary>
        /// Copies the command's input format onto the converter. NDPI and JPG act as family values,
        /// and the concrete format is chosen from the input path's lower-cased extension. For
        /// example, JPG with "scan.TIFF" gives ".tiff" and so TIFF. An extension not listed, or an
        /// input format not listed, leaves InputSlideFormat as it was.
        /// </summary>
        public void SetConvertInputformat(ISlideConverter converter, Command c)
        {
            switch (c.InputFormat)
            {
                case SlideFormat.MRXS: converter.InputSlideFormat = SlideFormat.MRXS; break;
                case SlideFormat.SVS: converter.InputSlideFormat = SlideFormat.SVS; break;
                case SlideFormat.NDPI:
                    switch (Path.GetExtension(c.InputSlide.path).ToLower())
                    {
                        case ".ndpi": converter.InputSlideFormat = SlideFormat.NDPI; break;
                        case ".vms": converter.InputSlideFormat = SlideFormat.VMS; break;
                        case ".vmu": converter.InputSlideFormat = SlideFormat.VMU; break;
                        case ".ndpis": converter.InputSlideFormat = SlideFormat.NDPIS; break;
                    }
                    break;

                case SlideFormat.JPG:
                    switch (Path.GetExtension(c.InputSlide.path).ToLower())
                    {
                        case ".jpg": converter.InputSlideFormat = SlideFormat.JPG; break;
                        case ".png": converter.InputSlideFormat = SlideFormat.PNG; break;
                        case ".bmp": converter.InputSlideFormat = SlideFormat.BMP; break;
                        case ".jp2": converter.InputSlideFormat = SlideFormat.JP2; break;
                        case ".tif": converter.InputSlideFormat = SlideFormat.TIFF; break;
                        case ".tiff": converter.InputSlideFormat = SlideFormat.TIFF; break;
                    }
                    break;
                case SlideFormat.ROCHE:
                    converter.InputSlideFormat = SlideFormat.ROCHE;
                    break;
                case SlideFormat.ISYNTAX:
                    converter.InputSlideFormat = SlideFormat.ISYNTAX;
                    break;
                case SlideFormat.OME_TIFF:
                    converter.InputSlideFormat = SlideFormat.OME_TIFF;
                    break;
                case SlideFormat.MICRO_CT:
                    converter.InputSlideFormat = SlideFormat.MICRO_CT;
                    break;
                case SlideFormat.DICOM:
                    converter.InputSlideFormat = SlideFormat.DICOM;
                    break;
            }
        }
        /// <summary>
        /// Only these six output formats are copied. Any other value, such as SIMPLE_TIFF or NDPI,
        /// leaves OutputSlideFormat unchanged.
        /// </summary>
        public void SetConvertOutputformat(ISlideConverter converter, Command c)
        {
            switch (c.OutputFormat)
            {
                case SlideFormat.MRXS: converter.OutputSlideFormat = SlideFormat.MRXS; break;
                case SlideFormat.SVS: converter.OutputSlideFormat = SlideFormat.SVS; break;
                case SlideFormat.ROCHE: converter.OutputSlideFormat = SlideFormat.ROCHE; break;
                case SlideFormat.TIFF: converter.OutputSlideFormat = SlideFormat.TIFF; break;
                case SlideFormat.DICOM: converter.OutputSlideFormat = SlideFormat.DICOM; break;
                case SlideFormat.ANNOTATION_XML: converter.OutputSlideFormat = SlideFormat.ANNOTATION_XML; break;
            }
        }
        /// <summary>
        /// SetSettings uses this only for SVS and ROCHE output. The compression type is applied
        /// only when the change switch is set, and the factor only for type 3. UseEnhancedColors
        /// becomes true whether or not the switch is set.
        /// </summary>
        public void SetConvertTiffCompression(ISlideConverter converter, Command c)
        {
            if (c.swTiffCompressionChange)
            {
                converter.OutputCompressionType = c.swTiffCompressionType;
                if (c.swTiffCompressionType == 3)
                    converter.OutputCompressionFactor = c.swTiffCompressionRate;

            }

            converter.UseEnhancedColors = true;
        }

        /// <summary>
        /// Does nothing when the change switch is off. Type 2 sets no factor, and any type other
        /// than 2, 3 or 5 leaves the converter's compression untouched.
        /// </summary>
        public void SetConvertOutputCompression(ISlideConverter converter, Command c)
        {
            if (!c.swChangeOutputCompression)
                return;

            if (c.swSelectedOutputCompressionType == 3)
            {				// Image Quality
                converter.OutputCompressionType = 3;
                converter.OutputCompressionFactor = c.swSelectedOutputCompressionFactor;
            }
            else if (c.swSelectedOutputCompressionType == 2)
            {		// Lossless
                converter.OutputCompressionType = 2;
            }
            else if (c.swSelectedOutputCompressionType == 5)
            {
                converter.OutputCompressionType = 5;      //WebP
                converter.OutputCompressionFactor = c.swSelectedOutputCompressionFactor;
            }
        }

        /// <summary>
        /// The tiled-TIFF mode is always copied, but the factor only when the mode is 0.
        /// swTiledTiffColor equal to 1 turns RGB tiles off. Any other value, including 0, turns
        /// them on.
        /// </summary>
        public void SetConvertTiledTiffCompression(ISlideConverter converter, Command c)
        {
            converter.TiledTiffOutputCompressionMode = c.swTiledTiffCompressionType;
            if (c.swTiledTiffCompressionType == 0)
                converter.OutputCompressionFactor = c.swTiledTiffCompressionRate;
            converter.TiledTiffWriteRGBTiles = (c.swTiledTiffColor == 1) ? false : true;
        }

        public void SetConvertTiffType(ISlideConverter converter, Command c)
        {
            converter.TiffType = c.swTiffType;
        }

        public void SetConvertTiffZeroBasedIndex(ISlideConverter converter, Command c)
        {
            converter.TiledTiffUseZeroBasedIndexInNames = c.swTiffZeroBasedIndex;
        }

        /// <summary>
        /// Any nonzero file-generation value enables enhanced colors, and 0 disables them. For TIFF
        /// output this is the only helper that writes UseEnhancedColors.
        /// </summary>
        public void SetConvertTiffWritePseudoColorizedTiles(ISlideConverter converter, Command c)
        {
            converter.UseEnhancedColors = (c.swTiledTiffFileGeneration == 0) ? false : true;
        }

        public void SetConvertWriteNonTiledTiff(ISlideConverter converter, Command c)
        {
            converter.NonTiledTiffOutput = c.swNonTiledTiffOutput;
            converter.NonTiledTiffAutoSelectZoomLevel = c.swNonTiledTiffAutoSelectZoomLevel;
        }

        /// <summary>
        /// SetSettings calls this only for NDPI input.
        /// </summary>
        public void SetConvertHamamatsuColor(ISlideConverter converter, Command c)
        {
            converter.Brightness = c.swHamaBrightness;
            converter.Contrast = c.swHamaContrast;
            converter.Gamma = c.swHamaGamma;
        }

        /// <summary>
        /// Uses fixed values for processing mode, priority and distribution strategy, with thread
        /// limits taken from the window's fields. SetSettings overwrites the priority of 0 right
        /// afterwards through SetConvertThreadPriority.
        /// </summary>
        public void SetConvertMultithreadingParams(ISlideConverter converter, Command c)
        {
            converter.MultiThreadedProcessing = true;
            converter.ThreadPriority = 0;
            converter.ThreadDistributionStrategyAmongGroups = 1;
            converter.MaxNumberOfThreads = m_nMaxNrOfThreads;
            converter.NumberOfWorkingThreads = m_nCurNrOfWorkingThreads;
        }

        public void SetConvertThreadPriority(ISlideConverter converter, int value)
        {
            converter.ThreadPriority = value;
        }

        /// <summary>
        /// Changes only the working-thread count and leaves the other threading properties from
        /// SetConvertMultithreadingParams as they are.
        /// </summary>
        public void SetConvertThreadCount(ISlideConverter converter, int value)
        {
            converter.NumberOfWorkingThreads = value;
        }

        /// <summary>
        /// SetSettings applies the resolution pair only for JPG-family input.
        /// </summary>
        public void SetConvertResolution(ISlideConverter converter, Command c)
        {
            converter.ResolutionX = c.swXResolution;
            converter.ResolutionY = c.swYResolution;
        }

        /// <summary>
        /// Rotation is set to 90 only for ISYNTAX, SVS or NDPI input when swRotate is on. Otherwise
        /// Rotation is not written here. The preview image is assigned on every call, whatever the
        /// formats.
        /// </summary>
        public void SetConvertOther(ISlideConverter converter, Command c)
        {
            if (c.InputFormat == SlideFormat.ISYNTAX || c.InputFormat == SlideFormat.SVS || c.InputFormat == SlideFormat.NDPI)
                if (c.swRotate)
                    converter.Rotation = 90;

            if (c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.SVS || c.InputFormat == SlideFormat.NDPI || c.InputFormat == SlideFormat.DICOM
                || c.InputFormat == SlideFormat.ISYNTAX || c.InputFormat == SlideFormat.ROCHE
                || c.InputFormat == SlideFormat.OME_TIFF || c.InputFormat == SlideFormat.MICRO_CT)
            {

                // AnonymizeSlide is written only when the switch is on, so this method only ever
                // sets it to true and never to false.
                if (c.OutputFormat == SlideFormat.MRXS || c.OutputFormat == SlideFormat.SVS || c.OutputFormat == SlideFormat.NDPI || c.OutputFormat == SlideFormat.DICOM ||
                    c.OutputFormat == SlideFormat.ROCHE || c.OutputFormat == SlideFormat.TIFF || c.OutputFormat == SlideFormat.SIMPLE_TIFF)
                    if (c.swAnonymizeSlide)
                        converter.AnonymizeSlide = c.swAnonymizeSlide;



            }




            if (c.swTransferOnly)
                converter.SlideTransferOnly = true;

            // ExtendedFocusOnly is copied only for MRXS or DICOM input going to MRXS, DICOM, TIFF
            // or SIMPLE_TIFF output.
            if (c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM)
            {
                if (c.OutputFormat == SlideFormat.MRXS || c.OutputFormat == SlideFormat.DICOM ||
                    c.OutputFormat == SlideFormat.TIFF || c.OutputFormat == SlideFormat.SIMPLE_TIFF)
                    converter.ExtendedFocusOnly = c.swExtendedFocusOnly;
            }

            converter.GeneratedPreviewImage = c.ThumbnailImage;
            converter.GeneratedPreviewImageFillClientArea = true;


        }

        /// <summary>
        /// The first group of settings is shared by every DICOM output. The connection settings
        /// then depend on the destination. A classic DICOM server uses its port, AET and AEC.
        /// STOW-RS reuses the same properties with port 0, the user name in the AET and the
        /// password in the AEC, and it is the only branch that sets a timeout. Every other output
        /// type gets port -1.
        /// </summary>
        public void SetConvertDicom(ISlideConverter converter, Command c)
        {
            converter.DicomMaxFrameNumberPerConcatenationInstance = c.swDicomMaxFrame;
            converter.DicomUseBasicOffsetTable = c.swDicomBasicOffset;
            converter.DicomIsUseExtendedOffsetTable = c.swDicomUseExtendedOffsetTable;

            converter.DicomIsConvertAnnotations = c.swDicomConvertAnnotations;
            converter.DicomPixelSizeAccuracyInDecimalDigits = c.swDicomPixelAcc;
            converter.DicomXYOffsetAccuracyInDecimalDigits = c.swDicomXYAcc;
            converter.DicomZOffsetAccuracyInDecimalDigits = c.swDicomDepthAcc;
            converter.DicomPlanePositionIsShared = c.swDicomPlanePos;
            converter.DicomOpticalPathIdentificationIsShared = c.swDicomOpticalRef;
            converter.DicomTilePoolSize = c.swDicomTilePool;

            converter.DicomSubformatCombined = c.swDicomSubtype;
            if (c.OutputType == FileType.FT_DICOM_SERVER)
            {
                converter.DicomScpTcpIpPort = c.swDicomScpTcpIpPort;
                converter.DicomScpAet = c.swDicomScpAet;
                converter.DicomScpAec = c.swDicomScpAec;

                converter.DicomSendingThreadLimit = c.swDicomSendingThreadLimit;
                converter.DicomPerformHardStop = c.swDicomPerformHardStop;
            }
            else if (c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
            {
                converter.DicomScpTcpIpPort = 0;
                converter.DicomScpAet = c.swDicomStowRsUserName;
                converter.DicomScpAec = c.swDicomStowRsPassword;

                converter.DicomSendingThreadLimit = c.swDicomStowRsSendingThreadLimit;
                converter.DicomPerformHardStop = c.swDicomStowRsPerformHardStop;
                converter.DicomConnectionTimeoutInSeconds = c.swDicomStowRsTimeoutInSeconds;
            }
            else
            {
                converter.DicomScpTcpIpPort = -1;
            }
        }
        /// <summary>
        /// Circle maps to Circle, and every other annotation type is sent as Polygon.
        /// annotationdata must be non-null; SetSettings checks this before calling.
        /// </summary>
        public void SetConvertExportAnnotationPerSlide(ISlideConverter converter, Command c)
        {



            converter.SetAnnotation(
             c.InputSlide.annotationdata.type == AnnotationType.Circle ? SlideConverterManagedInterface.AnnotationType.Circle : SlideConverterManagedInterface.AnnotationType.Polygon,
             c.InputSlide.annotationdata.annotationname,
             c.InputSlide.annotationdata.annotationid,
             c.InputSlide.annotationdata.annotationcoords);
        }
        public void SetConvertArchiveAnnotations(ISlideConverter converter, Command c)
        {
            converter.ArchiveAnnotations = c.swArchiveAnnotations;
        }

        public void SetExportAnnotationMetadata(ISlideConverter converter, Command c)
        {
            converter.ExportAnnotationMetadata = c.swExportAnnotationMetadata;
        }
        public void SetConvertZoomlevelResolution(ISlideConverter converter, Command c)
        {
            converter.TiledTiffSelectedZoomLevel = c.swZoomlevelResolution;
        }

        /// <summary>
        /// Width and height are both set from the one size value, so output tiles are always
        /// square. SetSettings applies this only for MRXS input going to DICOM.
        /// </summary>
        public void SetConvertOutputTileSize(ISlideConverter converter, Command c)
        {
            converter.OutputTileWidth = c.swOutputTileSize;
            converter.OutputTileHeight = c.swOutputTileSize;
        }

        /// <summary>
        /// The slicing direction is always copied. Binning and the per-instance frame limit are set
        /// only for DICOM output.
        /// </summary>
        public void SetConvertMicroCT(ISlideConverter converter, Command c)
        {
            converter.VolumeSlicingDirection = c.swVolumeSlicingDirection;

            if (c.OutputFormat == SlideFormat.DICOM)
            {
                converter.VolumeBinning = c.swVolumeBinning;

                // When the override switch is off, the frame limit is written as 0. For example,
                // with the override off and a limit of 500, the converter gets 0; with the
                // override on, it gets 500.
                converter.CTDicomMaxFrameCountPerInstance = c.swCTDicomOverrideDefaultMaxFrameCountPerInstance ? c.swCTDicomMaxFrameCountPerInstance : 0;
            }
        }

        /// <summary>
        /// Paths and slide objects are set first, then the format mapping, then format-specific
        /// helpers. If a local MRXS input has no opened slide, the method sets c.Status to
        /// MissingInput and returns before any output or format setting. The caller therefore has
        /// to check the status before converting.
        /// </summary>
        public void SetSettings(ISlideConverter converter, Command c)
        {
            // An MRXS file is generated only for MRXS output written locally. Every other
            // combination sets it to false.
            converter.GenerateMRXSFile = (c.OutputFormat == SlideFormat.MRXS && c.OutputType == FileType.FT_LOCAL) ? true : false;

            if (c.InputType == FileType.FT_LOCAL)
            {
                // Local non-MRXS input needs only a path. Local MRXS input also needs the already
                // opened slide object in m_slideInput.
                if (c.InputFormat != SlideFormat.MRXS)
                {
                    converter.InputSlidePath = c.InputSlide.path;
                    converter.RemnantInputSlide = m_slideInputRemnant;
                }
                else
                {
                    if (m_slideInput != null)
                    {
                        converter.InputSlidePath = c.InputSlide.path;
                        converter.InputSlide = m_slideInput;
                        converter.RemnantInputSlide = m_slideInputRemnant;
                    }
                    else
                    {
                        c.Status = ConvertStatus.MissingInput;
                        return;
                    }
                }
                // The time-series index is set only for local input and is never reached on the
                // MissingInput path.
                converter.SourceTimeSeriesIndex = c.InputSlide.time_series_index;
            }
            else if (c.InputType == FileType.FT_CC_SERVER)
            {


                string InvalidFileNameChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                Regex removeInvalidChars = new Regex(string.Format("[{0}]", Regex.Escape(InvalidFileNameChars)));


                // Server input uses the slide's name, not a path, with invalid characters replaced
                // through ReplaceInvalidCharacters before it becomes InputSlidePath.
                string corrected_path = c.InputSlide.name;
                ReplaceInvalidCharacters(ref corrected_path);
                converter.InputSlidePath = corrected_path;

                converter.InputSlide = m_slideInput;
                converter.RemnantInputSlide = m_slideInputRemnant;

                if (c.InputSlide != null)
                {
                    // The pooled connection is looked up by server, user, security and
                    // utilization. If none is found, InputConnection and ConnectionID stay unset
                    // here.
                    SeClientConnectionHandler conn = ConverterService.ConnectionPoolSingleton.Instance.GetConnection(c.InputSlide.servername, c.InputSlide.username,
                        c.InputSlide.secureconnection, c.InputSlide.utilization);
                    if (conn != null)
                    {
                        converter.InputConnection = conn;
                        converter.ConnectionID = c.InputSlide.id;
                    }
                }

            }

            var outputfilename = c.OutputFile;
            if (c.OutputType == FileType.FT_LOCAL)
            {
                if (c.OutputFormat != SlideFormat.MRXS)
                {
                    converter.OutputSlidePath = outputfilename;
                }
                else
                {

                    string sOutputFileName;
                    string sDescription;

                    // Anonymized output uses "Anonymized" for both name and description. Otherwise
                    // the name is the path's last segment. A path ending in a separator yields an
                    // empty name and falls back to "Default", so "C:\out\" gives "Default".
                    if (c.swAnonymizeSlide)
                    {
                        sOutputFileName = "Anonymized";
                        sDescription = "Anonymized";

                    }
                    else
                    {
                        sOutputFileName = Path.GetFileName(outputfilename);
                        if (sOutputFileName == string.Empty)
                            sOutputFileName = "Default";
                        sDescription = "Default";
                    }

                    // A new output slide replaces m_slideOutput each time this branch runs. It is
                    // created with a fresh GUID wrapped in braces as its identifier and zero for
                    // both numeric arguments.
                    m_slideOutput = new SlideIO.wrapper.SeSlideInOut();

                    m_slideOutput.CreateSlide(outputfilename, "{" + Guid.NewGuid().ToString() + "}", sOutputFileName, sDescription, 0, 0);
                    converter.OutputSlidePath = outputfilename;
                    converter.OutputSlide = m_slideOutput;

                }
            }
            else if (c.OutputType == FileType.FT_CC_SERVER)
            {
                // Server output uses the target folder's path and the m_slideOutput already held
                // by the window; nothing here creates it.
                converter.OutputSlidePath = c.OutputServerFolder.path;
                converter.OutputSlide = m_slideOutput;
            }
            else if (c.OutputType == FileType.FT_DICOM_SERVER)
            {
                // For DICOM destinations the output path holds the host name or the STOW-RS URL,
                // not a file path.
                converter.OutputSlidePath = c.swDicomHostName;
            }
            else if (c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
            {
                converter.OutputSlidePath = c.swDicomStowRsURL;
            }
            SetConvertInputformat(converter, c);
            SetConvertOutputformat(converter, c);

            if (c.InputFormat == SlideFormat.NDPI)
                SetConvertHamamatsuColor(converter, c);

            if (c.OutputFormat == SlideFormat.SVS || c.OutputFormat == SlideFormat.ROCHE)
            {
                SetConvertTiffCompression(converter, c);
            }

            // && binds tighter than ||, so this covers MRXS output of any input, plus MICRO_CT
            // input going to DICOM.
            if (c.OutputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.MICRO_CT && c.OutputFormat == SlideFormat.DICOM)
                SetConvertOutputCompression(converter, c);

            if (c.OutputFormat == SlideFormat.TIFF)
            {
                SetConvertTiffType(converter, c);
                SetConvertTiffZeroBasedIndex(converter, c);
                SetConvertTiledTiffCompression(converter, c);
                SetConvertZoomlevelResolution(converter, c);
                SetConvertTiffWritePseudoColorizedTiles(converter, c);
                SetConvertWriteNonTiledTiff(converter, c);
            }

            if (c.InputFormat == SlideFormat.JPG)
                SetConvertResolution(converter, c);

            // Priority is set after the multithreading defaults so that m_nThreadPriority replaces
            // their fixed value of 0.
            SetConvertMultithreadingParams(converter, c);
            SetConvertThreadPriority(converter, m_nThreadPriority);

            SetConvertOther(converter, c);

            if (c.OutputFormat == SlideFormat.DICOM)
                SetConvertDicom(converter, c);

            // For DICOM input converted to MRXS, annotation conversion and its count limit are set
            // directly, because SetConvertDicom runs only for DICOM output.
            if (c.InputFormat == SlideFormat.DICOM && c.OutputFormat == SlideFormat.MRXS)
            {
                converter.DicomIsConvertAnnotations = c.swDicomConvertAnnotations;
                converter.MaxNumberOfTransferredAnnotations = c.swMaxNumberOfTransferredAnnotations;
            }
            // Annotations are archived only when the slide has no per-slide annotation data. When
            // that data exists, the per-slide export below is used instead.
            if (c.InputFormat == SlideFormat.MRXS && c.OutputFormat == SlideFormat.MRXS && c.swArchiveAnnotations && c.InputSlide.annotationdata == null)
                SetConvertArchiveAnnotations(converter, c);

            // The annotation-metadata export flag is copied only for MRXS input written to a local
            // destination.
            if (c.InputFormat == SlideFormat.MRXS && c.OutputType == FileType.FT_LOCAL)
                SetExportAnnotationMetadata(converter, c);

            // A per-slide annotation is passed to the converter only for MRXS or DICOM input that
            // carries annotation data.
            if (c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM)
            {
                if (c.InputSlide.annotationdata != null)
                    SetConvertExportAnnotationPerSlide(converter, c);
            }
            if (c.InputFormat == SlideFormat.MRXS && c.OutputFormat == SlideFormat.DICOM)
                SetConvertOutputTileSize(converter, c);

            if (c.InputFormat == SlideFormat.MICRO_CT)
                SetConvertMicroCT(converter, c);

            // remove dx specific attributes from the attribute file if convering from server to local
            if (c.InputFormat == SlideFormat.MRXS &&
                c.OutputFormat == SlideFormat.MRXS &&
                c.InputType == FileType.FT_CC_SERVER &&
                c.InputSlide != null &&
                c.InputSlide.utilization != 0 && // currently only for AP folders, not RCE
                (c.OutputType == FileType.FT_LOCAL ||
                c.OutputType == FileType.FT_CC_SERVER && c.OutputServerFolder != null && c.OutputServerFolder.utilization == 0 // currently only for AP folders, not RCE
                ))
            {
                // Set only for MRXS server input with nonzero utilization, going either to a local
                // destination or to a server folder whose utilization is 0.
                converter.RemoveDXSpecific = true;
            }
        }

        bool QueueHasNotConnectedItems { get; set; }

        ConverterService.DirectoryMonitor DirMonitor { get; set; }

        public int OrderNumber { get; set; }

        public bool SlideIsDirectory { get; set; }
        public bool ExpectDedicatedMasterFiles { get; set; }

        public String switch_to_local { get; set; }
        public String switch_to_server { get; set; }
        public String switch_to_viewer { get; set; }
        /// <summary>
        /// Static, so the value is shared by all MainWindow instances rather than held per window.
        /// </summary>
        public static FolderData selectedserverfolderbeforerefresh { get; set; }
        public static FolderData selectedserverfolder { get; set; }

    }
}
