namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in MRXS format found by the directory monitoring.
    /// </summary>
    internal sealed partial class DirMonMrxsInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DirMonMrxsInput defaultInstance = ((DirMonMrxsInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DirMonMrxsInput())));
        
        public static DirMonMrxsInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DirMonMrxsInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DirMonMrxsInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DirMonMrxsInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DirMonMrxsInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DirMonMrxsInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DirMonMrxsInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_AnonymizeSlide {
            get {
                return ((bool)(this["DirMonMrxsInput_AnonymizeSlide"]));
            }
            set {
                this["DirMonMrxsInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_archiveannotations {
            get {
                return ((bool)(this["DirMonMrxsInput_archiveannotations"]));
            }
            set {
                this["DirMonMrxsInput_archiveannotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonMrxsInput_basicoffset {
            get {
                return ((bool)(this["DirMonMrxsInput_basicoffset"]));
            }
            set {
                this["DirMonMrxsInput_basicoffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DirMonMrxsInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DirMonMrxsInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_copyorganstaining {
            get {
                return ((bool)(this["DirMonMrxsInput_copyorganstaining"]));
            }
            set {
                this["DirMonMrxsInput_copyorganstaining"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonMrxsInput_depthaccuracy {
            get {
                return ((int)(this["DirMonMrxsInput_depthaccuracy"]));
            }
            set {
                this["DirMonMrxsInput_depthaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonMrxsInput_DicomConvertAnnotations {
            get {
                return ((bool)(this["DirMonMrxsInput_DicomConvertAnnotations"]));
            }
            set {
                this["DirMonMrxsInput_DicomConvertAnnotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_DicomHostName {
            get {
                return ((string)(this["DirMonMrxsInput_DicomHostName"]));
            }
            set {
                this["DirMonMrxsInput_DicomHostName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonMrxsInput_DicomPerformHardStop {
            get {
                return ((bool)(this["DirMonMrxsInput_DicomPerformHardStop"]));
            }
            set {
                this["DirMonMrxsInput_DicomPerformHardStop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_DicomScpAec {
            get {
                return ((string)(this["DirMonMrxsInput_DicomScpAec"]));
            }
            set {
                this["DirMonMrxsInput_DicomScpAec"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_DicomScpAet {
            get {
                return ((string)(this["DirMonMrxsInput_DicomScpAet"]));
            }
            set {
                this["DirMonMrxsInput_DicomScpAet"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int DirMonMrxsInput_DicomScpTcpIpPort {
            get {
                return ((int)(this["DirMonMrxsInput_DicomScpTcpIpPort"]));
            }
            set {
                this["DirMonMrxsInput_DicomScpTcpIpPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonMrxsInput_DicomSendingThreadLimit {
            get {
                return ((int)(this["DirMonMrxsInput_DicomSendingThreadLimit"]));
            }
            set {
                this["DirMonMrxsInput_DicomSendingThreadLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_DicomStowRsPassword {
            get {
                return ((string)(this["DirMonMrxsInput_DicomStowRsPassword"]));
            }
            set {
                this["DirMonMrxsInput_DicomStowRsPassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonMrxsInput_DicomStowRsPerformHardStop {
            get {
                return ((bool)(this["DirMonMrxsInput_DicomStowRsPerformHardStop"]));
            }
            set {
                this["DirMonMrxsInput_DicomStowRsPerformHardStop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonMrxsInput_DicomStowRsSendingThreadLimit {
            get {
                return ((int)(this["DirMonMrxsInput_DicomStowRsSendingThreadLimit"]));
            }
            set {
                this["DirMonMrxsInput_DicomStowRsSendingThreadLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int DirMonMrxsInput_DicomStowRsTimeout {
            get {
                return ((int)(this["DirMonMrxsInput_DicomStowRsTimeout"]));
            }
            set {
                this["DirMonMrxsInput_DicomStowRsTimeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_DicomStowRsURL {
            get {
                return ((string)(this["DirMonMrxsInput_DicomStowRsURL"]));
            }
            set {
                this["DirMonMrxsInput_DicomStowRsURL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_DicomStowRsUserName {
            get {
                return ((string)(this["DirMonMrxsInput_DicomStowRsUserName"]));
            }
            set {
                this["DirMonMrxsInput_DicomStowRsUserName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_DicomSubtype {
            get {
                return ((int)(this["DirMonMrxsInput_DicomSubtype"]));
            }
            set {
                this["DirMonMrxsInput_DicomSubtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_DicomUseExtendedOffsetTable {
            get {
                return ((bool)(this["DirMonMrxsInput_DicomUseExtendedOffsetTable"]));
            }
            set {
                this["DirMonMrxsInput_DicomUseExtendedOffsetTable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_ExportAnnotationMetadata {
            get {
                return ((bool)(this["DirMonMrxsInput_ExportAnnotationMetadata"]));
            }
            set {
                this["DirMonMrxsInput_ExportAnnotationMetadata"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_ExtendedFocusOnly {
            get {
                return ((bool)(this["DirMonMrxsInput_ExtendedFocusOnly"]));
            }
            set {
                this["DirMonMrxsInput_ExtendedFocusOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_FailedMoveFolder {
            get {
                return ((string)(this["DirMonMrxsInput_FailedMoveFolder"]));
            }
            set {
                this["DirMonMrxsInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_FinishedMoveFolder {
            get {
                return ((string)(this["DirMonMrxsInput_FinishedMoveFolder"]));
            }
            set {
                this["DirMonMrxsInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonMrxsInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DirMonMrxsInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DirMonMrxsInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_NonTiledTiffAutoSelectZoomLevel {
            get {
                return ((bool)(this["DirMonMrxsInput_NonTiledTiffAutoSelectZoomLevel"]));
            }
            set {
                this["DirMonMrxsInput_NonTiledTiffAutoSelectZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_NonTiledTiffOutput {
            get {
                return ((bool)(this["DirMonMrxsInput_NonTiledTiffOutput"]));
            }
            set {
                this["DirMonMrxsInput_NonTiledTiffOutput"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_outputfolder {
            get {
                return ((string)(this["DirMonMrxsInput_outputfolder"]));
            }
            set {
                this["DirMonMrxsInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DirMonMrxsInput_outputformat {
            get {
                return ((int)(this["DirMonMrxsInput_outputformat"]));
            }
            set {
                this["DirMonMrxsInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_outputpassword {
            get {
                return ((string)(this["DirMonMrxsInput_outputpassword"]));
            }
            set {
                this["DirMonMrxsInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_outputsecureconnection {
            get {
                return ((bool)(this["DirMonMrxsInput_outputsecureconnection"]));
            }
            set {
                this["DirMonMrxsInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_outputserver {
            get {
                return ((string)(this["DirMonMrxsInput_outputserver"]));
            }
            set {
                this["DirMonMrxsInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_outputserverfolder {
            get {
                return ((string)(this["DirMonMrxsInput_outputserverfolder"]));
            }
            set {
                this["DirMonMrxsInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_outputservertype {
            get {
                return ((int)(this["DirMonMrxsInput_outputservertype"]));
            }
            set {
                this["DirMonMrxsInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_outputtype {
            get {
                return ((int)(this["DirMonMrxsInput_outputtype"]));
            }
            set {
                this["DirMonMrxsInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_outputusername {
            get {
                return ((string)(this["DirMonMrxsInput_outputusername"]));
            }
            set {
                this["DirMonMrxsInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_outpututilization {
            get {
                return ((int)(this["DirMonMrxsInput_outpututilization"]));
            }
            set {
                this["DirMonMrxsInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public int DirMonMrxsInput_pixelaccuracy {
            get {
                return ((int)(this["DirMonMrxsInput_pixelaccuracy"]));
            }
            set {
                this["DirMonMrxsInput_pixelaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonMrxsInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DirMonMrxsInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DirMonMrxsInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonMrxsInput_SendDicomSeriesUID {
            get {
                return ((bool)(this["DirMonMrxsInput_SendDicomSeriesUID"]));
            }
            set {
                this["DirMonMrxsInput_SendDicomSeriesUID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonMrxsInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DirMonMrxsInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DirMonMrxsInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonMrxsInput_sharedopticalref {
            get {
                return ((bool)(this["DirMonMrxsInput_sharedopticalref"]));
            }
            set {
                this["DirMonMrxsInput_sharedopticalref"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonMrxsInput_sharedplanepos {
            get {
                return ((bool)(this["DirMonMrxsInput_sharedplanepos"]));
            }
            set {
                this["DirMonMrxsInput_sharedplanepos"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_tiffcompressionchange {
            get {
                return ((bool)(this["DirMonMrxsInput_tiffcompressionchange"]));
            }
            set {
                this["DirMonMrxsInput_tiffcompressionchange"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonMrxsInput_tiffcompressionrate {
            get {
                return ((int)(this["DirMonMrxsInput_tiffcompressionrate"]));
            }
            set {
                this["DirMonMrxsInput_tiffcompressionrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_tiffcompressiontype {
            get {
                return ((int)(this["DirMonMrxsInput_tiffcompressiontype"]));
            }
            set {
                this["DirMonMrxsInput_tiffcompressiontype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int DirMonMrxsInput_tiffsize {
            get {
                return ((int)(this["DirMonMrxsInput_tiffsize"]));
            }
            set {
                this["DirMonMrxsInput_tiffsize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_tiffzerobasedindex {
            get {
                return ((bool)(this["DirMonMrxsInput_tiffzerobasedindex"]));
            }
            set {
                this["DirMonMrxsInput_tiffzerobasedindex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_tiledtiffcolor {
            get {
                return ((int)(this["DirMonMrxsInput_tiledtiffcolor"]));
            }
            set {
                this["DirMonMrxsInput_tiledtiffcolor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonMrxsInput_tiledtiffcompressionrate {
            get {
                return ((int)(this["DirMonMrxsInput_tiledtiffcompressionrate"]));
            }
            set {
                this["DirMonMrxsInput_tiledtiffcompressionrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_tiledtiffcompressiontype {
            get {
                return ((int)(this["DirMonMrxsInput_tiledtiffcompressiontype"]));
            }
            set {
                this["DirMonMrxsInput_tiledtiffcompressiontype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_TiledTiffFileGeneration {
            get {
                return ((int)(this["DirMonMrxsInput_TiledTiffFileGeneration"]));
            }
            set {
                this["DirMonMrxsInput_TiledTiffFileGeneration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000000")]
        public int DirMonMrxsInput_tilepool {
            get {
                return ((int)(this["DirMonMrxsInput_tilepool"]));
            }
            set {
                this["DirMonMrxsInput_tilepool"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        public int DirMonMrxsInput_TileSize {
            get {
                return ((int)(this["DirMonMrxsInput_TileSize"]));
            }
            set {
                this["DirMonMrxsInput_TileSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonMrxsInput_transferonly {
            get {
                return ((bool)(this["DirMonMrxsInput_transferonly"]));
            }
            set {
                this["DirMonMrxsInput_transferonly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonMrxsInput_WarningMoveFolder {
            get {
                return ((string)(this["DirMonMrxsInput_WarningMoveFolder"]));
            }
            set {
                this["DirMonMrxsInput_WarningMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int DirMonMrxsInput_xyaccuracy {
            get {
                return ((int)(this["DirMonMrxsInput_xyaccuracy"]));
            }
            set {
                this["DirMonMrxsInput_xyaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonMrxsInput_zoomlevelresolution {
            get {
                return ((int)(this["DirMonMrxsInput_zoomlevelresolution"]));
            }
            set {
                this["DirMonMrxsInput_zoomlevelresolution"] = value;
            }
        }
    }
}
