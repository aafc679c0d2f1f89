namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
    /// <summary>
    /// The context a window is opened in: the window's common parameters and whether its parent is
    /// an MDI container.
    /// </summary>
    public interface IParentFormContext : IParentFormContextBase
    {
        ICommonFormParamsBase p_oCommonFormParams { get; }

        bool p_bParentIsMDI { get; }
    }
}
