namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in OME-TIFF format found by the directory monitoring.
    /// </summary>
    internal sealed partial class DirMonOmeTiffInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DirMonOmeTiffInput defaultInstance = ((DirMonOmeTiffInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DirMonOmeTiffInput())));
        
        public static DirMonOmeTiffInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonOmeTiffInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DirMonOmeTiffInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DirMonOmeTiffInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonOmeTiffInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DirMonOmeTiffInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DirMonOmeTiffInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonOmeTiffInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DirMonOmeTiffInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DirMonOmeTiffInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonOmeTiffInput_AnonymizeSlide {
            get {
                return ((bool)(this["DirMonOmeTiffInput_AnonymizeSlide"]));
            }
            set {
                this["DirMonOmeTiffInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonOmeTiffInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DirMonOmeTiffInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DirMonOmeTiffInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonOmeTiffInput_ExtendedFocusOnly {
            get {
                return ((bool)(this["DirMonOmeTiffInput_ExtendedFocusOnly"]));
            }
            set {
                this["DirMonOmeTiffInput_ExtendedFocusOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonOmeTiffInput_FailedMoveFolder {
            get {
                return ((string)(this["DirMonOmeTiffInput_FailedMoveFolder"]));
            }
            set {
                this["DirMonOmeTiffInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonOmeTiffInput_FinishedMoveFolder {
            get {
                return ((string)(this["DirMonOmeTiffInput_FinishedMoveFolder"]));
            }
            set {
                this["DirMonOmeTiffInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonOmeTiffInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DirMonOmeTiffInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DirMonOmeTiffInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonOmeTiffInput_outputfolder {
            get {
                return ((string)(this["DirMonOmeTiffInput_outputfolder"]));
            }
            set {
                this["DirMonOmeTiffInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DirMonOmeTiffInput_outputformat {
            get {
                return ((int)(this["DirMonOmeTiffInput_outputformat"]));
            }
            set {
                this["DirMonOmeTiffInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonOmeTiffInput_outputpassword {
            get {
                return ((string)(this["DirMonOmeTiffInput_outputpassword"]));
            }
            set {
                this["DirMonOmeTiffInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonOmeTiffInput_outputsecureconnection {
            get {
                return ((bool)(this["DirMonOmeTiffInput_outputsecureconnection"]));
            }
            set {
                this["DirMonOmeTiffInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonOmeTiffInput_outputserver {
            get {
                return ((string)(this["DirMonOmeTiffInput_outputserver"]));
            }
            set {
                this["DirMonOmeTiffInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonOmeTiffInput_outputserverfolder {
            get {
                return ((string)(this["DirMonOmeTiffInput_outputserverfolder"]));
            }
            set {
                this["DirMonOmeTiffInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonOmeTiffInput_outputservertype {
            get {
                return ((int)(this["DirMonOmeTiffInput_outputservertype"]));
            }
            set {
                this["DirMonOmeTiffInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonOmeTiffInput_outputtype {
            get {
                return ((int)(this["DirMonOmeTiffInput_outputtype"]));
            }
            set {
                this["DirMonOmeTiffInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonOmeTiffInput_outputusername {
            get {
                return ((string)(this["DirMonOmeTiffInput_outputusername"]));
            }
            set {
                this["DirMonOmeTiffInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonOmeTiffInput_outpututilization {
            get {
                return ((int)(this["DirMonOmeTiffInput_outpututilization"]));
            }
            set {
                this["DirMonOmeTiffInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonOmeTiffInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DirMonOmeTiffInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DirMonOmeTiffInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonOmeTiffInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DirMonOmeTiffInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DirMonOmeTiffInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonOmeTiffInput_WarningMoveFolder {
            get {
                return ((string)(this["DirMonOmeTiffInput_WarningMoveFolder"]));
            }
            set {
                this["DirMonOmeTiffInput_WarningMoveFolder"] = value;
            }
        }
    }
}
