namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in iSyntax format found by the directory monitoring.
    /// </summary>
    internal sealed partial class DirMonISyntaxInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DirMonISyntaxInput defaultInstance = ((DirMonISyntaxInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DirMonISyntaxInput())));
        
        public static DirMonISyntaxInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonISyntaxInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DirMonISyntaxInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DirMonISyntaxInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonISyntaxInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DirMonISyntaxInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DirMonISyntaxInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonISyntaxInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DirMonISyntaxInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DirMonISyntaxInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonISyntaxInput_AnonymizeSlide {
            get {
                return ((bool)(this["DirMonISyntaxInput_AnonymizeSlide"]));
            }
            set {
                this["DirMonISyntaxInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonISyntaxInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DirMonISyntaxInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DirMonISyntaxInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonISyntaxInput_FailedMoveFolder {
            get {
                return ((string)(this["DirMonISyntaxInput_FailedMoveFolder"]));
            }
            set {
                this["DirMonISyntaxInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonISyntaxInput_FinishedMoveFolder {
            get {
                return ((string)(this["DirMonISyntaxInput_FinishedMoveFolder"]));
            }
            set {
                this["DirMonISyntaxInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonISyntaxInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DirMonISyntaxInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DirMonISyntaxInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonISyntaxInput_outputfolder {
            get {
                return ((string)(this["DirMonISyntaxInput_outputfolder"]));
            }
            set {
                this["DirMonISyntaxInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DirMonISyntaxInput_outputformat {
            get {
                return ((int)(this["DirMonISyntaxInput_outputformat"]));
            }
            set {
                this["DirMonISyntaxInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonISyntaxInput_outputpassword {
            get {
                return ((string)(this["DirMonISyntaxInput_outputpassword"]));
            }
            set {
                this["DirMonISyntaxInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonISyntaxInput_outputsecureconnection {
            get {
                return ((bool)(this["DirMonISyntaxInput_outputsecureconnection"]));
            }
            set {
                this["DirMonISyntaxInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonISyntaxInput_outputserver {
            get {
                return ((string)(this["DirMonISyntaxInput_outputserver"]));
            }
            set {
                this["DirMonISyntaxInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonISyntaxInput_outputserverfolder {
            get {
                return ((string)(this["DirMonISyntaxInput_outputserverfolder"]));
            }
            set {
                this["DirMonISyntaxInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonISyntaxInput_outputservertype {
            get {
                return ((int)(this["DirMonISyntaxInput_outputservertype"]));
            }
            set {
                this["DirMonISyntaxInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonISyntaxInput_outputtype {
            get {
                return ((int)(this["DirMonISyntaxInput_outputtype"]));
            }
            set {
                this["DirMonISyntaxInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonISyntaxInput_outputusername {
            get {
                return ((string)(this["DirMonISyntaxInput_outputusername"]));
            }
            set {
                this["DirMonISyntaxInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonISyntaxInput_outpututilization {
            get {
                return ((int)(this["DirMonISyntaxInput_outpututilization"]));
            }
            set {
                this["DirMonISyntaxInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonISyntaxInput_rotate {
            get {
                return ((bool)(this["DirMonISyntaxInput_rotate"]));
            }
            set {
                this["DirMonISyntaxInput_rotate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonISyntaxInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DirMonISyntaxInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DirMonISyntaxInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonISyntaxInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DirMonISyntaxInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DirMonISyntaxInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonISyntaxInput_WarningMoveFolder {
            get {
                return ((string)(this["DirMonISyntaxInput_WarningMoveFolder"]));
            }
            set {
                this["DirMonISyntaxInput_WarningMoveFolder"] = value;
            }
        }
    }
}
