using System;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

using System.IO;

using System.Text.RegularExpressions;

namespace alrevan.Common
{
    /// <summary>
    /// 系统基础类
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// 注册一个包含指定变量的客户端脚本
        /// </summary>
        /// <param name="script"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="name"></param>
        /// <param name="obj"></param>
        public static void RegisterClientScriptVar(this ClientScriptManager script, Type type, string key, string name, object obj)
        {
            if (name.IsNullOrWhiteSpace())
            {
                throw new ArgumentNullException("name");
            }
            // The value is serialized as JSON, so strings, numbers and objects arrive as
            // JavaScript literals; the name is inserted as is and must already be a valid
            // identifier.
            script.RegisterClientScriptBlock(type, key, "var " + name + " = " + new JavaScriptSerializer().Serialize(obj) + ";\r\n", true);
        }

        /// <summary>
        /// Builds one call statement, for example methodName "f" with args (1, "a") gives f(1,"a");
        /// followed by CRLF. With isTry the call is wrapped in try/catch so a missing client
        /// function throws nothing on the page.
        /// </summary>
        private static string ClientScriptCall(string methodName, bool isTry, params object[] args)
        {
            if (methodName.IsNullOrWhiteSpace())
            {
                throw new ArgumentNullException("methodName");
            }

            string argumentList = "";
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // A null args array, as passed by the overloads without arguments, yields an empty
            // argument list such as f();.
            if (args != null)
            {
                foreach (object arg in args)
                {
                    // Commas go only between serialized arguments, never before the first.
                    if (argumentList != "") argumentList += ",";
                    argumentList += serializer.Serialize(arg);
                }
            }

            if (isTry)
            {
                return "try { " + methodName + "(" + argumentList + "); } catch(e) { }\r\n";
            }
            else
            {
                return methodName + "(" + argumentList + ");\r\n";
            }
        }

        /// <summary>
        /// 注册客户端脚本调用
        /// </summary>
        /// <param name="script"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void RegisterClientScriptBlockCall(this ClientScriptManager script, Type type, string key, string methodName, params object[] args)
        {
            script.RegisterClientScriptBlock(type, key, ClientScriptCall(methodName, false, args), true);
        }

        /// <summary>
        /// 尝试注册客户端脚本调用
        /// </summary>
        /// <param name="script"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void TryRegisterClientScriptBlockCall(this ClientScriptManager script, Type type, string key, string methodName, params object[] args)
        {
            script.RegisterClientScriptBlock(type, key, ClientScriptCall(methodName, true, args), true);
        }

        /// <summary>
        /// 注册客户端脚本调用
        /// </summary>
        /// <param name="script"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="methodName"></param>
        public static void RegisterClientScriptBlockCall(this ClientScriptManager script, Type type, string key, string methodName)
        {
            // Passing null here selects the params overload with a null array rather than an array
            // holding one null, so the call gets no arguments.
            RegisterClientScriptBlockCall(script, type, key, methodName, null);
        }

        /// <summary>
        /// 尝试注册客户端脚本调用
        /// </summary>
        /// <param name="script"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="methodName"></param>
        public static void TryRegisterClientScriptBlockCall(this ClientScriptManager script, Type type, string key, string methodName)
        {
            // Same as above: null means no arguments, not a single null argument.
            TryRegisterClientScriptBlockCall(script, type, key, methodName, null);
        }

        /// <summary>
        /// 注册启动脚本调用
        /// </summary>
        /// <param name="script"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void RegisterStartupScriptCall(this ClientScriptManager script, Type type, string key, string methodName, params object[] args)
        {
            script.RegisterStartupScript(type, key, ClientScriptCall(methodName, false, args), true);
        }

        /// <summary>
        /// 尝试注册启动脚本调用
        /// </summary>
        /// <param name="script"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void TryRegisterStartupScriptCall(this ClientScriptManager script, Type type, string key, string methodName, params object[] args)
        {
            script.RegisterStartupScript(type, key, ClientScriptCall(methodName, true, args), true);
        }

        /// <summary>
        /// 注册启动脚本调用
        /// </summary>
        /// <param name="script"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="methodName"></param>
        public static void RegisterStartupScriptCall(this ClientScriptManager script, Type type, string key, string methodName)
        {
            // Null selects the params overload with no arguments.
            RegisterStartupScriptCall(script, type, key, methodName, null);
        }

