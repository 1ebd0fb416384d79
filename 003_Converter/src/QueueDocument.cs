/*
 * Keeps the conversion queue as one XML tree. Its root queue element holds one item element per
 * Command: the command's settings are stored as attributes and its ConvertStatus, as an integer,
 * is the element text. A lazily created singleton shares a single static XDocument. Load replaces
 * that tree with the contents of Queue.xml and passes each rebuilt Command to a caller-supplied
 * callback. BuildXMLNode turns a Command into an item element, the UpdateXMLNode methods change
 * single values of an existing item, and RemoveXMLItem drops items by id. Changes to the tree
 * reach disk only when Save runs afterwards; an unreadable file is set aside under a "~" name so
 * the next run starts with a fresh queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using ErrorLog;

using Converter.XliffEnums;
using SlideConverterManagedInterface;

namespace Converter
{
    /// <summary>
    /// Sealed, with a private constructor, so the only way to reach the queue is the Instance
    /// property. All state lives in the two static fields, so every caller works on the same tree.
    /// </summary>
    public sealed class QueueDocument
    {
        /// <summary>
        /// Created on first access to Instance and never replaced afterwards.
        /// </summary>
        private static QueueDocument        ms_Instance;
        /// <summary>
        /// The shared queue tree. Instance, Load and RemoveXMLItem replace it, and RemoveXMLItem
        /// can set it to null; Instance then builds a new empty one.
        /// </summary>
        private static XDocument            ms_Document;

        //queue document version

        //0: initial version
        //1: annotation is supported 
        //2: settings of non-CLI conversions are added, e.g. min/max number of annotations for Open3DHIS->MRXS, etc.
        //3: type of affected DICOM instances for save operation is added
        public static string CurrentVersion 
        {
            get
            {
              // Instance writes this as the version attribute of a new root. Load compares it with
              // the file's version attribute to choose how the one-off input-slide actions are
              // read.
              return "2.0";
            }
        }

        /// <summary>
        /// Limit checked by Load against an item's conversion_attempt_count attribute. With 3, a
        /// stored count of 2 keeps the saved status, while 3 or more forces ConvertStatus.Error.
        /// </summary>
        private static int MaxNrOfConversionAttempts
        {
            get 
            { 
                return 3;
            }
        }

        //private constructor
        private QueueDocument()
        {
           
        }

        /// <summary>
        /// Creates the singleton and the document separately. The document check runs on every
        /// access, so a tree set to null by RemoveXMLItem is rebuilt here as an empty queue root
        /// whose version attribute is CurrentVersion. Nothing in this getter synchronises access
        /// between threads.
        /// </summary>
        public static QueueDocument Instance
        {
            get
            {
                if (ms_Instance == null)
                {
                  ms_Instance = new QueueDocument();
                }
                
                // A fresh tree contains only the queue root with its version attribute and no item
                // elements, so Save would write an empty queue.
                if (ms_Document == null)
                {
                    ms_Document = new XDocument();
                    XElement child = new XElement("queue");
                    child.Add(new XAttribute("version", CurrentVersion));
                    ms_Document.Add(child);
                }

                return ms_Instance;
            }
            
        }

        /// <summary>
        /// Returns the static tree as it is now. After RemoveXMLItem has cleared it, this is null
        /// until Instance is read again.
        /// </summary>
        public XDocument Document
        {
            get { return ms_Document; }
        }
        

        /// <summary>
        /// Computed on every read, so each caller that needs the path, including Save, Load and
        /// HandleCorruptedFile, also creates the folder when it is missing.
        /// </summary>
        public static string FileName
        {
            get
            {
                // The folder is the per-user roaming application data folder, followed by the
                // segment returned by App.getOEM() and a fixed folder name. Queue.xml is placed
                // inside it.
                string sAppData = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Converter.App.getOEM(), "SlideMaster");
              
                if (!Directory.Exists(sAppData))
                {
                    Directory.CreateDirectory(sAppData);
                }
                
                return Path.Combine(sAppData, "Queue.xml");
            }


        }


        /// <summary>
        /// Writes the whole shared tree to disk and returns false after logging any exception. When
        /// the file already exists, the new content is first written beside it and then swapped in,
        /// so an existing queue is not truncated by a failed write. When it does not exist, the
        /// tree is written directly.
        /// </summary>
        public Boolean Save()
        {
            string filename = QueueDocument.FileName;
            if (File.Exists(filename))
            {
                // The staging and backup names sit beside Queue.xml, for example Queue.xml.new and
                // Queue.xml.bak.
                string newFilename = filename + ".new";
                string backupFilename = filename + ".bak";
                try
                {
                    ms_Document.Save(newFilename);
                    if (File.Exists(newFilename))
                    {
                        // File.Replace moves the new file over Queue.xml and keeps the old one as
                        // the backup. The backup is then deleted, so on success only Queue.xml is
                        // left.
                        File.Replace(newFilename, filename, backupFilename);
                        if (File.Exists(backupFilename))
                        {
                            File.Delete(backupFilename);
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), e);
                    return false;
                }
            }
            else
            {
                // First save, or a save after HandleCorruptedFile deleted the file: no Replace is
                // possible without an existing target, so the directory is ensured and the
                // document is saved in place.
                string directory = Path.GetDirectoryName(filename);
                string file = Path.GetFileName(filename);

                if (!Directory.Exists(directory))
                {
                    try
                    {
                        Directory.CreateDirectory(directory);
                    }
                    catch (Exception e)
                    {
                        ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), e);
                        return false;
                    }
                }

                try
                {
                    ms_Document.Save(filename);
                }
                catch (Exception e)
                {
                    ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), e);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the queue from Queue.xml and hands each Command to actionAddCommand in document
        /// order. It returns false when the file is missing, has no queue root, cannot be parsed,
        /// or an annotated item lacks its name, id or type. Each item is parsed inside its own try
        /// block, so one bad item does not stop the others. Bad items are collected and removed
        /// from the tree afterwards.
        /// </summary>
        public bool Load(Action<Command> actionAddCommand)
        {
          
            if (!File.Exists(FileName))
                return false;

            // Collected instead of removed at once, because removing elements while
            // Elements("item") is being enumerated would disturb the loop.
            var corrupted_items = new List<XElement>();

            try
            {
                // Replaces the shared tree before validation. Even when the root check below
                // fails, Document then refers to the loaded file.
                ms_Document = XDocument.Load(QueueDocument.FileName);

                var querryElement = ms_Document.Element("queue");
                if (querryElement == null)
                    return false;

              
                // A string cast gives null when the attribute is absent. Null never equals
                // CurrentVersion, so such files take the older-format branch further down.
                string sCurrentVersion = (string)querryElement.Attribute("version");

                foreach (XElement nodeXML in querryElement.Elements("item"))
                {
                    try {
                        // Casting a missing attribute to string gives null, and int.Parse then
                        // throws, as does a direct bool or int cast of a missing attribute. Any
                        // attribute read that way is therefore mandatory, and a missing one sends
                        // the whole item to corrupted_items.
                        Command c = new Command();

                        c.InputFormat = (SlideConverterManagedInterface.SlideFormat)int.Parse((String)nodeXML.Attribute("input_format"));
                        c.InputType = (FileType)int.Parse((String)nodeXML.Attribute("input_type"));
                        c.InputSlide = new SlideData();
                        c.InputSlide.path = (String)nodeXML.Attribute("input_path");

                        // Items stay in the tree but are not handed to the callback. A null
                        // input_path makes Path.GetFileName return null, and StartsWith then
                        // throws, so the item is treated as corrupted.
                        if (Path.GetFileName(c.InputSlide.path).StartsWith(ConverterService.DirectoryMonitor.StuckedSlidePrefix))
                        {
                            //already renamed stucked conversion, so don't load again
                            continue;
                        }

                        c.InputSlide.name = (String)nodeXML.Attribute("input_name");
                        c.InputSlide.caller = (CallerApp)Int32.Parse((String)nodeXML.Attribute("caller_app"));
                        // Optional: when absent, time_series_index keeps whatever value a new
                        // SlideData holds by default.
                        var seriesIndexAttr = nodeXML.Attribute("time_series_index");
                        if (seriesIndexAttr != null)
                        {
                            c.InputSlide.time_series_index = int.Parse((String)seriesIndexAttr);
                        }

                        c.InputSlide.displayname = (String)nodeXML.Attribute("input_display_name");


                        // The server fields are read only for server input. For every other input
                        // type they stay at their defaults, even if such attributes are present.
                        if (c.InputType == FileType.FT_CC_SERVER)
                        {
                            c.InputSlide.servername = (String)nodeXML.Attribute("input_server");
                            c.InputSlide.username = (String)nodeXML.Attribute("input_user_name");
                            var XMLNodeInputPassword = nodeXML.Attribute("input_password");
                            // The stored value is the Base64 text written by BuildXMLNode from
                            // PasswordProtection.Protect and is passed as it is to Unprotect.
                            // Without the attribute the password is null.
                            c.InputSlide.password = XMLNodeInputPassword != null ? PasswordProtection.Unprotect((string)XMLNodeInputPassword) : null;
                            c.InputSlide.sessionid = (String)nodeXML.Attribute("input_session_id");
                            c.InputSlide.secureconnection = Int32.Parse((String)nodeXML.Attribute("input_secure_connection")) == 0 ? false : true;
                            var XMLNodeInputUtilization = nodeXML.Attribute("input_server_utilization");
                            // A missing utilization attribute reads as 0. A missing
                            // input_secure_connection, on the other hand, makes Int32.Parse throw
                            // and marks the item corrupted.
                            c.InputSlide.utilization = XMLNodeInputUtilization != null ? Int32.Parse((string)XMLNodeInputUtilization) : 0;
                            c.InputSlide.id = (String)nodeXML.Attribute("input_id");
                            
                            // The input server folder is rebuilt only when isf_server_name exists.
                            // Once it does, isf_secure_connection, isf_read, isf_write and
                            // isf_save become mandatory.
                            if (nodeXML.Attribute("isf_server_name") != null) {
                                c.InputServerFolder = new FolderData();
                                c.InputServerFolder.servername = (String)nodeXML.Attribute("isf_server_name");
                                c.InputServerFolder.username = (String)nodeXML.Attribute("isf_user_name");
                                c.InputServerFolder.sessionid = (String)nodeXML.Attribute("isf_session_id");
                                c.InputServerFolder.secureconnection = Int32.Parse((String)nodeXML.Attribute("isf_secure_connection")) == 0 ? false : true;
                                c.InputServerFolder.read = Int32.Parse((String)nodeXML.Attribute("isf_read"));
                                c.InputServerFolder.write = Int32.Parse((String)nodeXML.Attribute("isf_write"));
                                c.InputServerFolder.save = Int32.Parse((String)nodeXML.Attribute("isf_save"));
                                c.InputServerFolder.name = (String)nodeXML.Attribute("isf_name");
                                c.InputServerFolder.id = (String)nodeXML.Attribute("isf_id");
                                c.InputServerFolder.barcode = (String)nodeXML.Attribute("isf_barcode");
                                c.InputServerFolder.path = (String)nodeXML.Attribute("isf_path");
                                c.InputServerFolder.serverpath = (String)nodeXML.Attribute("isf_server_path");
                                c.InputServerFolder.directorypath = (String)nodeXML.Attribute("isf_directory_path");
                                c.InputServerFolder.displayname = (String)nodeXML.Attribute("isf_display_name");
                                 
                                // Folder ccdata is optional, but when its description exists the
                                // isf_ccdata_type attribute must also be present and numeric.
                                if (nodeXML.Attribute("isf_ccdata_description") != null) {
                                    c.InputServerFolder.ccdata = new CaseCenterFolderData();
                                    c.InputServerFolder.ccdata.description = (String)nodeXML.Attribute("isf_ccdata_description");
                                    c.InputServerFolder.ccdata.type = (FolderType)Int32.Parse((String)nodeXML.Attribute("isf_ccdata_type"));
                                }

                                // This is needed for the getChildrenFolders when traversing the directory
                                // hierarchy from the input folder upstepeing.
                                c.InputServerFolder.folderhierarchy = new List<FolderHierarchy>();
                                c.InputServerFolder.folderhierarchy.Add(new FolderHierarchy { id = 0, folder = c.InputServerFolder });
                            }
                        }

                        // Annotation data is restored only when the coordinates attribute exists.
                        // Name, id and type are then required.
                        var sAnnotationNode = (string)nodeXML.Attribute("input_annotation_coords");
                        if (sAnnotationNode != null)
                        {
                            c.InputSlide.annotationdata = new AnnotationData();

                            var annotCoords = new List<long>();

                            // Consumes one "|"-terminated number per pass. "10|20|30|" yields 10,
                            // 20 and 30. Text after the last "|" is ignored. The loop also stops
                            // at an empty token: "|5|" yields nothing. Each number goes through
                            // int.Parse, so a value outside int range throws and the item is
                            // treated as corrupted.
                            while (true)
                            {
                                int i = sAnnotationNode.IndexOf("|");
                                if (i <= 0)
                                    break;

                                annotCoords.Add(int.Parse(sAnnotationNode.Substring(0, i)));
                                sAnnotationNode = sAnnotationNode.Substring(i + 1);
                            }

                            c.InputSlide.annotationdata.annotationcoords = annotCoords.ToArray();

                            // These three checks return from Load itself, not just from this item.
                            // Items already passed to the callback remain, later items are not
                            // read, and the corrupted-item cleanup below is skipped.
                            var annotName = (String)nodeXML.Attribute("input_annotation_name");
                            if (annotName == null)
                                return false;
                            c.InputSlide.annotationdata.annotationname = annotName;

                            var annotID = (String)nodeXML.Attribute("input_annotation_id");
                            if (annotID == null)
                                return false;
                            c.InputSlide.annotationdata.annotationid = annotID;

                            var annotType = (String)nodeXML.Attribute("input_annotation_type");
                            if (annotType == null)
                                return false;

                            c.InputSlide.annotationdata.type = (AnnotationType)int.Parse(annotType);
                        }

                        // Output format, type, folder and file are read for every item. The two
                        // numeric ones are mandatory; the folder and file may come back null.
                        c.OutputFormat = (SlideConverterManagedInterface.SlideFormat)Int32.Parse((String)nodeXML.Attribute("output_format"));
                        c.OutputType = (FileType)Int32.Parse((String)nodeXML.Attribute("output_type"));
                        c.OutputFolder = (String)nodeXML.Attribute("output_folder");
                        c.OutputFile = (String)nodeXML.Attribute("output_file");

                        if (c.OutputType == FileType.FT_CC_SERVER)
                        {
                            // The connection is restored without client or password. Its password
                            // is set to the empty string; the server folder password is restored
                            // separately from osf_password.
                            if (nodeXML.Attribute("output_server") != null) {
                                c.OutputConnection = new ServerConnection { 
                                    client = null, 
                                    server = (String)nodeXML.Attribute("output_server"), 
                                    username = (String)nodeXML.Attribute("output_user_name"), 
                                    password = string.Empty, 
                                    secure = Int32.Parse((String)nodeXML.Attribute("output_secure_connection")) == 0 ? false : true 
                                };

                                var outputConnectionUtilization = nodeXML.Attribute("output_server_utilization");
                                c.OutputConnection.utilization = outputConnectionUtilization != null ? Int32.Parse((string)outputConnectionUtilization) : 0;
                            }
                            
                            if (nodeXML.Attribute("outputslide_ccdata_description") != null) {
                                c.OutputSlide = new SlideData {
                                    ccdata = new CaseCenterSlideData {
                                        description = (string)nodeXML.Attribute("outputslide_ccdata_description")
                                    }
                                };
                            }
                            
                            // For server output the output server folder is always created, even
                            // when no osf_ attributes exist, because BuildXMLNode reads this
                            // object for server output. osf_secure_connection is mandatory.
                            c.OutputServerFolder = new FolderData();
                            c.OutputServerFolder.servername = (String)nodeXML.Attribute("osf_server_name");
                            c.OutputServerFolder.username = (String)nodeXML.Attribute("osf_user_name");
                            c.OutputServerFolder.sessionid = (String)nodeXML.Attribute("osf_session_id");
                            c.OutputServerFolder.secureconnection = Int32.Parse((String)nodeXML.Attribute("osf_secure_connection")) == 0 ? false : true;

                            var outputServerPassword = nodeXML.Attribute("osf_password");
                            c.OutputServerFolder.password = outputServerPassword != null ? PasswordProtection.Unprotect((string)outputServerPassword) : null;

                            var outputServerUtilization = nodeXML.Attribute("osf_utilization");
                            c.OutputServerFolder.utilization = outputServerUtilization != null ? Int32.Parse((String)outputServerUtilization) : 0;
                            c.OutputServerFolder.name = (String)nodeXML.Attribute("osf_name");
                            c.OutputServerFolder.id = (String)nodeXML.Attribute("osf_id");
                            c.OutputServerFolder.barcode = (String)nodeXML.Attribute("osf_barcode");
                            c.OutputServerFolder.path = (String)nodeXML.Attribute("osf_path");
                            c.OutputServerFolder.serverpath = (String)nodeXML.Attribute("osf_server_path");
                            c.OutputServerFolder.directorypath = (String)nodeXML.Attribute("osf_directory_path");
                            c.OutputServerFolder.displayname = (String)nodeXML.Attribute("osf_display_name");
                            
                            if (nodeXML.Attribute("osf_description") != null) {
                                c.OutputServerFolder.description = (String)nodeXML.Attribute("osf_description");
                            }
                            
                            if (nodeXML.Attribute("osf_ccdata_description") != null) {
                                c.OutputServerFolder.ccdata = new CaseCenterFolderData();
                                c.OutputServerFolder.ccdata.description = (String)nodeXML.Attribute("osf_ccdata_description");
                                c.OutputServerFolder.ccdata.type = (FolderType)Int32.Parse((String)nodeXML.Attribute("osf_ccdata_type"));
                            }
 
                            // output_server_folder_type is mandatory for server output.
                            // output_barcode_source is read only for SFT_CCBARCODEPARSE, matching
                            // when BuildXMLNode writes it.
                            c.OutputServerFolderType = (ServerFolderType)Int32.Parse((String)nodeXML.Attribute("output_server_folder_type"));
                            if (c.OutputServerFolderType == ServerFolderType.SFT_CCBARCODEPARSE) {
                                c.OutputBarcodeSource = (BarcodeSource)Int32.Parse((String)nodeXML.Attribute("output_barcode_source"));
                            }
                        }

                        //Mrs
                        if (c.OutputFormat == SlideFormat.MRXS)
                        {
                            // MRXS output requires all three switches; a missing one makes the
                            // bool cast throw.
                            c.swArchiveAnnotations = (Boolean)nodeXML.Attribute("prop_archive_annotations");
                            c.swTransferOnly = (Boolean)nodeXML.Attribute("prop_transfer_only");
                            c.swCopyOrganStaining = (Boolean)nodeXML.Attribute("prop_organ_staining");
                        }
                        // Extended focus
                        if (null != nodeXML.Attribute("prop_extended_focus_only"))
                        {
                            // Needs both the attribute and the same input/output format pair under
                            // which BuildXMLNode writes it. Otherwise swExtendedFocusOnly keeps
                            // its default.
                            if (c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM || c.InputFormat == SlideFormat.OME_TIFF)
                            {

                                if (c.OutputFormat == SlideFormat.MRXS || c.OutputFormat == SlideFormat.DICOM || c.OutputFormat == SlideFormat.TIFF || c.OutputFormat == SlideFormat.SIMPLE_TIFF)
                                {
                                    c.swExtendedFocusOnly = (Boolean)nodeXML.Attribute("prop_extended_focus_only");
                                }
                            }
                        }

                        // The DICOM settings are read for every item, whatever its formats.
                        // BuildXMLNode writes them only for DICOM output, so for any other item
                        // each value here comes from the current application settings at load
                        // time.
                        var basicOffsetXmlAttribute = nodeXML.Attribute("prop_dcm_basic_offset");
                        c.swDicomBasicOffset = basicOffsetXmlAttribute == null ? Properties.Settings.Default.DicomBasicOffset : (bool)basicOffsetXmlAttribute;

                        var useExtOffsetTableXmlAttribute = nodeXML.Attribute("prop_dcm_use_extended_offset_table");
                        c.swDicomUseExtendedOffsetTable = useExtOffsetTableXmlAttribute == null ? Properties.Settings.Default.DicomUseExtendedOffsetTable : (bool)useExtOffsetTableXmlAttribute;

                        var convertAnnotationsXmlAttribute = nodeXML.Attribute("prop_dcm_convert_annotations");
                        c.swDicomConvertAnnotations = convertAnnotationsXmlAttribute == null ? Properties.Settings.Default.DicomConvertAnnotations : (bool)convertAnnotationsXmlAttribute;

                        var depthAccXmlAttribute = nodeXML.Attribute("prop_dcm_depth_acc");
                        c.swDicomDepthAcc = depthAccXmlAttribute == null ? Properties.Settings.Default.DicomDepthAccuracy : (int)depthAccXmlAttribute;

                        var opticalRefXmlAttribute = nodeXML.Attribute("prop_dcm_optical_ref");
                        c.swDicomOpticalRef = opticalRefXmlAttribute == null ? Properties.Settings.Default.DicomSharedOpticalRef : (bool)opticalRefXmlAttribute;

                        var pixelAccXmlAttribute = nodeXML.Attribute("prop_dcm_pixel_acc");
                        c.swDicomPixelAcc = pixelAccXmlAttribute == null ? Properties.Settings.Default.DicomPixelAccuracy : (int)pixelAccXmlAttribute;

                        var planePosXmlAttribute = nodeXML.Attribute("prop_dcm_plane_pos");
                        c.swDicomPlanePos = planePosXmlAttribute == null ? Properties.Settings.Default.DicomSharedPlanePos : (bool)planePosXmlAttribute;

                        var tilePoolXmlAttribute = nodeXML.Attribute("prop_dcm_tile_pool");
                        c.swDicomTilePool = tilePoolXmlAttribute == null ? Properties.Settings.Default.DicomTilePool : (int)tilePoolXmlAttribute;

                        var xyAccXmlAttribute = nodeXML.Attribute("prop_dcm_xy_acc");
                        c.swDicomXYAcc = xyAccXmlAttribute == null ? Properties.Settings.Default.DicomXYAccuracy : (int)xyAccXmlAttribute;

                        var hostNameXmlAttribute = nodeXML.Attribute("prop_dcm_hostname");
                        c.swDicomHostName = hostNameXmlAttribute == null ? Properties.Settings.Default.DicomHostName : (string)hostNameXmlAttribute;

                        var scpAecXmlAttribute = nodeXML.Attribute("prop_dcm_aec");
                        c.swDicomScpAec = scpAecXmlAttribute == null ? Properties.Settings.Default.DicomScpAec : (string)scpAecXmlAttribute;

                        var scpAetXmlAttribute = nodeXML.Attribute("prop_dcm_aet");
                        c.swDicomScpAet = scpAetXmlAttribute == null ? Properties.Settings.Default.DicomScpAet : (string)scpAetXmlAttribute;

                        var scpPortXmlAttribute = nodeXML.Attribute("prop_dcm_tcpip_port");
                        c.swDicomScpTcpIpPort = scpPortXmlAttribute == null ? Properties.Settings.Default.DicomScpTcpIpPort : (int)scpPortXmlAttribute;


                        var sendingThreadLimitAttribute = nodeXML.Attribute("prop_dcm_sending_thread_limit");
                        c.swDicomSendingThreadLimit = sendingThreadLimitAttribute == null ? Properties.Settings.Default.DicomSendingThreadLimit : (int)sendingThreadLimitAttribute;

                        var performHardStopAttribute = nodeXML.Attribute("prop_dcm_perform_hard_stop");
                        c.swDicomPerformHardStop = performHardStopAttribute == null ? Properties.Settings.Default.DicomPerformHardStop : (bool)performHardStopAttribute;
         

                        var stowrsUrlAttribute = nodeXML.Attribute("prop_dcm_stowrs_url");
                        c.swDicomStowRsURL = stowrsUrlAttribute== null ? Properties.Settings.Default.DicomStowRsURL : (string)stowrsUrlAttribute;

                        var stowrsUserNameAttribute = nodeXML.Attribute("prop_dcm_stowrs_user_name");
                        c.swDicomStowRsUserName = stowrsUserNameAttribute == null ? Properties.Settings.Default.DicomStowRsUserName : (string)stowrsUserNameAttribute;

                        var stowrsPasswordAttribute = nodeXML.Attribute("prop_dcm_stowrs_password");
                        // Either source goes through Unprotect. The value from the settings
                        // default is therefore treated as the same protected form as the
                        // attribute.
                        c.swDicomStowRsPassword =
                            PasswordProtection.Unprotect(stowrsPasswordAttribute == null
                                ? Properties.Settings.Default.DicomStowRsPassword
                                : (string)stowrsPasswordAttribute);


                        var stowrsSendingThreadLimitAttribute = nodeXML.Attribute("prop_dcm_stowrs_sending_thread_limit");
                        c.swDicomStowRsSendingThreadLimit = stowrsSendingThreadLimitAttribute == null ? Properties.Settings.Default.DicomStowRsSendingThreadLimit : (int)stowrsSendingThreadLimitAttribute;

                        var stowrsPerformHardStopAttribute = nodeXML.Attribute("prop_dcm_stowrs_perform_hard_stop");
                        c.swDicomStowRsPerformHardStop = stowrsPerformHardStopAttribute == null ? Properties.Settings.Default.DicomStowRsPerformHardStop : (bool)stowrsPerformHardStopAttribute;

                        var stowrsTimeoutAttribute = nodeXML.Attribute("prop_dcm_stowrs_timeout");
                        c.swDicomStowRsTimeoutInSeconds = stowrsTimeoutAttribute == null ? Properties.Settings.Default.DicomStowRsTimeout : (int)stowrsTimeoutAttribute;

                        var subtypeAttribute = nodeXML.Attribute("prop_dcm_subtype");
                        c.swDicomSubtype = subtypeAttribute == null ? Properties.Settings.Default.DicomSubtype : (int)subtypeAttribute;

                        //Tiled Tiff
                        if (c.OutputFormat == SlideFormat.TIFF)
                        {
                            // TIFF output requires all nine tiled-TIFF attributes; any missing one
                            // marks the item corrupted.
                            c.swTiffZeroBasedIndex = (Boolean)nodeXML.Attribute("prop_tiledtiff_zero_based_index");
                            c.swTiffType = (Int32)nodeXML.Attribute("prop_tiledtiff_type");
                            c.swTiledTiffCompressionType = (Int32)nodeXML.Attribute("prop_tiledtiff_compression_type");
                            c.swTiledTiffCompressionRate = (Int32)nodeXML.Attribute("prop_tiledtiff_compression_rate");
                            c.swTiledTiffFileGeneration = (Int32)nodeXML.Attribute("prop_tiledtiff_file_generation");
                            c.swTiledTiffColor = (Int32)nodeXML.Attribute("prop_tiledtiff_color");
                            c.swZoomlevelResolution = (Int32)nodeXML.Attribute("prop_zoom_level_resolution");
                            c.swNonTiledTiffOutput = (Boolean)nodeXML.Attribute("prop_nontiled_tiff_output");
                            c.swNonTiledTiffAutoSelectZoomLevel = (Boolean)nodeXML.Attribute("prop_nontiled_tiff_autoselect_zoomlevel");
                        }

                        //Tiff with compresssioon (tiff, xtiff, xtiff tiled)
                        if (c.OutputFormat == SlideFormat.SVS || c.OutputFormat == SlideFormat.NDPI || c.OutputFormat == SlideFormat.OME_TIFF || c.OutputFormat == SlideFormat.ROCHE)
                        {
                            // Compression change, rate and type are mandatory for SVS, NDPI,
                            // OME_TIFF and ROCHE output. These are the same four formats
                            // BuildXMLNode checks when writing them.
                            c.swTiffCompressionChange = (Boolean)nodeXML.Attribute("prop_compression_change");
                            c.swTiffCompressionRate = (Int32)nodeXML.Attribute("prop_compression_rate");
                            c.swTiffCompressionType = (Int32)nodeXML.Attribute("prop_compression_type");
                        }

                        //Rotate
                        if ((c.InputFormat == SlideFormat.ISYNTAX) || (c.InputFormat == SlideFormat.SVS) || (c.InputFormat == SlideFormat.NDPI))
                        {
                            // Rotation is stored only for these three input formats. For other
                            // inputs swRotate keeps its default.
                            c.swRotate = (Boolean)nodeXML.Attribute("prop_rotate");
                        }

                        //Hama view options
                        if (c.InputFormat == SlideFormat.NDPI)
                        {
                            // The NDPI view settings are mandatory doubles for NDPI input.
                            c.swHamaBrightness = (Double)(Double)nodeXML.Attribute("prop_hama_brightness");
                            c.swHamaContrast = (Double)(Double)nodeXML.Attribute("prop_hama_contrast");
                            c.swHamaGamma = (Double)(Double)nodeXML.Attribute("prop_hama_gamma");
                        }

                        // The numeric input format values listed here are compared as raw
                        // integers, not enum members. The same list appears in BuildXMLNode, so
                        // both sides agree on when resolutions are stored.
                        if ((int)c.InputFormat == 309 ||           // jpeg
                            (int)c.InputFormat == 307 ||         // bmp
                            (int)c.InputFormat == 308 ||         // png
                            (int)c.InputFormat == 310 ||         // tga
                            (int)c.InputFormat == 311 ||         // gif
                            (int)c.InputFormat == 313 ||         // pcx
                            (int)c.InputFormat == 306)          // tifftiled
                        {
                            // Both resolutions are mandatory for these inputs.
                            c.swXResolution = (Double) nodeXML.Attribute("prop_x_resolution");
                            c.swYResolution = (Double)nodeXML.Attribute("prop_y_resolution");
                        }

                        if (c.OutputFormat == SlideFormat.MRXS ||
                            c.InputFormat == SlideFormat.MICRO_CT)
                        {
                            // Read for MRXS output or MICRO_CT input; each missing value falls
                            // back to its settings default.
                            var mrxsCompressionAttr = nodeXML.Attribute("change_output_mrxs_compression");
                            c.swChangeOutputCompression = mrxsCompressionAttr == null ? Properties.Settings.Default.ChangeOutputMrxsCompression : (Boolean)mrxsCompressionAttr;

                            var mrxsCompressionTypeAttr = nodeXML.Attribute("selected_output_mrxs_compression_type");
                            c.swSelectedOutputCompressionType = mrxsCompressionTypeAttr == null ? Properties.Settings.Default.SelectedOutputMrxsCompressionType : (Int32)mrxsCompressionTypeAttr;

                            var jpegInMrxsCompressionRateAttr = nodeXML.Attribute("jpeg_in_mrxs_compression_rate");
                            c.swSelectedOutputCompressionFactor = jpegInMrxsCompressionRateAttr == null ? Properties.Settings.Default.JpegInMrxsCompressionRate : (Int32)jpegInMrxsCompressionRateAttr;
                        }

                        //Anonymize slide
                        if (c.InputFormat == SlideFormat.MRXS || (c.InputFormat == SlideFormat.DICOM) || (c.InputFormat == SlideFormat.ISYNTAX) || (c.InputFormat == SlideFormat.SVS) || (c.InputFormat == SlideFormat.NDPI) || (c.InputFormat == SlideFormat.ROCHE) || (c.InputFormat == SlideFormat.MICRO_CT))
                        {
                            if (c.OutputFormat == SlideFormat.MRXS || c.OutputFormat == SlideFormat.SVS || c.OutputFormat == SlideFormat.NDPI || c.OutputFormat == SlideFormat.DICOM || c.OutputFormat == SlideFormat.ROCHE || c.OutputFormat == SlideFormat.TIFF || c.OutputFormat == SlideFormat.SIMPLE_TIFF)
                            {
                                // The anonymize flag is mandatory only when both the input and the
                                // output format are in these lists, which are identical to the
                                // ones BuildXMLNode uses.
                                c.swAnonymizeSlide = (Boolean)nodeXML.Attribute("anonymize_slide");
                            }
                        }

                        if (c.InputFormat == SlideFormat.MRXS && c.OutputFormat == SlideFormat.DICOM)
                        {
                            // Only for MRXS to DICOM; otherwise swOutputTileSize is left unset
                            // here.
                            var prop_output_tile_size_in_mrxs_attribute = nodeXML.Attribute("prop_output_tile_size");
                            c.swOutputTileSize = prop_output_tile_size_in_mrxs_attribute == null ? Properties.Settings.Default.TileSize : (int)prop_output_tile_size_in_mrxs_attribute;
                        }

                        if (c.InputFormat == SlideFormat.DICOM && c.OutputFormat == SlideFormat.MRXS)
                        {
                            // Only for DICOM to MRXS, with the settings default when absent.
                            var prop_max_number_of_transferred_annotations_attribute = nodeXML.Attribute("prop_max_number_of_transferred_annotations");
                            c.swMaxNumberOfTransferredAnnotations = prop_max_number_of_transferred_annotations_attribute == null ? Properties.Settings.Default.MaxNumberOfTransferredAnnotations : (int)prop_max_number_of_transferred_annotations_attribute;
                        }

                        if (c.InputFormat == SlideFormat.DICOM ||
                            c.OutputFormat == SlideFormat.DICOM)
                        {
                            var send_dicom_seriesuid_attribute = nodeXML.Attribute("send_dicom_seriesuid");
                            // Applies when either side is DICOM, so DICOM input with non-DICOM
                            // output also keeps its stored choice.
                            c.SendDicomSeriesUID = send_dicom_seriesuid_attribute == null ? Properties.Settings.Default.SendDicomSeriesUID : (bool)send_dicom_seriesuid_attribute;
                        }

                        if (c.InputFormat == SlideFormat.MICRO_CT)
                        {
                            // The slicing direction applies to any MICRO_CT input. Binning and the
                            // per-instance frame settings apply only when the output is DICOM as
                            // well.
                            var prop_volume_slicing_direction_attribute = nodeXML.Attribute("prop_volume_slicing_direction");
                            c.swVolumeSlicingDirection = prop_volume_slicing_direction_attribute == null ? Properties.Settings.Default.VolumeSlicingDirection : (int)prop_volume_slicing_direction_attribute;

                            if (c.OutputFormat == SlideFormat.DICOM)
                            {//dicom output is selected
                                var prop_volume_binning_attribute = nodeXML.Attribute("prop_volume_binning");
                                c.swVolumeBinning = prop_volume_binning_attribute == null ? Properties.Settings.Default.VolumeBinning : (int)prop_volume_binning_attribute;

                                var prop_ctdcm_override_default_max_inst_frame_count_attribute = nodeXML.Attribute("prop_ctdcm_override_default_max_frame_count_per_instance");
                                c.swCTDicomOverrideDefaultMaxFrameCountPerInstance = prop_ctdcm_override_default_max_inst_frame_count_attribute == null ? Properties.Settings.Default.CTDicomOverrideDefaultMaxFrameCountPerInstance : (bool)prop_ctdcm_override_default_max_inst_frame_count_attribute;


                                var prop_ctdcm_max_frame_count_per_instance_attribute = nodeXML.Attribute("prop_ctdcm_max_frame_count_per_instance");
                                c.swCTDicomMaxFrameCountPerInstance = prop_ctdcm_max_frame_count_per_instance_attribute == null ? Properties.Settings.Default.CTDicomMaxFrameCountPerInstance : (int)prop_ctdcm_max_frame_count_per_instance_attribute;
                            }
                        }

                        //one-off properties
                        if (sCurrentVersion == CurrentVersion)
                        {
                            // The version matches, so the three actions and three move folders are
                            // read as stored. The action values are mandatory, while missing
                            // folder strings become null.
                            c.swActionForInputSlideOfFinishedConversions = (Int32)nodeXML.Attribute("prop_action_for_input_finished");
                            c.swActionForInputSlideOfWarningConversions = (Int32)nodeXML.Attribute("prop_action_for_input_warning");
                            c.swActionForInputSlideOfFailedConversions = (Int32)nodeXML.Attribute("prop_action_for_input_failed");
                            c.swFinishedMoveFolder = (String)nodeXML.Attribute("prop_finished_move_folder");
                            c.swWarningMoveFolder = (String)nodeXML.Attribute("prop_warning_move_folder");
                            c.swFailedMoveFolder = (String)nodeXML.Attribute("prop_failed_move_folder");
                        }
                        else
                        {
                            // Files with another version store only prop_delete: true maps the
                            // finished action to 1 and false to 0. The warning and failed actions
                            // become 0 and all move folders become empty. A missing prop_delete
                            // makes the cast throw.
                            c.swActionForInputSlideOfFinishedConversions = ((Boolean)nodeXML.Attribute("prop_delete") != false) ? 1 : 0;
                            c.swActionForInputSlideOfWarningConversions = 0;
                            c.swActionForInputSlideOfFailedConversions = 0;
                            c.swFinishedMoveFolder = string.Empty;
                            c.swWarningMoveFolder = string.Empty;
                            c.swFailedMoveFolder = string.Empty;
                        }

                        //these properties are different from 3.0
                        c.swBarcodeParseRegex = (String)nodeXML.Attribute("prop_barcode_parse_regex");
                        // The export flag, thumbnail value and folder-conversion flag are
                        // mandatory; a missing one marks the item corrupted. The barcode regex
                        // above may be null.
                        c.swExportAnnotationMetadata = (Boolean)nodeXML.Attribute("prop_export_annotation_metadata");
                        c.ThumbnailImage = (Int32)nodeXML.Attribute("generate_thumbnail");
                        c.isFolderAdd = (Boolean)nodeXML.Attribute("is_folder_conversion");
                        // The id links this element to the Command; RemoveXMLItem later matches it
                        // against this attribute.
                        c.ID = int.Parse((String)nodeXML.Attribute("id"));

                        //--------------------------------------

                        if (c.InputFormat == SlideFormat.OME_TIFF && c.InputSlide.caller == CallerApp.FolderMonitoring)
                        {
                            // Only folder-monitoring OME_TIFF input keeps a list of extra files.
                            // "a.tif | b.tif" becomes "a.tif" and "b.tif" after trimming; without
                            // the attribute the list stays unset.
                            var inputSlideFilesXmlAttribute = nodeXML.Attribute("input_slide_files_to_handle");

                            if (inputSlideFilesXmlAttribute != null)
                            {
                                var inputSlideFiles = ((string)inputSlideFilesXmlAttribute).Split('|');
                                if (inputSlideFiles.Length > 0)
                                {
                                    c.ListInputSlideFilesToHandle = new List<string>();

                                    foreach (string item in inputSlideFiles)
                                    {
                                        c.ListInputSlideFilesToHandle.Add(item.Trim());
                                    }
                                }
                            }
                        }

                        //status part
                        c.errormessage = (String)nodeXML.Attribute("error_message");

                        // Items never counted take their status from the element text. Counted
                        // items with 3 or more attempts are forced to Error with a localized limit
                        // message, which replaces any stored error text. A non-numeric element
                        // text throws and marks the item corrupted.
                        var conversionAttemptCount = nodeXML.Attribute("conversion_attempt_count");
                        if (conversionAttemptCount == null)
                        {
                            c.Status = (ConvertStatus)Int32.Parse(nodeXML.Value);                           
                        }
                        else {
                            if (int.Parse((string)conversionAttemptCount) >= MaxNrOfConversionAttempts) 
                            {
                                c.Status = ConvertStatus.Error;
                                c.errormessage = App.ResourceLocalizer.GetString(RESOURCES.E_CNV_ERROR_LIMIT_OF_FAILED_CONVERSION_ATTEMPTS_REACHED, MaxNrOfConversionAttempts);
                            }
                            else {
                                c.Status = (ConvertStatus)Int32.Parse(nodeXML.Value);
                            }
                        }
                        
                        // Progress text is derived from the final status, and finishedsuccess is
                        // always reset to false on load.
                        c.ProgressText = App.returnStatusText(c.Status);
                        c.finishedsuccess = false;
                        // Keeps a reference to the live element, so later UpdateXMLNode calls and
                        // BuildXMLNode change this same item in the shared tree.
                        c.QueueNode = nodeXML;

                        // Runs inside the item's try block, so an exception thrown by the callback
                        // also puts this element on the corrupted list.
                        actionAddCommand(c);
                    }
                    catch
                    {
                        // Every failure is caught without logging; the element is only recorded
                        // for removal.
                        corrupted_items.Add(nodeXML);
                    }
                }

                //delete corrupted items, so next time it will not crash at the same location
                if (corrupted_items.Count > 0)
                {
                    //loading may cause format and other exceptions, so trap this command then remove from queue.xml and make a backup
                    //workaround is to remove the items from queue.xml until the exception thrown (as a bad way) or delete them in a foreach loop

                    try
                    {
                        // Removal happens after enumeration has finished. Exceptions here are
                        // swallowed, so HandleCorruptedFile still runs.
                        corrupted_items.ForEach(x => { x.Remove(); });
                    }
                    catch
                    {
                    }

                    // The file is copied to its "~" name and deleted, while the tree without the
                    // bad items stays in memory. The next Save therefore writes a new Queue.xml
                    // through its first-save branch.
                    HandleCorruptedFile();
                }
            }
            catch (Exception e)
            {
                //save queue.xml to temp. file and start with a fresh queue.xml
                HandleCorruptedFile();

                // A file that cannot be parsed is moved aside before logging. When XDocument.Load
                // itself threw, ms_Document still holds the previous tree.
                ErrorLog.ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds nodeXML from c in a fixed order: input, annotation, output, format-specific,
        /// one-off, common and status. The result is left in c.QueueNode. The element is not
        /// attached to the document here; when one was passed in and already lives in the tree, it
        /// is changed in place. Any exception is logged and returns false, and the element may then
        /// be left partly rebuilt.
        /// </summary>
        public Boolean BuildXMLNode(XElement nodeXML, Command c)
        {
            if (c == null)
                return false;

            try
            {
                //create/modify properties
                if (nodeXML == null)
                {
                    // A new element is only reachable by the caller through c.QueueNode, because
                    // the parameter is passed by value.
                    nodeXML = new XElement("item");
                }
                else
                {
                    //clear properties
                    nodeXML.RemoveAll();
                }

                //Input properties
                nodeXML.Add(new XAttribute("input_format", ((Int32)(c.InputFormat)).ToString()));
                // RemoveAll above cleared every attribute and the status text, so each attribute
                // is added exactly once. Adding an existing name would throw.
                nodeXML.Add(new XAttribute("input_type", ((Int32)c.InputType).ToString()));

                // An XAttribute cannot hold a null value, so input_path and input_name must be
                // non-null for the build to succeed. The same holds for the other attributes
                // written without a null check.
                nodeXML.Add(new XAttribute("input_path", c.InputSlide.path));

                nodeXML.Add(new XAttribute("input_name", c.InputSlide.name));

                nodeXML.Add(new XAttribute("caller_app", ((Int32)c.InputSlide.caller).ToString()));

                // Always written, whereas Load treats it as optional.
                nodeXML.Add(new XAttribute("time_series_index", c.InputSlide.time_series_index.ToString()));

                if (c.InputSlide.displayname != null)
                    nodeXML.Add(new XAttribute("input_display_name", c.InputSlide.displayname));

                if (c.InputType == FileType.FT_CC_SERVER)
                {
                    nodeXML.Add(new XAttribute("input_server", c.InputSlide.servername));
                    nodeXML.Add(new XAttribute("input_user_name", c.InputSlide.username));
                    if (c.InputSlide.password != null)
                    {
                        // The protected bytes are stored as Base64 text, which is the form Load
                        // passes back to Unprotect.
                        nodeXML.Add(new XAttribute("input_password", Convert.ToBase64String(PasswordProtection.Protect(c.InputSlide.password))));
                    }
                    nodeXML.Add(new XAttribute("input_secure_connection", c.InputSlide.secureconnection == false ? 0 : 1));
                    

                    if (c.InputSlide.sessionid != null)
                        nodeXML.Add(new XAttribute("input_session_id", c.InputSlide.sessionid));
                    
                     
                    nodeXML.Add(new XAttribute("input_server_utilization", c.InputSlide.utilization));
                    
                    if (c.InputSlide.id != null)
                        nodeXML.Add(new XAttribute("input_id", c.InputSlide.id));

                    // The folder's server name and user name are written unconditionally, so they
                    // must be non-null when an input server folder is set.
                    if (c.InputServerFolder != null) {
                        nodeXML.Add(new XAttribute("isf_server_name", c.InputServerFolder.servername));
                        nodeXML.Add(new XAttribute("isf_user_name", c.InputServerFolder.username));
                        if (c.InputServerFolder.sessionid != null)
                            nodeXML.Add(new XAttribute("isf_session_id", c.InputServerFolder.sessionid));
                        nodeXML.Add(new XAttribute("isf_secure_connection", c.InputServerFolder.secureconnection == false ? 0 : 1));
                        nodeXML.Add(new XAttribute("isf_read", c.InputServerFolder.read));
                        nodeXML.Add(new XAttribute("isf_write", c.InputServerFolder.write));
                        nodeXML.Add(new XAttribute("isf_save", c.InputServerFolder.save));
                        if (c.InputServerFolder.name != null)
                            nodeXML.Add(new XAttribute("isf_name", c.InputServerFolder.name));
                        if (c.InputServerFolder.id != null)
                            nodeXML.Add(new XAttribute("isf_id", c.InputServerFolder.id));
                        if (c.InputServerFolder.barcode != null)
                            nodeXML.Add(new XAttribute("isf_barcode", c.InputServerFolder.barcode));
                        if (c.InputServerFolder.path != null)
                            nodeXML.Add(new XAttribute("isf_path", c.InputServerFolder.path));
                        if (c.InputServerFolder.serverpath != null)
                            nodeXML.Add(new XAttribute("isf_server_path", c.InputServerFolder.serverpath));
                        if (c.InputServerFolder.directorypath != null)
                            nodeXML.Add(new XAttribute("isf_directory_path", c.InputServerFolder.directorypath));
                        if (c.InputServerFolder.displayname != null)
                            nodeXML.Add(new XAttribute("isf_display_name", c.InputServerFolder.displayname));

                        if (c.InputServerFolder.ccdata != null)
                        {
                            nodeXML.Add(new XAttribute("isf_ccdata_description", c.InputServerFolder.ccdata.description));
                            nodeXML.Add(new XAttribute("isf_ccdata_type", ((Int32)c.InputServerFolder.ccdata.type).ToString()));
                        }
                    }
                }

                // Save the annotation, so we can restore this data in case of
                // application crash.
                if (c.InputSlide.annotationdata != null)
                {
                    // The name, id and type are written before the coordinates. Load requires all
                    // three whenever coordinates are present.
                    nodeXML.Add(new XAttribute("input_annotation_name", c.InputSlide.annotationdata.annotationname));
                    nodeXML.Add(new XAttribute("input_annotation_id", c.InputSlide.annotationdata.annotationid));
                    nodeXML.Add(new XAttribute("input_annotation_type", ((Int32)c.InputSlide.annotationdata.type).ToString()));

                    string line = string.Empty;

                    foreach (var annot in c.InputSlide.annotationdata.annotationcoords)
                    {
                        // Each value gets a trailing "|": 10, 20 and 30 become "10|20|30|", which
                        // Load's parsing loop reads back. An empty array writes "", which Load
                        // reads as no coordinates.
                        line += annot.ToString() + "|";
                    }
                    nodeXML.Add(new XAttribute("input_annotation_coords", line));
                }

                //output properties
                nodeXML.Add(new XAttribute("output_format", ((Int32)(c.OutputFormat)).ToString()));
                // Output folder and file are always written and must be non-null.
                nodeXML.Add(new XAttribute("output_type", ((Int32)c.OutputType).ToString()));
                nodeXML.Add(new XAttribute("output_folder", c.OutputFolder));
                nodeXML.Add(new XAttribute("output_file", c.OutputFile));

                if (c.OutputType == FileType.FT_CC_SERVER)
                {
                    if (c.OutputConnection != null)
                    {
                        // Server and user name go through ToString, so both must be set whenever
                        // OutputConnection is present.
                        nodeXML.Add(new XAttribute("output_server", c.OutputConnection.server.ToString()));
                        nodeXML.Add(new XAttribute("output_user_name", c.OutputConnection.username.ToString()));
                        nodeXML.Add(new XAttribute("output_secure_connection", c.OutputConnection.secure == false ? 0 : 1));
                        
                        nodeXML.Add(new XAttribute("output_server_utilization", c.OutputConnection.utilization));
                        
                    }

                    if (c.OutputSlide != null && c.OutputSlide.ccdata != null && c.OutputSlide.ccdata.description != null)
                    {
                        nodeXML.Add(new XAttribute("outputslide_ccdata_description", c.OutputSlide.ccdata.description));
                    }
                    
                    // For server output OutputServerFolder must be non-null; Load always supplies
                    // one for such items.
                    nodeXML.Add(new XAttribute("osf_server_name", c.OutputServerFolder.servername));
                    nodeXML.Add(new XAttribute("osf_user_name", c.OutputServerFolder.username));
                    if (c.OutputServerFolder.password != null) {
                        nodeXML.Add(new XAttribute("osf_password", Convert.ToBase64String(PasswordProtection.Protect(c.OutputServerFolder.password))));
                    }
                    if (c.OutputServerFolder.sessionid != null)
                      nodeXML.Add(new XAttribute("osf_session_id", c.OutputServerFolder.sessionid));
                    nodeXML.Add(new XAttribute("osf_secure_connection", c.OutputServerFolder.secureconnection == false ? 0 : 1));
                    nodeXML.Add(new XAttribute("osf_utilization", c.OutputServerFolder.utilization));
                    if (c.OutputServerFolder.name != null)
                        nodeXML.Add(new XAttribute("osf_name", c.OutputServerFolder.name));
                    if (c.OutputServerFolder.id != null)
                        nodeXML.Add(new XAttribute("osf_id", c.OutputServerFolder.id));
                    if (c.OutputServerFolder.barcode != null)
                        nodeXML.Add(new XAttribute("osf_barcode", c.OutputServerFolder.barcode));
                    if (c.OutputServerFolder.path != null)
                        nodeXML.Add(new XAttribute("osf_path", c.OutputServerFolder.path));
                    if (c.OutputServerFolder.description != null)
                        nodeXML.Add(new XAttribute("osf_description", c.OutputServerFolder.description));
                    if (c.OutputServerFolder.serverpath != null)
                        nodeXML.Add(new XAttribute("osf_server_path", c.OutputServerFolder.serverpath));
                    if (c.OutputServerFolder.directorypath != null)
                        nodeXML.Add(new XAttribute("osf_directory_path", c.OutputServerFolder.directorypath));
                    if (c.OutputServerFolder.displayname != null)
                        nodeXML.Add(new XAttribute("osf_display_name", c.OutputServerFolder.displayname));

                    if (c.OutputServerFolder.ccdata != null) {
                        nodeXML.Add(new XAttribute("osf_ccdata_description", c.OutputServerFolder.ccdata.description));
                        nodeXML.Add(new XAttribute("osf_ccdata_type", ((Int32)c.OutputServerFolder.ccdata.type).ToString()));
                    }
                    // Always written for server output because Load parses it without a fallback.
                    // The barcode source is added only for barcode-parse folders.
                    nodeXML.Add(new XAttribute("output_server_folder_type", ((Int32)c.OutputServerFolderType).ToString()));
                    if (c.OutputServerFolderType == ServerFolderType.SFT_CCBARCODEPARSE) {
                        nodeXML.Add(new XAttribute("output_barcode_source", ((Int32)c.OutputBarcodeSource).ToString()));
                    }
                }

                //Mrs
                if (c.OutputFormat == SlideFormat.MRXS)
                {
                    // Written under the same MRXS-output condition Load uses to read these three
                    // switches.
                    nodeXML.Add(new XAttribute("prop_archive_annotations", c.swArchiveAnnotations));
                    nodeXML.Add(new XAttribute("prop_transfer_only", c.swTransferOnly));
                    nodeXML.Add(new XAttribute("prop_organ_staining", c.swCopyOrganStaining));
                }

                // Extended focus
                if (c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM || c.InputFormat == SlideFormat.OME_TIFF)
                {

                    if (c.OutputFormat == SlideFormat.MRXS || c.OutputFormat == SlideFormat.DICOM || c.OutputFormat == SlideFormat.TIFF || c.OutputFormat == SlideFormat.SIMPLE_TIFF)
                    {

                        // Load reads this back only when both the attribute and the same format
                        // pair are present.
                        nodeXML.Add(new XAttribute("prop_extended_focus_only", c.swExtendedFocusOnly));
                    }
                }

                if (c.OutputFormat == SlideFormat.DICOM)
                {
                    // The DICOM block is written only for DICOM output. Load falls back to the
                    // settings defaults for every attribute missing here.
                    nodeXML.Add(new XAttribute("prop_dcm_basic_offset", c.swDicomBasicOffset));
                    nodeXML.Add(new XAttribute("prop_dcm_use_extended_offset_table", c.swDicomUseExtendedOffsetTable));
                    nodeXML.Add(new XAttribute("prop_dcm_convert_annotations", c.swDicomConvertAnnotations));
                    nodeXML.Add(new XAttribute("prop_dcm_depth_acc", c.swDicomDepthAcc));
                    nodeXML.Add(new XAttribute("prop_dcm_optical_ref", c.swDicomOpticalRef));
                    nodeXML.Add(new XAttribute("prop_dcm_pixel_acc", c.swDicomPixelAcc));
                    nodeXML.Add(new XAttribute("prop_dcm_plane_pos", c.swDicomPlanePos));
                    nodeXML.Add(new XAttribute("prop_dcm_tile_pool", c.swDicomTilePool));
                    nodeXML.Add(new XAttribute("prop_dcm_xy_acc", c.swDicomXYAcc));
                    nodeXML.Add(new XAttribute("prop_dcm_hostname", c.swDicomHostName));
                    nodeXML.Add(new XAttribute("prop_dcm_aec", c.swDicomScpAec));
                    nodeXML.Add(new XAttribute("prop_dcm_aet", c.swDicomScpAet));
                    nodeXML.Add(new XAttribute("prop_dcm_tcpip_port", c.swDicomScpTcpIpPort));
                    nodeXML.Add(new XAttribute("prop_dcm_sending_thread_limit", c.swDicomSendingThreadLimit));
                    nodeXML.Add(new XAttribute("prop_dcm_perform_hard_stop", c.swDicomPerformHardStop));
                    nodeXML.Add(new XAttribute("prop_dcm_stowrs_url", c.swDicomStowRsURL));
                    nodeXML.Add(new XAttribute("prop_dcm_stowrs_user_name", c.swDicomStowRsUserName));
                    // Always protected and Base64-encoded, including an empty password; Load
                    // unprotects it again.
                    nodeXML.Add(new XAttribute("prop_dcm_stowrs_password", Convert.ToBase64String(PasswordProtection.Protect(c.swDicomStowRsPassword))));
                    nodeXML.Add(new XAttribute("prop_dcm_stowrs_sending_thread_limit", c.swDicomStowRsSendingThreadLimit));
                    nodeXML.Add(new XAttribute("prop_dcm_stowrs_perform_hard_stop", c.swDicomStowRsPerformHardStop));
                    nodeXML.Add(new XAttribute("prop_dcm_stowrs_timeout", c.swDicomStowRsTimeoutInSeconds));

                    nodeXML.Add(new XAttribute("prop_dcm_subtype", c.swDicomSubtype));
                }

                //Tiled Tiff
                if (c.OutputFormat == SlideFormat.TIFF)
                {
                    // The tiled-TIFF set Load requires for TIFF output.
                    nodeXML.Add(new XAttribute("prop_tiledtiff_zero_based_index", c.swTiffZeroBasedIndex));
                    nodeXML.Add(new XAttribute("prop_tiledtiff_type", c.swTiffType));
                    nodeXML.Add(new XAttribute("prop_tiledtiff_compression_type", c.swTiledTiffCompressionType));
                    nodeXML.Add(new XAttribute("prop_tiledtiff_compression_rate", c.swTiledTiffCompressionRate));
                    nodeXML.Add(new XAttribute("prop_tiledtiff_file_generation", c.swTiledTiffFileGeneration));
                    nodeXML.Add(new XAttribute("prop_tiledtiff_color", c.swTiledTiffColor));
                    nodeXML.Add(new XAttribute("prop_zoom_level_resolution", c.swZoomlevelResolution));
                    nodeXML.Add(new XAttribute("prop_nontiled_tiff_output", c.swNonTiledTiffOutput));
                    nodeXML.Add(new XAttribute("prop_nontiled_tiff_autoselect_zoomlevel", c.swNonTiledTiffAutoSelectZoomLevel));
                }

                //Tiff with compresssioon (tiff, xtiff, xtiff tiled)
                if (c.OutputFormat == SlideFormat.SVS || c.OutputFormat == SlideFormat.NDPI || c.OutputFormat == SlideFormat.OME_TIFF || c.OutputFormat == SlideFormat.ROCHE)
                {
                    nodeXML.Add(new XAttribute("prop_compression_change", c.swTiffCompressionChange));
                    nodeXML.Add(new XAttribute("prop_compression_rate", c.swTiffCompressionRate));
                    nodeXML.Add(new XAttribute("prop_compression_type", c.swTiffCompressionType));
                }
                
                //Rotate
                if ((c.InputFormat == SlideFormat.ISYNTAX) || (c.InputFormat == SlideFormat.SVS) || (c.InputFormat == SlideFormat.NDPI))
                {
                    nodeXML.Add(new XAttribute("prop_rotate", c.swRotate));
                }

                //Hama view options
                if (c.InputFormat == SlideFormat.NDPI)
                {
                    nodeXML.Add(new XAttribute("prop_hama_brightness", c.swHamaBrightness));
                    nodeXML.Add(new XAttribute("prop_hama_contrast", c.swHamaContrast));
                    nodeXML.Add(new XAttribute("prop_hama_gamma", c.swHamaGamma));
                }

                if ((int)c.InputFormat == 309 ||           // jpeg
                    (int)c.InputFormat == 307 ||         // bmp
                    (int)c.InputFormat == 308 ||         // png
                    (int)c.InputFormat == 310 ||         // tga
                    (int)c.InputFormat == 311 ||         // gif
                    (int)c.InputFormat == 313 ||         // pcx
                    (int)c.InputFormat == 306)          // tifftiled
                {
                    // Same raw input format list as in Load.
                    nodeXML.Add(new XAttribute("prop_x_resolution", c.swXResolution));
                    nodeXML.Add(new XAttribute("prop_y_resolution", c.swYResolution));
                }

                if (c.OutputFormat == SlideFormat.MRXS ||
                    c.InputFormat == SlideFormat.MICRO_CT
                    )
                {
                    // The same MRXS-output or MICRO_CT-input condition as in Load.
                    nodeXML.Add(new XAttribute("change_output_mrxs_compression", c.swChangeOutputCompression));
                    nodeXML.Add(new XAttribute("selected_output_mrxs_compression_type", c.swSelectedOutputCompressionType));
                    nodeXML.Add(new XAttribute("jpeg_in_mrxs_compression_rate", c.swSelectedOutputCompressionFactor));
                }

                //Anonymize slide
                if (c.InputFormat == SlideFormat.MRXS || (c.InputFormat == SlideFormat.DICOM) || (c.InputFormat == SlideFormat.ISYNTAX) || (c.InputFormat == SlideFormat.SVS) || (c.InputFormat == SlideFormat.NDPI) || (c.InputFormat == SlideFormat.ROCHE) || (c.InputFormat == SlideFormat.MICRO_CT))
                {
                    if (c.OutputFormat == SlideFormat.MRXS || c.OutputFormat == SlideFormat.SVS || c.OutputFormat == SlideFormat.NDPI || c.OutputFormat == SlideFormat.DICOM || c.OutputFormat == SlideFormat.ROCHE || c.OutputFormat == SlideFormat.TIFF || c.OutputFormat == SlideFormat.SIMPLE_TIFF)
                    {
                        nodeXML.Add(new XAttribute("anonymize_slide", c.swAnonymizeSlide));
                    }
                }

                if (c.InputFormat == SlideFormat.MRXS && (c.OutputFormat == SlideFormat.DICOM))
                {
                    nodeXML.Add(new XAttribute("prop_output_tile_size", c.swOutputTileSize));
                }

                if (c.InputFormat == SlideFormat.DICOM && c.OutputFormat == SlideFormat.MRXS)
                {
                    nodeXML.Add(new XAttribute("prop_max_number_of_transferred_annotations", c.swMaxNumberOfTransferredAnnotations));
                }

                if (c.InputFormat == SlideFormat.DICOM ||
                    c.OutputFormat == SlideFormat.DICOM)
                {
                    nodeXML.Add(new XAttribute("send_dicom_seriesuid", c.SendDicomSeriesUID));
                }

                if (c.InputFormat == SlideFormat.MICRO_CT)
                {
                    nodeXML.Add(new XAttribute("prop_volume_slicing_direction", c.swVolumeSlicingDirection));

                    if (c.OutputFormat == SlideFormat.DICOM)
                    {//dicom output is selected
                        nodeXML.Add(new XAttribute("prop_volume_binning", c.swVolumeBinning));
                        nodeXML.Add(new XAttribute("prop_ctdcm_override_default_max_frame_count_per_instance", c.swCTDicomOverrideDefaultMaxFrameCountPerInstance));

                        nodeXML.Add(new XAttribute("prop_ctdcm_max_frame_count_per_instance", c.swCTDicomMaxFrameCountPerInstance));
                    }
                }

                //one-off properties
                nodeXML.Add(new XAttribute("prop_action_for_input_finished", c.swActionForInputSlideOfFinishedConversions));
                // The one-off values are always written in the current form, so an item saved
                // again loses the older prop_delete attribute and matches a CurrentVersion file.
                nodeXML.Add(new XAttribute("prop_action_for_input_warning", c.swActionForInputSlideOfWarningConversions));
                nodeXML.Add(new XAttribute("prop_action_for_input_failed", c.swActionForInputSlideOfFailedConversions));
                nodeXML.Add(new XAttribute("prop_finished_move_folder", c.swFinishedMoveFolder));
                nodeXML.Add(new XAttribute("prop_warning_move_folder", c.swWarningMoveFolder));
                nodeXML.Add(new XAttribute("prop_failed_move_folder", c.swFailedMoveFolder));
                

                //these properties are different from 3.0
                nodeXML.Add(new XAttribute("prop_barcode_parse_regex", c.swBarcodeParseRegex));
                // The error message and barcode regex are written without null checks and must be
                // non-null.
                nodeXML.Add(new XAttribute("prop_export_annotation_metadata", c.swExportAnnotationMetadata));
                nodeXML.Add(new XAttribute("generate_thumbnail", c.ThumbnailImage));
                nodeXML.Add(new XAttribute("error_message", c.errormessage));
                nodeXML.Add(new XAttribute("is_folder_conversion", c.isFolderAdd));
                nodeXML.Add(new XAttribute("id", c.ID));


                if (c.InputFormat == SlideFormat.OME_TIFF && c.InputSlide.caller == CallerApp.FolderMonitoring)
                {
                    if (c.ListInputSlideFilesToHandle != null)
                    {
                        string strFileMerge = string.Empty;

                        for (int i = 0; i < c.ListInputSlideFilesToHandle.Count; i++)
                        {
                            // Joins with "|" only between entries: "a.tif" and "b.tif" become
                            // "a.tif|b.tif", which Load splits back.
                            strFileMerge += c.ListInputSlideFilesToHandle[i];
                            if (i < c.ListInputSlideFilesToHandle.Count - 1)
                            {
                                strFileMerge += "|";
                            }
                        }

                        nodeXML.Add(new XAttribute("input_slide_files_to_handle", strFileMerge));
                    }
                }

                //-----------------------------

                //status part
                nodeXML.Value = ((Int32)c.Status).ToString();

                // The status became the element text last, after all attributes; setting Value
                // replaces any child content. Load and UpdateXMLNodeConversionStatus use this text
                // as the status.
                c.QueueNode = nodeXML;
            }
            catch (Exception e)
            {
                // A failure is logged and reported as false, and c.QueueNode is then left
                // unchanged.
                ErrorLog.ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Changes only the in-memory element; Save must follow for the change to reach disk.
        /// </summary>
        public Boolean UpdateXMLNodeOutputFileName(XElement XMLNode, Command c)
        {
            if ((XMLNode == null) || (c == null))
                return false;

            //update output file name
            var attrib = XMLNode.Attribute("output_file");
            // An item without an output_file attribute is left unchanged, yet the method still
            // returns true.
            if (attrib != null)
                attrib.SetValue(c.OutputFile);

            return true;
        }

        /// <summary>
        /// Copies the Command's error message and status into the element in memory.
        /// </summary>
        public Boolean UpdateXMLNodeConversionStatus(XElement XMLNode, Command c)
        {
            if ((XMLNode == null) || (c == null))
                return false;

            //update error message
            var attrib = XMLNode.Attribute("error_message");
            // The error message changes only when the attribute exists, but the status text is
            // always replaced.
            if (attrib != null)
                attrib.SetValue(c.errormessage);

            //update conversion status
            XMLNode.Value = ((Int32)c.Status).ToString();

            return true;
        }

        /// <summary>
        /// Copies the finished-slide action value into the element; without that attribute nothing
        /// changes.
        /// </summary>
        public Boolean UpdateXMLNodeDeleteFlag(XElement XMLNode, Command c)
        {
            if ((XMLNode == null) || (c == null))
                return false;

            //update action for finished input slide
            var attrib = XMLNode.Attribute("prop_action_for_input_finished");
            if (attrib != null)
                attrib.SetValue(c.swActionForInputSlideOfFinishedConversions);

            return true;
        }

        /// <summary>
        /// Tracks how often an item has been tried; Load compares the count with
        /// MaxNrOfConversionAttempts. true increments the count, false decrements it, and null
        /// resets it to 0.
        /// </summary>
        public Boolean UpdateXMLNodeConversionAttemptCount(XElement XMLNode, bool? bIncrement)
        {
            if ((XMLNode == null))
                return false;

            //update conversion attempt count
            var attrib = XMLNode.Attribute("conversion_attempt_count");
            if (attrib == null)
            {
                // With no attribute, only an increment creates it, starting at 1. A decrement or
                // reset leaves the element without it, which Load treats as never counted.
                if (bIncrement == true)
                  XMLNode.Add(new XAttribute("conversion_attempt_count", 1));
            }
            else 
            {
                // The int cast throws on a non-numeric value. The method does not catch it, so the
                // exception reaches the caller.
                int iCurrentValue = (int)attrib;

                if (bIncrement == true)
                {
                    attrib.SetValue(iCurrentValue + 1);
                }
                else if (bIncrement == false)
                {
                    // The count never goes below 0: a decrement at 0 leaves 0.
                    if (iCurrentValue > 0)
                    {
                        attrib.SetValue(iCurrentValue - 1);
                    }
                }
                else
                {
                    // null resets to 0 instead of removing the attribute, so Load still takes the
                    // counted branch, with 0 attempts.
                    attrib.SetValue(0);
                }
            }

            return true;
        }

        /// <summary>
        /// Removes matching items from the shared tree only; Save must follow for the change to
        /// reach disk.
        /// </summary>
        public Boolean RemoveXMLItem(int id)
        {
            try
            {
                    // Besides the item whose id equals id, this also removes any item with empty
                    // status text or no id attribute. ToList finishes the query before removal
                    // starts. A non-numeric id or a missing queue root throws and leads to the
                    // catch below.
                    var querryElems = ms_Document.Element("queue").Elements("item").Where(elemItem => elemItem.Value == null || elemItem.Value == string.Empty || elemItem.Attribute("id") == null || int.Parse((String)elemItem.Attribute("id")) == id).ToList();

                    if (querryElems != null)
                    {
                        foreach (var elem in querryElems)
                        {
                            elem.Remove();
                        }
                    }
            }
            catch (Exception e) {
                
                // Clearing the tree lets the next Instance access start an empty queue. Until
                // then, Document returns null.
                ms_Document = null;
                
                HandleCorruptedFile();

                ErrorLog.ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), e);
                return false;
            }
            return true;
        }

        //save queue.xml to temp. file and start with a fresh queue.xml
        private Boolean HandleCorruptedFile() {
            try
            {
                // Copies Queue.xml to a "~" name in the same folder, overwriting any earlier copy,
                // then deletes the original. Any failure, such as a missing file, returns false
                // without logging; the callers ignore the result.
                string sAppData = Path.GetDirectoryName(QueueDocument.FileName);
                string fileName = Path.GetFileName(QueueDocument.FileName);

                //create backup file
                File.Copy(FileName, Path.Combine(sAppData, "~" + fileName), true);

                //delete current queue.xml file
                File.Delete(FileName);
            }
            catch {
                return false;
            }

            return true;
        }


    }
}
