/*
 * Reads the theme section of the application configuration: a list-provider type name and URL
 * entries that Process.Init tries after its built-in routes and rewrite lookups fail.
 */
using System.Configuration;

namespace alrevan.Theme.Configuration
{
    /// <summary>
    /// 配置节
    /// </summary>
    public class ConfigurationSection: System.Configuration.ConfigurationSection
    {
        [ConfigurationProperty("listProviderType")]
        public string ListProviderType
        {
            get
            {
                return (string)this["listProviderType"];
            }
            set
            {
                this["listProviderType"] = value;
            }
        }

        /// <summary>
        /// URL重写信息
        /// </summary>
        [ConfigurationProperty("urls")]
        public UrlElementCollection Urls
        {
            get
            {
                return (UrlElementCollection)this["urls"];
            }
            set
            {
                this["urls"] = value;
            }
        }

        public static ConfigurationSection GetConfig(string sectionName = "alrevan.Theme")
        {
            // The as cast yields null when the section is absent or of another type, so callers
            // must check.
            return ConfigurationManager.GetSection(sectionName) as ConfigurationSection;
        }
    }
}
