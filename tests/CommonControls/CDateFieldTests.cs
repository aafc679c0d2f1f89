/*
 * Tests of the masked (eDateEx) and plain (eDate) date types of the text field, under the
 * invariant culture. The constructor switches the thread culture and creates one masked field for
 * each test. Dispose disposes the form and then restores the culture. Tests set text either on the
 * inner CMaskedTextBox or on the field itself, and compare what the inner box shows with what the
 * field reads back.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Telviro.Common.CommonControls.Controls;
using Xunit;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// The masked date field (CTextField of type eDateEx): text set or typed into its mask
    /// ("MM/dd/yyyy" in the invariant culture) and the value it reads back; and the plain date
    /// field (eDate).
    /// </summary>
    public class CDateFieldTests : IDisposable
    {
        /// <summary>
        /// Saved before the constructor changes the culture, so Dispose can put the runner's
        /// culture back.
        /// </summary>
        private readonly CultureInfo m_oCulture = Thread.CurrentThread.CurrentCulture;
        private readonly Form m_frmForm = new Form();
        private readonly CTextField m_txtDate;

        public CDateFieldTests()
        {
            // Set before the field is created, so the field is built under the invariant culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            m_txtDate = CControlsOnFormTests.NewTextField(m_frmForm, "txtDate", null, null);
            m_txtDate.p_eTextFieldType = ETextFieldType.eDateEx;
        }

        public void Dispose()
        {
            m_frmForm.Dispose();
            Thread.CurrentThread.CurrentCulture = m_oCulture;
        }

        /// <summary>
        /// Typed characters fill the mask left to right. A whole, valid date reads back as the
        /// parsed DateTime's ToString; anything else reads back as the raw mask text. Example:
        /// "1225" leaves "12/25/____", and "02292023" fills the mask but 2023 has no February 29,
        /// so the raw text is returned. In the last row the fifth year digit is dropped by the mask
        /// and the row is expected to be invalid.
        /// </summary>
        [Theory]
        [InlineData("12252023", "12/25/2023", true)]
        [InlineData("02292024", "02/29/2024", true)]
        [InlineData("13452023", "13/45/2023", false)]
        [InlineData("02292023", "02/29/2023", false)]
        [InlineData("1225", "12/25/____", false)]
        [InlineData("12/25/17521", "12/25/1752", false)]
        public void TypedDigits_FillTheMask_AndOnlyAWholeValidDateReadsAsADate(string i_sTyped, string i_sShown, bool i_bValid)
        {
            TextBox txtMasked = CControlsOnFormTests.FindTextBox(m_txtDate, "CMaskedTextBox");
            txtMasked.Text = i_sTyped;

            Assert.Equal(i_sShown, txtMasked.Text);
            // Uses the current culture's default DateTime format, which is the invariant one while
            // the test runs.
            string sExpected = i_bValid
                ? DateTime.ParseExact(i_sShown, "MM/dd/yyyy", CultureInfo.InvariantCulture).ToString()
                : i_sShown;
            Assert.Equal(sExpected, m_txtDate.Text);
        }

        [Fact]
        public void EmptyMask_ReadsAsNoValue()
        {
            m_txtDate.Text = "";

            // An empty value shows the bare mask but reads back as an empty string.
            Assert.Equal("__/__/____", CControlsOnFormTests.FindTextBox(m_txtDate, "CMaskedTextBox").Text);
            Assert.Equal("", m_txtDate.Text);
        }

        [Fact]
        public void SetText_TakesAParsableDate_AndIgnoresOtherText()
        {
            // A parsable text is shown in the mask without its time. The unparsable text that
            // follows leaves the earlier date in place.
            m_txtDate.Text = "2024-03-07 10:30";
            Assert.Equal("03/07/2024", CControlsOnFormTests.FindTextBox(m_txtDate, "CMaskedTextBox").Text);

            m_txtDate.Text = "not a date";
            Assert.Equal(new DateTime(2024, 3, 7).ToString(), m_txtDate.Text);
        }

        [Fact]
        public void DateField_ShowsTheDateInItsFormat_AndClearsOnTextItCannotParse()
        {
            // The plain date field shows a long date in its inner box but reads back as
            // MM/dd/yyyy. Text it cannot parse clears both.
            CTextField txtDate = CControlsOnFormTests.NewTextField(m_frmForm, "txtPlain", null, null);
            txtDate.p_eTextFieldType = ETextFieldType.eDate;
            TextBox txtShown = CControlsOnFormTests.FindTextBox(txtDate, "CTextBoxCore");

            txtDate.Text = "2024-03-07";
            Assert.Equal("Thursday, 07 March 2024", txtShown.Text);
            Assert.Equal("03/07/2024", txtDate.Text);

            txtDate.Text = "not a date";
            Assert.Equal("", txtShown.Text);
            Assert.Equal("", txtDate.Text);
        }
    }
}
