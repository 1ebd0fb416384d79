namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in DICOM format passed by external callers.
    /// </summary>
    internal sealed partial class DicomInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DicomInput defaultInstance = ((DicomInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DicomInput())));
        
        public static DicomInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DicomInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DicomInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DicomInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DicomInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DicomInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DicomInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DicomInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DicomInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DicomInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DicomInput_AnonymizeSlide {
            get {
                return ((bool)(this["DicomInput_AnonymizeSlide"]));
            }
            set {
                this["DicomInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DicomInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DicomInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DicomInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DicomInput_DicomConvertAnnotations {
            get {
                return ((bool)(this["DicomInput_DicomConvertAnnotations"]));
            }
            set {
                this["DicomInput_DicomConvertAnnotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DicomInput_ExtendedFocusOnly {
            get {
                return ((bool)(this["DicomInput_ExtendedFocusOnly"]));
            }
            set {
                this["DicomInput_ExtendedFocusOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DicomInput_FailedMoveFolder {
            get {
                return ((string)(this["DicomInput_FailedMoveFolder"]));
            }
            set {
                this["DicomInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DicomInput_FinishedMoveFolder {
            get {
                return ((string)(this["DicomInput_FinishedMoveFolder"]));
            }
            set {
                this["DicomInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DicomInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DicomInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DicomInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int DicomInput_MaxNumberOfTransferredAnnotations {
            get {
                return ((int)(this["DicomInput_MaxNumberOfTransferredAnnotations"]));
            }
            set {
                this["DicomInput_MaxNumberOfTransferredAnnotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DicomInput_outputfolder {
            get {
                return ((string)(this["DicomInput_outputfolder"]));
            }
            set {
                this["DicomInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DicomInput_outputformat {
            get {
                return ((int)(this["DicomInput_outputformat"]));
            }
            set {
                this["DicomInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DicomInput_outputpassword {
            get {
                return ((string)(this["DicomInput_outputpassword"]));
            }
            set {
                this["DicomInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DicomInput_outputsecureconnection {
            get {
                return ((bool)(this["DicomInput_outputsecureconnection"]));
            }
            set {
                this["DicomInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DicomInput_outputserver {
            get {
                return ((string)(this["DicomInput_outputserver"]));
            }
            set {
                this["DicomInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DicomInput_outputserverfolder {
            get {
                return ((string)(this["DicomInput_outputserverfolder"]));
            }
            set {
                this["DicomInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DicomInput_outputservertype {
            get {
                return ((int)(this["DicomInput_outputservertype"]));
            }
            set {
                this["DicomInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DicomInput_outputtype {
            get {
                return ((int)(this["DicomInput_outputtype"]));
            }
            set {
                this["DicomInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DicomInput_outputusername {
            get {
                return ((string)(this["DicomInput_outputusername"]));
            }
            set {
                this["DicomInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DicomInput_outpututilization {
            get {
                return ((int)(this["DicomInput_outpututilization"]));
            }
            set {
                this["DicomInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DicomInput_rotate {
            get {
                return ((bool)(this["DicomInput_rotate"]));
            }
            set {
                this["DicomInput_rotate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DicomInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DicomInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DicomInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DicomInput_SendDicomSeriesUID {
            get {
                return ((bool)(this["DicomInput_SendDicomSeriesUID"]));
            }
            set {
                this["DicomInput_SendDicomSeriesUID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DicomInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DicomInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DicomInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DicomInput_WarningMoveFolder {
            get {
                return ((string)(this["DicomInput_WarningMoveFolder"]));
            }
            set {
                this["DicomInput_WarningMoveFolder"] = value;
            }
        }
    }
}
