/*
 * Holds a radio button configuration: the common control settings plus where the check mark sits.
 * The alignment is read from a checkAlign attribute over the passed default, or taken as given,
 * and DumpConfig writes it after the base attributes.
 */
namespace Telviro.Common.CommonControls.Config
{
    using System.Drawing;

    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Configuration of a radio button: position, size, state, label and check alignment.
    /// </summary>
    public class CControlCfg_RadioButton : CControlCfg_Control
    {
        #region Pola

        private readonly ContentAlignment m_eCheckAlign;

        #endregion Pola

        #region Konstruktor

        public CControlCfg_RadioButton(CXMLConfigEx i_oConfig, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                       int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel, ContentAlignment i_eCheckAlign)
            : base(i_oConfig, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, i_sLabel)
        {
            // The passed alignment is the default for a node without checkAlign, so a partial
            // configuration keeps the code's layout.
            m_eCheckAlign = i_oConfig.GetEnum_Optional("@checkAlign", i_eCheckAlign);
        }

        public CControlCfg_RadioButton(string i_sName, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                       int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel, ContentAlignment i_eCheckAlign)
            : base(i_sName, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, i_sLabel)
        {
            m_eCheckAlign = i_eCheckAlign;
        }

        #endregion Konstruktor

        #region Metody

        protected internal override void DumpConfig(CXMLConfigEx io_oConfig)
        {
            // The base attributes go first into the same node, then checkAlign is added beside
            // them.
            base.DumpConfig(io_oConfig);
            io_oConfig.SetAttribute("checkAlign", m_eCheckAlign);
        }

        #endregion Metody
    }
}
