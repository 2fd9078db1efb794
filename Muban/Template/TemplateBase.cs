using System;
using System.IO;
using System.Web;

namespace Muban.Template
{
    /// <summary>
    /// Base class of the code that Razor generates: Execute writes the page through Write,
    /// WriteLiteral and WriteAttribute into the writer that Render sets up.
    /// </summary>
    public abstract class TemplateBase : ITemplate
    {
        private TextWriter writer;

        public abstract void Execute();

        public virtual string Render()
        {
            using (StringWriter output = new StringWriter())
            {
                writer = output;
                Execute();
                return output.ToString();
            }
        }

        /// <summary>
        /// Drops the output of the last Render; a cached instance is rendered again for each
        /// request.
        /// </summary>
        public virtual void Clear()
        {
            writer = null;
        }

        public virtual void Write(object value)
        {
            WriteTo(writer, value);
        }

        public virtual void WriteLiteral(string value)
        {
            WriteLiteralTo(writer, value);
        }

        /// <summary>
        /// Writes a value HTML-encoded, unless it is an IHtmlString.
        /// </summary>
        public virtual void WriteTo(TextWriter writer, object value)
        {
            if (value == null) return;
            IHtmlString html = value as IHtmlString;
            writer.Write(html != null ? html.ToHtmlString() : HttpUtility.HtmlEncode(value.ToString()));
        }

        public virtual void WriteLiteralTo(TextWriter writer, string value)
        {
            writer.Write(value);
        }

        /// <summary>
        /// Razor's form for an attribute holding code: each value is a
        /// Tuple(Tuple(prefix, position), Tuple(value, position), isLiteral). An attribute whose
        /// only value is null or false is left out; true writes the attribute name.
        /// </summary>
        public virtual void WriteAttribute(string name, Tuple<string, int> prefix, Tuple<string, int> suffix, params object[] values)
        {
            if (values.Length == 1)
            {
                object only = Part(Part(values[0], "Item2"), "Item1");
                if (only == null || false.Equals(only)) return;
                if (true.Equals(only))
                {
                    WriteLiteral(prefix.Item1 + name + suffix.Item1);
                    return;
                }
            }
            WriteLiteral(prefix.Item1);
            foreach (object item in values)
            {
                object value = Part(Part(item, "Item2"), "Item1");
                if (value == null) continue;
                WriteLiteral(((Tuple<string, int>)Part(item, "Item1")).Item1);
                if ((bool)Part(item, "Item3")) WriteLiteral(value.ToString());
                else Write(value);
            }
            WriteLiteral(suffix.Item1);
        }

        private static object Part(object tuple, string name)
        {
            return tuple.GetType().GetProperty(name).GetValue(tuple, null);
        }
    }
}
