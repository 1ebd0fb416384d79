namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in Hamamatsu format found by the directory monitoring.
    /// </summary>
    internal sealed partial class DirMonHamamatsuInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DirMonHamamatsuInput defaultInstance = ((DirMonHamamatsuInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DirMonHamamatsuInput())));
        
        public static DirMonHamamatsuInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonHamamatsuInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DirMonHamamatsuInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DirMonHamamatsuInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonHamamatsuInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DirMonHamamatsuInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DirMonHamamatsuInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonHamamatsuInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DirMonHamamatsuInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DirMonHamamatsuInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonHamamatsuInput_AnonymizeSlide {
            get {
                return ((bool)(this["DirMonHamamatsuInput_AnonymizeSlide"]));
            }
            set {
                this["DirMonHamamatsuInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonHamamatsuInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DirMonHamamatsuInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DirMonHamamatsuInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonHamamatsuInput_FailedMoveFolder {
            get {
                return ((string)(this["DirMonHamamatsuInput_FailedMoveFolder"]));
            }
            set {
                this["DirMonHamamatsuInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonHamamatsuInput_FinishedMoveFolder {
            get {
                return ((string)(this["DirMonHamamatsuInput_FinishedMoveFolder"]));
            }
            set {
                this["DirMonHamamatsuInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double DirMonHamamatsuInput_hamamatsubrightness {
            get {
                return ((double)(this["DirMonHamamatsuInput_hamamatsubrightness"]));
            }
            set {
                this["DirMonHamamatsuInput_hamamatsubrightness"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double DirMonHamamatsuInput_hamamatsucontrast {
            get {
                return ((double)(this["DirMonHamamatsuInput_hamamatsucontrast"]));
            }
            set {
                this["DirMonHamamatsuInput_hamamatsucontrast"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.7")]
        public double DirMonHamamatsuInput_hamamatsugamma {
            get {
                return ((double)(this["DirMonHamamatsuInput_hamamatsugamma"]));
            }
            set {
                this["DirMonHamamatsuInput_hamamatsugamma"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonHamamatsuInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DirMonHamamatsuInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DirMonHamamatsuInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonHamamatsuInput_outputfolder {
            get {
                return ((string)(this["DirMonHamamatsuInput_outputfolder"]));
            }
            set {
                this["DirMonHamamatsuInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DirMonHamamatsuInput_outputformat {
            get {
                return ((int)(this["DirMonHamamatsuInput_outputformat"]));
            }
            set {
                this["DirMonHamamatsuInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonHamamatsuInput_outputpassword {
            get {
                return ((string)(this["DirMonHamamatsuInput_outputpassword"]));
            }
            set {
                this["DirMonHamamatsuInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonHamamatsuInput_outputsecureconnection {
            get {
                return ((bool)(this["DirMonHamamatsuInput_outputsecureconnection"]));
            }
            set {
                this["DirMonHamamatsuInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonHamamatsuInput_outputserver {
            get {
                return ((string)(this["DirMonHamamatsuInput_outputserver"]));
            }
            set {
                this["DirMonHamamatsuInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonHamamatsuInput_outputserverfolder {
            get {
                return ((string)(this["DirMonHamamatsuInput_outputserverfolder"]));
            }
            set {
                this["DirMonHamamatsuInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonHamamatsuInput_outputservertype {
            get {
                return ((int)(this["DirMonHamamatsuInput_outputservertype"]));
            }
            set {
                this["DirMonHamamatsuInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonHamamatsuInput_outputtype {
            get {
                return ((int)(this["DirMonHamamatsuInput_outputtype"]));
            }
            set {
                this["DirMonHamamatsuInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonHamamatsuInput_outputusername {
            get {
                return ((string)(this["DirMonHamamatsuInput_outputusername"]));
            }
            set {
                this["DirMonHamamatsuInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonHamamatsuInput_outpututilization {
            get {
                return ((int)(this["DirMonHamamatsuInput_outpututilization"]));
            }
            set {
                this["DirMonHamamatsuInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonHamamatsuInput_rotate {
            get {
                return ((bool)(this["DirMonHamamatsuInput_rotate"]));
            }
            set {
                this["DirMonHamamatsuInput_rotate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonHamamatsuInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DirMonHamamatsuInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DirMonHamamatsuInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonHamamatsuInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DirMonHamamatsuInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DirMonHamamatsuInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonHamamatsuInput_WarningMoveFolder {
            get {
                return ((string)(this["DirMonHamamatsuInput_WarningMoveFolder"]));
            }
            set {
                this["DirMonHamamatsuInput_WarningMoveFolder"] = value;
            }
        }
    }
}
