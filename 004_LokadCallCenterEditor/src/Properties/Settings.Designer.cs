namespace Lokad.CallCenter.Editor.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ConnectionString {
            get {
                return ((string)(this["ConnectionString"]));
            }
            set {
                this["ConnectionString"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentFilePath {
            get {
                return ((string)(this["CurrentFilePath"]));
            }
            set {
                this["CurrentFilePath"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOME-QUEUE")]
        public string ExportAgentCountQueueValue {
            get {
                return ((string)(this["ExportAgentCountQueueValue"]));
            }
            set {
                this["ExportAgentCountQueueValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ConnectionOption {
            get {
                return ((string)(this["ConnectionOption"]));
            }
            set {
                this["ConnectionOption"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2001-01-01")]
        public global::System.DateTime SelectStartDate {
            get {
                return ((global::System.DateTime)(this["SelectStartDate"]));
            }
            set {
                this["SelectStartDate"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal SelectIndexValue {
            get {
                return ((decimal)(this["SelectIndexValue"]));
            }
            set {
                this["SelectIndexValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public decimal SelectPageSizeValue {
            get {
                return ((decimal)(this["SelectPageSizeValue"]));
            }
            set {
                this["SelectPageSizeValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2021-01-01")]
        public global::System.DateTime SelectEndDate {
            get {
                return ((global::System.DateTime)(this["SelectEndDate"]));
            }
            set {
                this["SelectEndDate"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public decimal ExportAgentCountValue {
            get {
                return ((decimal)(this["ExportAgentCountValue"]));
            }
            set {
                this["ExportAgentCountValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2009-01-01")]
        public global::System.DateTime ExportAgentCountTimeValue {
            get {
                return ((global::System.DateTime)(this["ExportAgentCountTimeValue"]));
            }
            set {
                this["ExportAgentCountTimeValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal SelectEventIndexValue {
            get {
                return ((decimal)(this["SelectEventIndexValue"]));
            }
            set {
                this["SelectEventIndexValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public decimal SelectEventPageSizeValue {
            get {
                return ((decimal)(this["SelectEventPageSizeValue"]));
            }
            set {
                this["SelectEventPageSizeValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2001-01-01")]
        public global::System.DateTime SelectEventsStartDate {
            get {
                return ((global::System.DateTime)(this["SelectEventsStartDate"]));
            }
            set {
                this["SelectEventsStartDate"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2021-01-01")]
        public global::System.DateTime SelectEventsEndDate {
            get {
                return ((global::System.DateTime)(this["SelectEventsEndDate"]));
            }
            set {
                this["SelectEventsEndDate"] = value;
            }
        }
    }
}
