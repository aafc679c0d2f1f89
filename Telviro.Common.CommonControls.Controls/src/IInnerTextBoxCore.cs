/*
 * Text-box members of an inner control: format, password character, length limit, border,
 * alignment, colours and selection range. It also declares methods for key processing, starting an
 * edit from a dialog key or character, setting text, detecting text changes, and building a
 * display value from an element id and a value.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Telviro.Common.CommonControls.Controls
{
    internal interface IInnerTextBoxCore : IInnerControlCore
    {
        #region Properties

        string p_sFormat { get; set; }
        char p_cPasswordChar { get; set; }
        int p_nMaxLength { get; set; }
        BorderStyle p_eBorderStyle { get; set; }
        HorizontalAlignment p_eTextAlign { get; set; }
        Color BackColor { get; set; }
        Color ForeColor { get; set; }

        string GetDisplayValue(string i_sElementId, string i_sValue);

        #region wrapping inner properties
        int p_nSelectionStart { get; set; }
        int p_nSelectionLength { get; set; }
        #endregion

        #endregion Properties

        #region Methods

        #region dict
        bool ProcessKey(char i_cCharCode);
        bool BeginEdit_DialogKey(Keys i_eKey);

        bool BeginEdit_DialogChar(char i_cKey);

        void SetText(string i_sValue);

        bool HasTextChanged();
        #endregion

        #endregion Methods
    }
}
