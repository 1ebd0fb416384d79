namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in DICOM format found by the directory monitoring.
    /// </summary>
    internal sealed partial class DirMonDicomInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DirMonDicomInput defaultInstance = ((DirMonDicomInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DirMonDicomInput())));
        
        public static DirMonDicomInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonDicomInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DirMonDicomInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DirMonDicomInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonDicomInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DirMonDicomInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DirMonDicomInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonDicomInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DirMonDicomInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DirMonDicomInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonDicomInput_AnonymizeSlide {
            get {
                return ((bool)(this["DirMonDicomInput_AnonymizeSlide"]));
            }
            set {
                this["DirMonDicomInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonDicomInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DirMonDicomInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DirMonDicomInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonDicomInput_DicomConvertAnnotations {
            get {
                return ((bool)(this["DirMonDicomInput_DicomConvertAnnotations"]));
            }
            set {
                this["DirMonDicomInput_DicomConvertAnnotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonDicomInput_ExtendedFocusOnly {
            get {
                return ((bool)(this["DirMonDicomInput_ExtendedFocusOnly"]));
            }
            set {
                this["DirMonDicomInput_ExtendedFocusOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonDicomInput_FailedMoveFolder {
            get {
                return ((string)(this["DirMonDicomInput_FailedMoveFolder"]));
            }
            set {
                this["DirMonDicomInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonDicomInput_FinishedMoveFolder {
            get {
                return ((string)(this["DirMonDicomInput_FinishedMoveFolder"]));
            }
            set {
                this["DirMonDicomInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonDicomInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DirMonDicomInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DirMonDicomInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int DirMonDicomInput_MaxNumberOfTransferredAnnotations {
            get {
                return ((int)(this["DirMonDicomInput_MaxNumberOfTransferredAnnotations"]));
            }
            set {
                this["DirMonDicomInput_MaxNumberOfTransferredAnnotations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonDicomInput_outputfolder {
            get {
                return ((string)(this["DirMonDicomInput_outputfolder"]));
            }
            set {
                this["DirMonDicomInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DirMonDicomInput_outputformat {
            get {
                return ((int)(this["DirMonDicomInput_outputformat"]));
            }
            set {
                this["DirMonDicomInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonDicomInput_outputpassword {
            get {
                return ((string)(this["DirMonDicomInput_outputpassword"]));
            }
            set {
                this["DirMonDicomInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonDicomInput_outputsecureconnection {
            get {
                return ((bool)(this["DirMonDicomInput_outputsecureconnection"]));
            }
            set {
                this["DirMonDicomInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonDicomInput_outputserver {
            get {
                return ((string)(this["DirMonDicomInput_outputserver"]));
            }
            set {
                this["DirMonDicomInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonDicomInput_outputserverfolder {
            get {
                return ((string)(this["DirMonDicomInput_outputserverfolder"]));
            }
            set {
                this["DirMonDicomInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonDicomInput_outputservertype {
            get {
                return ((int)(this["DirMonDicomInput_outputservertype"]));
            }
            set {
                this["DirMonDicomInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonDicomInput_outputtype {
            get {
                return ((int)(this["DirMonDicomInput_outputtype"]));
            }
            set {
                this["DirMonDicomInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonDicomInput_outputusername {
            get {
                return ((string)(this["DirMonDicomInput_outputusername"]));
            }
            set {
                this["DirMonDicomInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonDicomInput_outpututilization {
            get {
                return ((int)(this["DirMonDicomInput_outpututilization"]));
            }
            set {
                this["DirMonDicomInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonDicomInput_rotate {
            get {
                return ((bool)(this["DirMonDicomInput_rotate"]));
            }
            set {
                this["DirMonDicomInput_rotate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonDicomInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DirMonDicomInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DirMonDicomInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonDicomInput_SendDicomSeriesUID {
            get {
                return ((bool)(this["DirMonDicomInput_SendDicomSeriesUID"]));
            }
            set {
                this["DirMonDicomInput_SendDicomSeriesUID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonDicomInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DirMonDicomInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DirMonDicomInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonDicomInput_WarningMoveFolder {
            get {
                return ((string)(this["DirMonDicomInput_WarningMoveFolder"]));
            }
            set {
                this["DirMonDicomInput_WarningMoveFolder"] = value;
            }
        }
    }
}
