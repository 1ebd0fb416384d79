namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in Hamamatsu format passed by external callers.
    /// </summary>
    internal sealed partial class HamamatsuInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static HamamatsuInput defaultInstance = ((HamamatsuInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new HamamatsuInput())));
        
        public static HamamatsuInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int HamamatsuInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["HamamatsuInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["HamamatsuInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int HamamatsuInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["HamamatsuInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["HamamatsuInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int HamamatsuInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["HamamatsuInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["HamamatsuInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HamamatsuInput_AnonymizeSlide {
            get {
                return ((bool)(this["HamamatsuInput_AnonymizeSlide"]));
            }
            set {
                this["HamamatsuInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HamamatsuInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["HamamatsuInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["HamamatsuInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HamamatsuInput_FailedMoveFolder {
            get {
                return ((string)(this["HamamatsuInput_FailedMoveFolder"]));
            }
            set {
                this["HamamatsuInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HamamatsuInput_FinishedMoveFolder {
            get {
                return ((string)(this["HamamatsuInput_FinishedMoveFolder"]));
            }
            set {
                this["HamamatsuInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double HamamatsuInput_hamamatsubrightness {
            get {
                return ((double)(this["HamamatsuInput_hamamatsubrightness"]));
            }
            set {
                this["HamamatsuInput_hamamatsubrightness"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double HamamatsuInput_hamamatsucontrast {
            get {
                return ((double)(this["HamamatsuInput_hamamatsucontrast"]));
            }
            set {
                this["HamamatsuInput_hamamatsucontrast"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.7")]
        public double HamamatsuInput_hamamatsugamma {
            get {
                return ((double)(this["HamamatsuInput_hamamatsugamma"]));
            }
            set {
                this["HamamatsuInput_hamamatsugamma"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int HamamatsuInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["HamamatsuInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["HamamatsuInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HamamatsuInput_outputfolder {
            get {
                return ((string)(this["HamamatsuInput_outputfolder"]));
            }
            set {
                this["HamamatsuInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int HamamatsuInput_outputformat {
            get {
                return ((int)(this["HamamatsuInput_outputformat"]));
            }
            set {
                this["HamamatsuInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HamamatsuInput_outputpassword {
            get {
                return ((string)(this["HamamatsuInput_outputpassword"]));
            }
            set {
                this["HamamatsuInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HamamatsuInput_outputsecureconnection {
            get {
                return ((bool)(this["HamamatsuInput_outputsecureconnection"]));
            }
            set {
                this["HamamatsuInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HamamatsuInput_outputserver {
            get {
                return ((string)(this["HamamatsuInput_outputserver"]));
            }
            set {
                this["HamamatsuInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HamamatsuInput_outputserverfolder {
            get {
                return ((string)(this["HamamatsuInput_outputserverfolder"]));
            }
            set {
                this["HamamatsuInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int HamamatsuInput_outputservertype {
            get {
                return ((int)(this["HamamatsuInput_outputservertype"]));
            }
            set {
                this["HamamatsuInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int HamamatsuInput_outputtype {
            get {
                return ((int)(this["HamamatsuInput_outputtype"]));
            }
            set {
                this["HamamatsuInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HamamatsuInput_outputusername {
            get {
                return ((string)(this["HamamatsuInput_outputusername"]));
            }
            set {
                this["HamamatsuInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int HamamatsuInput_outpututilization {
            get {
                return ((int)(this["HamamatsuInput_outpututilization"]));
            }
            set {
                this["HamamatsuInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HamamatsuInput_rotate {
            get {
                return ((bool)(this["HamamatsuInput_rotate"]));
            }
            set {
                this["HamamatsuInput_rotate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int HamamatsuInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["HamamatsuInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["HamamatsuInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HamamatsuInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["HamamatsuInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["HamamatsuInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HamamatsuInput_WarningMoveFolder {
            get {
                return ((string)(this["HamamatsuInput_WarningMoveFolder"]));
            }
            set {
                this["HamamatsuInput_WarningMoveFolder"] = value;
            }
        }
    }
}
