/*
 * Holds the process-wide theme configuration and renders Razor templates through a shared template
 * service. Static fields are set once, top to bottom, when the class is first used: the two
 * configuration sections, the list provider chosen from them, the namespace and assembly lists for
 * templates, and the default service. Both Parse overloads turn the caller's typed setup callback
 * into an untyped one and pass it to Render. Render takes a template, renders it and clears it
 * under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using alrevan.Theme.Compiler;
using alrevan.Theme.Configuration;
using alrevan.Theme.Template;

namespace alrevan.Theme
{
    /// <summary>
    /// 模板解析：读取 alrevan.Theme 与 alrevan.Theme.Wap 配置节，通过 TemplateService 编译并输出模板
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// Static initializers run in declaration order, so CONFIG is set before LISTPROVIDER reads
        /// it. If GetConfig gives null, LISTPROVIDER falls back to ListProvider.
        /// </summary>
        public static readonly Configuration.ConfigurationSection CONFIG = Configuration.ConfigurationSection.GetConfig();
        public static readonly ConfigurationSectionWap CONFIGWAP = ConfigurationSectionWap.GetConfig();

        /// <summary>
        /// 分页地址规则：配置节的 listProviderType，未设置时为 ListProvider
        /// </summary>
        public static readonly IListProvider LISTPROVIDER = CONFIG == null || string.IsNullOrWhiteSpace(CONFIG.ListProviderType)
            ? new ListProvider()
            : (IListProvider)Activator.CreateInstance(Type.GetType(CONFIG.ListProviderType, true));

        /// <summary>
        /// 模板引入的命名空间
        /// </summary>
        public static readonly ISet<string> NAMESPACES = new HashSet<string>
        {
            "System", "System.Collections.Generic", "System.Linq", "System.Web",
            "alrevan.Common", "alrevan.Model", "alrevan.Theme.Template"
        };

        /// <summary>
        /// 模板引用的程序集：本程序集及其直接、间接引用的程序集
        /// </summary>
        public static readonly string[] ASSEMBLIES = References(typeof(Parser).Assembly, new HashSet<Assembly>())
            .Where(i => i != typeof(object).Assembly)
            .Select(i => i.Location).ToArray();

        /// <summary>
        /// Walks the reference graph depth first, with found as the visited set, so each assembly
        /// is loaded and walked once even when references are shared or cyclic. Example: A
        /// references B and C, and both reference D; D is added on the first visit and skipped on
        /// the second. A reference that Assembly.Load cannot resolve throws out of the type
        /// initializer.
        /// </summary>
        private static ISet<Assembly> References(Assembly assembly, ISet<Assembly> found)
        {
            if (found.Add(assembly))
                foreach (AssemblyName name in assembly.GetReferencedAssemblies())
                    References(Assembly.Load(name), found);
            return found;
        }

        /// <summary>
        /// Used by the first overload, and by the second whenever its service argument is null.
        /// </summary>
        private static readonly ITemplateService SERVICE = new TemplateService();

        /// <summary>
        /// 编译（或从缓存取得）模板，经 activator 设置后输出
        /// </summary>
        public static string Parse<T>(string path, Func<T, T> activator) where T : ITemplate
        {
            // Casts the instance to T for the caller's function and passes back whatever it
            // returns. A null activator stays null.
            return Render(SERVICE, path, typeof(T), activator == null ? null : new Func<ITemplate, ITemplate>(i => activator((T)i)));
        }

        /// <summary>
        /// 同上，service 为 null 时使用默认的 TemplateService
        /// </summary>
        public static string Parse<T>(string path, ITemplateService service, Action<T> activator) where T : ITemplate
        {
            // An Action cannot swap the instance: the wrapper runs it for its side effects and
            // returns the same template.
            return Render(service ?? SERVICE, path, typeof(T), activator == null ? null : new Func<ITemplate, ITemplate>(i => { activator((T)i); return i; }));
        }

        private static readonly object RENDERING = new object();

        /// <summary>
        /// The service hands every request the one cached instance, so one request at a time takes,
        /// sets up, renders and clears it.
        /// </summary>
        private static string Render(ITemplateService service, string path, Type templateType, Func<ITemplate, ITemplate> activator)
        {
            lock (RENDERING)
            {
                ITemplate template = service.GetTemplate(path, templateType, activator);
                try
                {
                    // Clear is in finally, so a render that throws still resets the instance
                    // before the lock is released and the next caller gets it.
                    return template.Render();
                }
                finally
                {
                    template.Clear();
                }
            }
        }
    }
}
