/*
 * Keeps the plug-in's user-scoped settings through ApplicationSettingsBase. Its one setting,
 * LastConfigFile, defaults to empty text and is reached through the shared Default instance.
 */
namespace PIDDwgProperties.Properties
{
    /// <summary>
    /// application settings of the plug-in
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the settings for thread-safe access.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// configuration file chosen last
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastConfigFile
        {
            get { return (string)this["LastConfigFile"]; }
            // An assignment holds only in memory until Save is called on the settings.
            set { this["LastConfigFile"] = value; }
        }
    }
}
