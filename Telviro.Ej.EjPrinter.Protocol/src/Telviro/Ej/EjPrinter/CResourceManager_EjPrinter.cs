/*
 * Resource manager for the printer texts; it loads the named resource set from this assembly and
 * passes eUseDefault as the action for missing messages.
 */
using System.Reflection;
using Telviro.Common.Base.Utils;
using Telviro.Interfaces.Common.Base.Utils;

namespace Telviro.Ej.EjPrinter
{
    //=========================================================================
    //  class: CResourceManager_EjPrinter
    //=========================================================================
    public class CResourceManager_EjPrinter : CResourceManagerEx
    {
        public CResourceManager_EjPrinter()
            : base("Telviro.Ej.EjPrinter.Defs_EjPrinter.EjPrinter", Assembly.GetExecutingAssembly(), ENoMessageAction.eUseDefault)
        {
            // Set after the base constructor has run, so it holds for every lookup made through
            // this instance.
            p_bCascadeResource = true;
        }
    }
}
