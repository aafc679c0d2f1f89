namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
    /// <summary>
    /// The context a window is opened in.
    /// </summary>
    public interface IParentFormContextBase
    {
    }
}
