namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in MRXS format passed by external callers.
    /// </summary>
    internal sealed partial class MrxsInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static MrxsInput defaultInstance = ((MrxsInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MrxsInput())));
        
        public static MrxsInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["MrxsInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["MrxsInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["MrxsInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["MrxsInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["MrxsInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["MrxsInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_AnonymizeSlide {
            get {
                return ((bool)(this["MrxsInput_AnonymizeSlide"]));
            }
            set {
                this["MrxsInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_archiveannotations {
            get {
                return ((bool)(this["MrxsInput_archiveannotations"]));
            }
            set {
                this["MrxsInput_archiveannotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MrxsInput_basicoffset {
            get {
                return ((bool)(this["MrxsInput_basicoffset"]));
            }
            set {
                this["MrxsInput_basicoffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["MrxsInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["MrxsInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_copyorganstaining {
            get {
                return ((bool)(this["MrxsInput_copyorganstaining"]));
            }
            set {
                this["MrxsInput_copyorganstaining"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MrxsInput_depthaccuracy {
            get {
                return ((int)(this["MrxsInput_depthaccuracy"]));
            }
            set {
                this["MrxsInput_depthaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MrxsInput_DicomConvertAnnotations {
            get {
                return ((bool)(this["MrxsInput_DicomConvertAnnotations"]));
            }
            set {
                this["MrxsInput_DicomConvertAnnotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_DicomHostName {
            get {
                return ((string)(this["MrxsInput_DicomHostName"]));
            }
            set {
                this["MrxsInput_DicomHostName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MrxsInput_DicomPerformHardStop {
            get {
                return ((bool)(this["MrxsInput_DicomPerformHardStop"]));
            }
            set {
                this["MrxsInput_DicomPerformHardStop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_DicomScpAec {
            get {
                return ((string)(this["MrxsInput_DicomScpAec"]));
            }
            set {
                this["MrxsInput_DicomScpAec"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_DicomScpAet {
            get {
                return ((string)(this["MrxsInput_DicomScpAet"]));
            }
            set {
                this["MrxsInput_DicomScpAet"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MrxsInput_DicomScpTcpIpPort {
            get {
                return ((int)(this["MrxsInput_DicomScpTcpIpPort"]));
            }
            set {
                this["MrxsInput_DicomScpTcpIpPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MrxsInput_DicomSendingThreadLimit {
            get {
                return ((int)(this["MrxsInput_DicomSendingThreadLimit"]));
            }
            set {
                this["MrxsInput_DicomSendingThreadLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_DicomStowRsPassword {
            get {
                return ((string)(this["MrxsInput_DicomStowRsPassword"]));
            }
            set {
                this["MrxsInput_DicomStowRsPassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MrxsInput_DicomStowRsPerformHardStop {
            get {
                return ((bool)(this["MrxsInput_DicomStowRsPerformHardStop"]));
            }
            set {
                this["MrxsInput_DicomStowRsPerformHardStop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MrxsInput_DicomStowRsSendingThreadLimit {
            get {
                return ((int)(this["MrxsInput_DicomStowRsSendingThreadLimit"]));
            }
            set {
                this["MrxsInput_DicomStowRsSendingThreadLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int MrxsInput_DicomStowRsTimeout {
            get {
                return ((int)(this["MrxsInput_DicomStowRsTimeout"]));
            }
            set {
                this["MrxsInput_DicomStowRsTimeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_DicomStowRsURL {
            get {
                return ((string)(this["MrxsInput_DicomStowRsURL"]));
            }
            set {
                this["MrxsInput_DicomStowRsURL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_DicomStowRsUserName {
            get {
                return ((string)(this["MrxsInput_DicomStowRsUserName"]));
            }
            set {
                this["MrxsInput_DicomStowRsUserName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_DicomSubtype {
            get {
                return ((int)(this["MrxsInput_DicomSubtype"]));
            }
            set {
                this["MrxsInput_DicomSubtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_DicomUseExtendedOffsetTable {
            get {
                return ((bool)(this["MrxsInput_DicomUseExtendedOffsetTable"]));
            }
            set {
                this["MrxsInput_DicomUseExtendedOffsetTable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_ExportAnnotationMetadata {
            get {
                return ((bool)(this["MrxsInput_ExportAnnotationMetadata"]));
            }
            set {
                this["MrxsInput_ExportAnnotationMetadata"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_ExtendedFocusOnly {
            get {
                return ((bool)(this["MrxsInput_ExtendedFocusOnly"]));
            }
            set {
                this["MrxsInput_ExtendedFocusOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_FailedMoveFolder {
            get {
                return ((string)(this["MrxsInput_FailedMoveFolder"]));
            }
            set {
                this["MrxsInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_FinishedMoveFolder {
            get {
                return ((string)(this["MrxsInput_FinishedMoveFolder"]));
            }
            set {
                this["MrxsInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int MrxsInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["MrxsInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["MrxsInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_NonTiledTiffAutoSelectZoomLevel {
            get {
                return ((bool)(this["MrxsInput_NonTiledTiffAutoSelectZoomLevel"]));
            }
            set {
                this["MrxsInput_NonTiledTiffAutoSelectZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_NonTiledTiffOutput {
            get {
                return ((bool)(this["MrxsInput_NonTiledTiffOutput"]));
            }
            set {
                this["MrxsInput_NonTiledTiffOutput"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_outputfolder {
            get {
                return ((string)(this["MrxsInput_outputfolder"]));
            }
            set {
                this["MrxsInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int MrxsInput_outputformat {
            get {
                return ((int)(this["MrxsInput_outputformat"]));
            }
            set {
                this["MrxsInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_outputpassword {
            get {
                return ((string)(this["MrxsInput_outputpassword"]));
            }
            set {
                this["MrxsInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_outputsecureconnection {
            get {
                return ((bool)(this["MrxsInput_outputsecureconnection"]));
            }
            set {
                this["MrxsInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_outputserver {
            get {
                return ((string)(this["MrxsInput_outputserver"]));
            }
            set {
                this["MrxsInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_outputserverfolder {
            get {
                return ((string)(this["MrxsInput_outputserverfolder"]));
            }
            set {
                this["MrxsInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_outputservertype {
            get {
                return ((int)(this["MrxsInput_outputservertype"]));
            }
            set {
                this["MrxsInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_outputtype {
            get {
                return ((int)(this["MrxsInput_outputtype"]));
            }
            set {
                this["MrxsInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_outputusername {
            get {
                return ((string)(this["MrxsInput_outputusername"]));
            }
            set {
                this["MrxsInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_outpututilization {
            get {
                return ((int)(this["MrxsInput_outpututilization"]));
            }
            set {
                this["MrxsInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public int MrxsInput_pixelaccuracy {
            get {
                return ((int)(this["MrxsInput_pixelaccuracy"]));
            }
            set {
                this["MrxsInput_pixelaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MrxsInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["MrxsInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["MrxsInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MrxsInput_SendDicomSeriesUID {
            get {
                return ((bool)(this["MrxsInput_SendDicomSeriesUID"]));
            }
            set {
                this["MrxsInput_SendDicomSeriesUID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MrxsInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["MrxsInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["MrxsInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MrxsInput_sharedopticalref {
            get {
                return ((bool)(this["MrxsInput_sharedopticalref"]));
            }
            set {
                this["MrxsInput_sharedopticalref"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MrxsInput_sharedplanepos {
            get {
                return ((bool)(this["MrxsInput_sharedplanepos"]));
            }
            set {
                this["MrxsInput_sharedplanepos"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_tiffcompressionchange {
            get {
                return ((bool)(this["MrxsInput_tiffcompressionchange"]));
            }
            set {
                this["MrxsInput_tiffcompressionchange"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int MrxsInput_tiffcompressionrate {
            get {
                return ((int)(this["MrxsInput_tiffcompressionrate"]));
            }
            set {
                this["MrxsInput_tiffcompressionrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_tiffcompressiontype {
            get {
                return ((int)(this["MrxsInput_tiffcompressiontype"]));
            }
            set {
                this["MrxsInput_tiffcompressiontype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MrxsInput_tiffsize {
            get {
                return ((int)(this["MrxsInput_tiffsize"]));
            }
            set {
                this["MrxsInput_tiffsize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_tiffzerobasedindex {
            get {
                return ((bool)(this["MrxsInput_tiffzerobasedindex"]));
            }
            set {
                this["MrxsInput_tiffzerobasedindex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_tiledtiffcolor {
            get {
                return ((int)(this["MrxsInput_tiledtiffcolor"]));
            }
            set {
                this["MrxsInput_tiledtiffcolor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int MrxsInput_tiledtiffcompressionrate {
            get {
                return ((int)(this["MrxsInput_tiledtiffcompressionrate"]));
            }
            set {
                this["MrxsInput_tiledtiffcompressionrate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_tiledtiffcompressiontype {
            get {
                return ((int)(this["MrxsInput_tiledtiffcompressiontype"]));
            }
            set {
                this["MrxsInput_tiledtiffcompressiontype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_TiledTiffFileGeneration {
            get {
                return ((int)(this["MrxsInput_TiledTiffFileGeneration"]));
            }
            set {
                this["MrxsInput_TiledTiffFileGeneration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000000")]
        public int MrxsInput_tilepool {
            get {
                return ((int)(this["MrxsInput_tilepool"]));
            }
            set {
                this["MrxsInput_tilepool"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        public int MrxsInput_TileSize {
            get {
                return ((int)(this["MrxsInput_TileSize"]));
            }
            set {
                this["MrxsInput_TileSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MrxsInput_transferonly {
            get {
                return ((bool)(this["MrxsInput_transferonly"]));
            }
            set {
                this["MrxsInput_transferonly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MrxsInput_WarningMoveFolder {
            get {
                return ((string)(this["MrxsInput_WarningMoveFolder"]));
            }
            set {
                this["MrxsInput_WarningMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int MrxsInput_xyaccuracy {
            get {
                return ((int)(this["MrxsInput_xyaccuracy"]));
            }
            set {
                this["MrxsInput_xyaccuracy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MrxsInput_zoomlevelresolution {
            get {
                return ((int)(this["MrxsInput_zoomlevelresolution"]));
            }
            set {
                this["MrxsInput_zoomlevelresolution"] = value;
            }
        }
    }
}
