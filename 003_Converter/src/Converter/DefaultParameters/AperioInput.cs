namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in Aperio format passed by external callers.
    /// </summary>
    internal sealed partial class AperioInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static AperioInput defaultInstance = ((AperioInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AperioInput())));
        
        public static AperioInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AperioInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["AperioInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["AperioInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AperioInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["AperioInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["AperioInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AperioInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["AperioInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["AperioInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AperioInput_AnonymizeSlide {
            get {
                return ((bool)(this["AperioInput_AnonymizeSlide"]));
            }
            set {
                this["AperioInput_AnonymizeSlide"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AperioInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["AperioInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["AperioInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AperioInput_FailedMoveFolder {
            get {
                return ((string)(this["AperioInput_FailedMoveFolder"]));
            }
            set {
                this["AperioInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AperioInput_FinishedMoveFolder {
            get {
                return ((string)(this["AperioInput_FinishedMoveFolder"]));
            }
            set {
                this["AperioInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int AperioInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["AperioInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["AperioInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AperioInput_outputfolder {
            get {
                return ((string)(this["AperioInput_outputfolder"]));
            }
            set {
                this["AperioInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int AperioInput_outputformat {
            get {
                return ((int)(this["AperioInput_outputformat"]));
            }
            set {
                this["AperioInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AperioInput_outputpassword {
            get {
                return ((string)(this["AperioInput_outputpassword"]));
            }
            set {
                this["AperioInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AperioInput_outputsecureconnection {
            get {
                return ((bool)(this["AperioInput_outputsecureconnection"]));
            }
            set {
                this["AperioInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AperioInput_outputserver {
            get {
                return ((string)(this["AperioInput_outputserver"]));
            }
            set {
                this["AperioInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AperioInput_outputserverfolder {
            get {
                return ((string)(this["AperioInput_outputserverfolder"]));
            }
            set {
                this["AperioInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AperioInput_outputservertype {
            get {
                return ((int)(this["AperioInput_outputservertype"]));
            }
            set {
                this["AperioInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AperioInput_outputtype {
            get {
                return ((int)(this["AperioInput_outputtype"]));
            }
            set {
                this["AperioInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AperioInput_outputusername {
            get {
                return ((string)(this["AperioInput_outputusername"]));
            }
            set {
                this["AperioInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AperioInput_outpututilization {
            get {
                return ((int)(this["AperioInput_outpututilization"]));
            }
            set {
                this["AperioInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AperioInput_rotate {
            get {
                return ((bool)(this["AperioInput_rotate"]));
            }
            set {
                this["AperioInput_rotate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int AperioInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["AperioInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["AperioInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AperioInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["AperioInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["AperioInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AperioInput_WarningMoveFolder {
            get {
                return ((string)(this["AperioInput_WarningMoveFolder"]));
            }
            set {
                this["AperioInput_WarningMoveFolder"] = value;
            }
        }
    }
}
