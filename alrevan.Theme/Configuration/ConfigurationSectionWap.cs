/*
 * Reads the WAP section: the content type for WAP handlers, a debug switch and WAP-only URL
 * entries, which ProcessWap reads through Parser.CONFIGWAP.
 */
using System.Configuration;

namespace alrevan.Theme.Configuration
{
    /// <summary>
    /// WAP设置
    /// </summary>
    public class ConfigurationSectionWap: System.Configuration.ConfigurationSection
    {
        /// <summary>
        /// 内容类型
        /// </summary>
        [ConfigurationProperty("contentType")]
        public string ContentType
        {
            get
            {
                // A blank value makes ProcessWap.RemapHandler fall back to text/vnd.wap.wml.
                return (string)this["contentType"];
            }
            set
            {
                this["contentType"] = value;
            }
        }

        /// <summary>
        /// 调试
        /// </summary>
        [ConfigurationProperty("debug")]
        public bool Debug
        {
            get
            {
                // When true, ProcessWap.Init stops redirecting Windows user agents, so WAP pages
                // can be opened in a desktop browser.
                return (bool)this["debug"];
            }
            set
            {
                this["debug"] = value;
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

        public static ConfigurationSectionWap GetConfig(string sectionName = "alrevan.Theme.Wap")
        {
            // Null when the section is absent or of another type.
            return ConfigurationManager.GetSection(sectionName) as ConfigurationSectionWap;
        }
    }
}
