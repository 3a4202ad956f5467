/*
 * Keeps a size and a position as text under keys of a userSettings section in the per-user roaming
 * configuration, opening that file anew on every read and write so each call sees the last save. A
 * separate lookup reads single keys from the executable's own configuration only.
 */
using System;
using System.Configuration;
using System.Drawing;

namespace MelreLix {
    /// <summary>
    /// The size and position are written to the per-user roaming file and read from there, or
    /// from the application config while that file has none.
    /// </summary>
    internal static class AppSettings
    {
        public static Size Size
        {
            get
            {
                // The value is width and height joined by 'x': "800x600" gives Size(800, 600),
                // while a missing value, a wrong number of parts or a non-number gives the empty
                // 0x0 size.
                string str = GetUserConfValue("GuiSize");
                if (!(string.IsNullOrEmpty(str)))
                {
                    string[] parts = str.Split('x');
                    if (parts.Length == 2 && int.TryParse(parts[0], out int x) && int.TryParse(parts[1], out int y)) return new Size(x, y);
                }

                return default(Size);
            }
            set
            {
                SaveConfValue("GuiSize", string.Format("{0}x{1}", value.Width, value.Height));
            }
        }

        public static Point Location
        {
            get
            {
                // Stored as "x;y": "120;45" gives Point(120, 45), and anything unreadable falls
                // back to (100, 100).
                string str = GetUserConfValue("GuiPosition");
                if (!(string.IsNullOrEmpty(str)))
                {
                    var parts = str.Split(';');
                    if (parts.Length == 2 && int.TryParse(parts[0], out int x) && int.TryParse(parts[1], out int y)) return new Point(x, y);
                }

                return new Point(100, 100);
            }
            set
            {
                SaveConfValue("GuiPosition", string.Format("{0};{1}", value.X, value.Y));
            }
        }

        private static string GetUserConfValue(string key)
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);
            // A missing section, a section of another type or a missing key all fall through to
            // appSettings of the application config, which yields null if that lacks the key too.
            return (config.Sections["userSettings"] as AppSettingsSection)?.Settings[key]?.Value ?? ConfigurationManager.AppSettings[key];
        }

        private static void SaveConfValue(string key, string value)
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);
            AppSettingsSection custSection = (AppSettingsSection)config.Sections["userSettings"];
            if (custSection == null)
            {
                custSection = new AppSettingsSection();
                // Lets the new section be defined at roaming-user level, the file this
                // configuration is saved to.
                custSection.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToRoamingUser;
                config.Sections.Add("userSettings", custSection);
            }

            KeyValueConfigurationCollection settings = custSection.Settings;
            if (settings[key] == null)
                settings.Add(key, value);
            else
                settings[key].Value = value;

            // Full mode writes every setting to the file, not only the changed ones.
            config.Save(ConfigurationSaveMode.Full);
        }

        public static string GetAppConfValue(string key)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Reads the executable's config only, never the roaming values, and gives null when
            // the key is absent.
            return config.AppSettings?.Settings[key]?.Value;
        }
    }
}
