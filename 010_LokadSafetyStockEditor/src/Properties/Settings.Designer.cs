namespace Lokad.SafetyStock.Editor.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal SelectTagsIndexValue {
            get {
                return ((decimal)(this["SelectTagsIndexValue"]));
            }
            set {
                this["SelectTagsIndexValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public decimal SelectTagsPageSizeValue {
            get {
                return ((decimal)(this["SelectTagsPageSizeValue"]));
            }
            set {
                this["SelectTagsPageSizeValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal SelectEventsIndexValue {
            get {
                return ((decimal)(this["SelectEventsIndexValue"]));
            }
            set {
                this["SelectEventsIndexValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public decimal SelectEventsPageSizeValue {
            get {
                return ((decimal)(this["SelectEventsPageSizeValue"]));
            }
            set {
                this["SelectEventsPageSizeValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal SelectOrdersIndexValue {
            get {
                return ((decimal)(this["SelectOrdersIndexValue"]));
            }
            set {
                this["SelectOrdersIndexValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public decimal SelectOrdersPageSizeValue {
            get {
                return ((decimal)(this["SelectOrdersPageSizeValue"]));
            }
            set {
                this["SelectOrdersPageSizeValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2009-01-01")]
        public global::System.DateTime SelectOrdersStartDate {
            get {
                return ((global::System.DateTime)(this["SelectOrdersStartDate"]));
            }
            set {
                this["SelectOrdersStartDate"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2010-01-01")]
        public global::System.DateTime SelectOrdersEndDate {
            get {
                return ((global::System.DateTime)(this["SelectOrdersEndDate"]));
            }
            set {
                this["SelectOrdersEndDate"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOME-SKU")]
        public string UpdateReorderPointsSkuValue {
            get {
                return ((string)(this["UpdateReorderPointsSkuValue"]));
            }
            set {
                this["UpdateReorderPointsSkuValue"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal UpdateReorderPointsQuantityValue {
            get {
                return ((decimal)(this["UpdateReorderPointsQuantityValue"]));
            }
            set {
                this["UpdateReorderPointsQuantityValue"] = value;
            }
        }
    }
}
