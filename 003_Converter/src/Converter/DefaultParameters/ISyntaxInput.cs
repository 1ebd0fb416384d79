namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in iSyntax format passed by external callers.
    /// </summary>
    internal sealed partial class ISyntaxInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static ISyntaxInput defaultInstance = ((ISyntaxInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ISyntaxInput())));
        
        public static ISyntaxInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ISyntaxInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["ISyntaxInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["ISyntaxInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ISyntaxInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["ISyntaxInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["ISyntaxInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ISyntaxInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["ISyntaxInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["ISyntaxInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ISyntaxInput_AnonymizeSlide {
            get {
                return ((bool)(this["ISyntaxInput_AnonymizeSlide"]));
            }
            set {
                this["ISyntaxInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ISyntaxInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["ISyntaxInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["ISyntaxInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ISyntaxInput_FailedMoveFolder {
            get {
                return ((string)(this["ISyntaxInput_FailedMoveFolder"]));
            }
            set {
                this["ISyntaxInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ISyntaxInput_FinishedMoveFolder {
            get {
                return ((string)(this["ISyntaxInput_FinishedMoveFolder"]));
            }
            set {
                this["ISyntaxInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int ISyntaxInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["ISyntaxInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["ISyntaxInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ISyntaxInput_outputfolder {
            get {
                return ((string)(this["ISyntaxInput_outputfolder"]));
            }
            set {
                this["ISyntaxInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int ISyntaxInput_outputformat {
            get {
                return ((int)(this["ISyntaxInput_outputformat"]));
            }
            set {
                this["ISyntaxInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ISyntaxInput_outputpassword {
            get {
                return ((string)(this["ISyntaxInput_outputpassword"]));
            }
            set {
                this["ISyntaxInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ISyntaxInput_outputsecureconnection {
            get {
                return ((bool)(this["ISyntaxInput_outputsecureconnection"]));
            }
            set {
                this["ISyntaxInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ISyntaxInput_outputserver {
            get {
                return ((string)(this["ISyntaxInput_outputserver"]));
            }
            set {
                this["ISyntaxInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ISyntaxInput_outputserverfolder {
            get {
                return ((string)(this["ISyntaxInput_outputserverfolder"]));
            }
            set {
                this["ISyntaxInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ISyntaxInput_outputservertype {
            get {
                return ((int)(this["ISyntaxInput_outputservertype"]));
            }
            set {
                this["ISyntaxInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ISyntaxInput_outputtype {
            get {
                return ((int)(this["ISyntaxInput_outputtype"]));
            }
            set {
                this["ISyntaxInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ISyntaxInput_outputusername {
            get {
                return ((string)(this["ISyntaxInput_outputusername"]));
            }
            set {
                this["ISyntaxInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ISyntaxInput_outpututilization {
            get {
                return ((int)(this["ISyntaxInput_outpututilization"]));
            }
            set {
                this["ISyntaxInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ISyntaxInput_rotate {
            get {
                return ((bool)(this["ISyntaxInput_rotate"]));
            }
            set {
                this["ISyntaxInput_rotate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ISyntaxInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["ISyntaxInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["ISyntaxInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ISyntaxInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["ISyntaxInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["ISyntaxInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ISyntaxInput_WarningMoveFolder {
            get {
                return ((string)(this["ISyntaxInput_WarningMoveFolder"]));
            }
            set {
                this["ISyntaxInput_WarningMoveFolder"] = value;
            }
        }
    }
}
