namespace XPS_to_PDF.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings() {
        }
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int pdfImageCompression {
            get {
                return ((int)(this["pdfImageCompression"]));
            }
            set {
                this["pdfImageCompression"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string destinationPath {
            get {
                return ((string)(this["destinationPath"]));
            }
            set {
                this["destinationPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("3")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int pdfImageQuality {
            get {
                return ((int)(this["pdfImageQuality"]));
            }
            set {
                this["pdfImageQuality"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int destinationImageType {
            get {
                return ((int)(this["destinationImageType"]));
            }
            set {
                this["destinationImageType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("200")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public double imageResolution {
            get {
                return ((double)(this["imageResolution"]));
            }
            set {
                this["imageResolution"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("80")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int jpegQuality {
            get {
                return ((int)(this["jpegQuality"]));
            }
            set {
                this["jpegQuality"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool sourceAsDestination {
            get {
                return ((bool)(this["sourceAsDestination"]));
            }
            set {
                this["sourceAsDestination"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool askDestination {
            get {
                return ((bool)(this["askDestination"]));
            }
            set {
                this["askDestination"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool maintainDirectoryHierarchy {
            get {
                return ((bool)(this["maintainDirectoryHierarchy"]));
            }
            set {
                this["maintainDirectoryHierarchy"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string overwriteExistingFile {
            get {
                return ((string)(this["overwriteExistingFile"]));
            }
            set {
                this["overwriteExistingFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("955")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int windowWidth {
            get {
                return ((int)(this["windowWidth"]));
            }
            set {
                this["windowWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("584")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int windowHeight {
            get {
                return ((int)(this["windowHeight"]));
            }
            set {
                this["windowHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string windowState {
            get {
                return ((string)(this["windowState"]));
            }
            set {
                this["windowState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool openDestinationEnabled {
            get {
                return ((bool)(this["openDestinationEnabled"]));
            }
            set {
                this["openDestinationEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool setDestinationEnabled {
            get {
                return ((bool)(this["setDestinationEnabled"]));
            }
            set {
                this["setDestinationEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool jpegQualitySliderEnabled {
            get {
                return ((bool)(this["jpegQualitySliderEnabled"]));
            }
            set {
                this["jpegQualitySliderEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValue("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool askDestinationEnabled {
            get {
                return ((bool)(this["askDestinationEnabled"]));
            }
            set {
                this["askDestinationEnabled"] = value;
            }
        }
    }
}
