/*
 * Resource manager over this assembly's EJCommon string table, built with the Msg_T_D_A no-message
 * action and with p_bCascadeResource turned on.
 */
using System.Reflection;
using System.CodeDom.Compiler;
using Telviro.Common.Base.Utils;
using Telviro.Interfaces.Common.Base.Utils;

namespace Telviro.Ej.EjViewerCommon.Defs_EjCommon
{
    public class CCResourceManager_EjCommon : CResourceManagerEx
    {
        public CCResourceManager_EjCommon()
            : base(typeof(EJCommon).FullName, Assembly.GetExecutingAssembly(), ENoMessageAction.Msg_T_D_A)
        {
            this.p_bCascadeResource = true;
        }
    }
}
