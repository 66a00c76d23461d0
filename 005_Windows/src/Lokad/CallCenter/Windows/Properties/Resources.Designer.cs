namespace Lokad.CallCenter.Windows.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lokad.CallCenter.Windows.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WebService will connect to DB later(Connection will be opened later).
        /// </summary>
        internal static string AdapterConnectionFailed {
            get {
                return ResourceManager.GetString("AdapterConnectionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {1} will use &lt;{0}&gt; Connection String.
        /// </summary>
        internal static string AdapterConnectionSuccess {
            get {
                return ResourceManager.GetString("AdapterConnectionSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized support page address.
        /// </summary>
        internal static string AdapterSupportUrl {
            get {
                return ResourceManager.GetString("AdapterSupportUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lokad Call Center Calculator v2.
        /// </summary>
        internal static string Caption {
            get {
                return ResourceManager.GetString("Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized configuration help page address.
        /// </summary>
        internal static string ConfigHelpUrl {
            get {
                return ResourceManager.GetString("ConfigHelpUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap desktop_about {
            get {
                object obj = ResourceManager.GetObject("desktop-about", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap favicon_16 {
            get {
                object obj = ResourceManager.GetObject("favicon-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap icon_l3c {
            get {
                object obj = ResourceManager.GetObject("icon-l3c", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon l3c {
            get {
                object obj = ResourceManager.GetObject("l3c", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap l3cside {
            get {
                object obj = ResourceManager.GetObject("l3cside", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to open model from specified source..
        /// </summary>
        internal static string ModelOpenFailed {
            get {
                return ResourceManager.GetString("ModelOpenFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to save context.
        /// </summary>
        internal static string ModelSaveFailed {
            get {
                return ResourceManager.GetString("ModelSaveFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reports (view, modify, print).
        /// </summary>
        internal static string PadLocation {
            get {
                return ResourceManager.GetString("PadLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized registration page address.
        /// </summary>
        internal static string RegUrl {
            get {
                return ResourceManager.GetString("RegUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (untitled).
        /// </summary>
        internal static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized user guide address.
        /// </summary>
        internal static string UserGuideUri {
            get {
                return ResourceManager.GetString("UserGuideUri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incompatible format.
        /// </summary>
        internal static string WrongFormat {
            get {
                return ResourceManager.GetString("WrongFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote forecast service is not detected..
        /// </summary>
        internal static string WsConnFailed {
            get {
                return ResourceManager.GetString("WsConnFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web service connection is configured to &lt;{0}&gt;.
        /// </summary>
        internal static string WsConnSuccess {
            get {
                return ResourceManager.GetString("WsConnSuccess", resourceCulture);
            }
        }
    }
}
