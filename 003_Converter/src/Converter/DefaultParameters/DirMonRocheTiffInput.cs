namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in Roche TIFF format found by the directory monitoring.
    /// </summary>
    internal sealed partial class DirMonRocheTiffInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DirMonRocheTiffInput defaultInstance = ((DirMonRocheTiffInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DirMonRocheTiffInput())));
        
        public static DirMonRocheTiffInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonRocheTiffInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DirMonRocheTiffInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DirMonRocheTiffInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonRocheTiffInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DirMonRocheTiffInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DirMonRocheTiffInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonRocheTiffInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DirMonRocheTiffInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DirMonRocheTiffInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonRocheTiffInput_AnonymizeSlide {
            get {
                return ((bool)(this["DirMonRocheTiffInput_AnonymizeSlide"]));
            }
            set {
                this["DirMonRocheTiffInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonRocheTiffInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DirMonRocheTiffInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DirMonRocheTiffInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonRocheTiffInput_FailedMoveFolder {
            get {
                return ((string)(this["DirMonRocheTiffInput_FailedMoveFolder"]));
            }
            set {
                this["DirMonRocheTiffInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonRocheTiffInput_FinishedMoveFolder {
            get {
                return ((string)(this["DirMonRocheTiffInput_FinishedMoveFolder"]));
            }
            set {
                this["DirMonRocheTiffInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonRocheTiffInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DirMonRocheTiffInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DirMonRocheTiffInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonRocheTiffInput_outputfolder {
            get {
                return ((string)(this["DirMonRocheTiffInput_outputfolder"]));
            }
            set {
                this["DirMonRocheTiffInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DirMonRocheTiffInput_outputformat {
            get {
                return ((int)(this["DirMonRocheTiffInput_outputformat"]));
            }
            set {
                this["DirMonRocheTiffInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonRocheTiffInput_outputpassword {
            get {
                return ((string)(this["DirMonRocheTiffInput_outputpassword"]));
            }
            set {
                this["DirMonRocheTiffInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonRocheTiffInput_outputsecureconnection {
            get {
                return ((bool)(this["DirMonRocheTiffInput_outputsecureconnection"]));
            }
            set {
                this["DirMonRocheTiffInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonRocheTiffInput_outputserver {
            get {
                return ((string)(this["DirMonRocheTiffInput_outputserver"]));
            }
            set {
                this["DirMonRocheTiffInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonRocheTiffInput_outputserverfolder {
            get {
                return ((string)(this["DirMonRocheTiffInput_outputserverfolder"]));
            }
            set {
                this["DirMonRocheTiffInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonRocheTiffInput_outputservertype {
            get {
                return ((int)(this["DirMonRocheTiffInput_outputservertype"]));
            }
            set {
                this["DirMonRocheTiffInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonRocheTiffInput_outputtype {
            get {
                return ((int)(this["DirMonRocheTiffInput_outputtype"]));
            }
            set {
                this["DirMonRocheTiffInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonRocheTiffInput_outputusername {
            get {
                return ((string)(this["DirMonRocheTiffInput_outputusername"]));
            }
            set {
                this["DirMonRocheTiffInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonRocheTiffInput_outpututilization {
            get {
                return ((int)(this["DirMonRocheTiffInput_outpututilization"]));
            }
            set {
                this["DirMonRocheTiffInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonRocheTiffInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DirMonRocheTiffInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DirMonRocheTiffInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonRocheTiffInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DirMonRocheTiffInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DirMonRocheTiffInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonRocheTiffInput_WarningMoveFolder {
            get {
                return ((string)(this["DirMonRocheTiffInput_WarningMoveFolder"]));
            }
            set {
                this["DirMonRocheTiffInput_WarningMoveFolder"] = value;
            }
        }
    }
}
