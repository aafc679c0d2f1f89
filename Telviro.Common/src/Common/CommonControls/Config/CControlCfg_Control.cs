/*
 * Adds x, y, width, height and label to the name, enabled, visible and description that
 * CControlCfg_Common handles. The reading constructors take each value from the node's attribute
 * and fall back to the passed value when the attribute is missing or not a whole number. The
 * writing constructor stores the values as given. DumpConfig writes the base attributes first and
 * then these five, all on the same element.
 */
namespace Telviro.Common.CommonControls.Config
{
    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Configuration of a positioned control: location and size, and the label of the controls
    /// that have one.
    /// </summary>
    public class CControlCfg_Control : CControlCfg_Common
    {
        #region Pola

        private readonly int m_nLocationX;

        private readonly int m_nLocationY;

        private readonly int m_nSizeW;

        private readonly int m_nSizeH;

        private readonly string m_sLabel;

        #endregion Pola

        #region Konstruktor

        /// <summary>
        /// The public reading form takes no label and passes null, so only a "label" attribute in
        /// the node gives one.
        /// </summary>
        public CControlCfg_Control(CXMLConfigEx i_oConfig, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                   int i_nSizeW, int i_nSizeH, string i_sDescription)
            : this(i_oConfig, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, null)
        {
        }

        /// <summary>
        /// Reads a labelled control.
        /// </summary>
        protected CControlCfg_Control(CXMLConfigEx i_oConfig, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                      int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel)
            : base(i_oConfig, i_bEnabled, i_bVisible, i_sDescription)
        {
            // Attributes are parsed with the invariant culture. For example, width="12.5" or
            // width="abc" fails to parse, and i_nSizeW is kept.
            m_nLocationX = i_oConfig.GetInt_Optional("@x", i_nLocationX);
            m_nLocationY = i_oConfig.GetInt_Optional("@y", i_nLocationY);
            m_nSizeW = i_oConfig.GetInt_Optional("@width", i_nSizeW);
            m_nSizeH = i_oConfig.GetInt_Optional("@height", i_nSizeH);
            m_sLabel = i_oConfig.GetString_Optional("@label", i_sLabel);
        }

        protected CControlCfg_Control(string i_sName, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                      int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel)
            : base(i_sName, i_bEnabled, i_bVisible, i_sDescription)
        {
            m_nLocationX = i_nLocationX;
            m_nLocationY = i_nLocationY;
            m_nSizeW = i_nSizeW;
            m_nSizeH = i_nSizeH;
            m_sLabel = i_sLabel;
        }

        #endregion Konstruktor

        #region Właściwości

        public int p_nLocationX
        {
            get { return m_nLocationX; }
        }

        public int p_nLocationY
        {
            get { return m_nLocationY; }
        }

        public int p_nSizeW
        {
            get { return m_nSizeW; }
        }

        public int p_nSizeH
        {
            get { return m_nSizeH; }
        }

        public string p_sLabel
        {
            get { return m_sLabel; }
        }

        #endregion Właściwości

        #region Metody

        protected internal override void DumpConfig(CXMLConfigEx io_oConfig)
        {
            base.DumpConfig(io_oConfig);
            io_oConfig.SetAttribute("x", m_nLocationX);
            io_oConfig.SetAttribute("y", m_nLocationY);
            io_oConfig.SetAttribute("width", m_nSizeW);
            io_oConfig.SetAttribute("height", m_nSizeH);
            // SetAttribute skips null, so a control without a label gets no label attribute. The
            // four numbers are always written, 0 included.
            io_oConfig.SetAttribute("label", m_sLabel);
        }

        #endregion Metody
    }
}
