namespace CalcExe.Properties
{
    /// <summary>
    /// User settings, saved when the server window closes.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The client's "Log responses" box.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CHB_InputChecked
        {
            get { return ((bool)(this["CHB_InputChecked"])); }
            set { this["CHB_InputChecked"] = value; }
        }
    }
}
