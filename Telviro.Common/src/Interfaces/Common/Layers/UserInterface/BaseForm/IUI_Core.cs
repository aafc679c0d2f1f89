namespace Telviro.Interfaces.Common.Layers.UserInterface.BaseForm
{
    using System.Windows.Forms;

    /// <summary>
    /// UI-layer core of one window: its form and the notification that a child window closed.
    /// </summary>
    public interface IUI_Core
    {
        Form GetForm();

        void ChildFormClosed(IUI_Form i_oClosedChild);
    }
}
