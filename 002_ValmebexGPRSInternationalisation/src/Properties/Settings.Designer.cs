namespace Valmebex.GPRSInternationalisation.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("apn.example")]
        public string DefaultAPNGateway {
            get {
                return ((string)(this["DefaultAPNGateway"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("apn_user")]
        public string DefaultAPNUsername {
            get {
                return ((string)(this["DefaultAPNUsername"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<apn-password>")]
        public string DefaultAPNPassword {
            get {
                return ((string)(this["DefaultAPNPassword"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>AT+CPOL=1,2,23410</string>
  <string>AT+CPOL=2,2,23415</string>
  <string>AT+CPOL=3,2,23433</string>
  <string>AT+CPOL=4,2,23430</string>
  <string>AT+CPOL=5,2,23431</string>
  <string>AT+CPOL=6,2,23432</string>
  <string>AT+CPOL=7,2,23420</string>
  <string>AT+CPOL=8,2,23400</string>
  <string>AT+CPOL=9,2,23458</string>
  <string>AT+CPOL=10,2,23450</string>
  <string>AT+CPOL=11,2,23455</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection DefaulOperatorList {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["DefaulOperatorList"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ftp.example")]
        public string ValmebexFtpTestServer {
            get {
                return ((string)(this["ValmebexFtpTestServer"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ftp_test")]
        public string ValmebexFtpUsername {
            get {
                return ((string)(this["ValmebexFtpUsername"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ftp-password>")]
        public string ValmebexFtpPassword {
            get {
                return ((string)(this["ValmebexFtpPassword"]));
            }
        }
    }
}
