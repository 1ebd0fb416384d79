namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in TIFF format passed by external callers.
    /// </summary>
    internal sealed partial class TiffInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static TiffInput defaultInstance = ((TiffInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new TiffInput())));
        
        public static TiffInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TiffInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["TiffInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["TiffInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TiffInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["TiffInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["TiffInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TiffInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["TiffInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["TiffInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TiffInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["TiffInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["TiffInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TiffInput_FailedMoveFolder {
            get {
                return ((string)(this["TiffInput_FailedMoveFolder"]));
            }
            set {
                this["TiffInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TiffInput_FinishedMoveFolder {
            get {
                return ((string)(this["TiffInput_FinishedMoveFolder"]));
            }
            set {
                this["TiffInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int TiffInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["TiffInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["TiffInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TiffInput_outputfolder {
            get {
                return ((string)(this["TiffInput_outputfolder"]));
            }
            set {
                this["TiffInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int TiffInput_outputformat {
            get {
                return ((int)(this["TiffInput_outputformat"]));
            }
            set {
                this["TiffInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TiffInput_outputpassword {
            get {
                return ((string)(this["TiffInput_outputpassword"]));
            }
            set {
                this["TiffInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TiffInput_outputsecureconnection {
            get {
                return ((bool)(this["TiffInput_outputsecureconnection"]));
            }
            set {
                this["TiffInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TiffInput_outputserver {
            get {
                return ((string)(this["TiffInput_outputserver"]));
            }
            set {
                this["TiffInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TiffInput_outputserverfolder {
            get {
                return ((string)(this["TiffInput_outputserverfolder"]));
            }
            set {
                this["TiffInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TiffInput_outputservertype {
            get {
                return ((int)(this["TiffInput_outputservertype"]));
            }
            set {
                this["TiffInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TiffInput_outputtype {
            get {
                return ((int)(this["TiffInput_outputtype"]));
            }
            set {
                this["TiffInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TiffInput_outputusername {
            get {
                return ((string)(this["TiffInput_outputusername"]));
            }
            set {
                this["TiffInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TiffInput_outpututilization {
            get {
                return ((int)(this["TiffInput_outpututilization"]));
            }
            set {
                this["TiffInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double TiffInput_resolution {
            get {
                return ((double)(this["TiffInput_resolution"]));
            }
            set {
                this["TiffInput_resolution"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int TiffInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["TiffInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["TiffInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TiffInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["TiffInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["TiffInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TiffInput_WarningMoveFolder {
            get {
                return ((string)(this["TiffInput_WarningMoveFolder"]));
            }
            set {
                this["TiffInput_WarningMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double TiffInput_xresolution {
            get {
                return ((double)(this["TiffInput_xresolution"]));
            }
            set {
                this["TiffInput_xresolution"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double TiffInput_yresolution {
            get {
                return ((double)(this["TiffInput_yresolution"]));
            }
            set {
                this["TiffInput_yresolution"] = value;
            }
        }
    }
}
