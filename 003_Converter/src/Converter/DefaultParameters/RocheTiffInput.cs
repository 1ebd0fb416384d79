namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in Roche TIFF format passed by external callers.
    /// </summary>
    internal sealed partial class RocheTiffInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static RocheTiffInput defaultInstance = ((RocheTiffInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RocheTiffInput())));
        
        public static RocheTiffInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RocheTiffInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["RocheTiffInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["RocheTiffInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RocheTiffInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["RocheTiffInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["RocheTiffInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RocheTiffInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["RocheTiffInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["RocheTiffInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RocheTiffInput_AnonymizeSlide {
            get {
                return ((bool)(this["RocheTiffInput_AnonymizeSlide"]));
            }
            set {
                this["RocheTiffInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RocheTiffInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["RocheTiffInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["RocheTiffInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RocheTiffInput_FailedMoveFolder {
            get {
                return ((string)(this["RocheTiffInput_FailedMoveFolder"]));
            }
            set {
                this["RocheTiffInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RocheTiffInput_FinishedMoveFolder {
            get {
                return ((string)(this["RocheTiffInput_FinishedMoveFolder"]));
            }
            set {
                this["RocheTiffInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int RocheTiffInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["RocheTiffInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["RocheTiffInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RocheTiffInput_outputfolder {
            get {
                return ((string)(this["RocheTiffInput_outputfolder"]));
            }
            set {
                this["RocheTiffInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int RocheTiffInput_outputformat {
            get {
                return ((int)(this["RocheTiffInput_outputformat"]));
            }
            set {
                this["RocheTiffInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RocheTiffInput_outputpassword {
            get {
                return ((string)(this["RocheTiffInput_outputpassword"]));
            }
            set {
                this["RocheTiffInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RocheTiffInput_outputsecureconnection {
            get {
                return ((bool)(this["RocheTiffInput_outputsecureconnection"]));
            }
            set {
                this["RocheTiffInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RocheTiffInput_outputserver {
            get {
                return ((string)(this["RocheTiffInput_outputserver"]));
            }
            set {
                this["RocheTiffInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RocheTiffInput_outputserverfolder {
            get {
                return ((string)(this["RocheTiffInput_outputserverfolder"]));
            }
            set {
                this["RocheTiffInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RocheTiffInput_outputservertype {
            get {
                return ((int)(this["RocheTiffInput_outputservertype"]));
            }
            set {
                this["RocheTiffInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RocheTiffInput_outputtype {
            get {
                return ((int)(this["RocheTiffInput_outputtype"]));
            }
            set {
                this["RocheTiffInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RocheTiffInput_outputusername {
            get {
                return ((string)(this["RocheTiffInput_outputusername"]));
            }
            set {
                this["RocheTiffInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RocheTiffInput_outpututilization {
            get {
                return ((int)(this["RocheTiffInput_outpututilization"]));
            }
            set {
                this["RocheTiffInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int RocheTiffInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["RocheTiffInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["RocheTiffInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool RocheTiffInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["RocheTiffInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["RocheTiffInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RocheTiffInput_WarningMoveFolder {
            get {
                return ((string)(this["RocheTiffInput_WarningMoveFolder"]));
            }
            set {
                this["RocheTiffInput_WarningMoveFolder"] = value;
            }
        }
    }
}
