/*
 * Turns a Razor template file into a runtime Type. CompileUnit sets up a Razor host from the
 * configured language, reads the template file and produces a CodeDOM compile unit. CompileType
 * compiles that unit in memory with the supplied CodeDomProvider and fetches the generated class
 * by name. The namespace alrevan.Template.Dynamic is written in both methods, so the lookup in
 * CompileType only works while CompileUnit keeps generating into that namespace. On a compile
 * error, the generated source is rendered and carried in the thrown CompilerException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.CodeDom.Compiler;
using System.Web.Razor;
using System.CodeDom;
using System.IO;
using System.Web.UI;
using System.Web;

namespace alrevan.Theme.Compiler
{
    /// <summary>
    /// 编译服务抽象类
    /// </summary>
    public abstract class CompilerServiceBase : ICompilerService, IDisposable
    {
        /// <summary>
        /// 代码编译器
        /// </summary>
        private CodeDomProvider _Provider;

        /// <summary>
        /// 编译代码使用的语言
        /// </summary>
        private RazorCodeLanguage _Language;

        /// <summary>
        /// 初始化一个CompilerServiceBase类的实例
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="language"></param>
        public CompilerServiceBase(CodeDomProvider provider, RazorCodeLanguage language)
        {
            this.Provider = provider;
            this.Language = language;
        }

        /// <summary>
        /// 获取代码编译器
        /// </summary>
        public CodeDomProvider Provider { get { return this._Provider; } private set { this._Provider = value; } }

        /// <summary>
        /// 获取编译代码使用的语言
        /// </summary>
        public RazorCodeLanguage Language { get { return this._Language; } private set { this._Language = value; } }

        /// <summary>
        /// 编译并返回编译单元
        /// </summary>
        /// <param name="className">类名</param>
        /// <param name="path">模版路径</param>
        /// <param name="namespaceImports">使用的命名空间</param>
        /// <param name="templateType">模版类型</param>
        /// <returns>编译单元</returns>
        protected virtual CodeCompileUnit CompileUnit(string className, string path, System.Collections.Generic.ISet<string> namespaceImports, Type templateType)
        {
            // The host shapes the generated class: templateType.FullName becomes its base class,
            // so templateType must not be null, and each entry of namespaceImports becomes an
            // import in the output.
            RazorEngineHost host = new RazorEngineHost(this.Language);
            host.DefaultBaseClass = templateType.FullName;
            host.DefaultClassName = className;
            host.DefaultNamespace = "alrevan.Template.Dynamic";
            foreach (string i in namespaceImports) host.NamespaceImports.Add(i);
            RazorTemplateEngine engine = new RazorTemplateEngine(host);
            //使用系统默认编码读取模版，并检测字节顺序标记
            using (StreamReader reader = new StreamReader(path, Encoding.Default, true))
            {
                // The class name and namespace passed here match the host defaults set above. Only
                // GeneratedCode is returned; parser errors in results are not looked at in this
                // method.
                GeneratorResults results = engine.GenerateCode(reader, className, "alrevan.Template.Dynamic", path);
                return results.GeneratedCode;
            }
        }

        /// <summary>
        /// 编译并返回类型
        /// </summary>
        /// <param name="context">类型信息</param>
        /// <returns>Type</returns>
        public Type CompileType(TypeContext context)
        {
            // Each TypeContext creates a Guid-based class name, so compiling the same path twice
            // yields two distinct types.
            CodeCompileUnit unit = CompileUnit(context.ClassName, context.Path, context.Namespaces, context.TemplateType);
            CompilerParameters parameters = new CompilerParameters()
            {
                GenerateInMemory = true,
                GenerateExecutable = false,
                IncludeDebugInformation = false,
                CompilerOptions = "/target:library /optimize",
                TreatWarningsAsErrors = false
            };

            // The generated class inherits templateType, so that type's assembly has to be
            // reachable through this reference list.
            parameters.ReferencedAssemblies.AddRange(Parser.ASSEMBLIES);
            CompilerResults results = this.Provider.CompileAssemblyFromDom(parameters, unit);
            if (results.Errors.HasErrors)
            {
                // Warnings are skipped and only the first real error is reported. If HasErrors is
                // set but no non-warning error is found, execution falls through to the type
                // lookup.
                CompilerError error = results.Errors.OfType<CompilerError>().Where(i => !i.IsWarning).FirstOrDefault();
                if (error != null)
                {
                    using (StringWriter writer = new StringWriter())
                    {
                        // The unit is rendered back to source text so that the exception carries
                        // the code the error refers to.
                        this.Provider.GenerateCodeFromCompileUnit(unit, writer, new CodeGeneratorOptions());
                        
                        throw new CompilerException(error, writer.GetStringBuilder().ToString());
                    }
                }
            }
            // The full name is the fixed namespace plus the per-context class name, e.g.
            // alrevan.Template.Dynamic.Theme_ followed by 32 hex digits.
            return results.CompiledAssembly.GetType("alrevan.Template.Dynamic." + context.ClassName);
        }

        #region IDisposable Members

        /// <summary>
        /// 执行与释放或重置非托管资源关联的应用程序定义的任务。
        /// </summary>
        void IDisposable.Dispose()
        {
            // This is an explicit interface implementation, so callers must cast to IDisposable to
            // release the provider.
            this.Provider.Dispose();
        }

        #endregion
    }
}
