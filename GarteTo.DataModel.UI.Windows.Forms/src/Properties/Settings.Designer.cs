namespace GarteTo.DataModel.UI.Windows.Forms.Properties {
    using System.Collections.Specialized;
    using System.Configuration;

    /// <summary>
    /// The library's user settings: the recent lists kept between runs.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [UserScopedSetting()]
        public StringCollection LastSnapshots {
            get { return ((StringCollection)(this["LastSnapshots"])); }
            set { this["LastSnapshots"] = value; }
        }

        [UserScopedSetting()]
        public StringCollection LastConnections {
            get { return ((StringCollection)(this["LastConnections"])); }
            set { this["LastConnections"] = value; }
        }

        [UserScopedSetting()]
        public StringCollection LastAssemblies {
            get { return ((StringCollection)(this["LastAssemblies"])); }
            set { this["LastAssemblies"] = value; }
        }

        [UserScopedSetting()]
        public StringCollection LastServers {
            get { return ((StringCollection)(this["LastServers"])); }
            set { this["LastServers"] = value; }
        }
    }
}
