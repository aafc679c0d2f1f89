using System.Reflection;
using Telviro.Common.Base.Utils;
using Telviro.Interfaces.Common.Base.Utils;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// Texts of the viewer's windows: menu, grid headers, field labels and messages.
    /// </summary>
    public class CResourceManager_EjViewer : CResourceManagerEx
    {
        public CResourceManager_EjViewer()
            : base("Telviro.Ej.EjViewer.EjViewer", Assembly.GetExecutingAssembly(), ENoMessageAction.eAssertInDialogue)
        {
        }

        /// <summary>
        /// The text of a menu command without its accelerator and trailing dots, e.g. "&amp;Connect..."
        /// gives "Connect"; used for the grid's command column and the input dialogs' captions.
        /// </summary>
        public string GetCommandName(string i_sMenuResourceId)
        {
            return GetResourceString(i_sMenuResourceId).Replace("&", "").TrimEnd('.');
        }
    }
}
