namespace TeldaVo.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-US")]
        public string Language {
            get {
                return ((string)(this["Language"]));
            }
            set {
                this["Language"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveChannelsToView {
            get {
                return ((bool)(this["SaveChannelsToView"]));
            }
            set {
                this["SaveChannelsToView"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ChannelsToView {
            get {
                return ((string)(this["ChannelsToView"]));
            }
            set {
                this["ChannelsToView"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ClearLtdChkBoxesOnFileLoad {
            get {
                return ((bool)(this["ClearLtdChkBoxesOnFileLoad"]));
            }
            set {
                this["ClearLtdChkBoxesOnFileLoad"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OpenOverviewOnLoad {
            get {
                return ((bool)(this["OpenOverviewOnLoad"]));
            }
            set {
                this["OpenOverviewOnLoad"] = value;
            }
        }
    }
}
