using System;
using System.Collections.Generic;

namespace alrevan.Theme.Compiler
{
    /// <summary>
    /// 描述一个类型的信息
    /// </summary>
    public class TypeContext
    {
        /// <summary>
        /// 类名
        /// </summary>
        public string ClassName { get; private set; }

        /// <summary>
        /// 命名空间集合
        /// </summary>
        public System.Collections.Generic.ISet<string> Namespaces { get; set; }

        /// <summary>
        /// 模版路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 模版类型
        /// </summary>
        public Type TemplateType { get; set; }

        /// <summary>
        /// 初始化一个TypeContext类的实例
        /// </summary>
        public TypeContext()
        {
            // A fresh GUID in "N" form gives a unique class name per compile, such as "Theme_"
            // followed by 32 hex digits, so recompiled templates never collide in the dynamic
            // namespace.
            this.ClassName = "Theme_" + System.Guid.NewGuid().ToString("N");
            // Starts empty; a set keeps each namespace import only once.
            this.Namespaces = new HashSet<string>();
        }
    }
}
