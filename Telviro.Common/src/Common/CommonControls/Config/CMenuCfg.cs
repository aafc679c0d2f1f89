namespace Telviro.Common.CommonControls.Config
{
    using System.Collections;
    using System.Xml;

    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Visibility of the menu items by their path key ("File::Copy"). Read from the "item"
    /// elements (name, visible) of the menu's node over the current visibility as defaults, or
    /// built from a visibility table to write it with DumpConfigToXml.
    /// </summary>
    public class CMenuCfg
    {
        #region Pola

        private readonly Hashtable m_htVisibility;

        #endregion Pola

        #region Konstruktor

        public CMenuCfg(CXMLConfigEx i_oConfig, Hashtable i_htDefaults)
        {
            m_htVisibility = new Hashtable(i_htDefaults);
            foreach (CXMLConfigEx oItem in i_oConfig.GetNodes("item"))
            {
                string sName = oItem.GetString_Optional("@name", null);
                // Only known items are taken: the menu has a value for each of its own items.
                if (sName != null && m_htVisibility.ContainsKey(sName))
                {
                    m_htVisibility[sName] = oItem.GetBool_Optional("@visible", (bool)m_htVisibility[sName]);
                }
            }
        }

        public CMenuCfg(Hashtable i_htVisibility)
        {
            m_htVisibility = i_htVisibility;
        }

        #endregion Konstruktor

        #region Metody

        /// <summary>
        /// The visibility table (Hashtable: path key to bool).
        /// </summary>
        public object GetVisibility()
        {
            return m_htVisibility;
        }

        public XmlDocument DumpConfigToXml()
        {
            XmlDocument xmlDocument = new XmlDocument();
            CXMLConfigEx oMenu = new CXMLConfigEx(xmlDocument).AddNode("menu");
            foreach (DictionaryEntry oEntry in m_htVisibility)
            {
                CXMLConfigEx oItem = oMenu.AddNode("item");
                oItem.SetAttribute("name", oEntry.Key);
                oItem.SetAttribute("visible", oEntry.Value);
            }
            return xmlDocument;
        }

        #endregion Metody
    }
}
