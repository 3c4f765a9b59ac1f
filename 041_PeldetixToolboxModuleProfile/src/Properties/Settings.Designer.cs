namespace Peldetix.Toolbox.Module.Profile.Properties {
    
    
    /// <summary>
    /// User settings of the profile module (user.config of tbase.exe).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>Index of the standard last chosen in the profile settings dialog, -1 for none.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int DefaultStandard {
            get {
                return ((int)(this["DefaultStandard"]));
            }
            set {
                this["DefaultStandard"] = value;
            }
        }
        
        /// <summary>External temperature (°C) of the WR temperature correction.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public float ExternalTemperature {
            get {
                return ((float)(this["ExternalTemperature"]));
            }
            set {
                this["ExternalTemperature"] = value;
            }
        }
        
        /// <summary>Timer value last chosen in the TR go-to-tap dialog.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int GoTapTimerSelectionValue {
            get {
                return ((int)(this["GoTapTimerSelectionValue"]));
            }
            set {
                this["GoTapTimerSelectionValue"] = value;
            }
        }
        
        /// <summary>Days within which the last trafo check of a profile is reopened.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int MaxEditDaysCount {
            get {
                return ((int)(this["MaxEditDaysCount"]));
            }
            set {
                this["MaxEditDaysCount"] = value;
            }
        }
        
        /// <summary>Index of the WR stop condition (percent) last chosen.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int StopConditionProcentSelection {
            get {
                return ((int)(this["StopConditionProcentSelection"]));
            }
            set {
                this["StopConditionProcentSelection"] = value;
            }
        }
        
        /// <summary>User current ranges per WR device name (null until first used).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.Binary)]
        public global::Peldetix.Toolbox.Module.Profile.Common.UserCurrentRangeSettings DefaultCurrentRanges {
            get {
                return ((global::Peldetix.Toolbox.Module.Profile.Common.UserCurrentRangeSettings)(this["DefaultCurrentRanges"]));
            }
            set {
                this["DefaultCurrentRanges"] = value;
            }
        }
        
        /// <summary>Demag current last chosen, -1 for none.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public float SelectedDemagValue {
            get {
                return ((float)(this["SelectedDemagValue"]));
            }
            set {
                this["SelectedDemagValue"] = value;
            }
        }
        
        /// <summary>Interval of the WR automatic tap switch.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int AutoTapSwitchInterval {
            get {
                return ((int)(this["AutoTapSwitchInterval"]));
            }
            set {
                this["AutoTapSwitchInterval"] = value;
            }
        }
        
        /// <summary>Pulse time of the tap changer relay (s).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float TapSwitchRelayTime {
            get {
                return ((float)(this["TapSwitchRelayTime"]));
            }
            set {
                this["TapSwitchRelayTime"] = value;
            }
        }
    }
}
