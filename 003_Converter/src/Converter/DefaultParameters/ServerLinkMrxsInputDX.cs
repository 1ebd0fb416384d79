namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of MRXS slides sent by ServerLink (DX).
    /// </summary>
    internal sealed partial class ServerLinkMrxsInputDX : global::System.Configuration.ApplicationSettingsBase {
        
        private static ServerLinkMrxsInputDX defaultInstance = ((ServerLinkMrxsInputDX)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ServerLinkMrxsInputDX())));
        
        public static ServerLinkMrxsInputDX Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["ServerLinkMrxsInputDX_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["ServerLinkMrxsInputDX_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["ServerLinkMrxsInputDX_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_AnonymizeSlide {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_AnonymizeSlide"]));
            }
            set {
                this["ServerLinkMrxsInputDX_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_archiveannotations {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_archiveannotations"]));
            }
            set {
                this["ServerLinkMrxsInputDX_archiveannotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputDX_basicoffset {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_basicoffset"]));
            }
            set {
                this["ServerLinkMrxsInputDX_basicoffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_ChangeOutputMrxsCompression"]));
            }
            set {
                this["ServerLinkMrxsInputDX_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_copyorganstaining {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_copyorganstaining"]));
            }
            set {
                this["ServerLinkMrxsInputDX_copyorganstaining"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ServerLinkMrxsInputDX_depthaccuracy {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_depthaccuracy"]));
            }
            set {
                this["ServerLinkMrxsInputDX_depthaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputDX_DicomConvertAnnotations {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_DicomConvertAnnotations"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomConvertAnnotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_DicomHostName {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_DicomHostName"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomHostName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputDX_DicomPerformHardStop {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_DicomPerformHardStop"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomPerformHardStop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_DicomScpAec {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_DicomScpAec"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomScpAec"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_DicomScpAet {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_DicomScpAet"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomScpAet"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int ServerLinkMrxsInputDX_DicomScpTcpIpPort {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_DicomScpTcpIpPort"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomScpTcpIpPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ServerLinkMrxsInputDX_DicomSendingThreadLimit {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_DicomSendingThreadLimit"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomSendingThreadLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_DicomStowRsPassword {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_DicomStowRsPassword"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomStowRsPassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputDX_DicomStowRsPerformHardStop {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_DicomStowRsPerformHardStop"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomStowRsPerformHardStop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ServerLinkMrxsInputDX_DicomStowRsSendingThreadLimit {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_DicomStowRsSendingThreadLimit"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomStowRsSendingThreadLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int ServerLinkMrxsInputDX_DicomStowRsTimeout {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_DicomStowRsTimeout"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomStowRsTimeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_DicomStowRsURL {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_DicomStowRsURL"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomStowRsURL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_DicomStowRsUserName {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_DicomStowRsUserName"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomStowRsUserName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_DicomSubtype {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_DicomSubtype"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomSubtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_DicomUseExtendedOffsetTable {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_DicomUseExtendedOffsetTable"]));
            }
            set {
                this["ServerLinkMrxsInputDX_DicomUseExtendedOffsetTable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_ExportAnnotationMetadata {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_ExportAnnotationMetadata"]));
            }
            set {
                this["ServerLinkMrxsInputDX_ExportAnnotationMetadata"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_ExtendedFocusOnly {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_ExtendedFocusOnly"]));
            }
            set {
                this["ServerLinkMrxsInputDX_ExtendedFocusOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_FailedMoveFolder {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_FailedMoveFolder"]));
            }
            set {
                this["ServerLinkMrxsInputDX_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_FinishedMoveFolder {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_FinishedMoveFolder"]));
            }
            set {
                this["ServerLinkMrxsInputDX_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int ServerLinkMrxsInputDX_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_JpegInMrxsCompressionRate"]));
            }
            set {
                this["ServerLinkMrxsInputDX_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_NonTiledTiffAutoSelectZoomLevel {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_NonTiledTiffAutoSelectZoomLevel"]));
            }
            set {
                this["ServerLinkMrxsInputDX_NonTiledTiffAutoSelectZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_NonTiledTiffOutput {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_NonTiledTiffOutput"]));
            }
            set {
                this["ServerLinkMrxsInputDX_NonTiledTiffOutput"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_outputfolder {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_outputfolder"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int ServerLinkMrxsInputDX_outputformat {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_outputformat"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_outputpassword {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_outputpassword"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_outputsecureconnection {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_outputsecureconnection"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_outputserver {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_outputserver"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_outputserverfolder {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_outputserverfolder"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_outputservertype {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_outputservertype"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_outputtype {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_outputtype"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_outputusername {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_outputusername"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_outpututilization {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_outpututilization"]));
            }
            set {
                this["ServerLinkMrxsInputDX_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public int ServerLinkMrxsInputDX_pixelaccuracy {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_pixelaccuracy"]));
            }
            set {
                this["ServerLinkMrxsInputDX_pixelaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ServerLinkMrxsInputDX_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["ServerLinkMrxsInputDX_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputDX_SendDicomSeriesUID {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_SendDicomSeriesUID"]));
            }
            set {
                this["ServerLinkMrxsInputDX_SendDicomSeriesUID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputDX_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["ServerLinkMrxsInputDX_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputDX_sharedopticalref {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_sharedopticalref"]));
            }
            set {
                this["ServerLinkMrxsInputDX_sharedopticalref"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServerLinkMrxsInputDX_sharedplanepos {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_sharedplanepos"]));
            }
            set {
                this["ServerLinkMrxsInputDX_sharedplanepos"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_tiffcompressionchange {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_tiffcompressionchange"]));
            }
            set {
                this["ServerLinkMrxsInputDX_tiffcompressionchange"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int ServerLinkMrxsInputDX_tiffcompressionrate {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_tiffcompressionrate"]));
            }
            set {
                this["ServerLinkMrxsInputDX_tiffcompressionrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_tiffcompressiontype {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_tiffcompressiontype"]));
            }
            set {
                this["ServerLinkMrxsInputDX_tiffcompressiontype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int ServerLinkMrxsInputDX_tiffsize {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_tiffsize"]));
            }
            set {
                this["ServerLinkMrxsInputDX_tiffsize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_tiffzerobasedindex {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_tiffzerobasedindex"]));
            }
            set {
                this["ServerLinkMrxsInputDX_tiffzerobasedindex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_tiledtiffcolor {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_tiledtiffcolor"]));
            }
            set {
                this["ServerLinkMrxsInputDX_tiledtiffcolor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int ServerLinkMrxsInputDX_tiledtiffcompressionrate {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_tiledtiffcompressionrate"]));
            }
            set {
                this["ServerLinkMrxsInputDX_tiledtiffcompressionrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_tiledtiffcompressiontype {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_tiledtiffcompressiontype"]));
            }
            set {
                this["ServerLinkMrxsInputDX_tiledtiffcompressiontype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_TiledTiffFileGeneration {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_TiledTiffFileGeneration"]));
            }
            set {
                this["ServerLinkMrxsInputDX_TiledTiffFileGeneration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000000")]
        public int ServerLinkMrxsInputDX_tilepool {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_tilepool"]));
            }
            set {
                this["ServerLinkMrxsInputDX_tilepool"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        public int ServerLinkMrxsInputDX_TileSize {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_TileSize"]));
            }
            set {
                this["ServerLinkMrxsInputDX_TileSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ServerLinkMrxsInputDX_transferonly {
            get {
                return ((bool)(this["ServerLinkMrxsInputDX_transferonly"]));
            }
            set {
                this["ServerLinkMrxsInputDX_transferonly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerLinkMrxsInputDX_WarningMoveFolder {
            get {
                return ((string)(this["ServerLinkMrxsInputDX_WarningMoveFolder"]));
            }
            set {
                this["ServerLinkMrxsInputDX_WarningMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int ServerLinkMrxsInputDX_xyaccuracy {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_xyaccuracy"]));
            }
            set {
                this["ServerLinkMrxsInputDX_xyaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServerLinkMrxsInputDX_zoomlevelresolution {
            get {
                return ((int)(this["ServerLinkMrxsInputDX_zoomlevelresolution"]));
            }
            set {
                this["ServerLinkMrxsInputDX_zoomlevelresolution"] = value;
            }
        }
    }
}
