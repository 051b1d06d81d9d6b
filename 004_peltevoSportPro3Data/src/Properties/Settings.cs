namespace peltevo.SportPro3.Data.Properties
{
    /// <summary>
    /// Application settings of the data library (the logging options read by Logging). The values
    /// come from the application's config file; without one the defaults below apply.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LogToFile
        {
            get { return ((bool)(this["LogToFile"])); }
        }

        /// <summary>
        /// Base name of the log file; Logging appends ".log".
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SportPro3")]
        public string LogFile
        {
            get { return ((string)(this["LogFile"])); }
        }
    }
}
