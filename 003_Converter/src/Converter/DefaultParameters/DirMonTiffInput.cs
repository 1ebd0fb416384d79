namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in TIFF format found by the directory monitoring.
    /// </summary>
    internal sealed partial class DirMonTiffInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DirMonTiffInput defaultInstance = ((DirMonTiffInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DirMonTiffInput())));
        
        public static DirMonTiffInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonTiffInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DirMonTiffInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DirMonTiffInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonTiffInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DirMonTiffInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DirMonTiffInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonTiffInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DirMonTiffInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DirMonTiffInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonTiffInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DirMonTiffInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DirMonTiffInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonTiffInput_FailedMoveFolder {
            get {
                return ((string)(this["DirMonTiffInput_FailedMoveFolder"]));
            }
            set {
                this["DirMonTiffInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonTiffInput_FinishedMoveFolder {
            get {
                return ((string)(this["DirMonTiffInput_FinishedMoveFolder"]));
            }
            set {
                this["DirMonTiffInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonTiffInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DirMonTiffInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DirMonTiffInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonTiffInput_outputfolder {
            get {
                return ((string)(this["DirMonTiffInput_outputfolder"]));
            }
            set {
                this["DirMonTiffInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DirMonTiffInput_outputformat {
            get {
                return ((int)(this["DirMonTiffInput_outputformat"]));
            }
            set {
                this["DirMonTiffInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonTiffInput_outputpassword {
            get {
                return ((string)(this["DirMonTiffInput_outputpassword"]));
            }
            set {
                this["DirMonTiffInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonTiffInput_outputsecureconnection {
            get {
                return ((bool)(this["DirMonTiffInput_outputsecureconnection"]));
            }
            set {
                this["DirMonTiffInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonTiffInput_outputserver {
            get {
                return ((string)(this["DirMonTiffInput_outputserver"]));
            }
            set {
                this["DirMonTiffInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonTiffInput_outputserverfolder {
            get {
                return ((string)(this["DirMonTiffInput_outputserverfolder"]));
            }
            set {
                this["DirMonTiffInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonTiffInput_outputservertype {
            get {
                return ((int)(this["DirMonTiffInput_outputservertype"]));
            }
            set {
                this["DirMonTiffInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonTiffInput_outputtype {
            get {
                return ((int)(this["DirMonTiffInput_outputtype"]));
            }
            set {
                this["DirMonTiffInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonTiffInput_outputusername {
            get {
                return ((string)(this["DirMonTiffInput_outputusername"]));
            }
            set {
                this["DirMonTiffInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonTiffInput_outpututilization {
            get {
                return ((int)(this["DirMonTiffInput_outpututilization"]));
            }
            set {
                this["DirMonTiffInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double DirMonTiffInput_resolution {
            get {
                return ((double)(this["DirMonTiffInput_resolution"]));
            }
            set {
                this["DirMonTiffInput_resolution"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonTiffInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DirMonTiffInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DirMonTiffInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonTiffInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DirMonTiffInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DirMonTiffInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonTiffInput_WarningMoveFolder {
            get {
                return ((string)(this["DirMonTiffInput_WarningMoveFolder"]));
            }
            set {
                this["DirMonTiffInput_WarningMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double DirMonTiffInput_xresolution {
            get {
                return ((double)(this["DirMonTiffInput_xresolution"]));
            }
            set {
                this["DirMonTiffInput_xresolution"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double DirMonTiffInput_yresolution {
            get {
                return ((double)(this["DirMonTiffInput_yresolution"]));
            }
            set {
                this["DirMonTiffInput_yresolution"] = value;
            }
        }
    }
}
