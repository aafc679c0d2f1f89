namespace Telviro.Common.Base.Utils
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// Wrapper of one node of an XML configuration. Queries are XPath expressions relative to the
    /// node: "@name" is an attribute of the node, "column" its child elements of that name. A
    /// value that is missing or cannot be read as the asked type gives the default.
    /// </summary>
    public class CXMLConfigEx
    {
        #region Pola

        private readonly XmlNode m_xmlNode;

        #endregion Pola

        #region Konstruktor

        public CXMLConfigEx(XmlNode i_xmlNode)
        {
            m_xmlNode = i_xmlNode;
        }

        #endregion Konstruktor

        #region Metody

        /// <summary>
        /// The nodes the expression selects, each as a CXMLConfigEx.
        /// </summary>
        public IEnumerable GetNodes(string i_sXPath)
        {
            ArrayList alNodes = new ArrayList();
            foreach (XmlNode xmlNode in m_xmlNode.SelectNodes(i_sXPath))
            {
                alNodes.Add(new CXMLConfigEx(xmlNode));
            }
            return alNodes;
        }

        public string GetString_Optional(string i_sXPath, string i_sDefault)
        {
            XmlNode xmlNode = m_xmlNode.SelectSingleNode(i_sXPath);
            return xmlNode == null ? i_sDefault : xmlNode.InnerText;
        }

        public int GetInt_Optional(string i_sXPath, int i_nDefault)
        {
            int nValue;
            string sValue = GetString_Optional(i_sXPath, null);
            return int.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue) ? nValue : i_nDefault;
        }

        public bool GetBool_Optional(string i_sXPath, bool i_bDefault)
        {
            bool bValue;
            string sValue = GetString_Optional(i_sXPath, null);
            return bool.TryParse(sValue, out bValue) ? bValue : i_bDefault;
        }

        /// <summary>
        /// An enum value written by its name.
        /// </summary>
        public T GetEnum_Optional<T>(string i_sXPath, T i_eDefault) where T : struct
        {
            T eValue;
            string sValue = GetString_Optional(i_sXPath, null);
            return sValue != null && Enum.TryParse(sValue, out eValue) && Enum.IsDefined(typeof(T), eValue) ? eValue : i_eDefault;
        }

        /// <summary>
        /// Writes an attribute of this node; a null value writes nothing.
        /// </summary>
        public void SetAttribute(string i_sName, object i_oValue)
        {
            if (i_oValue != null)
            {
                ((XmlElement)m_xmlNode).SetAttribute(i_sName, Convert.ToString(i_oValue, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Appends a child element and returns it.
        /// </summary>
        public CXMLConfigEx AddNode(string i_sName)
        {
            XmlDocument xmlDocument = m_xmlNode as XmlDocument ?? m_xmlNode.OwnerDocument;
            return new CXMLConfigEx(m_xmlNode.AppendChild(xmlDocument.CreateElement(i_sName)));
        }

        #endregion Metody
    }
}
