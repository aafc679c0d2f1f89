/*
 * Tests of the text field and its inner core: the core's own validation, a required rule set while
 * the field is hidden, and typing into the inner box after the field type was switched away and
 * back to text.
 */
using System.Windows.Forms;
using Telviro.Common.CommonControls.Controls;
using Xunit;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// The text field and its inner field: validation of the inner field, the required rule of a
    /// field shown again, and typing after the field type was switched and back.
    /// </summary>
    public class CTextFieldTests
    {
        [Fact]
        public void InnerField_Validation_ReturnsNoMessage()
        {
            using (Form frmForm = new Form())
            {
                // The core is placed alone on the form, outside a CTextField, with no rule set.
                CTextFieldCore txtCore = new CTextFieldCore();
                frmForm.Controls.Add(txtCore);

                Assert.Null(txtCore.Validation());
            }
        }

        [Fact]
        public void RequiredSetWhileHidden_FieldShownAgain_ReportsAnEmptyValue()
        {
            using (Form frmForm = new Form())
            {
                CTextField txtField = CControlsOnFormTests.NewTextField(frmForm, "txtCode", null, null);
                // Required is set between hiding and showing, so the test covers the flag
                // surviving the field being shown again.
                txtField.Visible = false;
                txtField.p_bRequiredValue = true;
                txtField.Visible = true;

                Assert.True(txtField.p_bRequiredValue);
                Assert.Equal("Field 'txtCode': \nA value is required.", txtField.Validation());
            }
        }

        [Theory]
        [InlineData(ETextFieldType.eDate)]
        [InlineData(ETextFieldType.eCheck)]
        public void TypeSwitchedAndBack_TypedText_ReachesTheField(ETextFieldType i_eOtherType)
        {
            using (Form frmForm = new Form())
            {
                CTextField txtField = CControlsOnFormTests.NewTextField(frmForm, "txtCode", null, null);
                txtField.p_eTextFieldType = i_eOtherType;
                // After switching away and back, typing into the eText inner box must still reach
                // the field, as one TextChanged and the same text.
                txtField.p_eTextFieldType = ETextFieldType.eText;
                frmForm.Show();
                int nChanges = 0;
                // Subscribed after Show, so only the change made below is counted.
                txtField.TextChanged += delegate { nChanges++; };

                CControlsOnFormTests.FindTextBox(txtField, "CTextBoxCore").Text = "abc";

                Assert.Equal(1, nChanges);
                Assert.Equal("abc", txtField.Text);
            }
        }
    }
}
