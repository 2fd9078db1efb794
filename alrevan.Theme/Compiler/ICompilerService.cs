/*
 * Pairs a CodeDom compiler with its matching Razor code language, giving one service for C#
 * templates and one for Visual Basic templates. Both subclasses only choose that pair and leave
 * the compiling to CompilerServiceBase.
 */
using System;
using System.CodeDom.Compiler;
using System.Web.Razor;
using Microsoft.CSharp;
using Microsoft.VisualBasic;

namespace alrevan.Theme.Compiler
{
    public interface ICompilerService : IDisposable
    {
        CodeDomProvider Provider { get; }
        RazorCodeLanguage Language { get; }
        Type CompileType(TypeContext context);
    }

    public class CSharpCompilerService : CompilerServiceBase
    {
        public CSharpCompilerService()
            : base(new CSharpCodeProvider(), new CSharpRazorCodeLanguage())
        {
        }
    }

    public class VBCompilerService : CompilerServiceBase
    {
        public VBCompilerService()
            : base(new VBCodeProvider(), new VBRazorCodeLanguage())
        {
        }
    }
}
