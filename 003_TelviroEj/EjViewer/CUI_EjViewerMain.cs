using Telviro.Common.Layers.UserInterface.BaseForm;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// The viewer's main window.
    /// </summary>
    public class CUI_EjViewerMain : CUI_MainBase
    {
        public CUI_EjViewerMain(IParentFormContextBase i_oParentContext, IMessageChannel i_oMessageChannel)
            : base(i_oParentContext, CEjViewerApplication.def_sApplicationName)
        {
            Ctor_RegisterForm(new CUIG_EjViewerMain(i_oMessageChannel));
        }
    }
}
