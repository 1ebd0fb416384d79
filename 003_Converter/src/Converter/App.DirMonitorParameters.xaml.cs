using SlideConverterManagedInterface;

namespace Converter
{
    public partial class App
    {
        /// <summary>
        /// Sets the output and the conversion parameters of a job found by the directory monitoring from the directory
        /// monitoring parameters of its input format.
        /// </summary>
        /// <param name="c">The job; its input format selects the parameters</param>
        public static void LoadParametersDirMonitor(Command c)
        {
            switch (c.InputFormat)
            {
                case SlideFormat.MRXS:
                {
                    var settings = DefaultParameters.DirMonMrxsInput.Default;
                    c.OutputConnection = new ServerConnection
                    {
                        server = settings.DirMonMrxsInput_outputserver,
                        username = settings.DirMonMrxsInput_outputusername,
                        password = PasswordProtection.Unprotect(settings.DirMonMrxsInput_outputpassword),
                        secure = settings.DirMonMrxsInput_outputsecureconnection,
                        utilization = settings.DirMonMrxsInput_outpututilization
                    };
                    c.OutputType = (FileType)settings.DirMonMrxsInput_outputtype;
                    if (c.OutputType == FileType.FT_CC_SERVER)
                    {
                        c.OutputServerFolderType = (ServerFolderType)settings.DirMonMrxsInput_outputservertype;
                        c.OutputServerFolder = new FolderData
                        {
                            id = settings.DirMonMrxsInput_outputserverfolder,
                            servername = c.OutputConnection.server,
                            username = c.OutputConnection.username,
                            password = c.OutputConnection.password,
                            secureconnection = c.OutputConnection.secure,
                            utilization = c.OutputConnection.utilization
                        };
                    }
                    c.swDicomHostName = settings.DirMonMrxsInput_DicomHostName;
                    c.swDicomScpAet = settings.DirMonMrxsInput_DicomScpAet;
                    c.swDicomScpAec = settings.DirMonMrxsInput_DicomScpAec;
                    c.swDicomScpTcpIpPort = settings.DirMonMrxsInput_DicomScpTcpIpPort;
                    c.swDicomSendingThreadLimit = settings.DirMonMrxsInput_DicomSendingThreadLimit;
                    c.swDicomPerformHardStop = settings.DirMonMrxsInput_DicomPerformHardStop;
                    c.swDicomStowRsURL = settings.DirMonMrxsInput_DicomStowRsURL;
                    c.swDicomStowRsUserName = settings.DirMonMrxsInput_DicomStowRsUserName;
                    c.swDicomStowRsPassword = PasswordProtection.Unprotect(settings.DirMonMrxsInput_DicomStowRsPassword);
                    c.swDicomStowRsSendingThreadLimit = settings.DirMonMrxsInput_DicomStowRsSendingThreadLimit;
                    c.swDicomStowRsPerformHardStop = settings.DirMonMrxsInput_DicomStowRsPerformHardStop;
                    c.swDicomStowRsTimeoutInSeconds = settings.DirMonMrxsInput_DicomStowRsTimeout;
                    c.OutputFormat = (SlideFormat)settings.DirMonMrxsInput_outputformat;
                    c.OutputFolder = settings.DirMonMrxsInput_outputfolder;
                    c.swTransferOnly = settings.DirMonMrxsInput_transferonly;
                    c.swExtendedFocusOnly = settings.DirMonMrxsInput_ExtendedFocusOnly;
                    c.swDicomSubtype = settings.DirMonMrxsInput_DicomSubtype;
                    c.swActionForInputSlideOfFinishedConversions = settings.DirMonMrxsInput_ActionForInputSlideOfFinishedConversions;
                    c.swActionForInputSlideOfWarningConversions = settings.DirMonMrxsInput_ActionForInputSlideOfWarningConversions;
                    c.swActionForInputSlideOfFailedConversions = settings.DirMonMrxsInput_ActionForInputSlideOfFailedConversions;
                    c.swFinishedMoveFolder = settings.DirMonMrxsInput_FinishedMoveFolder;
                    c.swWarningMoveFolder = settings.DirMonMrxsInput_WarningMoveFolder;
                    c.swFailedMoveFolder = settings.DirMonMrxsInput_FailedMoveFolder;
                    c.swDicomBasicOffset = settings.DirMonMrxsInput_basicoffset;
                    c.swDicomUseExtendedOffsetTable = settings.DirMonMrxsInput_DicomUseExtendedOffsetTable;
                    c.swDicomConvertAnnotations = settings.DirMonMrxsInput_DicomConvertAnnotations;
                    c.swDicomPixelAcc = settings.DirMonMrxsInput_pixelaccuracy;
                    c.swDicomXYAcc = settings.DirMonMrxsInput_xyaccuracy;
                    c.swDicomDepthAcc = settings.DirMonMrxsInput_depthaccuracy;
                    c.swDicomPlanePos = settings.DirMonMrxsInput_sharedplanepos;
                    c.swDicomOpticalRef = settings.DirMonMrxsInput_sharedopticalref;
                    c.swDicomTilePool = settings.DirMonMrxsInput_tilepool;
                    c.swTiffCompressionChange = settings.DirMonMrxsInput_tiffcompressionchange;
                    c.swTiffCompressionType = settings.DirMonMrxsInput_tiffcompressiontype;
                    c.swTiffCompressionRate = settings.DirMonMrxsInput_tiffcompressionrate;
                    c.swTiledTiffCompressionType = settings.DirMonMrxsInput_tiledtiffcompressiontype;
                    c.swTiledTiffCompressionRate = settings.DirMonMrxsInput_tiledtiffcompressionrate;
                    c.swTiledTiffColor = settings.DirMonMrxsInput_tiledtiffcolor;
                    c.swTiledTiffFileGeneration = settings.DirMonMrxsInput_TiledTiffFileGeneration;
                    c.swTiffType = settings.DirMonMrxsInput_tiffsize;
                    c.swTiffZeroBasedIndex = settings.DirMonMrxsInput_tiffzerobasedindex;
                    c.swNonTiledTiffOutput = settings.DirMonMrxsInput_NonTiledTiffOutput;
                    c.swNonTiledTiffAutoSelectZoomLevel = settings.DirMonMrxsInput_NonTiledTiffAutoSelectZoomLevel;
                    c.swArchiveAnnotations = settings.DirMonMrxsInput_archiveannotations;
                    c.swExportAnnotationMetadata = settings.DirMonMrxsInput_ExportAnnotationMetadata;
                    c.swCopyOrganStaining = settings.DirMonMrxsInput_copyorganstaining;
                    c.OutputBarcodeSource = settings.DirMonMrxsInput_ServerSideBarcodeParsingUseBarcode ? BarcodeSource.BCS_BARCODE : BarcodeSource.BCS_SLIDENAME;
                    c.swChangeOutputCompression = settings.DirMonMrxsInput_ChangeOutputMrxsCompression;
                    c.swSelectedOutputCompressionType = settings.DirMonMrxsInput_SelectedOutputMrxsCompressionType;
                    c.swSelectedOutputCompressionFactor = settings.DirMonMrxsInput_JpegInMrxsCompressionRate;
                    c.swAnonymizeSlide = settings.DirMonMrxsInput_AnonymizeSlide;
                    c.swOutputTileSize = settings.DirMonMrxsInput_TileSize;
                    c.SendDicomSeriesUID = settings.DirMonMrxsInput_SendDicomSeriesUID;
                    c.swZoomlevelResolution = settings.DirMonMrxsInput_zoomlevelresolution;
                    break;
                }
                case SlideFormat.DICOM:
                {
                    var settings = DefaultParameters.DirMonDicomInput.Default;
                    c.OutputConnection = new ServerConnection
                    {
                        server = settings.DirMonDicomInput_outputserver,
                        username = settings.DirMonDicomInput_outputusername,
                        password = PasswordProtection.Unprotect(settings.DirMonDicomInput_outputpassword),
                        secure = settings.DirMonDicomInput_outputsecureconnection,
                        utilization = settings.DirMonDicomInput_outpututilization
                    };
                    c.OutputType = (FileType)settings.DirMonDicomInput_outputtype;
                    if (c.OutputType == FileType.FT_CC_SERVER)
                    {
                        c.OutputServerFolderType = (ServerFolderType)settings.DirMonDicomInput_outputservertype;
                        c.OutputServerFolder = new FolderData
                        {
                            id = settings.DirMonDicomInput_outputserverfolder,
                            servername = c.OutputConnection.server,
                            username = c.OutputConnection.username,
                            password = c.OutputConnection.password,
                            secureconnection = c.OutputConnection.secure,
                            utilization = c.OutputConnection.utilization
                        };
                    }
                    c.OutputFormat = (SlideFormat)settings.DirMonDicomInput_outputformat;
                    c.OutputFolder = settings.DirMonDicomInput_outputfolder;
                    c.swExtendedFocusOnly = settings.DirMonDicomInput_ExtendedFocusOnly;
                    c.swRotate = settings.DirMonDicomInput_rotate;
                    c.swActionForInputSlideOfFinishedConversions = settings.DirMonDicomInput_ActionForInputSlideOfFinishedConversions;
                    c.swActionForInputSlideOfWarningConversions = settings.DirMonDicomInput_ActionForInputSlideOfWarningConversions;
                    c.swActionForInputSlideOfFailedConversions = settings.DirMonDicomInput_ActionForInputSlideOfFailedConversions;
                    c.swFinishedMoveFolder = settings.DirMonDicomInput_FinishedMoveFolder;
                    c.swWarningMoveFolder = settings.DirMonDicomInput_WarningMoveFolder;
                    c.swFailedMoveFolder = settings.DirMonDicomInput_FailedMoveFolder;
                    c.OutputBarcodeSource = settings.DirMonDicomInput_ServerSideBarcodeParsingUseBarcode ? BarcodeSource.BCS_BARCODE : BarcodeSource.BCS_SLIDENAME;
                    c.swChangeOutputCompression = settings.DirMonDicomInput_ChangeOutputMrxsCompression;
                    c.swSelectedOutputCompressionType = settings.DirMonDicomInput_SelectedOutputMrxsCompressionType;
                    c.swSelectedOutputCompressionFactor = settings.DirMonDicomInput_JpegInMrxsCompressionRate;
                    c.swAnonymizeSlide = settings.DirMonDicomInput_AnonymizeSlide;
                    c.SendDicomSeriesUID = settings.DirMonDicomInput_SendDicomSeriesUID;
                    c.swDicomConvertAnnotations = settings.DirMonDicomInput_DicomConvertAnnotations;
                    c.swMaxNumberOfTransferredAnnotations = settings.DirMonDicomInput_MaxNumberOfTransferredAnnotations;
                    break;
                }
                case SlideFormat.ISYNTAX:
                {
                    var settings = DefaultParameters.DirMonISyntaxInput.Default;
                    c.OutputConnection = new ServerConnection
                    {
                        server = settings.DirMonISyntaxInput_outputserver,
                        username = settings.DirMonISyntaxInput_outputusername,
                        password = PasswordProtection.Unprotect(settings.DirMonISyntaxInput_outputpassword),
                        secure = settings.DirMonISyntaxInput_outputsecureconnection,
                        utilization = settings.DirMonISyntaxInput_outpututilization
                    };
                    c.OutputType = (FileType)settings.DirMonISyntaxInput_outputtype;
                    if (c.OutputType == FileType.FT_CC_SERVER)
                    {
                        c.OutputServerFolderType = (ServerFolderType)settings.DirMonISyntaxInput_outputservertype;
                        c.OutputServerFolder = new FolderData
                        {
                            id = settings.DirMonISyntaxInput_outputserverfolder,
                            servername = c.OutputConnection.server,
                            username = c.OutputConnection.username,
                            password = c.OutputConnection.password,
                            secureconnection = c.OutputConnection.secure,
                            utilization = c.OutputConnection.utilization
                        };
                    }
                    c.OutputFormat = (SlideFormat)settings.DirMonISyntaxInput_outputformat;
                    c.OutputFolder = settings.DirMonISyntaxInput_outputfolder;
                    c.swRotate = settings.DirMonISyntaxInput_rotate;
                    c.swActionForInputSlideOfFinishedConversions = settings.DirMonISyntaxInput_ActionForInputSlideOfFinishedConversions;
                    c.swActionForInputSlideOfWarningConversions = settings.DirMonISyntaxInput_ActionForInputSlideOfWarningConversions;
                    c.swActionForInputSlideOfFailedConversions = settings.DirMonISyntaxInput_ActionForInputSlideOfFailedConversions;
                    c.swFinishedMoveFolder = settings.DirMonISyntaxInput_FinishedMoveFolder;
                    c.swWarningMoveFolder = settings.DirMonISyntaxInput_WarningMoveFolder;
                    c.swFailedMoveFolder = settings.DirMonISyntaxInput_FailedMoveFolder;
                    c.OutputBarcodeSource = settings.DirMonISyntaxInput_ServerSideBarcodeParsingUseBarcode ? BarcodeSource.BCS_BARCODE : BarcodeSource.BCS_SLIDENAME;
                    c.swChangeOutputCompression = settings.DirMonISyntaxInput_ChangeOutputMrxsCompression;
                    c.swSelectedOutputCompressionType = settings.DirMonISyntaxInput_SelectedOutputMrxsCompressionType;
                    c.swSelectedOutputCompressionFactor = settings.DirMonISyntaxInput_JpegInMrxsCompressionRate;
                    c.swAnonymizeSlide = settings.DirMonISyntaxInput_AnonymizeSlide;
                    break;
                }
                case SlideFormat.SVS:
                {
                    var settings = DefaultParameters.DirMonAperioInput.Default;
                    c.OutputConnection = new ServerConnection
                    {
                        server = settings.DirMonAperioInput_outputserver,
                        username = settings.DirMonAperioInput_outputusername,
                        password = PasswordProtection.Unprotect(settings.DirMonAperioInput_outputpassword),
                        secure = settings.DirMonAperioInput_outputsecureconnection,
                        utilization = settings.DirMonAperioInput_outpututilization
                    };
                    c.OutputType = (FileType)settings.DirMonAperioInput_outputtype;
                    if (c.OutputType == FileType.FT_CC_SERVER)
                    {
                        c.OutputServerFolderType = (ServerFolderType)settings.DirMonAperioInput_outputservertype;
                        c.OutputServerFolder = new FolderData
                        {
                            id = settings.DirMonAperioInput_outputserverfolder,
                            servername = c.OutputConnection.server,
                            username = c.OutputConnection.username,
                            password = c.OutputConnection.password,
                            secureconnection = c.OutputConnection.secure,
                            utilization = c.OutputConnection.utilization
                        };
                    }
                    c.OutputFormat = (SlideFormat)settings.DirMonAperioInput_outputformat;
                    c.OutputFolder = settings.DirMonAperioInput_outputfolder;
                    c.swRotate = settings.DirMonAperioInput_rotate;
                    c.swActionForInputSlideOfFinishedConversions = settings.DirMonAperioInput_ActionForInputSlideOfFinishedConversions;
                    c.swActionForInputSlideOfWarningConversions = settings.DirMonAperioInput_ActionForInputSlideOfWarningConversions;
                    c.swActionForInputSlideOfFailedConversions = settings.DirMonAperioInput_ActionForInputSlideOfFailedConversions;
                    c.swFinishedMoveFolder = settings.DirMonAperioInput_FinishedMoveFolder;
                    c.swWarningMoveFolder = settings.DirMonAperioInput_WarningMoveFolder;
                    c.swFailedMoveFolder = settings.DirMonAperioInput_FailedMoveFolder;
                    c.OutputBarcodeSource = settings.DirMonAperioInput_ServerSideBarcodeParsingUseBarcode ? BarcodeSource.BCS_BARCODE : BarcodeSource.BCS_SLIDENAME;
                    c.swChangeOutputCompression = settings.DirMonAperioInput_ChangeOutputMrxsCompression;
                    c.swSelectedOutputCompressionType = settings.DirMonAperioInput_SelectedOutputMrxsCompressionType;
                    c.swSelectedOutputCompressionFactor = settings.DirMonAperioInput_JpegInMrxsCompressionRate;
                    c.swAnonymizeSlide = settings.DirMonAperioInput_AnonymizeSlide;
                    break;
                }
                case SlideFormat.NDPI:
                {
                    var settings = DefaultParameters.DirMonHamamatsuInput.Default;
                    c.OutputConnection = new ServerConnection
                    {
                        server = settings.DirMonHamamatsuInput_outputserver,
                        username = settings.DirMonHamamatsuInput_outputusername,
                        password = PasswordProtection.Unprotect(settings.DirMonHamamatsuInput_outputpassword),
                        secure = settings.DirMonHamamatsuInput_outputsecureconnection,
                        utilization = settings.DirMonHamamatsuInput_outpututilization
                    };
                    c.OutputType = (FileType)settings.DirMonHamamatsuInput_outputtype;
                    if (c.OutputType == FileType.FT_CC_SERVER)
                    {
                        c.OutputServerFolderType = (ServerFolderType)settings.DirMonHamamatsuInput_outputservertype;
                        c.OutputServerFolder = new FolderData
                        {
                            id = settings.DirMonHamamatsuInput_outputserverfolder,
                            servername = c.OutputConnection.server,
                            username = c.OutputConnection.username,
                            password = c.OutputConnection.password,
                            secureconnection = c.OutputConnection.secure,
                            utilization = c.OutputConnection.utilization
                        };
                    }
                    c.OutputFormat = (SlideFormat)settings.DirMonHamamatsuInput_outputformat;
                    c.OutputFolder = settings.DirMonHamamatsuInput_outputfolder;
                    c.swHamaBrightness = settings.DirMonHamamatsuInput_hamamatsubrightness;
                    c.swHamaContrast = settings.DirMonHamamatsuInput_hamamatsucontrast;
                    c.swHamaGamma = settings.DirMonHamamatsuInput_hamamatsugamma;
                    c.swRotate = settings.DirMonHamamatsuInput_rotate;
                    c.swActionForInputSlideOfFinishedConversions = settings.DirMonHamamatsuInput_ActionForInputSlideOfFinishedConversions;
                    c.swActionForInputSlideOfWarningConversions = settings.DirMonHamamatsuInput_ActionForInputSlideOfWarningConversions;
                    c.swActionForInputSlideOfFailedConversions = settings.DirMonHamamatsuInput_ActionForInputSlideOfFailedConversions;
                    c.swFinishedMoveFolder = settings.DirMonHamamatsuInput_FinishedMoveFolder;
                    c.swWarningMoveFolder = settings.DirMonHamamatsuInput_WarningMoveFolder;
                    c.swFailedMoveFolder = settings.DirMonHamamatsuInput_FailedMoveFolder;
                    c.OutputBarcodeSource = settings.DirMonHamamatsuInput_ServerSideBarcodeParsingUseBarcode ? BarcodeSource.BCS_BARCODE : BarcodeSource.BCS_SLIDENAME;
                    c.swChangeOutputCompression = settings.DirMonHamamatsuInput_ChangeOutputMrxsCompression;
                    c.swSelectedOutputCompressionType = settings.DirMonHamamatsuInput_SelectedOutputMrxsCompressionType;
                    c.swSelectedOutputCompressionFactor = settings.DirMonHamamatsuInput_JpegInMrxsCompressionRate;
                    c.swAnonymizeSlide = settings.DirMonHamamatsuInput_AnonymizeSlide;
                    break;
                }
                case SlideFormat.OME_TIFF:
                {
                    var settings = DefaultParameters.DirMonOmeTiffInput.Default;
                    c.OutputConnection = new ServerConnection
                    {
                        server = settings.DirMonOmeTiffInput_outputserver,
                        username = settings.DirMonOmeTiffInput_outputusername,
                        password = PasswordProtection.Unprotect(settings.DirMonOmeTiffInput_outputpassword),
                        secure = settings.DirMonOmeTiffInput_outputsecureconnection,
                        utilization = settings.DirMonOmeTiffInput_outpututilization
                    };
                    c.OutputType = (FileType)settings.DirMonOmeTiffInput_outputtype;
                    if (c.OutputType == FileType.FT_CC_SERVER)
                    {
                        c.OutputServerFolderType = (ServerFolderType)settings.DirMonOmeTiffInput_outputservertype;
                        c.OutputServerFolder = new FolderData
                        {
                            id = settings.DirMonOmeTiffInput_outputserverfolder,
                            servername = c.OutputConnection.server,
                            username = c.OutputConnection.username,
                            password = c.OutputConnection.password,
                            secureconnection = c.OutputConnection.secure,
                            utilization = c.OutputConnection.utilization
                        };
                    }
                    c.OutputFormat = (SlideFormat)settings.DirMonOmeTiffInput_outputformat;
                    c.OutputFolder = settings.DirMonOmeTiffInput_outputfolder;
                    c.swActionForInputSlideOfFinishedConversions = settings.DirMonOmeTiffInput_ActionForInputSlideOfFinishedConversions;
                    c.swActionForInputSlideOfWarningConversions = settings.DirMonOmeTiffInput_ActionForInputSlideOfWarningConversions;
                    c.swActionForInputSlideOfFailedConversions = settings.DirMonOmeTiffInput_ActionForInputSlideOfFailedConversions;
                    c.swFinishedMoveFolder = settings.DirMonOmeTiffInput_FinishedMoveFolder;
                    c.swWarningMoveFolder = settings.DirMonOmeTiffInput_WarningMoveFolder;
                    c.swFailedMoveFolder = settings.DirMonOmeTiffInput_FailedMoveFolder;
                    c.OutputBarcodeSource = settings.DirMonOmeTiffInput_ServerSideBarcodeParsingUseBarcode ? BarcodeSource.BCS_BARCODE : BarcodeSource.BCS_SLIDENAME;
                    c.swChangeOutputCompression = settings.DirMonOmeTiffInput_ChangeOutputMrxsCompression;
                    c.swSelectedOutputCompressionType = settings.DirMonOmeTiffInput_SelectedOutputMrxsCompressionType;
                    c.swSelectedOutputCompressionFactor = settings.DirMonOmeTiffInput_JpegInMrxsCompressionRate;
                    c.swAnonymizeSlide = settings.DirMonOmeTiffInput_AnonymizeSlide;
                    c.swExtendedFocusOnly = settings.DirMonOmeTiffInput_ExtendedFocusOnly;
                    break;
                }
                case SlideFormat.ROCHE:
                {
                    var settings = DefaultParameters.DirMonRocheTiffInput.Default;
                    c.OutputConnection = new ServerConnection
                    {
                        server = settings.DirMonRocheTiffInput_outputserver,
                        username = settings.DirMonRocheTiffInput_outputusername,
                        password = PasswordProtection.Unprotect(settings.DirMonRocheTiffInput_outputpassword),
                        secure = settings.DirMonRocheTiffInput_outputsecureconnection,
                        utilization = settings.DirMonRocheTiffInput_outpututilization
                    };
                    c.OutputType = (FileType)settings.DirMonRocheTiffInput_outputtype;
                    if (c.OutputType == FileType.FT_CC_SERVER)
                    {
                        c.OutputServerFolderType = (ServerFolderType)settings.DirMonRocheTiffInput_outputservertype;
                        c.OutputServerFolder = new FolderData
                        {
                            id = settings.DirMonRocheTiffInput_outputserverfolder,
                            servername = c.OutputConnection.server,
                            username = c.OutputConnection.username,
                            password = c.OutputConnection.password,
                            secureconnection = c.OutputConnection.secure,
                            utilization = c.OutputConnection.utilization
                        };
                    }
                    c.OutputFormat = (SlideFormat)settings.DirMonRocheTiffInput_outputformat;
                    c.OutputFolder = settings.DirMonRocheTiffInput_outputfolder;
                    c.swActionForInputSlideOfFinishedConversions = settings.DirMonRocheTiffInput_ActionForInputSlideOfFinishedConversions;
                    c.swActionForInputSlideOfWarningConversions = settings.DirMonRocheTiffInput_ActionForInputSlideOfWarningConversions;
                    c.swActionForInputSlideOfFailedConversions = settings.DirMonRocheTiffInput_ActionForInputSlideOfFailedConversions;
                    c.swFinishedMoveFolder = settings.DirMonRocheTiffInput_FinishedMoveFolder;
                    c.swWarningMoveFolder = settings.DirMonRocheTiffInput_WarningMoveFolder;
                    c.swFailedMoveFolder = settings.DirMonRocheTiffInput_FailedMoveFolder;
                    c.OutputBarcodeSource = settings.DirMonRocheTiffInput_ServerSideBarcodeParsingUseBarcode ? BarcodeSource.BCS_BARCODE : BarcodeSource.BCS_SLIDENAME;
                    c.swChangeOutputCompression = settings.DirMonRocheTiffInput_ChangeOutputMrxsCompression;
                    c.swSelectedOutputCompressionType = settings.DirMonRocheTiffInput_SelectedOutputMrxsCompressionType;
                    c.swSelectedOutputCompressionFactor = settings.DirMonRocheTiffInput_JpegInMrxsCompressionRate;
                    c.swAnonymizeSlide = settings.DirMonRocheTiffInput_AnonymizeSlide;
                    break;
                }
                case SlideFormat.TIFF:
                {
                    var settings = DefaultParameters.DirMonTiffInput.Default;
                    c.OutputConnection = new ServerConnection
                    {
                        server = settings.DirMonTiffInput_outputserver,
                        username = settings.DirMonTiffInput_outputusername,
                        password = PasswordProtection.Unprotect(settings.DirMonTiffInput_outputpassword),
                        secure = settings.DirMonTiffInput_outputsecureconnection,
                        utilization = settings.DirMonTiffInput_outpututilization
                    };
                    c.OutputType = (FileType)settings.DirMonTiffInput_outputtype;
                    if (c.OutputType == FileType.FT_CC_SERVER)
                    {
                        c.OutputServerFolderType = (ServerFolderType)settings.DirMonTiffInput_outputservertype;
                        c.OutputServerFolder = new FolderData
                        {
                            id = settings.DirMonTiffInput_outputserverfolder,
                            servername = c.OutputConnection.server,
                            username = c.OutputConnection.username,
                            password = c.OutputConnection.password,
                            secureconnection = c.OutputConnection.secure,
                            utilization = c.OutputConnection.utilization
                        };
                    }
                    c.OutputFormat = (SlideFormat)settings.DirMonTiffInput_outputformat;
                    c.OutputFolder = settings.DirMonTiffInput_outputfolder;
                    c.swActionForInputSlideOfFinishedConversions = settings.DirMonTiffInput_ActionForInputSlideOfFinishedConversions;
                    c.swActionForInputSlideOfWarningConversions = settings.DirMonTiffInput_ActionForInputSlideOfWarningConversions;
                    c.swActionForInputSlideOfFailedConversions = settings.DirMonTiffInput_ActionForInputSlideOfFailedConversions;
                    c.swFinishedMoveFolder = settings.DirMonTiffInput_FinishedMoveFolder;
                    c.swWarningMoveFolder = settings.DirMonTiffInput_WarningMoveFolder;
                    c.swFailedMoveFolder = settings.DirMonTiffInput_FailedMoveFolder;
                    c.swXResolution = settings.DirMonTiffInput_resolution;
                    c.swYResolution = settings.DirMonTiffInput_resolution;
                    c.OutputBarcodeSource = settings.DirMonTiffInput_ServerSideBarcodeParsingUseBarcode ? BarcodeSource.BCS_BARCODE : BarcodeSource.BCS_SLIDENAME;
                    c.swChangeOutputCompression = settings.DirMonTiffInput_ChangeOutputMrxsCompression;
                    c.swSelectedOutputCompressionType = settings.DirMonTiffInput_SelectedOutputMrxsCompressionType;
                    c.swSelectedOutputCompressionFactor = settings.DirMonTiffInput_JpegInMrxsCompressionRate;
                    break;
                }
                case SlideFormat.JPG:
                {
                    var settings = DefaultParameters.DirMonImageInput.Default;
                    c.OutputConnection = new ServerConnection
                    {
                        server = settings.DirMonImageInput_outputserver,
                        username = settings.DirMonImageInput_outputusername,
                        password = PasswordProtection.Unprotect(settings.DirMonImageInput_outputpassword),
                        secure = settings.DirMonImageInput_outputsecureconnection,
                        utilization = settings.DirMonImageInput_outpututilization
                    };
                    c.OutputType = (FileType)settings.DirMonImageInput_outputtype;
                    if (c.OutputType == FileType.FT_CC_SERVER)
                    {
                        c.OutputServerFolderType = (ServerFolderType)settings.DirMonImageInput_outputservertype;
                        c.OutputServerFolder = new FolderData
                        {
                            id = settings.DirMonImageInput_outputserverfolder,
                            servername = c.OutputConnection.server,
                            username = c.OutputConnection.username,
                            password = c.OutputConnection.password,
                            secureconnection = c.OutputConnection.secure,
                            utilization = c.OutputConnection.utilization
                        };
                    }
                    c.OutputFormat = (SlideFormat)settings.DirMonImageInput_outputformat;
                    c.OutputFolder = settings.DirMonImageInput_outputfolder;
                    c.swActionForInputSlideOfFinishedConversions = settings.DirMonImageInput_ActionForInputSlideOfFinishedConversions;
                    c.swActionForInputSlideOfWarningConversions = settings.DirMonImageInput_ActionForInputSlideOfWarningConversions;
                    c.swActionForInputSlideOfFailedConversions = settings.DirMonImageInput_ActionForInputSlideOfFailedConversions;
                    c.swFinishedMoveFolder = settings.DirMonImageInput_FinishedMoveFolder;
                    c.swWarningMoveFolder = settings.DirMonImageInput_WarningMoveFolder;
                    c.swFailedMoveFolder = settings.DirMonImageInput_FailedMoveFolder;
                    c.swXResolution = settings.DirMonImageInput_resolution;
                    c.swYResolution = settings.DirMonImageInput_resolution;
                    c.OutputBarcodeSource = settings.DirMonImageInput_ServerSideBarcodeParsingUseBarcode ? BarcodeSource.BCS_BARCODE : BarcodeSource.BCS_SLIDENAME;
                    c.swChangeOutputCompression = settings.DirMonImageInput_ChangeOutputMrxsCompression;
                    c.swSelectedOutputCompressionType = settings.DirMonImageInput_SelectedOutputMrxsCompressionType;
                    c.swSelectedOutputCompressionFactor = settings.DirMonImageInput_JpegInMrxsCompressionRate;
                    break;
                }
                default:
                    break;
            }
        }
    }
}
