namespace Telviro.Interfaces.Common.Layers.UserInterface.BaseForm
{
    using System.Windows.Forms;

    using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

    /// <summary>
    /// Parent-form context of the UI layer: the parent form and the child-closed notification.
    /// </summary>
    public interface IParentFormContext_Ufx : IParentFormContext
    {
        Form p_oForm { get; }

        void ChildFormClosed(IUI_Form i_oClosedChild);
    }
}
