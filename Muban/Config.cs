/*
 * Reads an optional configuration section, named "muban" by default, that holds a template service
 * type name, compiler options and a list of namespaces, each stored under its attribute key.
 * GetConfig returns null when the named section is missing or is not of this type.
 */
namespace Muban
{
  using System.Configuration;
  using System.Web.Configuration;

  public class Config : ConfigurationSection
  {
    [ConfigurationProperty("templateServiceType", IsRequired = false)]
    public string TemplateServiceType
    {
      get { return (string)this["templateServiceType"]; }
      set { this["templateServiceType"] = value; }
    }
    
    [ConfigurationProperty("compilerOptions", IsRequired = false)]
    public string CompilerOptions
    {
      get { return (string)this["compilerOptions"]; }
      set { this["compilerOptions"] = value; }
    }

    [ConfigurationProperty("namespaces", IsRequired = false)]
    public NamespaceCollection Namespaces
    {
      get { return (NamespaceCollection)this["namespaces"]; }
      set { this["namespaces"] = value; }
    }

    public static Config GetConfig(string sectionName = "muban") => 
      ConfigurationManager.GetSection(sectionName) as Config;
  }
}
