using System.Collections.Specialized;
using System.Configuration;

namespace SecureAppBrowser.Properties
{
    /// <summary>
    /// The stored client code and id (per user), and the known "clid|code" entries (per app).
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Reads a value at once: Mono's Reset() saves only values that are already loaded.
        /// </summary>
        public Settings()
        {
            _ = this["ClientCode"];
        }

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ClientCode
        {
            get { return (string)this["ClientCode"]; }
            set { this["ClientCode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ClientID
        {
            get { return (string)this["ClientID"]; }
            set { this["ClientID"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>000101|LOCAL</string>\r\n</ArrayOfString>")]
        public StringCollection ClientCodeList
        {
            get { return (StringCollection)this["ClientCodeList"]; }
        }
    }
}
