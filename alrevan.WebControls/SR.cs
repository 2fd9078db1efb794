/*
 * Looks up strings in the "System.Web" resource set of the assembly that holds WebControl, through
 * one lazily created shared SR instance. WebSysDescriptionAttribute and WebCategoryAttribute use
 * it to turn resource keys in the controls' attributes into design-time descriptions and category
 * names.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Web.UI.WebControls;

namespace alrevan.WebControls {
    internal class SR {
        private static SR loader = null;
        private ResourceManager resources;
        private static object internalSyncObject;

        internal SR() {
            this.resources = new ResourceManager("System.Web",
            Assembly.GetAssembly(typeof(WebControl)));
        }

        /// <summary>
        /// Interlocked.CompareExchange keeps the first object stored if threads race, so all
        /// callers lock on the same one.
        /// </summary>
        private static object InternalSyncObject {
            get {
                if(internalSyncObject == null) Interlocked.CompareExchange(ref internalSyncObject, new object(), null);
                return internalSyncObject;
            }
        }

        /// <summary>
        /// Double-checked: the second null test runs under the lock, so only one SR is created even
        /// when several threads arrive at once.
        /// </summary>
        private static SR GetLoader() {
            if(loader == null) {
                bool lockTaken = false;
                object syncObject = null;
                try {
                    System.Threading.Monitor.Enter(syncObject = SR.InternalSyncObject, ref lockTaken);
                    if(loader == null) loader = new SR();
                }
                finally {
                    if(lockTaken) System.Threading.Monitor.Exit(syncObject);
                }
            }
            return loader;
        }

        public static string GetString(string name) {
            SR sys = SR.GetLoader();
            if(sys == null) return null;
            return sys.resources.GetString(name);
        }

        /// <summary>
        /// Formats the resource with args in the current culture. String arguments longer than 1024
        /// characters are cut to 1021 plus "...", which is 1024 in all, and the cut is written into
        /// args itself, so an array passed in directly changes for the caller.
        /// </summary>
        public static string GetString(string name, params object[] args) {
            SR sys = SR.GetLoader();
            if(sys == null) return null;
            string value = sys.resources.GetString(name);
            if(args != null && args.Length > 0) {
                for(int i = 0; i < args.Length; i++) {
                    string s = args[i] as string;
                    if(s != null && s.Length > 1024) args[i] = s.Substring(0, 1021) + "...";
                }
                return String.Format(CultureInfo.CurrentCulture, value, args);
            }
            return value;
        }
    }

    internal sealed class WebSysDescriptionAttribute : DescriptionAttribute {
        private bool replaced = false;

        internal WebSysDescriptionAttribute(string description) : base(description) { }

        /// <summary>
        /// Replaces the resource key with its looked-up text on first read and keeps it, so later
        /// reads skip the lookup.
        /// </summary>
        public override string Description {
            get {
                if(!this.replaced) {
                    DescriptionValue = SR.GetString(base.Description);
                    this.replaced = true;
                }
                return base.Description;
            }
        }

        /// <summary>
        /// Gives DescriptionAttribute's type as the attribute's identity, so attribute collections
        /// treat it as a DescriptionAttribute.
        /// </summary>
        public override object TypeId {
            get {
                return typeof(DescriptionAttribute);
            }
        }
    }

    internal sealed class WebCategoryAttribute : CategoryAttribute {
        internal WebCategoryAttribute(string category) : base(category) { }

        /// <summary>
        /// When the base class returns null for the category, the key is looked up with a prefix,
        /// so "Paging" becomes "Category_Paging".
        /// </summary>
        protected override string GetLocalizedString(string value) {
            string s = base.GetLocalizedString(value);
            if(s == null) return SR.GetString("Category_" + value);
            return s;
        }
        public override object TypeId {
            get {
                return typeof(CategoryAttribute);
            }
        }
    }
}
