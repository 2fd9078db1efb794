/*
 * Maps one URL rewrite entry from the configuration file to typed properties. Each property reads
 * and writes the base element's property bag under its attribute name.
 */
using System.Configuration;

namespace alrevan.Theme.Configuration
{
    /// <summary>
    /// URL重写配置项：url 请求地址（regex 为 true 时是正则表达式），file 模板文件，或 rewrite 重写到的地址
    /// </summary>
    public class UrlElement : ConfigurationElement
    {
        /// <summary>
        /// As the key, url must be present and unique within a UrlElementCollection.
        /// </summary>
        [ConfigurationProperty("url", IsRequired = true, IsKey = true)]
        public string Url
        {
            get { return (string)base["url"]; }
            set { base["url"] = value; }
        }

        [ConfigurationProperty("file")]
        public string File
        {
            get { return (string)base["file"]; }
            set { base["file"] = value; }
        }

        [ConfigurationProperty("rewrite")]
        public string Rewrite
        {
            get { return (string)base["rewrite"]; }
            set { base["rewrite"] = value; }
        }

        /// <summary>
        /// When the attribute is left out, regex reads as false.
        /// </summary>
        [ConfigurationProperty("regex", DefaultValue = false)]
        public bool Regex
        {
            get { return (bool)base["regex"]; }
            set { base["regex"] = value; }
        }
    }
}
