namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in OME-TIFF format passed by external callers.
    /// </summary>
    internal sealed partial class OmeTiffInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static OmeTiffInput defaultInstance = ((OmeTiffInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OmeTiffInput())));
        
        public static OmeTiffInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OmeTiffInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["OmeTiffInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["OmeTiffInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OmeTiffInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["OmeTiffInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["OmeTiffInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OmeTiffInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["OmeTiffInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["OmeTiffInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OmeTiffInput_AnonymizeSlide {
            get {
                return ((bool)(this["OmeTiffInput_AnonymizeSlide"]));
            }
            set {
                this["OmeTiffInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OmeTiffInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["OmeTiffInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["OmeTiffInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OmeTiffInput_ExtendedFocusOnly {
            get {
                return ((bool)(this["OmeTiffInput_ExtendedFocusOnly"]));
            }
            set {
                this["OmeTiffInput_ExtendedFocusOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OmeTiffInput_FailedMoveFolder {
            get {
                return ((string)(this["OmeTiffInput_FailedMoveFolder"]));
            }
            set {
                this["OmeTiffInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OmeTiffInput_FinishedMoveFolder {
            get {
                return ((string)(this["OmeTiffInput_FinishedMoveFolder"]));
            }
            set {
                this["OmeTiffInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int OmeTiffInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["OmeTiffInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["OmeTiffInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OmeTiffInput_outputfolder {
            get {
                return ((string)(this["OmeTiffInput_outputfolder"]));
            }
            set {
                this["OmeTiffInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int OmeTiffInput_outputformat {
            get {
                return ((int)(this["OmeTiffInput_outputformat"]));
            }
            set {
                this["OmeTiffInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OmeTiffInput_outputpassword {
            get {
                return ((string)(this["OmeTiffInput_outputpassword"]));
            }
            set {
                this["OmeTiffInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OmeTiffInput_outputsecureconnection {
            get {
                return ((bool)(this["OmeTiffInput_outputsecureconnection"]));
            }
            set {
                this["OmeTiffInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OmeTiffInput_outputserver {
            get {
                return ((string)(this["OmeTiffInput_outputserver"]));
            }
            set {
                this["OmeTiffInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OmeTiffInput_outputserverfolder {
            get {
                return ((string)(this["OmeTiffInput_outputserverfolder"]));
            }
            set {
                this["OmeTiffInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OmeTiffInput_outputservertype {
            get {
                return ((int)(this["OmeTiffInput_outputservertype"]));
            }
            set {
                this["OmeTiffInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OmeTiffInput_outputtype {
            get {
                return ((int)(this["OmeTiffInput_outputtype"]));
            }
            set {
                this["OmeTiffInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OmeTiffInput_outputusername {
            get {
                return ((string)(this["OmeTiffInput_outputusername"]));
            }
            set {
                this["OmeTiffInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OmeTiffInput_outpututilization {
            get {
                return ((int)(this["OmeTiffInput_outpututilization"]));
            }
            set {
                this["OmeTiffInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int OmeTiffInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["OmeTiffInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["OmeTiffInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OmeTiffInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["OmeTiffInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["OmeTiffInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OmeTiffInput_WarningMoveFolder {
            get {
                return ((string)(this["OmeTiffInput_WarningMoveFolder"]));
            }
            set {
                this["OmeTiffInput_WarningMoveFolder"] = value;
            }
        }
    }
}
