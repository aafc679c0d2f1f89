using Telviro.Common.Layers.UserInterface.BaseForm;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// Child window with the connection settings: the settings table goes in as input data, the
    /// edited copy comes back as output data when the window ends with OK.
    /// </summary>
    public class CUI_EjConnectionSettings : CUI_FormBase
    {
        public CUI_EjConnectionSettings(IParentFormContextBase i_oParentContext, IMessageChannel i_oMessageChannel)
            : base(i_oParentContext, CEjViewerApplication.def_sApplicationName)
        {
            Ctor_RegisterForm(new CUIG_EjConnectionSettings(i_oMessageChannel));
        }
    }
}
