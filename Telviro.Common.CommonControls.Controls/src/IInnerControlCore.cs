/*
 * Wrapped members shared by inner controls: text, read-only flag, read-only display and selected
 * values, and focus state.
 */
using System.Windows.Forms;

namespace Telviro.Common.CommonControls.Controls
{
    internal interface IInnerControlCore
    {
        #region properties

        #region wrapping properties
        string Text { get; set; }

        bool p_bReadOnly { get; set; }

        object p_oDisplayValue { get; }

        object p_oSelectedValue { get; }

        bool Focused { get; }
        #endregion
        #endregion properties
    }
}
