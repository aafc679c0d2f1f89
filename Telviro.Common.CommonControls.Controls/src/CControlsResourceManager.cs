/*
 * Looks up strings in the named resource set of the executing assembly, passing eAssertInDialogue
 * as its ENoMessageAction.
 */
using System.Reflection;
using Telviro.Common.Base.Utils;
using Telviro.Interfaces.Common.Base.Utils;

namespace Telviro.Common.CommonControls.Controls
{
  internal class CControlsResourceManager : CResourceManagerEx
  {
    public CControlsResourceManager() : base( "Telviro.Common.CommonControls.Controls.Controls", Assembly.GetExecutingAssembly(), ENoMessageAction.eAssertInDialogue )
    {
    }
  }
}
