namespace AeroTimerPlus.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFirstUse {
            get {
                return ((bool)(this["IsFirstUse"]));
            }
            set {
                this["IsFirstUse"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::AeroTimerDisplayControl.TimerSetting T0 {
            get {
                return ((global::AeroTimerDisplayControl.TimerSetting)(this["T0"]));
            }
            set {
                this["T0"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::AeroTimerDisplayControl.TimerSetting T1 {
            get {
                return ((global::AeroTimerDisplayControl.TimerSetting)(this["T1"]));
            }
            set {
                this["T1"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::AeroTimerDisplayControl.TimerSetting T2 {
            get {
                return ((global::AeroTimerDisplayControl.TimerSetting)(this["T2"]));
            }
            set {
                this["T2"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::AeroTimerDisplayControl.TimerSetting T3 {
            get {
                return ((global::AeroTimerDisplayControl.TimerSetting)(this["T3"]));
            }
            set {
                this["T3"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::AeroTimerDisplayControl.TimerSetting T4 {
            get {
                return ((global::AeroTimerDisplayControl.TimerSetting)(this["T4"]));
            }
            set {
                this["T4"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::AeroTimerDisplayControl.TimerSetting T5 {
            get {
                return ((global::AeroTimerDisplayControl.TimerSetting)(this["T5"]));
            }
            set {
                this["T5"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsAutoSelectDisplay {
            get {
                return ((bool)(this["IsAutoSelectDisplay"]));
            }
            set {
                this["IsAutoSelectDisplay"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsSlidePanelOpen {
            get {
                return ((bool)(this["IsSlidePanelOpen"]));
            }
            set {
                this["IsSlidePanelOpen"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CloseAsMini {
            get {
                return ((bool)(this["CloseAsMini"]));
            }
            set {
                this["CloseAsMini"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool StartAsMini {
            get {
                return ((bool)(this["StartAsMini"]));
            }
            set {
                this["StartAsMini"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CancelAllAtExit {
            get {
                return ((bool)(this["CancelAllAtExit"]));
            }
            set {
                this["CancelAllAtExit"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LimitMemoryUsage {
            get {
                return ((bool)(this["LimitMemoryUsage"]));
            }
            set {
                this["LimitMemoryUsage"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HideMainWindowAnimation {
            get {
                return ((bool)(this["HideMainWindowAnimation"]));
            }
            set {
                this["HideMainWindowAnimation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool NeedUpdate {
            get {
                return ((bool)(this["NeedUpdate"]));
            }
            set {
                this["NeedUpdate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MiniToTray {
            get {
                return ((bool)(this["MiniToTray"]));
            }
            set {
                this["MiniToTray"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("01/01/2010 00:00:00")]
        public global::System.DateTime LastCheckUpdate {
            get {
                return ((global::System.DateTime)(this["LastCheckUpdate"]));
            }
            set {
                this["LastCheckUpdate"] = value;
            }
        }
    }
}
