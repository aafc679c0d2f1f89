namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
    using Telviro.Interfaces.Common.Layers.UserInterface.BaseForm;

    /// <summary>
    /// Common parameters of a base form: the window id.
    /// </summary>
    public class CCommonFormParams_BaseForm : ICommonFormParams_BaseForm_Ufx
    {
        private readonly int m_nId;

        public CCommonFormParams_BaseForm(int i_nId)
        {
            m_nId = i_nId;
        }

        public int GetId()
        {
            return m_nId;
        }
    }
}
