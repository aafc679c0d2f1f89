/*
 * Holds the configuration of a labelled edit field on top of the common control settings, adding a
 * label width and a read-only flag. One constructor reads both from the node's attributes with the
 * passed values as defaults, the other takes them as given; DumpConfig writes them back under the
 * names the reader looks for.
 */
namespace Telviro.Common.CommonControls.Config
{
    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Configuration of a labelled edit field: position, size, state, label, label width and
    /// the read-only flag.
    /// </summary>
    public class CControlCfg_Edit : CControlCfg_Control
    {
        #region Pola

        private readonly int m_nLabelWidth;

        private readonly bool m_bReadOnly;

        #endregion Pola

        #region Konstruktor

        public CControlCfg_Edit(CXMLConfigEx i_oConfig, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel, int i_nLabelWidth, bool i_bReadOnly)
            : base(i_oConfig, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, i_sLabel)
        {
            // When the node has no labelWidth attribute the passed width is kept, so the code's
            // defaults hold until the configuration overrides them.
            m_nLabelWidth = i_oConfig.GetInt_Optional("@labelWidth", i_nLabelWidth);
            m_bReadOnly = i_oConfig.GetBool_Optional("@readOnly", i_bReadOnly);
        }

        public CControlCfg_Edit(string i_sName, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel, int i_nLabelWidth, bool i_bReadOnly)
            : base(i_sName, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, i_sLabel)
        {
            m_nLabelWidth = i_nLabelWidth;
            m_bReadOnly = i_bReadOnly;
        }

        #endregion Konstruktor

        #region Właściwości

        public int p_nLabelWidth
        {
            get { return m_nLabelWidth; }
        }

        #endregion Właściwości

        #region Metody

        protected internal override void DumpConfig(CXMLConfigEx io_oConfig)
        {
            base.DumpConfig(io_oConfig);
            // Written without the "@" that the reading constructor uses in its attribute path, so
            // a dumped node reads back to the same values.
            io_oConfig.SetAttribute("labelWidth", m_nLabelWidth);
            io_oConfig.SetAttribute("readOnly", m_bReadOnly);
        }

        #endregion Metody
    }
}
