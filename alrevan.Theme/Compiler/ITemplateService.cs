/*
 * Contract for choosing a compiler from a file, reading included files, and producing template
 * instances, which can optionally be passed through an activator.
 */
using System;
using Template = alrevan.Theme.Template;

namespace alrevan.Theme.Compiler
{
    public interface ITemplateService
    {
        ICompilerService GetCompilerService(string path);
        string GetInclude(string virtualPath);
        Template.ITemplate GetTemplate(string virtualPath, Type templateType, Func<Template.ITemplate, Template.ITemplate> activator = null);
    }
}
