/*
 * Holds a tab page configuration: the common control settings plus the page's position among its
 * pages, one-based with 0 for none stored. The index comes from an index attribute over the passed
 * default, or is taken as given, and DumpConfig writes it back.
 */
namespace Telviro.Common.CommonControls.Config
{
    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Configuration of a tab page: state, label and its one-based position among the pages
    /// (0: none stored).
    /// </summary>
    public class CControlCfg_TabPage : CControlCfg_Control
    {
        #region Pola

        private readonly int m_nIndex;

        #endregion Pola

        #region Konstruktor

        public CControlCfg_TabPage(CXMLConfigEx i_oConfig, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                   int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel, int i_nIndex)
            : base(i_oConfig, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, i_sLabel)
        {
            // A node without index keeps the passed value, e.g. 0 stays 0, meaning no position is
            // stored.
            m_nIndex = i_oConfig.GetInt_Optional("@index", i_nIndex);
        }

        public CControlCfg_TabPage(string i_sName, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                   int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel, int i_nIndex)
            : base(i_sName, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, i_sLabel)
        {
            m_nIndex = i_nIndex;
        }

        #endregion Konstruktor

        #region Właściwości

        public int p_nIndex
        {
            get { return m_nIndex; }
        }

        #endregion Właściwości

        #region Metody

        protected internal override void DumpConfig(CXMLConfigEx io_oConfig)
        {
            base.DumpConfig(io_oConfig);
            // Written even when it is 0, so a dumped node always carries an index attribute.
            io_oConfig.SetAttribute("index", m_nIndex);
        }

        #endregion Metody
    }
}
