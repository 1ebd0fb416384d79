/*
 * Sets up and finishes one slide conversion for the main window. InitUpload prepares the server
 * output slide: it checks the connections and the target folder and unifies the metadata. It then
 * builds a two-row layer-parameter table with ids in row 0 and values in row 1, creates or reuses
 * the slide, and works out the output path by walking the folder chain. InitDownload opens the
 * server input slide into m_slideInput, retrying once after a reconnect, and replaces the organ
 * and staining values with their server names. The BackgroundWorker handlers run DoConvert off the
 * UI thread, pass on progress and log lines, and on completion disconnect pooled connections that
 * no pending or running command still uses. DoBOTOverFlowEvent re-runs a command after one
 * specific conversion result, up to five times in a row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using ClCHand.wrapper;
using SlideIO.wrapper;
using SlideConverterManagedInterface;

using ConverterService;
using ErrorLog;
using System.Runtime.InteropServices;
using Converter.Common;
using Converter.XliffEnums;
using System.Xml.XPath;
using System.Collections;

namespace Converter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns false after storing a status and message on both c and m_cmdCurrent. It returns
        /// true on success, and also when the server reports the DICOM slide as already unarchived;
        /// in that case m_strOutputSlideID is left empty and the status is Warning.
        /// c.OutputServerFolder is read at once, so it must not be null. For server input,
        /// m_slideInput must already be open (InitDownload) before the scanner hardware id can be
        /// read from it.
        /// </summary>
        private bool InitUpload(Command c)
        {
            // if we get a warning we do not want to stop 
            //to continue processing and to return warning status

            object objGuids = null;
            object objSakmas = null;

            // A server input needs a live input connection even though this method only uses the
            // output handler; without it the command fails before anything is created on the
            // server.
            if (c.InputType == FileType.FT_CC_SERVER && GetInputConnection(c) == null) // in-place direct convert?
            {
                c.Status = ConvertStatus.InitError;
                m_cmdCurrent.Status = ConvertStatus.InitError;
                c.errormessage = App.returnStatusText(ConvertStatus.UploadError);
                return false;
            }

            SeClientConnectionHandler connectionHandler = null;
            // Every later server call (enum lookup, CreateSlide, RenameSlide, folder queries) goes
            // through this one output handler.
            if (c.OutputType == FileType.FT_CC_SERVER)
            {
                connectionHandler = GetOutputConnection(c);
                if (connectionHandler == null)
                {
                    c.Status = ConvertStatus.InitError;
                    m_cmdCurrent.Status = ConvertStatus.InitError;
                    c.errormessage = App.returnStatusText(ConvertStatus.UploadError);
                    return false;
                }
            }

            var uploadHandle = c.OutputServerFolder.id;
            // The folder-id check is skipped only when both hold: the caller is ServerLink and the
            // utilization is Slidecenter. Any other caller or utilization with an empty folder id
            // fails here.
            if (c.InputSlide.caller != CallerApp.ServerLink || c.InputUtilization != (int)SlideMasterModuls.Slidecenter)
            {
                if (uploadHandle == string.Empty)
                {
                    c.Status = ConvertStatus.InitError;
                    m_cmdCurrent.Status = ConvertStatus.InitError;
                    c.errormessage = App.returnStatusText(ConvertStatus.UploadError);
                    return false;
                }
            }

            //check if casecenter output and metadata read, than unify metadata
            if (c.InputType == FileType.FT_LOCAL && (c.OutputFormat == SlideConverterManagedInterface.SlideFormat.MRXS || c.OutputFormat == SlideConverterManagedInterface.SlideFormat.DICOM))
            {
                // Local input converted to MRXS or DICOM has its metadata read from XML, so the
                // barcode, organ, staining and description steps below see unified ccdata.
                ReadFromXmlAndUnifyCCMetadata(c);
            }
            else if (c.InputType == FileType.FT_CC_SERVER && c.OutputType == FileType.FT_CC_SERVER)
            {
                // For a server-to-server copy, the metadata already loaded for the input slide is
                // unified instead of being read from a file.
                UseCurrentAndUnifyCCMetadata(c);
            }

            // Passed unchanged as the layer-count argument of every CreateSlide call below.
            int layerCount = 41;
            //since slidecenter is storing the given values at free slides also in some hard coded layer parameters
            //create additional on the upload step they will be overwritten by slidecenter on copying

            long slideSize = clProjectedSlideSizeInBytesDefault;

            try
            {
                // A fresh GUID in braces, for example "{0f8c...}", is sent as the hash argument of
                // CreateSlide so each new slide gets its own value; the DICOM reuse path sends its
                // own derived id instead.
                string generatedHashCode = "{" + Guid.NewGuid().ToString() + "}";

                // Columns 0 to 8 are the base parameters; a tenth column is added only when a
                // scanner hardware id was found.
                int layerWithAdditionalParametersCount = 9;

                string scannerHardwareId = string.Empty;
                // The hardware id is attempted only for MRXS input. For server input it comes from
                // the already open m_slideInput; for local input the file is opened read-only just
                // for this.
                if (c.InputFormat == SlideFormat.MRXS)
                {
                    //save the scanner hardware id, only available for TDH scans
                    //slide size is available only for TDH and SDPC slides
                    if (c.InputType == FileType.FT_CC_SERVER)
                    {
                        if (m_slideInput != null)
                        {
                            try
                            {
                                // A failed read sets null, which later keeps the column count at
                                // nine instead of failing the upload.
                                scannerHardwareId =
                                    (string)m_slideInput
                                        .get_LayerOtherParamValue("Scan data layer", "SCANNER_HARDWARE_ID");
                            }
                            catch
                            {
                                scannerHardwareId = null;
                            }
                        }
                    }
                    else
                    {
                        // A temporary reader for the local file. CloseSlide runs after the
                        // try/catch, so it is reached whether or not the size and id reads
                        // succeeded.
                        SeSlideInOut iniSlide = new SeSlideInOutClass();
                        try
                        {
                            iniSlide.OpenSlide(c.InputSlide.path, CSeSlideOpenMode.SOMRead);

                            try
                            {
                                // A size read failure falls back to the default projection but
                                // still lets the hardware-id read below run.
                                slideSize = ConverterHelperWrapper.GetSlideSize(c.InputSlide.path);
                            }
                            catch (Exception)
                            {
                                slideSize = clProjectedSlideSizeInBytesDefault;
                            }

                            scannerHardwareId =
                                (string)iniSlide.get_LayerOtherParamValue("Scan data layer", "SCANNER_HARDWARE_ID");
                        }
                        catch
                        {
                            scannerHardwareId = null;
                        }

                        iniSlide.CloseSlide();
                    }
                }

                // Both null and empty mean no id, so the table stays at nine columns and the check
                // at the tenth column is skipped.
                if (scannerHardwareId != null && scannerHardwareId != string.Empty)
                    layerWithAdditionalParametersCount++;

                // Row 0 holds parameter ids and row 1 their values. Columns 6 to 8 are filled only
                // when their optional value applies, so otherwise both rows stay null there when
                // passed to CreateSlide.
                var layers = new object[2, layerWithAdditionalParametersCount];
                //metadata layer
                layers[0, 0] = (int)ConstLayerParams.LAYERPARAM_LAYERTYPE;
                // The first five columns always get the same fixed placeholder values; the barcode
                // in column 5 is chosen below.
                layers[1, 0] = 0;

                layers[0, 1] = (int)ConstLayerParams.LAYERPARAM_LAYERNAME;
                //scan data layer
                layers[1, 1] = string.Empty;

                layers[0, 2] = (int)ConstLayerParams.LAYERPARAM_SLIDESIZE;
                layers[1, 2] = 0.0;

                layers[0, 3] = (int)ConstLayerParams.LAYERPARAM_CONTENTID;
                layers[1, 3] = "Converting";

                layers[0, 4] = (int)ConstLayerParams.LAYERPARAM_MODIFIEDBY;
                layers[1, 4] = 67;

                // Only the parameter id is set here; the value is written at column 5 once the
                // barcode source below has been decided.
                layers[0, 5] = (int)ConstLayerParams.LAYERPARAM_SMBARCODE;

                string slideBarcode = string.Empty;
                // MRXS barcode: server input takes the ccdata barcode or empty. Local input in
                // barcode-source or individual-folder mode takes ccdata, or else reads it from the
                // slide's scan data layer. Any other mode takes ccdata, or else a regex match on
                // the file name.
                if (c.InputFormat == SlideFormat.MRXS)
                {
                    if (c.InputType == FileType.FT_CC_SERVER)
                    {
                        slideBarcode = c.InputSlide.ccdata == null || c.InputSlide.ccdata.barcode == null
                            ? string.Empty
                            : c.InputSlide.ccdata.barcode;
                    }
                    else
                    if (c.OutputBarcodeSource == BarcodeSource.BCS_BARCODE || c.OutputServerFolderType == ServerFolderType.SFT_INDIVIDUAL)
                    {
                        if (c.InputSlide.ccdata != null)
                        {
                            // When ccdata exists but has no barcode, this stores null rather than
                            // falling back to the slide file.
                            slideBarcode = c.InputSlide.ccdata.barcode;
                        }
                        else
                        {
                            //get barcode from slide
                            //create dummy tdh slide
                            SeSlideInOut inputSlide = new SeSlideInOutClass();

                            try
                            {
                                inputSlide.OpenSlide(c.InputSlide.path, CSeSlideOpenMode.SOMRead);
                                // If opening or reading fails, the empty initial value from above
                                // remains.
                                slideBarcode =
                                    (string)inputSlide
                                        .get_LevelOtherParamValue("Scan data layer",
                                            "ScanDataLayer_SlideBarcode", "BARCODE_VALUE");
                            }
                            catch
                            {
                            }

                            inputSlide.CloseSlide();
                        }
                    }
                    else
                    {
                        if (c.InputSlide.ccdata != null)
                        {
                            slideBarcode = c.InputSlide.ccdata.barcode;
                        }
                        else
                        {

                            // Groups[0] is the whole match, and a failed match gives an empty
                            // string. With pattern "\d+" and name "S123_x" the barcode is "123".
                            // Unlike the XML branch, the full name including its extension is
                            // matched.
                            slideBarcode = Regex.Match(c.InputSlide.name, c.swBarcodeParseRegex).Groups[0].ToString();
                        }
                    }
                }
                else if (c.InputFormat == SlideFormat.DICOM)
                {
                    // For DICOM input, only the barcode-parse folder mode looks beyond ccdata;
                    // every other mode takes the ccdata barcode or empty.
                    if (c.OutputServerFolderType == ServerFolderType.SFT_CCBARCODEPARSE)
                    {
                        if (c.OutputBarcodeSource == BarcodeSource.BCS_BARCODE)
                        {
                            //use last slide barcode if possible
                            if (c.InputSlide.ccdata != null)
                            {
                                slideBarcode = c.InputSlide.ccdata.barcode;
                            }
                            else
                            {
                                slideBarcode = string.Empty;
                                try
                                {
                                    // The barcode is read from the DICOM file itself; any failure
                                    // leaves the barcode empty rather than aborting the upload.
                                    slideBarcode = ConverterHelperWrapper.GetDicomSlideBarcodeValue(c.InputSlide.path);
                                }
                                catch (Exception)
                                {
                                    slideBarcode = string.Empty;
                                }
                            }
                        }
                        else
                        {
                            if (c.InputSlide.ccdata != null)
                            {
                                slideBarcode = c.InputSlide.ccdata.barcode;
                            }
                            else
                            {
                                // Same regex rule as MRXS: the whole first match on the full input
                                // name, or empty when nothing matches.
                                slideBarcode = Regex.Match(c.InputSlide.name, c.swBarcodeParseRegex).Groups[0].ToString();
                            }
                        }
                    }
                    else
                    {
                        slideBarcode = c.InputSlide.ccdata == null || c.InputSlide.ccdata.barcode == null
                            ? string.Empty
                            : c.InputSlide.ccdata.barcode;
                    }
                }
                else
                {
                    //xml slide
                    if (c.InputSlide.ccdata != null && c.InputSlide.ccdata.barcode != null)
                    {
                        // Any other input format prefers a non-null ccdata barcode. Otherwise only
                        // barcode-parse mode derives one from the file name.
                        slideBarcode = c.InputSlide.ccdata.barcode;
                    }
                    else
                    {
                        if (c.OutputServerFolderType == ServerFolderType.SFT_CCBARCODEPARSE)
                        {
                            // The extension is stripped first, so "AB12.xml" is matched as "AB12"
                            // and a trailing digit group cannot pick up text from the extension.
                            slideBarcode = Regex.Match(Path.GetFileNameWithoutExtension(c.InputSlide.name),
                                c.swBarcodeParseRegex)
                                .Groups[0].ToString();
                        }
                        else
                        {
                            slideBarcode = string.Empty;
                        }
                    }
                }

                layers[1, 5] = slideBarcode;

                //optional layer params
                if (!c.swAnonymizeSlide && c.swCopyOrganStaining && c.OutputServerFolderType != ServerFolderType.SFT_CCBARCODEPARSE && c.InputSlide.ccdata != null)
                {
                    // Organ and staining are copied only when not anonymizing, when the copy
                    // switch is on, outside barcode-parse mode and with ccdata present. Each name
                    // is looked up as an enum on the output server and created if missing. If
                    // creation returns 0, the value stays null while the parameter id is still
                    // sent.
                    if (c.InputSlide.ccdata.organ != null && c.InputSlide.ccdata.organ != "")
                    {
                        layers[0, 6] = (int)ConstLayerParams.LAYERPARAM_SMORGANENUM;
                        layers[1, 6] = null;
                        // GetEnumId returns null when the server has no enum of this type with
                        // this text; that triggers CreateEnum below.
                        var organEnumId = ServerSlideHandling.GetEnumId(connectionHandler, (int)ConstDefaultEnumTypes.DET_ORGAN,
                                c.InputSlide.ccdata.organ);
                        if (organEnumId != null)
                        {
                            layers[1, 6] = organEnumId;
                        }
                        else
                        {
                            var createdEnumValue = ServerSlideHandling.CreateEnum(c, connectionHandler, (int)ConstDefaultEnumTypes.DET_ORGAN, c.InputSlide.ccdata.organ);
                            if (createdEnumValue != 0)
                            {
                                layers[1, 6] = createdEnumValue;
                            }
                        }
                    }

                    // Same look-up-or-create sequence as organ, here for the staining enum in
                    // column 7.
                    if (c.InputSlide.ccdata.staining != null && c.InputSlide.ccdata.staining != string.Empty)
                    
                    {
                        layers[0, 7] = (int)ConstLayerParams.LAYERPARAM_SMSTAININGENUM;
                        layers[1, 7] = null;
                        var organStaningEnumId = ServerSlideHandling.GetEnumId(connectionHandler,
                            (int)ConstDefaultEnumTypes.DET_STAINING, c.InputSlide.ccdata.staining);
                        if (organStaningEnumId != null)
                        {
                            layers[1, 7] = organStaningEnumId;
                        }
                        else
                        {
                            var createdEnumValue = ServerSlideHandling.CreateEnum(c, connectionHandler, (int)ConstDefaultEnumTypes.DET_STAINING, c.InputSlide.ccdata.staining);
                            if (createdEnumValue != 0)
                            {
                                layers[1, 7] = createdEnumValue;
                            }
                        }
                    }
                }

                //if TMA use description from dialog else use description from xml file if exists
                if (c.InputSlide.caller == CallerApp.TMA && c.OutputType == FileType.FT_CC_SERVER && c.OutputSlide != null && c.OutputSlide.ccdata != null && c.OutputSlide.ccdata.description != null)
                {
                    // A TMA description entered in the dialog takes precedence over the input's
                    // own description, and it is used even while anonymizing.
                    layers[0, 8] = (int)ConstLayerParams.LAYERPARAM_DESCRIPTION;
                    layers[1, 8] = c.OutputSlide.ccdata.description;
                }
                else if (!c.swAnonymizeSlide && c.OutputServerFolderType != ServerFolderType.SFT_CCBARCODEPARSE && c.InputSlide.ccdata != null && c.InputSlide.ccdata.description != null && c.InputSlide.ccdata.description != string.Empty)
                {
                    // The input description is used only when not anonymizing, outside
                    // barcode-parse mode and when it is non-empty.
                    layers[0, 8] = (int)ConstLayerParams.LAYERPARAM_DESCRIPTION;
                    layers[1, 8] = c.InputSlide.ccdata.description;
                }

                // The count is 10 exactly when a non-empty scanner hardware id was found above.
                if (layerWithAdditionalParametersCount == 10)
                {
                    layers[0, 9] = (int) ConstLayerParams.LAYERPARAM_SCANNERHARDWAREID;
                    layers[1, 9] = scannerHardwareId;
                }

                // Gets its name now and its id and input type after creation; it becomes
                // c.OutputSlide only on the successful path at the end.
                SlideData outputSlide = new SlideData();

                //for tma, name is set from dialog, applyed only when anotation is not loaded
                if (c.InputSlide.caller == CallerApp.TMA && c.OutputType == FileType.FT_CC_SERVER && c.OutputSlide != null && c.OutputSlide.name != null && c.OutputSlide.name != string.Empty)
                {
                    // For TMA output the dialog name wins and the annotation suffix is not added.
                    outputSlide.name = c.OutputSlide.name;
                }
                else
                {
                    // Otherwise the ccdata name is preferred, with the input file name as
                    // fallback.
                    if (c.InputSlide.ccdata != null && c.InputSlide.ccdata.name != null && c.InputSlide.ccdata.name != string.Empty)
                    {
                        outputSlide.name = c.InputSlide.ccdata.name;
                    }
                    else
                    {
                        outputSlide.name = c.InputSlide.name;
                    }

                    if (c.InputSlide.annotationdata != null && c.InputSlide.annotationdata.annotationname != null && c.InputSlide.annotationdata.annotationname != string.Empty)
                    {
                        // The annotation name is appended after a dash; for example "Slide1" with
                        // annotation "Region A" becomes "Slide1 - Region A".
                        outputSlide.name = outputSlide.name + " - " + c.InputSlide.annotationdata.annotationname;
                    }
                }

                try
                {
                    // Only individual-folder mode creates the slide directly in the chosen folder.
                    // Other modes pass an empty parent and afterwards read back where the server
                    // placed the slide to build c.OutputFile.
                    string parentFolderId = c.OutputServerFolderType == ServerFolderType.SFT_INDIVIDUAL ? uploadHandle : string.Empty;
                    if (c.InputFormat == SlideFormat.DICOM)
                    {
                        // With SendDicomSeriesUID, an id derived from the DICOM file is offered to
                        // the server first so an existing unarchived slide can be reused instead
                        // of creating a new one.
                        if (c.SendDicomSeriesUID)
                        {
                            string hashCode;
                            try
                            {
                                string _seriesInstanceUID;
                                hashCode = ConverterHelperWrapper.GetDicomSlideID(c.InputSlide.path, out _seriesInstanceUID);
                            }
                            catch(Exception exception)
                            {
                                // Unlike the other failures in this method, a failure to derive
                                // the DICOM id is reported as Error rather than InitError.
                                c.Status = ConvertStatus.Error;
                                m_cmdCurrent.Status = ConvertStatus.Error;
                                c.errormessage = App.returnStatusText(ConvertStatus.Error);
                                c.errormessage = AppendErrorCode(c.errormessage, exception.HResult);
                                return false;
                            }
                            ((ISeClientConnectionHandler11)connectionHandler).CreateUnarchivedSlide(hashCode, 0, 0, slideSize, ref m_strOutputSlideID, ref objGuids, ref objSakmas);
                            // A non-empty id returned from the server means the server matched an
                            // existing slide.
                            if (m_strOutputSlideID != string.Empty)
                            {
                                // slide already unarchived
                                if (objGuids == null && objSakmas == null)
                                {
                                    m_strOutputSlideID = string.Empty;
                                    c.Status = ConvertStatus.Warning;
                                    m_cmdCurrent.Status = ConvertStatus.Warning;
                                    c.errormessage = App.ResourceLocalizer.GetString(RESOURCES.E_CNV_WARNING_SLIDE_ALREADY_UNARCHIVED);
                                    ErrorLogSingleton.Instance.AddStringLogToFile(
                                        CallerInfo.GetCurrent(),
                                        App.ResourceLocalizer.GetString(RESOURCES.E_CNV_WARNING_SLIDE_ALREADY_UNARCHIVED));
                                    return true;
                                }
                                // The reused slide becomes the output, and the second object is
                                // kept as m_slideInputRemnant; every newly created slide clears
                                // that field instead.
                                m_slideOutput = (SeSlideInOut)objGuids;
                                m_slideInputRemnant = (SeSlideInOut)objSakmas;
                            }
                            else
                            {
                                // When anonymizing, both the slide name and the following string
                                // argument are "Anonymized"; otherwise the computed name and
                                // "Default" are sent.
                                m_slideOutput = (SeSlideInOut)connectionHandler.CreateSlide(parentFolderId, c.swAnonymizeSlide ? "Anonymized" : outputSlide.name, layerCount, generatedHashCode, c.swAnonymizeSlide ? "Anonymized" : "Default", 0, 0, layers, null, slideSize, out m_strOutputSlideID);
                                m_slideInputRemnant = null;
                            }
                        }
                        else
                        {
                            m_slideOutput = (SeSlideInOut)connectionHandler.CreateSlide(parentFolderId, c.swAnonymizeSlide ? "Anonymized" : outputSlide.name, layerCount, generatedHashCode, c.swAnonymizeSlide ? "Anonymized" : "Default", 0, 0, layers, null, slideSize, out m_strOutputSlideID);
                            m_slideInputRemnant = null;
                        }
                    }
                    else
                    {
                        m_slideOutput = (SeSlideInOut)connectionHandler.CreateSlide(parentFolderId, c.swAnonymizeSlide ? "Anonymized" : outputSlide.name, layerCount, generatedHashCode, c.swAnonymizeSlide ? "Anonymized" : "Default", 0, 0, layers, null, slideSize, out m_strOutputSlideID);
                        m_slideInputRemnant = null;
                    }

                    //if anonymized
                    if (c.OutputType == FileType.FT_CC_SERVER && c.swAnonymizeSlide)
                    {
                        // After creation the server-side name is read back. Only if it is still
                        // "Anonymized" is it replaced by the name from the input's anonymized
                        // metadata, or by outputSlide.name when that read gives nothing.
                        string slideName;
                        ServerSlideHandling.GetSlideName(connectionHandler, m_strOutputSlideID, out slideName);
                        if (slideName == "Anonymized")
                        {
                            var anonymizedCaseCenterSlideData = new CaseCenterSlideData();
                            CaseCenterSlideData newCaseCenterSlideData = CaseCenterMetadata.ReadSlideData(c.InputSlide.inputtype, c.InputSlide.path, c.swAnonymizeSlide, ref anonymizedCaseCenterSlideData) ? anonymizedCaseCenterSlideData : null;

                            //set name from input or tma dialog
                            string setSlideName = (newCaseCenterSlideData != null && newCaseCenterSlideData.name != null && newCaseCenterSlideData.name != string.Empty) ? newCaseCenterSlideData.name : outputSlide.name;
                            connectionHandler.RenameSlide(m_strOutputSlideID, setSlideName);
                            if (c.OutputFolder != null)
                            {
                                // For example, folder "Cases/Lab" and name "S1" give
                                // "Cases/Lab/S1". In non-individual modes this is overwritten
                                // later by the full server path.
                                c.OutputFile = c.OutputFolder + '/' + setSlideName;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // This one HResult is reported with the unarchiving-in-progress message; every
                    // other failure gets the generic upload error. Both clear the output slide id
                    // and append the error code.
                    if (unchecked((int)0x80070149) == exception.HResult)
                    {
                        m_strOutputSlideID = string.Empty;
                        c.Status = ConvertStatus.InitError;
                        m_cmdCurrent.Status = ConvertStatus.InitError;
                        c.errormessage = App.ResourceLocalizer.GetString(RESOURCES.E_CNV_ERROR_UNARCHIVING_IN_PROGRESS);
                        c.errormessage = AppendErrorCode(c.errormessage, exception.HResult);
                        ErrorLogSingleton.Instance.AddStringLogToFile(
                            CallerInfo.GetCurrent(),
                            App.ResourceLocalizer.GetString(RESOURCES.E_CNV_ERROR_UNARCHIVING_IN_PROGRESS));
                    }
                    else
                    {
                        m_strOutputSlideID = string.Empty;
                        c.Status = ConvertStatus.InitError;
                        m_cmdCurrent.Status = ConvertStatus.InitError;
                        c.errormessage = App.returnStatusText(ConvertStatus.UploadError);
                        c.errormessage = AppendErrorCode(c.errormessage, exception.HResult);
                    }

                    // Called for both branches above, with the HResult and the output handler,
                    // before returning false.
                    ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist(unchecked((uint)exception.HResult), connectionHandler);
                    return false;
                }

                // create output folder structure
                if ((int)c.OutputServerFolderType != (int)ServerFolderType.SFT_INDIVIDUAL)
                {
                    object objectReturn;
                    object objOutputPropValues = null;
                    int[] propNeeded = new int[] { (int)ConstFolderParams.FOLDERPARAM_ID, (int)ConstFolderParams.FOLDERPARAM_NAME, (int)ConstFolderParams.FOLDERPARAM_PARENTFOLDERID };

                    try
                    {
                        // The three requested ids fix the column order of the returned value row.
                        // Below, column 2 is taken as the slide name and column 1 as the id of the
                        // folder holding the slide.
                        connectionHandler.GetSlideParams(m_strOutputSlideID, propNeeded, out objOutputPropValues, out objectReturn);
                    }
                    catch (Exception exception)
                    {
                        ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist(unchecked((uint)exception.HResult), connectionHandler);
                        c.Status = ConvertStatus.InitError;
                        m_cmdCurrent.Status = ConvertStatus.InitError;
                        c.errormessage = App.returnStatusText(ConvertStatus.UploadError);
                        c.errormessage = AppendErrorCode(c.errormessage, exception.HResult);
                        return false;
                    }

                    var propertyValues = objOutputPropValues as object[,];
                    // outputSlide.name is replaced by the name the server actually stored, which
                    // can differ from the requested one.
                    var slideName = propertyValues[1, 2].ToString();
                    outputSlide.name = slideName;

                    FolderData folderData = new FolderData();
                    ISeClientConnectionHandler2 clientConnection = (ISeClientConnectionHandler2)connectionHandler;

                    var propFolderNeeded = new int[] { (int)ConstFolderParams.FOLDERPARAM_ID, (int)ConstFolderParams.FOLDERPARAM_NAME, (int)ConstFolderParams.FOLDERPARAM_PARENTFOLDERID };

                    object propFolderValues = null;
                    object objectFatherReturn = null;
                    object objectGrandFatherReturn = null;
                    try
                    {
                        // The containing folder is queried first; its father result row supplies
                        // the folder name used for folderData.
                        clientConnection.GetFolderParams(
                            propertyValues[1, 1].ToString(),
                            propFolderNeeded, out propFolderValues, out objectFatherReturn, out objectGrandFatherReturn);
                    }
                    catch (Exception exception)
                    {
                        ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist(unchecked((uint)exception.HResult), connectionHandler);
                        c.Status = ConvertStatus.InitError;
                        m_cmdCurrent.Status = ConvertStatus.InitError;
                        c.errormessage = App.returnStatusText(ConvertStatus.UploadError);
                        c.errormessage = AppendErrorCode(c.errormessage, exception.HResult);
                        return false;
                    }

                    var basePath = c.OutputServerFolder.serverpath;

                    var folderPropaValues = objectFatherReturn as object[,];
                    folderData.name = folderPropaValues[1, 1].ToString();
                    folderData.displayname = folderPropaValues[1, 1].ToString();
                    folderData.id = propertyValues[1, 1].ToString();
                    folderData.type = FolderType.FT_FOLDER;
                    folderData.folderloaded = false;
                    folderData.slidesloaded = false;

                    string fullBasePath = string.Empty;
                    string folderIterator = propertyValues[1, 1].ToString();

                    // Walks up from the slide's folder, prepending each folder's name. It stops
                    // right after the folder with id "ROOTFOLDERGUID"; otherwise it prepends "/"
                    // and moves to the parent id in column 2. For the chain Root, A, B this yields
                    // "B", "/B", "A/B", "/A/B", "Root/A/B". The loop ends only at that id or when
                    // a call throws.
                    try
                    {
                        do
                        {
                            clientConnection.GetFolderParams(folderIterator, propNeeded, out propFolderValues, out objectFatherReturn, out objectGrandFatherReturn);

                            folderPropaValues = objectFatherReturn as object[,];
                            fullBasePath = fullBasePath.Insert(0, folderPropaValues[1, 1].ToString());

                            if (folderIterator == "ROOTFOLDERGUID")
                                break;

                            fullBasePath = fullBasePath.Insert(0, "/");

                            folderIterator = folderPropaValues[1, 2].ToString();

                        } while (true);
                    }
                    catch (Exception exception)
                    {
                        ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist(unchecked((uint)exception.HResult), connectionHandler);
                        c.Status = ConvertStatus.InitError;
                        m_cmdCurrent.Status = ConvertStatus.InitError;
                        c.errormessage = App.returnStatusText(ConvertStatus.UploadError);
                        c.errormessage = AppendErrorCode(c.errormessage, exception.HResult);
                        return false;
                    }

                    // Example: serverpath "srv" with chain "Root/A/B" and slide "S1" gives
                    // "srv/Root/A/B/S1".
                    basePath += "/" + fullBasePath;
                    basePath += "/" + slideName;
                    c.OutputFile = basePath;
                }

                // Reached only after creation and path resolution succeeded; the warning return
                // above leaves c.OutputSlide unchanged.
                outputSlide.id = m_strOutputSlideID;
                outputSlide.inputtype = FileType.FT_CC_SERVER;
                c.OutputSlide = outputSlide;
            }
            catch (Exception exception)
            {
                // Catches anything thrown outside the inner handlers, such as a null connection
                // handler or a failed barcode regex, and reports it as an upload init error.
                ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist(unchecked((uint)exception.HResult), connectionHandler);
                c.Status = ConvertStatus.InitError;
                m_cmdCurrent.Status = ConvertStatus.InitError;
                c.errormessage = App.returnStatusText(ConvertStatus.UploadError);
                c.errormessage = AppendErrorCode(c.errormessage, exception.HResult);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the server input slide read-only into m_slideInput, making one reconnect-and-retry
        /// attempt when the first open fails. It returns false with InitError and a download
        /// message when no connection can be obtained or the retry also fails. Organ and staining
        /// numeric values are then turned into names for the upload step.
        /// </summary>
        private bool InitDownload(Command c)
        {
            SeClientConnectionHandler connectionHandler = null;
            if (c.InputType == FileType.FT_CC_SERVER)
            {
                connectionHandler = GetInputConnection(c);
                if (connectionHandler == null)
                {
                    m_cmdCurrent.Status = ConvertStatus.InitError;
                    c.Status = ConvertStatus.InitError;
                    c.errormessage = App.returnStatusText(ConvertStatus.DownloadError);
                    return false;
                }
            }

            // Read mode only; the input slide is never written through this handle.
            int openMode = (int)CSeSlideOpenMode.SOMRead;
            object objOutputInfoType = null;
            SlideData slide = c.InputSlide;

            try
            {
                m_slideInput = (SeSlideInOut)connectionHandler.OpenSlide(slide.id, openMode, out objOutputInfoType);
            }
            catch (Exception exception)
            {
                // The pool is notified before reconnecting, so the attach or connect below works
                // from its updated state.
                ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist(unchecked((uint)exception.HResult), connectionHandler);

                // reconnection attempt
                if (c.InputSlide.sessionid != null)
                {
                    // An input that carries a session id re-attaches to that session instead of
                    // logging in again with stored credentials.
                    connectionHandler = ConnectionPoolSingleton.Instance.AttachSession(c.InputSlide.sessionid, c.InputSlide.servername, c.InputSlide.secureconnection, c.InputSlide.utilization);
                }
                else
                {
                    // Without a session, the old pooled entry for this server and user is removed
                    // before a fresh login with the slide's credentials.
                    ConnectionPoolSingleton.Instance.RemoveConnection(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.secureconnection, c.InputSlide.utilization);
                    string sessionId;
                    string listeningPort;
                    ConverterService.ConnectionPool.ConnectionResult result;
                    connectionHandler = ConnectionPoolSingleton.Instance.ConnectServer(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.password, c.InputSlide.secureconnection, c.InputSlide.utilization, out sessionId, out listeningPort, out result);
                }

                if (connectionHandler == null)
                {
                    m_cmdCurrent.Status = ConvertStatus.InitError;
                    c.Status = ConvertStatus.InitError;
                    c.errormessage = App.returnStatusText(ConvertStatus.DownloadError);
                    c.errormessage = AppendErrorCode(c.errormessage, exception.HResult);
                    return false;
                }

                try
                {
                    // Single retry; a second failure is final and reported with the second
                    // exception's HResult.
                    m_slideInput = (SeSlideInOut)connectionHandler.OpenSlide(slide.id, openMode, out objOutputInfoType);
                }
                catch (Exception exceptionSecond)
                {
                    m_cmdCurrent.Status = ConvertStatus.InitError;
                    c.Status = ConvertStatus.InitError;
                    c.errormessage = App.returnStatusText(ConvertStatus.DownloadError);
                    c.errormessage = AppendErrorCode(c.errormessage, exceptionSecond.HResult);
                    return false;
                }
            }

            if (c.InputSlide.utilization == (int)SlideMasterModuls.Slidecenter)
            {
                // For Slidecenter utilization the DICOM series UID check must pass; its false
                // result is returned as is, with no status set here.
                if (!CheckDicomSeriesUIDPresenceForSlideOnCC(c))
                {
                    return false;
                }
            }

            var outputType = objOutputInfoType as object[,];
            // A zero in column 2 of the info row marks the command as InitError with a download
            // message; execution still continues to the enum lookup and returns true.
            if (outputType != null && int.Parse(outputType[1, 2].ToString()) == 0)
            {
                m_cmdCurrent.Status = ConvertStatus.InitError;
                c.Status = ConvertStatus.InitError;
                c.errormessage = App.returnStatusText(ConvertStatus.DownloadError);
            }

            //get enum names
            if (c.InputSlide.ccdata != null)
            {
                // ccdata holds numeric enum values from the input server; the resolved names are
                // what InitUpload later looks up or creates on the output server.
                c.InputSlide.ccdata.staining = ServerSlideHandling.GetEnumName(connectionHandler, (int)ConstDefaultEnumTypes.DET_STAINING, c.InputSlide.ccdata.stainingvalue);
                c.InputSlide.ccdata.organ = ServerSlideHandling.GetEnumName(connectionHandler, (int)ConstDefaultEnumTypes.DET_ORGAN, c.InputSlide.ccdata.organvalue);
            }

            return true;
        }

        /// <summary>
        /// True when the path carries the ReparsePoint attribute, which covers symbolic links and
        /// directory junctions alike.
        /// </summary>
        private bool IsSymbolic(string path)
        {
            FileInfo pathInfo = new FileInfo(path);
            return pathInfo.Attributes.HasFlag(System.IO.FileAttributes.ReparsePoint);
        }

        /// <summary>
        /// Runs on the worker thread. The command returned by DoConvert is handed to
        /// RunWorkerCompleted through e.Result; a non-Command argument reaches DoConvert as null.
        /// </summary>
        private void bwConvert_DoWork(object sender, DoWorkEventArgs e)
        {
            Command cmd = e.Argument as Command;
            cmd = DoConvert(cmd);
            e.Result = cmd;
        }

        /// <summary>
        /// Called on the UI thread. UserState "progress" marks percentage updates, and any other
        /// string is a log line; a zero-percent update leaves the progress unchanged.
        /// </summary>
        private void bwConvert_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage > 0 && (string)e.UserState == "progress")
            {
                m_cmdCurrent.Progress = e.ProgressPercentage;
                m_cmdCurrent.ProgressText = App.ResourceLocalizer.GetString(RESOURCES.labelProgressTextTransferring, e.ProgressPercentage, m_strProgressTextPostfix);
            }
            if ((string)e.UserState != "progress")
            {
                // Each log entry is prefixed with the local time in the current culture's format.
                m_cmdCurrent.convertlog.Add(DateTime.Now.ToString() + " " + (string)e.UserState);
            }
        }

        /// <summary>
        /// Finishes a command on the UI thread. It records which servers and users the finished
        /// command used, cleans up and updates the queue and buttons, fires the overflow event, and
        /// then disconnects pooled connections that no pending or running command still references.
        /// </summary>
        private void bwConvert_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string inputServer = string.Empty;
            string inputUser = string.Empty;
            string outputServer = string.Empty;
            string outputUser = string.Empty;
            string inputSessionId = string.Empty;

            Command m_cmdCompleted = e.Result as Command;

            if (m_cmdCompleted != null)
            {
                inputServer = m_cmdCompleted.InputConnection?.server;
                inputUser = m_cmdCompleted.InputConnection?.username;
                outputServer = m_cmdCompleted.OutputConnection?.server;
                outputUser = m_cmdCompleted.OutputConnection?.username;
                inputSessionId = m_cmdCompleted.InputSlide?.sessionid;

                // An empty output user means the output was a server folder, so the server and
                // user are taken from OutputServerFolder instead.
                if (string.IsNullOrEmpty(outputUser)) 
                {
                    outputServer = m_cmdCompleted.OutputServerFolder?.servername;
                    outputUser = m_cmdCompleted.OutputServerFolder?.username;
                }

                XElement cmdNode = null;
                // The queue entry with the same ID supplies its XML node as a fallback source for
                // connection details.
                var foundCmd = m_Commands.FirstOrDefault(cmd => cmd.ID == m_cmdCompleted.ID);
                if (foundCmd != null)
                {
                    cmdNode = foundCmd.QueueNode;
                }

                // The XML attributes are consulted only when one of the server names is still
                // missing, and all five values are then overwritten from the node.
                if (string.IsNullOrEmpty(inputServer) || string.IsNullOrEmpty(outputServer))
                {
                    if (cmdNode != null)
                    {
                        inputServer = cmdNode.Attribute("input_server")?.Value;
                        inputUser = cmdNode.Attribute("input_user_name")?.Value;
                        outputServer = cmdNode.Attribute("output_server")?.Value;
                        outputUser = cmdNode.Attribute("output_user_name")?.Value;
                        inputSessionId = cmdNode.Attribute("input_session_id")?.Value;

                        // Without an output_server attribute the output was a server folder,
                        // stored under the osf_ attributes.
                        if (outputServer == null)
                        {
                            outputServer = cmdNode.Attribute("osf_server_name")?.Value;
                            outputUser = cmdNode.Attribute("osf_user_name")?.Value;
                        }
                    }
                }
            }

            Command m_cmdCompletedCurrent = m_cmdCurrent;
            // Cleanup and queue removal act on m_cmdCurrent, while the connection details above
            // came from e.Result.
            CleanupConvert(m_cmdCompletedCurrent);

            InitDeleteButton();

            InitBtnDeleteFinished();
            RemoveFinishedFromQueueByCallingType(m_cmdCompletedCurrent);

            if (m_bStopAll)
            {
                SetStartButtonState(true);
            }
            // The handler may be DoBOTOverFlowEvent, which can restart this same command.
            if (m_BOTOverflowEvent != null)
            {
                m_BOTOverflowEvent.OnEvent(m_cmdCompletedCurrent);
            }

            // Connection pruning is skipped when neither an input nor an output server is known.
            if (!string.IsNullOrEmpty(inputServer) || !string.IsNullOrEmpty(outputServer))
            {
                // Each name is widened to every alias of the matching pooled connections, so
                // commands that name the server differently are still recognised.
                var inputServerNames = GetServerNames(inputServer, inputUser);
                var outputServerNames = GetServerNames(outputServer, outputUser);

                // Only the input check passes a session id; the output check keeps the empty
                // default, which turns session matching off.
                bool isInputFound = IsCommandFound(m_Commands, inputServerNames, inputUser, inputSessionId);
                bool isOutputFound = IsCommandFound(m_Commands, outputServerNames, outputUser);

                if (!isInputFound)
                {
                    DisconnectIfNotFound(inputServerNames, inputUser);
                }
                if (!isOutputFound)
                {
                    DisconnectIfNotFound(outputServerNames, outputUser);
                }
            }
        }

        /// <summary>
        /// Collects every name (aliases, then the entered name) of pooled connections that match
        /// the target by entered name or alias and have the same user, with no duplicates. For
        /// example, target "srv-a" on a connection entered as "srv" with aliases "srv-a" and
        /// "srv-b" gives "srv-a", "srv-b", "srv". With no matching connection the list is empty.
        /// </summary>
        private List<string> GetServerNames(string targetServer, string targetUser)
        {
            return ConnectionPoolSingleton.Instance.GetConnectionList()
                .Where(connection =>
                    (connection.ServerNameEntered == targetServer ||
                    connection.OtherServerNames.Contains(targetServer)) &&
                    connection.UserName == targetUser
                )
                .SelectMany(connection => connection.OtherServerNames.Append(connection.ServerNameEntered))
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// True when any command with status Undefined or InProgress still uses the server and
        /// user: through its input connection, output connection or output folder, through the same
        /// input session, or through an input slide on that server with a different non-empty
        /// session.
        /// </summary>
        private bool IsCommandFound(IEnumerable<Command> commands, List<string> serverNames, string targetUser, string sessionId="")
        {
            return commands.Any(command =>
            {
                bool isCommandStatusOk = command.Status == ConvertStatus.Undefined || command.Status == ConvertStatus.InProgress;

                bool isFoundServerInCommand = command.InputConnection != null
                    && serverNames.Contains(command.InputConnection.server)
                    && command.InputConnection.username == targetUser;

                bool isFoundOutputInCommand = command.OutputConnection != null
                    && serverNames.Contains(command.OutputConnection.server)
                    && command.OutputConnection.username == targetUser;

                bool isFoundOutputServerFolderInCommand = command.OutputServerFolder != null
                    && serverNames.Contains(command.OutputServerFolder.servername)
                    && command.OutputServerFolder.username == targetUser;

                // With an empty sessionId this test is always false. The slide test below then
                // counts any slide on these servers and user that has a session.
                bool isSessionIdFound = !string.IsNullOrEmpty(sessionId)
                    && command.InputSlide?.sessionid == sessionId;

                bool isSlideActiveInCommand = command.InputSlide != null
                    && serverNames.Contains(command.InputSlide.servername)
                    && command.InputSlide.username == targetUser
                    && !string.IsNullOrEmpty(command.InputSlide.sessionid)
                    && command.InputSlide.sessionid != sessionId;

                return isCommandStatusOk && (isFoundServerInCommand || isFoundOutputInCommand || isFoundOutputServerFolderInCommand || isSessionIdFound || isSlideActiveInCommand);
            });
        }

        /// <summary>
        /// Disconnects only pool entries whose entered name is in the list, whose user matches and
        /// that were not explicitly logged in. RemoveNotConnected then prunes entries that are no
        /// longer connected.
        /// </summary>
        private void DisconnectIfNotFound(List<string> serverNames, string targetUser)
        {
            foreach (var connection in ConnectionPoolSingleton.Instance.GetConnectionList())
            {
                if (serverNames.Contains(connection.ServerNameEntered) && connection.UserName == targetUser && !connection.IsExplicitlyLogged)
                {
                    connection.Connection.DisconnectFromServer();
                }
            }
            ConnectionPoolSingleton.Instance.RemoveNotConnected();
        }

        private void DoBOTOverFlowEvent(object sender, CBOTOverflowEventArg e)
        {
            // The mask keeps only the low 32 bits, so a value held in a signed or wider type still
            // compares equal to the unsigned constant.
            if ((e.CurrCommand.ConversionHResult & 0xFFFFFFFFL) == 0xB0000101L)
            {
                // Allows five retries in a row: the counter goes from 0 to 5 while each retry is
                // scheduled. The next overflow only resets it to 0 without retrying, and the one
                // after that starts a new series.
                if (m_CallBOTOverflowEventCounter < 5)
                {
                    // set back convertor result to start repeated conversion
                    e.CurrCommand.ConversionHResult = 0;
                    // Each retry lowers the DICOM frame limit by one while it is positive; for
                    // example 3 becomes 2, then 1, then 0, and then it stays 0.
                    if (e.CurrCommand.swDicomMaxFrame > 0)
                    {
                        e.CurrCommand.swDicomMaxFrame -= 1;
                    }

                    m_CallBOTOverflowEventCounter++;

                    // The restart is queued on the window's dispatcher instead of being called
                    // directly, so it runs after the current handler has returned.
                    this.Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        // re-run overflowed command
                        StartConvertingSlide(e.CurrCommand);
                    }));
                }
                else
                {
                    m_CallBOTOverflowEventCounter = 0;
                }
            }
        }
    }
}
