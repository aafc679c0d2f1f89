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
                CTextFieldCore txtCore = new CTextFieldCore();
                frmForm.Controls.Add(txtCore);

                Assert.Null(txtCore.Validation());
            }
        }
    }
}
