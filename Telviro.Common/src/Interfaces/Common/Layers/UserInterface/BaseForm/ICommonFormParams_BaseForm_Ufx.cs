namespace Telviro.Interfaces.Common.Layers.UserInterface.BaseForm
{
    using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

    /// <summary>
    /// Common parameters of a base form: the window id.
    /// </summary>
    public interface ICommonFormParams_BaseForm_Ufx : ICommonFormParamsBase
    {
        int GetId();
    }
}
