using System.Configuration;

namespace TeldaVo.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
            // Mono writes a setting that was not assigned in this run as an empty value, which
            // reads back as "" (Language would become the invariant culture). Assigning each value
            // to itself before saving writes them all.
            this.SettingsSaving += delegate {
                foreach (SettingsPropertyValue value in this.PropertyValues)
                    value.PropertyValue = value.PropertyValue;
            };
        }
    }
}
