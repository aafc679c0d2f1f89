/*
 * Holds a group box configuration that adds nothing to the common control settings: both
 * constructors only pass their arguments to the base, one reading overrides from a configuration
 * node, the other taking a name and the values as given.
 */
namespace Telviro.Common.CommonControls.Config
{
    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Configuration of a group box: position, size, state and label.
    /// </summary>
    public class CControlCfg_GroupBox : CControlCfg_Control
    {
        #region Konstruktor

        public CControlCfg_GroupBox(CXMLConfigEx i_oConfig, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                    int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel)
            : base(i_oConfig, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, i_sLabel)
        {
        }

        /// <summary>
        /// No node is involved here, so the values are used unchanged.
        /// </summary>
        public CControlCfg_GroupBox(string i_sName, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                    int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sLabel)
            : base(i_sName, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, i_sLabel)
        {
        }

        #endregion Konstruktor
    }
}
