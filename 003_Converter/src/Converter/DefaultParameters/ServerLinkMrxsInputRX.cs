namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of MRXS slides sent by ServerLink (RX).
    /// </summary>
    internal sealed partial class ServerLinkMrxsInputRX : global::System.Configuration.ApplicationSettingsBase {
        
        private static ServerLinkMrxsInputRX defaultInstance = ((ServerLinkMrxsInputRX)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ServerLinkMrxsInputRX())));
        
        public static ServerLinkMrxsInputRX Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["ServerLinkMrxsInputRX_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["ServerLinkMrxsInputRX_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["ServerLinkMrxsInputRX_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_AnonymizeSlide {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_AnonymizeSlide"]));
            }
            set {
                this["ServerLinkMrxsInputRX_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_archiveannotations {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_archiveannotations"]));
            }
            set {
                this["ServerLinkMrxsInputRX_archiveannotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputRX_basicoffset {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_basicoffset"]));
            }
            set {
                this["ServerLinkMrxsInputRX_basicoffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_ChangeOutputMrxsCompression"]));
            }
            set {
                this["ServerLinkMrxsInputRX_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_copyorganstaining {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_copyorganstaining"]));
            }
            set {
                this["ServerLinkMrxsInputRX_copyorganstaining"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ServerLinkMrxsInputRX_depthaccuracy {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_depthaccuracy"]));
            }
            set {
                this["ServerLinkMrxsInputRX_depthaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputRX_DicomConvertAnnotations {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_DicomConvertAnnotations"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomConvertAnnotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_DicomHostName {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_DicomHostName"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomHostName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputRX_DicomPerformHardStop {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_DicomPerformHardStop"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomPerformHardStop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_DicomScpAec {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_DicomScpAec"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomScpAec"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_DicomScpAet {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_DicomScpAet"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomScpAet"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int ServerLinkMrxsInputRX_DicomScpTcpIpPort {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_DicomScpTcpIpPort"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomScpTcpIpPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ServerLinkMrxsInputRX_DicomSendingThreadLimit {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_DicomSendingThreadLimit"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomSendingThreadLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_DicomStowRsPassword {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_DicomStowRsPassword"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomStowRsPassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputRX_DicomStowRsPerformHardStop {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_DicomStowRsPerformHardStop"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomStowRsPerformHardStop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ServerLinkMrxsInputRX_DicomStowRsSendingThreadLimit {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_DicomStowRsSendingThreadLimit"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomStowRsSendingThreadLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int ServerLinkMrxsInputRX_DicomStowRsTimeout {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_DicomStowRsTimeout"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomStowRsTimeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_DicomStowRsURL {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_DicomStowRsURL"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomStowRsURL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_DicomStowRsUserName {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_DicomStowRsUserName"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomStowRsUserName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_DicomSubtype {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_DicomSubtype"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomSubtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_DicomUseExtendedOffsetTable {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_DicomUseExtendedOffsetTable"]));
            }
            set {
                this["ServerLinkMrxsInputRX_DicomUseExtendedOffsetTable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_ExportAnnotationMetadata {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_ExportAnnotationMetadata"]));
            }
            set {
                this["ServerLinkMrxsInputRX_ExportAnnotationMetadata"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_ExtendedFocusOnly {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_ExtendedFocusOnly"]));
            }
            set {
                this["ServerLinkMrxsInputRX_ExtendedFocusOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_FailedMoveFolder {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_FailedMoveFolder"]));
            }
            set {
                this["ServerLinkMrxsInputRX_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_FinishedMoveFolder {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_FinishedMoveFolder"]));
            }
            set {
                this["ServerLinkMrxsInputRX_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int ServerLinkMrxsInputRX_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_JpegInMrxsCompressionRate"]));
            }
            set {
                this["ServerLinkMrxsInputRX_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_NonTiledTiffAutoSelectZoomLevel {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_NonTiledTiffAutoSelectZoomLevel"]));
            }
            set {
                this["ServerLinkMrxsInputRX_NonTiledTiffAutoSelectZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_NonTiledTiffOutput {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_NonTiledTiffOutput"]));
            }
            set {
                this["ServerLinkMrxsInputRX_NonTiledTiffOutput"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_outputfolder {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_outputfolder"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int ServerLinkMrxsInputRX_outputformat {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_outputformat"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_outputpassword {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_outputpassword"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_outputsecureconnection {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_outputsecureconnection"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_outputserver {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_outputserver"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_outputserverfolder {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_outputserverfolder"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_outputservertype {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_outputservertype"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_outputtype {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_outputtype"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_outputusername {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_outputusername"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_outpututilization {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_outpututilization"]));
            }
            set {
                this["ServerLinkMrxsInputRX_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public int ServerLinkMrxsInputRX_pixelaccuracy {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_pixelaccuracy"]));
            }
            set {
                this["ServerLinkMrxsInputRX_pixelaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ServerLinkMrxsInputRX_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["ServerLinkMrxsInputRX_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputRX_SendDicomSeriesUID {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_SendDicomSeriesUID"]));
            }
            set {
                this["ServerLinkMrxsInputRX_SendDicomSeriesUID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputRX_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["ServerLinkMrxsInputRX_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputRX_sharedopticalref {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_sharedopticalref"]));
            }
            set {
                this["ServerLinkMrxsInputRX_sharedopticalref"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputRX_sharedplanepos {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_sharedplanepos"]));
            }
            set {
                this["ServerLinkMrxsInputRX_sharedplanepos"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_tiffcompressionchange {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_tiffcompressionchange"]));
            }
            set {
                this["ServerLinkMrxsInputRX_tiffcompressionchange"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int ServerLinkMrxsInputRX_tiffcompressionrate {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_tiffcompressionrate"]));
            }
            set {
                this["ServerLinkMrxsInputRX_tiffcompressionrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_tiffcompressiontype {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_tiffcompressiontype"]));
            }
            set {
                this["ServerLinkMrxsInputRX_tiffcompressiontype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int ServerLinkMrxsInputRX_tiffsize {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_tiffsize"]));
            }
            set {
                this["ServerLinkMrxsInputRX_tiffsize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_tiffzerobasedindex {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_tiffzerobasedindex"]));
            }
            set {
                this["ServerLinkMrxsInputRX_tiffzerobasedindex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_tiledtiffcolor {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_tiledtiffcolor"]));
            }
            set {
                this["ServerLinkMrxsInputRX_tiledtiffcolor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int ServerLinkMrxsInputRX_tiledtiffcompressionrate {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_tiledtiffcompressionrate"]));
            }
            set {
                this["ServerLinkMrxsInputRX_tiledtiffcompressionrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_tiledtiffcompressiontype {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_tiledtiffcompressiontype"]));
            }
            set {
                this["ServerLinkMrxsInputRX_tiledtiffcompressiontype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_TiledTiffFileGeneration {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_TiledTiffFileGeneration"]));
            }
            set {
                this["ServerLinkMrxsInputRX_TiledTiffFileGeneration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000000")]
        public int ServerLinkMrxsInputRX_tilepool {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_tilepool"]));
            }
            set {
                this["ServerLinkMrxsInputRX_tilepool"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        public int ServerLinkMrxsInputRX_TileSize {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_TileSize"]));
            }
            set {
                this["ServerLinkMrxsInputRX_TileSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputRX_transferonly {
            get {
                return ((bool)(this["ServerLinkMrxsInputRX_transferonly"]));
            }
            set {
                this["ServerLinkMrxsInputRX_transferonly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputRX_WarningMoveFolder {
            get {
                return ((string)(this["ServerLinkMrxsInputRX_WarningMoveFolder"]));
            }
            set {
                this["ServerLinkMrxsInputRX_WarningMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int ServerLinkMrxsInputRX_xyaccuracy {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_xyaccuracy"]));
            }
            set {
                this["ServerLinkMrxsInputRX_xyaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputRX_zoomlevelresolution {
            get {
                return ((int)(this["ServerLinkMrxsInputRX_zoomlevelresolution"]));
            }
            set {
                this["ServerLinkMrxsInputRX_zoomlevelresolution"] = value;
            }
        }
    }
}
