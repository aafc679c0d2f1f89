using System.Windows.Forms;
using System.Drawing;

using Telviro.Common.CommonControls.Base;



namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Inner check box editor; the alignment property hangs together with the mirrored setting.
    /// </summary>
    internal interface IInnerCheckBoxCore : IInnerControlCore
    {
        bool p_bThreeStateCheckBox { get; set; }

        /// <summary> 
        /// Synchron mit m_bMirroredCheckBox
        /// </summary>
        ContentAlignment p_eCheckBoxAlign { get; set; } // hangs together with m_bMirroredCheckBox
    }

}
