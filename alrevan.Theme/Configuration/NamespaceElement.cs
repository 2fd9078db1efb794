/*
 * Configuration element holding one required namespace attribute. That attribute is also the
 * element's key, so entries in a collection are distinguished by namespace.
 */
using System.Configuration;

namespace alrevan.Theme.Configuration
{
    /// <summary>
    /// 命名空间配置项
    /// </summary>
    public class NamespaceElement : ConfigurationElement
    {
        /// <summary>
        /// 命名空间
        /// </summary>
        private const string NAMESPACE = "namespace";

        /// <summary>
        /// 命名空间
        /// </summary>
        [ConfigurationProperty(NAMESPACE,IsRequired = true,IsKey = true)]
        public string Namespace
        {
            get { return (string)base[NAMESPACE]; }
            set { base[NAMESPACE] = value; }
        }

    }
}
