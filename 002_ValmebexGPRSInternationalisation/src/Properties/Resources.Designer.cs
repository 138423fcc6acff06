namespace Valmebex.GPRSInternationalisation.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Valmebex.GPRSInternationalisation.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string sr850_1800MHz {
            get {
                return ResourceManager.GetString("sr850_1800MHz", resourceCulture);
            }
        }
        
        internal static string sr850_1900MHz {
            get {
                return ResourceManager.GetString("sr850_1900MHz", resourceCulture);
            }
        }
        
        internal static string sr900_1800MHz {
            get {
                return ResourceManager.GetString("sr900_1800MHz", resourceCulture);
            }
        }
        
        internal static string sr900_1900MHz {
            get {
                return ResourceManager.GetString("sr900_1900MHz", resourceCulture);
            }
        }
        
        internal static string srChangeFTPSettings {
            get {
                return ResourceManager.GetString("srChangeFTPSettings", resourceCulture);
            }
        }
        
        internal static string srErrorReadFile {
            get {
                return ResourceManager.GetString("srErrorReadFile", resourceCulture);
            }
        }
        
        internal static string srErrorWritingFile {
            get {
                return ResourceManager.GetString("srErrorWritingFile", resourceCulture);
            }
        }
        
        internal static string srFrequencyRegistrationFailed {
            get {
                return ResourceManager.GetString("srFrequencyRegistrationFailed", resourceCulture);
            }
        }
        
        internal static string srFTP {
            get {
                return ResourceManager.GetString("srFTP", resourceCulture);
            }
        }
        
        internal static string srFTPDetailsIncomplete {
            get {
                return ResourceManager.GetString("srFTPDetailsIncomplete", resourceCulture);
            }
        }
        
        internal static string srFTPRegistrationFailed {
            get {
                return ResourceManager.GetString("srFTPRegistrationFailed", resourceCulture);
            }
        }
        
        internal static string srLoadingConfig {
            get {
                return ResourceManager.GetString("srLoadingConfig", resourceCulture);
            }
        }
        
        internal static string srNoLoggerConnected {
            get {
                return ResourceManager.GetString("srNoLoggerConnected", resourceCulture);
            }
        }
        
        internal static string srNoModem {
            get {
                return ResourceManager.GetString("srNoModem", resourceCulture);
            }
        }
        
        internal static string srProgrammedSuccessfully {
            get {
                return ResourceManager.GetString("srProgrammedSuccessfully", resourceCulture);
            }
        }
        
        internal static string srReady {
            get {
                return ResourceManager.GetString("srReady", resourceCulture);
            }
        }
        
        internal static string srSending {
            get {
                return ResourceManager.GetString("srSending", resourceCulture);
            }
        }
        
        internal static string srSendingParametres {
            get {
                return ResourceManager.GetString("srSendingParametres", resourceCulture);
            }
        }
        
        internal static string srSettingsFiles {
            get {
                return ResourceManager.GetString("srSettingsFiles", resourceCulture);
            }
        }
        
        internal static string srUnableToRegisterFrequency {
            get {
                return ResourceManager.GetString("srUnableToRegisterFrequency", resourceCulture);
            }
        }
        
        internal static string srWarning {
            get {
                return ResourceManager.GetString("srWarning", resourceCulture);
            }
        }
    }
}