        /// <summary>
        /// 尝试注册启动脚本调用
        /// </summary>
        /// <param name="script"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="methodName"></param>
        public static void TryRegisterStartupScriptCall(this ClientScriptManager script, Type type, string key, string methodName)
        {
            // Null selects the params overload with no arguments.
            TryRegisterStartupScriptCall(script, type, key, methodName, null);
        }

        /// <summary>
        /// Null and DBNull both become default(T), so a database null gives 0 for numbers and null
        /// for reference types instead of failing in ChangeType.
        /// </summary>
        private static T EvalConvertTo<T>(object obj)
        {
            if (obj == null || DBNull.Value.Equals(obj)) { return default(T); }
            return (T)Convert.ChangeType(obj, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        /// <summary>
        /// 求值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="control"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static T Eval<T>(this TemplateControl control, string expression)
        {
            // Reads the current data item of the page, so this only works while a data-bound
            // template is being evaluated.
            return EvalConvertTo<T>(DataBinder.Eval(control.Page.GetDataItem(), expression));
        }

        /// <summary>
        /// 按值选择
        /// </summary>
        /// <param name="list"></param>
        /// <param name="value"></param>
        /// <param name="comparer"></param>
        /// <param name="selected"></param>
        /// <returns></returns>
        public static ListItem SelectValue(this ListControl list, string value, StringComparer comparer, bool selected = true)
        {
            ListItem item = list.Items.FindByValue(value, comparer);
            if (item != null)
            {
                // Clearing the selection first keeps single-selection lists to one selected item;
                // when nothing matches the current selection is left untouched.
                list.SelectedIndex = -1;
                item.Selected = selected;
            }
            return item;
        }

        /// <summary>
        /// 按值选择
        /// </summary>
        /// <param name="list"></param>
        /// <param name="value"></param>
        /// <param name="selected"></param>
        /// <returns></returns>
        public static ListItem SelectValue(this ListControl list, string value, bool selected = true)
        {
            return SelectValue(list, value, StringComparer.OrdinalIgnoreCase, selected);
        }


        /// <summary>
        /// 按文本选择
        /// </summary>
        /// <param name="list"></param>
        /// <param name="text"></param>
        /// <param name="comparer"></param>
        /// <param name="selected"></param>
        /// <returns></returns>
        public static ListItem SelectText(this ListControl list, string text, StringComparer comparer, bool selected = true)
        {
            ListItem item = list.Items.FindByText(text, comparer);
            if (item != null)
            {
                // Same as in SelectValue: clear first, and change nothing when no item matches.
                list.SelectedIndex = -1;
                item.Selected = selected;
            }
            return item;
        }

        /// <summary>
        /// 按文本选择
        /// </summary>
        /// <param name="list"></param>
        /// <param name="text"></param>
        /// <param name="selected"></param>
        /// <returns></returns>
        public static ListItem SelectText(this ListControl list, string text, bool selected = true)
        {
            return SelectText(list, text, StringComparer.OrdinalIgnoreCase, selected);
        }

        /// <summary>
        /// 按值查找
        /// </summary>
        /// <param name="items"></param>
        /// <param name="value"></param>
        /// <param name="comparer"></param>
        /// <returns></returns>
        public static ListItem FindByValue(this ListItemCollection items, string value, StringComparer comparer)
        {
            foreach (ListItem item in items)
            {
                // A null comparer falls back to an ordinal, case-sensitive match; the first
                // matching item wins when values repeat.
                if ((comparer ?? StringComparer.Ordinal).Equals(item.Value, value)) return item;
            }

            return null;
        }

        /// <summary>
        /// 按文本查找
        /// </summary>
        /// <param name="items"></param>
        /// <param name="text"></param>
        /// <param name="comparer"></param>
        /// <returns></returns>
        public static ListItem FindByText(this ListItemCollection items, string text, StringComparer comparer)
        {
            foreach (ListItem item in items)
            {
                // A null comparer falls back to ordinal matching; the first item with a matching
                // text is returned.
                if ((comparer ?? StringComparer.Ordinal).Equals(item.Text, text)) return item;
            }

            return null;
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="s"></param>
        /// <param name="converter"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T Get<T>(string s, Converter<string, T> converter, T defaultValue = default(T))
        {
            // Any exception from the converter, including a format error or a null input, is
            // swallowed and the default is returned.
            try
            {
                return converter(s);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="control"></param>
        /// <param name="converter"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T Get<T>(this ITextControl control, Converter<string, T> converter, T defaultValue = default(T))
        {
            return Get(control.Text, converter, defaultValue);
        }

        /// <summary>
        /// 尝试获取
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="s"></param>
        /// <param name="converter"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T? TryGet<T>(string s, Converter<string, T> converter, T? defaultValue = null) where T : struct
        {
            // Like Get, but the default is null, so a failed conversion can be told apart from a
            // real default(T).
            try
            {
                return converter(s);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 尝试获取
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="control"></param>
        /// <param name="converter"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T? TryGet<T>(this ITextControl control, Converter<string, T> converter, T? defaultValue = null) where T : struct
        {
            return TryGet(control.Text, converter, defaultValue);
        }

        /// <summary>
        /// 显示信息提示
        /// </summary>
        /// <param name="page"></param>
        /// <param name="s"></param>
        public static void ShowInfo(this Page page, string s)
        {
            // The key is fixed per page type, so only the first ShowInfo registered in a request
            // is emitted; later calls are ignored by ClientScriptManager.
            page.ClientScript.RegisterClientScriptBlockCall(page.GetType(), "ShowInfo", "$.Msg.info", s);
        }
        /// <summary>
        /// 显示错误提示
        /// </summary>
        /// <param name="page"></param>
        /// <param name="s"></param>
        public static void ShowError(this Page page, string s)
        {
            // Fixed key: only the first error message registered per page type and request is
            // shown.
            page.ClientScript.RegisterClientScriptBlockCall(page.GetType(), "ShowError", "$.Msg.error", s);
        }
        /// <summary>
        /// 显示提示框
        /// </summary>
        /// <param name="page"></param>
        /// <param name="s"></param>
        public static void ShowAlert(this Page page, string s)
        {
            // Fixed key: only the first alert registered per page type and request is shown.
            page.ClientScript.RegisterClientScriptBlockCall(page.GetType(), "ShowAlert", "$.Msg.alert", s);
        }

        /// <summary>
        /// 路径编码
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string PathEncode(string path)
        {
            // Order matters: backslashes become slashes first so the next step also collapses
            // mixed runs, for example "\\a//b\" gives "a/b".
            path = Regex.Replace(path, @"\\", @"/", RegexOptions.Compiled);
            path = Regex.Replace(path, @"/+", @"/", RegexOptions.Compiled);
            path = Regex.Replace(path, @"(^/+)|(/+$)", "", RegexOptions.Compiled);
            return path;
        }

        /// <summary>
        /// 获取文件大小形式
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string GetFileSize(long length)
        {
            // Thresholds use 1024 units; for example 1536 gives "1.5 KB", and 1023 stays in bytes.
            if (1024 * 1024 * 1024 <= length) return (length / (1024.0f * 1024 * 1024)).ToString("0.##") + " GB";
            if (1024 * 1024 <= length) return (length / (1024.0f * 1024)).ToString("0.##") + " MB";
            if (1024 <= length) return (length / (1024.0f)).ToString("0.##") + " KB";
            return length + " 字节";
        }

        /// <summary>
        /// 获取缩略图路径
        /// </summary>
        /// <param name="url"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="mode"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        public static string Thumb(string url, int width, int height, ImageThumbMode mode = ImageThumbMode.Auto, long quality = 80)
        {
            // The comma between width and height is pre-encoded as %2c, so Size arrives as "w,h";
            // for example 100, 80 gives Size=100%2c80.
            return "/API/Thumb.ashx?Size=" + width + "%2c" + height + "&Url=" + Text.UrlEncode(url) + "&Mode=" + (int)mode + "&Quality=" + quality;
        }

        /// <summary>
        /// 合并路径
        /// </summary>
        /// <param name="paths"></param>
        /// <returns></returns>
        public static string Combine(params string[] paths)
        {
            // A later rooted path discards earlier parts, following Path.Combine.
            return Path.Combine(paths);
        }
    }
}
