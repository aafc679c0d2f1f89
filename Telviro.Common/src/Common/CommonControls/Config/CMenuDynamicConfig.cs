namespace Telviro.Common.CommonControls.Config
{
    using System.Collections;

    /// <summary>
    /// Description of a dynamic menu: enumerating it gives one CNode per item, its route of
    /// captions from the top level down and its parameters.
    /// </summary>
    public class CMenuDynamicConfig : IEnumerable
    {
        /// <summary>
        /// One dynamic menu item.
        /// </summary>
        public class CNode
        {
            public CNode(string[] i_sarrMenuItemRout, CDynamicMenuItemParamBase i_oParams)
            {
                p_sarrMenuItemRout = i_sarrMenuItemRout;
                p_oParams = i_oParams;
            }

            public string[] p_sarrMenuItemRout { get; private set; }

            public CDynamicMenuItemParamBase p_oParams { get; private set; }
        }

        #region Pola

        private readonly ArrayList m_alNodes = new ArrayList();

        #endregion Pola

        #region Metody

        public void AddNode(string[] i_sarrMenuItemRout, CDynamicMenuItemParamBase i_oParams)
        {
            m_alNodes.Add(new CNode(i_sarrMenuItemRout, i_oParams));
        }

        public IEnumerator GetEnumerator()
        {
            return m_alNodes.GetEnumerator();
        }

        #endregion Metody
    }
}
