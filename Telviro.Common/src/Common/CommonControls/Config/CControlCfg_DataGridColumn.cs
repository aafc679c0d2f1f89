/*
 * Holds one column's settings next to the name, enabled, visible and description of
 * CControlCfg_Common. The reading constructor takes each attribute of the column's node and falls
 * back to the passed value when the attribute is missing or unreadable. The writing constructor
 * keeps the given values. DumpConfig writes them as attributes of a "column" element, which
 * DumpConfigToXml names through p_sNodeName and CControlCfg_DataGrid creates with def_sNodeName.
 */
namespace Telviro.Common.CommonControls.Config
{
    using System.Windows.Forms;

    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Configuration of one grid column: editable (enabled), visible, width, null text, position
    /// (-1: keep the current one), alignment, header label and whether a dictionary value is
    /// obligatory.
    /// </summary>
    public class CControlCfg_DataGridColumn : CControlCfg_Common
    {
        /// <summary>
        /// Element name of a column inside the grid's element.
        /// </summary>
        public const string def_sNodeName = "column";

        #region Pola

        private readonly int m_nSizeW;

        private readonly string m_sNullText;

        private readonly int m_nIndex;

        private readonly HorizontalAlignment m_eColumnAlign;

        private readonly string m_sLabel;

        private readonly bool m_bDictionaryObligatory;

        #endregion Pola

        #region Konstruktor

        public CControlCfg_DataGridColumn(CXMLConfigEx i_oConfig, bool i_bEnabled, bool i_bVisible, int i_nWidth, string i_sDescription,
                                          string i_sNullText, int i_nIndex, HorizontalAlignment i_eAlign, string i_sLabel,
                                          bool i_bDictionaryObligatory)
            : base(i_oConfig, i_bEnabled, i_bVisible, i_sDescription)
        {
            m_nSizeW = i_oConfig.GetInt_Optional("@width", i_nWidth);
            m_sNullText = i_oConfig.GetString_Optional("@nullText", i_sNullText);
            m_nIndex = i_oConfig.GetInt_Optional("@index", i_nIndex);
            // The name is case-sensitive: align="Center" gives Center, while "center" keeps
            // i_eAlign. A number is accepted only if it is a defined value, so "2" gives Center
            // and "7" keeps the default.
            m_eColumnAlign = i_oConfig.GetEnum_Optional("@align", i_eAlign);
            m_sLabel = i_oConfig.GetString_Optional("@label", i_sLabel);
            // Unlike the other values, this one has no property; it is only carried from the node
            // or the constructor to DumpConfig.
            m_bDictionaryObligatory = i_oConfig.GetBool_Optional("@dictionaryObligatory", i_bDictionaryObligatory);
        }

        public CControlCfg_DataGridColumn(string i_sName, bool i_bEnabled, bool i_bVisible, int i_nWidth, string i_sDescription,
                                          string i_sNullText, int i_nIndex, HorizontalAlignment i_eAlign, string i_sLabel,
                                          bool i_bDictionaryObligatory)
            : base(i_sName, i_bEnabled, i_bVisible, i_sDescription)
        {
            m_nSizeW = i_nWidth;
            m_sNullText = i_sNullText;
            m_nIndex = i_nIndex;
            m_eColumnAlign = i_eAlign;
            m_sLabel = i_sLabel;
            m_bDictionaryObligatory = i_bDictionaryObligatory;
        }

        #endregion Konstruktor

        #region Właściwości

        public int p_nSizeW
        {
            get { return m_nSizeW; }
        }

        public string p_sNullText
        {
            get { return m_sNullText; }
        }

        public int p_nIndex
        {
            get { return m_nIndex; }
        }

        public HorizontalAlignment p_eColumnAlign
        {
            get { return m_eColumnAlign; }
        }

        public string p_sLabel
        {
            get { return m_sLabel; }
        }

        /// <summary>
        /// Makes DumpConfigToXml on a single column write a "column" root element instead of
        /// "control".
        /// </summary>
        protected override string p_sNodeName
        {
            get { return def_sNodeName; }
        }

        #endregion Właściwości

        #region Metody

        protected internal override void DumpConfig(CXMLConfigEx io_oConfig)
        {
            base.DumpConfig(io_oConfig);
            io_oConfig.SetAttribute("width", m_nSizeW);
            io_oConfig.SetAttribute("nullText", m_sNullText);
            io_oConfig.SetAttribute("index", m_nIndex);
            // Convert.ToString writes the enum by its name, for example "Right", which
            // GetEnum_Optional reads back to the same value.
            io_oConfig.SetAttribute("align", m_eColumnAlign);
            io_oConfig.SetAttribute("label", m_sLabel);
            // The flag is written as "True" or "False", which bool.TryParse reads back when the
            // layout is loaded again.
            io_oConfig.SetAttribute("dictionaryObligatory", m_bDictionaryObligatory);
        }

        #endregion Metody
    }
}
