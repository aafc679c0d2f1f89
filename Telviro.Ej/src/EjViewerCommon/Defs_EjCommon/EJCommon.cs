using System.Drawing;
using System.Reflection;
using System.Resources;
using Telviro.Common.Base.Utils;

namespace Telviro.Ej.EjViewerCommon.Defs_EjCommon
{
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class EJCommon
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EJCommon()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Telviro.Ej.EjViewerCommon.Defs_EjCommon.EJCommon", typeof(EJCommon).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static Icon App {
            get {
                object obj = ResourceManager.GetObject("App", resourceCulture);
                return (Icon)(obj);
            }
        }

        internal static string IDS_LogProgress {
            get {
                return ResourceManager.GetString("IDS_LogProgress", resourceCulture);
            }
        }

        internal static string IDS_Parity_Even {
            get {
                return ResourceManager.GetString("IDS_Parity_Even", resourceCulture);
            }
        }

        internal static string IDS_Parity_Mark {
            get {
                return ResourceManager.GetString("IDS_Parity_Mark", resourceCulture);
            }
        }

        internal static string IDS_Parity_None {
            get {
                return ResourceManager.GetString("IDS_Parity_None", resourceCulture);
            }
        }

        internal static string IDS_Parity_Odd {
            get {
                return ResourceManager.GetString("IDS_Parity_Odd", resourceCulture);
            }
        }

        internal static string IDS_Parity_Space {
            get {
                return ResourceManager.GetString("IDS_Parity_Space", resourceCulture);
            }
        }
    }
}
