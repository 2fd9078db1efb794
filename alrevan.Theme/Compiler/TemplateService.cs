/*
 * Compiles Razor theme files into template instances and keeps them in the hosting cache.
 * GetTemplate compiles through CreateTemplate on a cache miss, then sets the file name and
 * activator before running the activator. GetInclude caches raw file text. Both entries are
 * dropped when their files change.
 */
using System;
using System.IO;
using System.Text;
using System.Web.Caching;
using System.Web.Hosting;
using Template = alrevan.Theme.Template;

namespace alrevan.Theme.Compiler
{
    public class TemplateService : ITemplateService
    {
        public virtual ICompilerService GetCompilerService(string path)
        {
            // Only a .vbhtml extension, in any letter case, selects Visual Basic; every other
            // extension, or none, compiles as C#.
            if (string.Equals(Path.GetExtension(path), ".vbhtml", StringComparison.OrdinalIgnoreCase))
                return new VBCompilerService();
            else
                return new CSharpCompilerService();
        }

        protected virtual string GetCacheKey(string key, Type templateType = null)
        {
            // Keys are lowercased, so paths that differ only in case share one entry. The template
            // type is part of the key, so one file compiled for two types keeps two entries.
            return templateType != null ? "alrevan.Theme." + templateType.FullName + "_" + key.ToLower() : "alrevan.Theme_" + key.ToLower();
        }

        protected virtual Template.ITemplate CreateTemplate(string path, Type templateType)
        {
            var context = new TypeContext()
            {
                TemplateType = templateType,
                Namespaces = Parser.NAMESPACES,
                Path = path
            };
            foreach (var ns in Parser.NAMESPACES) context.Namespaces.Add(ns);//引入
            // The compiler service is disposed once the type is compiled; the created instance
            // outlives it.
            using (var service = GetCompilerService(path))
            {
                var type = service.CompileType(context);
                return (Template.ITemplate)Activator.CreateInstance(type);
            }
        }

        public virtual string GetInclude(string path)
        {
            var key = GetCacheKey(path);
            string content = HostingEnvironment.Cache.Get(key) as string;
            if (content == null)
            {
                // Encoding.Default applies unless the file starts with a byte order mark, which
                // the true flag lets the reader detect.
                using (var sr = new StreamReader(path, Encoding.Default, true))
                {
                    content = sr.ReadToEnd();
                }
                HostingEnvironment.Cache.Insert(key, content, new CacheDependency(path), Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);
            }
            return content;
        }

        public virtual Template.ITemplate GetTemplate(string path, Type templateType, Func<Template.ITemplate, Template.ITemplate> activator = null)
        {
            var key = GetCacheKey(path, templateType);
            Template.TemplateBase instance = HostingEnvironment.Cache.Get(key) as Template.TemplateBase;
            if (instance == null)
            {
                instance = (Template.TemplateBase)CreateTemplate(path, templateType);
                // Besides the template file, the entry also depends on the domain's relative
                // search path, so a change there evicts the compiled template too.
                HostingEnvironment.Cache.Insert(key, instance, new CacheDependency(new string[] { path, AppDomain.CurrentDomain.RelativeSearchPath }), Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);
            }

            // Every caller receives the same cached instance, so these assignments overwrite
            // whatever the previous call set.
            instance.FileName = path;

            instance.Activator = activator;
            if (activator == null) return instance;
            return activator(instance);
        }
    }
}
