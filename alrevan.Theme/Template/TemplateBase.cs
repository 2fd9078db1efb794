/*
 * Defines the base class that Razor templates derive from, adding per-request web objects, the
 * site setting and a lazily made Helper to the Muban base. A generic variant also carries a typed
 * Model.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;

namespace alrevan.Theme.Template
{
    /// <summary>
    /// 模板页基类：Razor 模板由此派生，处理程序在每次输出前设置请求对象
    /// </summary>
    public abstract class TemplateBase : Muban.Template.TemplateBase, ITemplate
    {
        private Helper helper;

        /// <summary>
        /// 网站配置
        /// </summary>
        public alrevan.Model.Setting Setting
        {
            // Each read builds a new business object and calls Get again, so a template that reads
            // Setting several times pays for each call.
            get { return new alrevan.BLL.Setting().Get(); }
        }

        public IPrincipal User { get; set; }
        public HttpRequest Request { get; set; }
        public HttpResponse Response { get; set; }
        public HttpSessionState Session { get; set; }

        /// <summary>
        /// 模板文件路径
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 模板实例的初始化方法（由 TemplateService 设置）
        /// </summary>
        public Func<ITemplate, ITemplate> Activator { get; set; }

        /// <summary>
        /// 模板辅助方法
        /// </summary>
        public Helper Helper
        {
            // Made on first use with this template, then reused by the same instance.
            get { return helper ?? (helper = new Helper(this)); }
        }
    }

    /// <summary>
    /// 带数据实体的模板页基类
    /// </summary>
    public abstract class TemplateBase<TModel> : TemplateBase, ITemplate<TModel>
    {
        public TModel Model { get; set; }
    }
}
