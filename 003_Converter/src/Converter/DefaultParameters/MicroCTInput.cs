namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Default conversion switches of slides in micro CT format passed by external callers.
    /// </summary>
    internal sealed partial class MicroCTInput : global::System.Configuration.ApplicationSettingsBase {
        
        private static MicroCTInput defaultInstance = ((MicroCTInput)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MicroCTInput())));
        
        public static MicroCTInput Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroCTInput_ActionForInputSlideOfFailedConversions {
            get {
                return ((int)(this["MicroCTInput_ActionForInputSlideOfFailedConversions"]));
            }
            set {
                this["MicroCTInput_ActionForInputSlideOfFailedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroCTInput_ActionForInputSlideOfFinishedConversions {
            get {
                return ((int)(this["MicroCTInput_ActionForInputSlideOfFinishedConversions"]));
            }
            set {
                this["MicroCTInput_ActionForInputSlideOfFinishedConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroCTInput_ActionForInputSlideOfWarningConversions {
            get {
                return ((int)(this["MicroCTInput_ActionForInputSlideOfWarningConversions"]));
            }
            set {
                this["MicroCTInput_ActionForInputSlideOfWarningConversions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MicroCTInput_ChangeOutputMrxsCompression {
            get {
                return ((bool)(this["MicroCTInput_ChangeOutputMrxsCompression"]));
            }
            set {
                this["MicroCTInput_ChangeOutputMrxsCompression"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int MicroCTInput_CTDicomMaxFrameCountPerInstance {
            get {
                return ((int)(this["MicroCTInput_CTDicomMaxFrameCountPerInstance"]));
            }
            set {
                this["MicroCTInput_CTDicomMaxFrameCountPerInstance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MicroCTInput_CTDicomOverrideDefaultMaxFrameCountPerInstance {
            get {
                return ((bool)(this["MicroCTInput_CTDicomOverrideDefaultMaxFrameCountPerInstance"]));
            }
            set {
                this["MicroCTInput_CTDicomOverrideDefaultMaxFrameCountPerInstance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MicroCTInput_FailedMoveFolder {
            get {
                return ((string)(this["MicroCTInput_FailedMoveFolder"]));
            }
            set {
                this["MicroCTInput_FailedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MicroCTInput_FinishedMoveFolder {
            get {
                return ((string)(this["MicroCTInput_FinishedMoveFolder"]));
            }
            set {
                this["MicroCTInput_FinishedMoveFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int MicroCTInput_JpegInMrxsCompressionRate {
            get {
                return ((int)(this["MicroCTInput_JpegInMrxsCompressionRate"]));
            }
            set {
                this["MicroCTInput_JpegInMrxsCompressionRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MicroCTInput_outputfolder {
            get {
                return ((string)(this["MicroCTInput_outputfolder"]));
            }
            set {
                this["MicroCTInput_outputfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int MicroCTInput_outputformat {
            get {
                return ((int)(this["MicroCTInput_outputformat"]));
            }
            set {
                this["MicroCTInput_outputformat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MicroCTInput_outputpassword {
            get {
                return ((string)(this["MicroCTInput_outputpassword"]));
            }
            set {
                this["MicroCTInput_outputpassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MicroCTInput_outputsecureconnection {
            get {
                return ((bool)(this["MicroCTInput_outputsecureconnection"]));
            }
            set {
                this["MicroCTInput_outputsecureconnection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MicroCTInput_outputserver {
            get {
                return ((string)(this["MicroCTInput_outputserver"]));
            }
            set {
                this["MicroCTInput_outputserver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MicroCTInput_outputserverfolder {
            get {
                return ((string)(this["MicroCTInput_outputserverfolder"]));
            }
            set {
                this["MicroCTInput_outputserverfolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroCTInput_outputservertype {
            get {
                return ((int)(this["MicroCTInput_outputservertype"]));
            }
            set {
                this["MicroCTInput_outputservertype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroCTInput_outputtype {
            get {
                return ((int)(this["MicroCTInput_outputtype"]));
            }
            set {
                this["MicroCTInput_outputtype"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MicroCTInput_outputusername {
            get {
                return ((string)(this["MicroCTInput_outputusername"]));
            }
            set {
                this["MicroCTInput_outputusername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MicroCTInput_outpututilization {
            get {
                return ((int)(this["MicroCTInput_outpututilization"]));
            }
            set {
                this["MicroCTInput_outpututilization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int MicroCTInput_SelectedOutputDicomCTCompressionFactor {
            get {
                return ((int)(this["MicroCTInput_SelectedOutputDicomCTCompressionFactor"]));
            }
            set {
                this["MicroCTInput_SelectedOutputDicomCTCompressionFactor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int MicroCTInput_SelectedOutputDicomCTCompressionType {
            get {
                return ((int)(this["MicroCTInput_SelectedOutputDicomCTCompressionType"]));
            }
            set {
                this["MicroCTInput_SelectedOutputDicomCTCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MicroCTInput_SelectedOutputMrxsCompressionType {
            get {
                return ((int)(this["MicroCTInput_SelectedOutputMrxsCompressionType"]));
            }
            set {
                this["MicroCTInput_SelectedOutputMrxsCompressionType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MicroCTInput_ServerSideBarcodeParsingUseBarcode {
            get {
                return ((bool)(this["MicroCTInput_ServerSideBarcodeParsingUseBarcode"]));
            }
            set {
                this["MicroCTInput_ServerSideBarcodeParsingUseBarcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int MicroCTInput_VolumeBinning {
            get {
                return ((int)(this["MicroCTInput_VolumeBinning"]));
            }
            set {
                this["MicroCTInput_VolumeBinning"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int MicroCTInput_VolumeSlicingDirection {
            get {
                return ((int)(this["MicroCTInput_VolumeSlicingDirection"]));
            }
            set {
                this["MicroCTInput_VolumeSlicingDirection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Converter.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MicroCTInput_WarningMoveFolder {
            get {
                return ((string)(this["MicroCTInput_WarningMoveFolder"]));
            }
            set {
                this["MicroCTInput_WarningMoveFolder"] = value;
            }
        }
    }
}
