namespace Telviro.Interfaces.Common.Layers.UserInterface.BaseForm
{
    /// <summary>
    /// A UI-layer child window.
    /// </summary>
    public interface IUI_Form
    {
    }
}
