namespace Telviro.Common.CommonControls.Example
{
    using Telviro.Common.CommonControls.Config;

    /// <summary>
    /// Parameters of one dynamic menu item of the example: its id and sub-id.
    /// </summary>
    public class CExampleMenuItemParams : CDynamicMenuItemParamBase
    {
        private readonly string m_sSubId;

        public CExampleMenuItemParams(int i_nMenuItemId, string i_sSubId)
            : base(i_nMenuItemId)
        {
            m_sSubId = i_sSubId;
        }

        public override object GetMenuItemSubId()
        {
            return m_sSubId;
        }
    }
}
