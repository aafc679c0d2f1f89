/*
 * Tests the tab order that Tab and Shift+Tab give inside a text field. CKeyTextField exposes the
 * protected ProcessCmdKey, so the test can press keys without a keyboard. The test builds a form
 * with a nested panel, presses Tab four times starting from the first field, and records which
 * field gets focus each time. It then presses Shift+Tab once from the first field.
 */
using System.Windows.Forms;
using Telviro.Common.CommonControls.Controls;
using Xunit;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// Tab and Shift+Tab in a CTextField move focus in the form-wide tab order of
    /// CTabIndexManager: depth first by TabIndex, skipping disabled controls, wrapping round.
    /// </summary>
    public class CTabIndexManagerTests
    {
        private class CKeyTextField : CTextField
        {
            public void Press(Keys i_eKeys)
            {
                // An empty message is passed; the key data alone carries Tab or Shift+Tab.
                Message oMessage = new Message();
                ProcessCmdKey(ref oMessage, i_eKeys);
            }
        }

        private static CKeyTextField Add(Control io_ctrParent, string i_sName, int i_nTabIndex, int i_nTop)
        {
            CKeyTextField txtField = new CKeyTextField();
            txtField.Name = i_sName;
            txtField.TabIndex = i_nTabIndex;
            txtField.Top = i_nTop;
            io_ctrParent.Controls.Add(txtField);
            return txtField;
        }

        [Fact]
        public void Tab_FollowsNestedTabIndexOrder_SkipsDisabled_AndWraps()
        {
            using (Form frmForm = new Form())
            {
                // The panel has TabIndex 1, so its children come between first (0) and last (10),
                // even though innerB has 9.
                Panel pnlInner = new Panel { TabIndex = 1, Top = 60, Height = 120 };
                frmForm.Controls.Add(pnlInner);
                CKeyTextField txtFirst = Add(frmForm, "first", 0, 0);
                CKeyTextField txtLast = Add(frmForm, "last", 10, 30);
                CKeyTextField txtInnerB = Add(pnlInner, "innerB", 9, 0);
                CKeyTextField txtInnerA = Add(pnlInner, "innerA", 2, 30);
                // The disabled field with TabIndex 5 falls between innerA (2) and innerB (9) and
                // must be skipped.
                CKeyTextField txtOff = Add(pnlInner, "off", 5, 60);
                txtOff.Enabled = false;
                frmForm.Show();
                Application.DoEvents();

                string sOrder = "";
                CKeyTextField txtCurrent = txtFirst;
                for (int i = 0; i < 4; i++)
                {
                    txtCurrent.Press(Keys.Tab);
                    // Focus may land on an inner control of a field, and then that control's
                    // parent is the field.
                    txtCurrent = (CKeyTextField)(frmForm.ActiveControl is CKeyTextField ? frmForm.ActiveControl : frmForm.ActiveControl.Parent);
                    sOrder += txtCurrent.Name + " ";
                }
                // Shift+Tab from first wraps back round to last.
                txtFirst.Press(Keys.Shift | Keys.Tab);

                // Trace: from first into the panel, by TabIndex innerA (2), then innerB (9),
                // skipping off; then last (10); then a wrap to first.
                Assert.Equal("innerA innerB last first", sOrder.Trim());
                Assert.True(txtLast.Focused);
            }
        }
    }
}
