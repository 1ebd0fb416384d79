namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in image format found by the directory monitoring.
    /// </summary>
    internal sealed partial class DirMonImageInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DirMonImageInput defaultInstance = ((DirMonImageInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DirMonImageInput())));
        
        public static DirMonImageInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonImageInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DirMonImageInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DirMonImageInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonImageInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DirMonImageInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DirMonImageInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonImageInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DirMonImageInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DirMonImageInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonImageInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DirMonImageInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DirMonImageInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonImageInput_FailedMoveFolder {
            get {
                return ((string)(this["DirMonImageInput_FailedMoveFolder"]));
            }
            set {
                this["DirMonImageInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonImageInput_FinishedMoveFolder {
            get {
                return ((string)(this["DirMonImageInput_FinishedMoveFolder"]));
            }
            set {
                this["DirMonImageInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonImageInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DirMonImageInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DirMonImageInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonImageInput_outputfolder {
            get {
                return ((string)(this["DirMonImageInput_outputfolder"]));
            }
            set {
                this["DirMonImageInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DirMonImageInput_outputformat {
            get {
                return ((int)(this["DirMonImageInput_outputformat"]));
            }
            set {
                this["DirMonImageInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonImageInput_outputpassword {
            get {
                return ((string)(this["DirMonImageInput_outputpassword"]));
            }
            set {
                this["DirMonImageInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonImageInput_outputsecureconnection {
            get {
                return ((bool)(this["DirMonImageInput_outputsecureconnection"]));
            }
            set {
                this["DirMonImageInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonImageInput_outputserver {
            get {
                return ((string)(this["DirMonImageInput_outputserver"]));
            }
            set {
                this["DirMonImageInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonImageInput_outputserverfolder {
            get {
                return ((string)(this["DirMonImageInput_outputserverfolder"]));
            }
            set {
                this["DirMonImageInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonImageInput_outputservertype {
            get {
                return ((int)(this["DirMonImageInput_outputservertype"]));
            }
            set {
                this["DirMonImageInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonImageInput_outputtype {
            get {
                return ((int)(this["DirMonImageInput_outputtype"]));
            }
            set {
                this["DirMonImageInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonImageInput_outputusername {
            get {
                return ((string)(this["DirMonImageInput_outputusername"]));
            }
            set {
                this["DirMonImageInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonImageInput_outpututilization {
            get {
                return ((int)(this["DirMonImageInput_outpututilization"]));
            }
            set {
                this["DirMonImageInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double DirMonImageInput_resolution {
            get {
                return ((double)(this["DirMonImageInput_resolution"]));
            }
            set {
                this["DirMonImageInput_resolution"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonImageInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DirMonImageInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DirMonImageInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonImageInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DirMonImageInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DirMonImageInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonImageInput_WarningMoveFolder {
            get {
                return ((string)(this["DirMonImageInput_WarningMoveFolder"]));
            }
            set {
                this["DirMonImageInput_WarningMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double DirMonImageInput_xresolution {
            get {
                return ((double)(this["DirMonImageInput_xresolution"]));
            }
            set {
                this["DirMonImageInput_xresolution"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double DirMonImageInput_yresolution {
            get {
                return ((double)(this["DirMonImageInput_yresolution"]));
            }
            set {
                this["DirMonImageInput_yresolution"] = value;
            }
        }
    }
}
