namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
    using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

    /// <summary>
    /// Parent-form context of the logic layer: the common parameters of the new window and whether
    /// its parent is an MDI container.
    /// </summary>
    public class CParentFormContextBase : IParentFormContext
    {
        #region Konstruktor

        public CParentFormContextBase()
        {
        }

        public CParentFormContextBase(ICommonFormParamsBase i_oCommonFormParams, bool i_bParentIsMDI)
        {
            p_oCommonFormParams = i_oCommonFormParams;
            p_bParentIsMDI = i_bParentIsMDI;
        }

        #endregion Konstruktor

        #region Właściwości

        public ICommonFormParamsBase p_oCommonFormParams { get; private set; }

        public bool p_bParentIsMDI { get; private set; }

        #endregion Właściwości
    }
}
