namespace FirmwareFinderRewrite.Properties
{
    /// <summary>
    /// User settings read and written by FFSettings; Save() keeps them in the user's config file
    /// between runs.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int threads_count
        {
            get
            {
                return ((int)(this["threads_count"]));
            }
            set
            {
                this["threads_count"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string default_model
        {
            get
            {
                return ((string)(this["default_model"]));
            }
            set
            {
                this["default_model"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool global_find
        {
            get
            {
                return ((bool)(this["global_find"]));
            }
            set
            {
                this["global_find"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool known_search
        {
            get
            {
                return ((bool)(this["known_search"]));
            }
            set
            {
                this["known_search"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool repeated_request
        {
            get
            {
                return ((bool)(this["repeated_request"]));
            }
            set
            {
                this["repeated_request"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool error_logging
        {
            get
            {
                return ((bool)(this["error_logging"]));
            }
            set
            {
                this["error_logging"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool skip_founded
        {
            get
            {
                return ((bool)(this["skip_founded"]));
            }
            set
            {
                this["skip_founded"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int request_timeout
        {
            get
            {
                return ((int)(this["request_timeout"]));
            }
            set
            {
                this["request_timeout"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8080")]
        public int proxy_port
        {
            get
            {
                return ((int)(this["proxy_port"]));
            }
            set
            {
                this["proxy_port"] = value;
            }
        }
    }
}
