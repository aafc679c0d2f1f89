namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
    /// <summary>
    /// Common parameters of a window.
    /// </summary>
    public interface ICommonFormParamsBase
    {
    }
}
