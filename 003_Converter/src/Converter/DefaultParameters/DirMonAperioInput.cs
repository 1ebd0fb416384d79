namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in Aperio format found by the directory monitoring.
    /// </summary>
    internal sealed partial class DirMonAperioInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static DirMonAperioInput defaultInstance = ((DirMonAperioInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DirMonAperioInput())));
        
        public static DirMonAperioInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonAperioInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["DirMonAperioInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["DirMonAperioInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonAperioInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["DirMonAperioInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["DirMonAperioInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonAperioInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["DirMonAperioInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["DirMonAperioInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonAperioInput_AnonymizeSlide {
            get {
                return ((bool)(this["DirMonAperioInput_AnonymizeSlide"]));
            }
            set {
                this["DirMonAperioInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonAperioInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["DirMonAperioInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["DirMonAperioInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonAperioInput_FailedMoveFolder {
            get {
                return ((string)(this["DirMonAperioInput_FailedMoveFolder"]));
            }
            set {
                this["DirMonAperioInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonAperioInput_FinishedMoveFolder {
            get {
                return ((string)(this["DirMonAperioInput_FinishedMoveFolder"]));
            }
            set {
                this["DirMonAperioInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int DirMonAperioInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["DirMonAperioInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["DirMonAperioInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonAperioInput_outputfolder {
            get {
                return ((string)(this["DirMonAperioInput_outputfolder"]));
            }
            set {
                this["DirMonAperioInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DirMonAperioInput_outputformat {
            get {
                return ((int)(this["DirMonAperioInput_outputformat"]));
            }
            set {
                this["DirMonAperioInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonAperioInput_outputpassword {
            get {
                return ((string)(this["DirMonAperioInput_outputpassword"]));
            }
            set {
                this["DirMonAperioInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirMonAperioInput_outputsecureconnection {
            get {
                return ((bool)(this["DirMonAperioInput_outputsecureconnection"]));
            }
            set {
                this["DirMonAperioInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonAperioInput_outputserver {
            get {
                return ((string)(this["DirMonAperioInput_outputserver"]));
            }
            set {
                this["DirMonAperioInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonAperioInput_outputserverfolder {
            get {
                return ((string)(this["DirMonAperioInput_outputserverfolder"]));
            }
            set {
                this["DirMonAperioInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonAperioInput_outputservertype {
            get {
                return ((int)(this["DirMonAperioInput_outputservertype"]));
            }
            set {
                this["DirMonAperioInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonAperioInput_outputtype {
            get {
                return ((int)(this["DirMonAperioInput_outputtype"]));
            }
            set {
                this["DirMonAperioInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonAperioInput_outputusername {
            get {
                return ((string)(this["DirMonAperioInput_outputusername"]));
            }
            set {
                this["DirMonAperioInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirMonAperioInput_outpututilization {
            get {
                return ((int)(this["DirMonAperioInput_outpututilization"]));
            }
            set {
                this["DirMonAperioInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonAperioInput_rotate {
            get {
                return ((bool)(this["DirMonAperioInput_rotate"]));
            }
            set {
                this["DirMonAperioInput_rotate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DirMonAperioInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["DirMonAperioInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["DirMonAperioInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DirMonAperioInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["DirMonAperioInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["DirMonAperioInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirMonAperioInput_WarningMoveFolder {
            get {
                return ((string)(this["DirMonAperioInput_WarningMoveFolder"]));
            }
            set {
                this["DirMonAperioInput_WarningMoveFolder"] = value;
            }
        }
    }
}
