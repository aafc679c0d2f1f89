namespace Telviro.Common.CommonControls.Config
{
    using System.Drawing;
    using System.Xml;

    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Base of the configuration objects of the controls. The reading constructor takes the
    /// control's node of the XML layout and the control's current values as defaults: an
    /// attribute the node lacks keeps the current value. The writing constructor takes the
    /// control's name and its values, and DumpConfigToXml writes them as one element.
    /// The static fields switch on the layout configuration mode of the forms and give the size
    /// and the state colours of the configuration button the controls add in that mode.
    /// </summary>
    public abstract class CControlCfg_Common
    {
        #region Pola statyczne

        /// <summary>
        /// True: controls created from now on get a configuration button, and hiding or
        /// disabling them only recolours that button.
        /// </summary>
        public static bool sp_bFormConfigActive = false;

        public static int sp_nButtonConfigWidth = 20;

        public static int sp_nButtonConfigHeight = 16;

        /// <summary>Back colour of the configuration button of a visible control.</summary>
        public static readonly Color sm_colControlVisible = Color.LightGreen;

        /// <summary>Back colour of the configuration button of a hidden control.</summary>
        public static readonly Color sm_colControlHidden = Color.LightCoral;

        /// <summary>Fore colour of the configuration button of an enabled control.</summary>
        public static readonly Color sm_colControlEnabled = Color.Black;

        /// <summary>Fore colour of the configuration button of a disabled control.</summary>
        public static readonly Color sm_colControlDisabled = Color.DarkGray;

        #endregion Pola statyczne

        #region Pola

        private readonly string m_sName;

        private readonly bool m_bEnabled;

        private readonly bool m_bVisible;

        private readonly string m_sDescription;

        #endregion Pola

        #region Konstruktor

        protected CControlCfg_Common(CXMLConfigEx i_oConfig, bool i_bEnabled, bool i_bVisible, string i_sDescription)
        {
            m_sName = i_oConfig.GetString_Optional("@name", null);
            m_bEnabled = i_oConfig.GetBool_Optional("@enabled", i_bEnabled);
            m_bVisible = i_oConfig.GetBool_Optional("@visible", i_bVisible);
            m_sDescription = i_oConfig.GetString_Optional("@description", i_sDescription);
        }

        protected CControlCfg_Common(string i_sName, bool i_bEnabled, bool i_bVisible, string i_sDescription)
        {
            m_sName = i_sName;
            m_bEnabled = i_bEnabled;
            m_bVisible = i_bVisible;
            m_sDescription = i_sDescription;
        }

        #endregion Konstruktor

        #region Właściwości

        public bool p_bEnabled
        {
            get { return m_bEnabled; }
        }

        public bool p_bVisible
        {
            get { return m_bVisible; }
        }

        /// <summary>
        /// Name of the element DumpConfigToXml writes.
        /// </summary>
        protected virtual string p_sNodeName
        {
            get { return "control"; }
        }

        #endregion Właściwości

        #region Metody

        public XmlDocument DumpConfigToXml()
        {
            XmlDocument xmlDocument = new XmlDocument();
            DumpConfig(new CXMLConfigEx(xmlDocument).AddNode(p_sNodeName));
            return xmlDocument;
        }

        /// <summary>
        /// Writes the values as attributes of the given element.
        /// </summary>
        protected internal virtual void DumpConfig(CXMLConfigEx io_oConfig)
        {
            io_oConfig.SetAttribute("name", m_sName);
            io_oConfig.SetAttribute("enabled", m_bEnabled);
            io_oConfig.SetAttribute("visible", m_bVisible);
            io_oConfig.SetAttribute("description", m_sDescription);
        }

        #endregion Metody
    }
}
