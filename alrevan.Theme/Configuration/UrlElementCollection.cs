using System.Configuration;

namespace alrevan.Theme.Configuration
{
    [ConfigurationCollection(typeof(UrlElement))]
    public class UrlElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new UrlElement();
        }

        /// <summary>
        /// Elements are keyed by url, so a url listed twice counts as a duplicate key.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((UrlElement)element).Url;
        }
    }
}
