/*
 * A configuration collection of NamespaceElement entries, where each entry is identified by its
 * Namespace string.
 */
using System.Configuration;

namespace alrevan.Theme.Configuration
{
    [ConfigurationCollection(typeof(NamespaceElement))]
    public class NamespaceElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new NamespaceElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((NamespaceElement)element).Namespace;
        }
    }
}
