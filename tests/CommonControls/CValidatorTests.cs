/*
 * Tests of the validation rules and their message texts. In the text field tests, Validation is
 * expected to return null for a valid value. Otherwise it returns "Field '<label>': ", a newline,
 * and the message. The grid tests bind a one-column CODES table through NewUniqueGrid, whose NAME
 * column is checked for unique values, and read both Validation and the error of each row.
 */
using System.Data;
using System.Windows.Forms;
using Telviro.Common.CommonControls.Controls;
using Xunit;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// The required, regular-expression and unique-value rules of the fields and the grid, and
    /// the messages they return.
    /// </summary>
    public class CValidatorTests
    {
        /// <summary>
        /// Default messages, expected whenever a rule is given no message of its own.
        /// </summary>
        private const string def_sRequired = "A value is required.";
        private const string def_sRegEx = "The value does not have the required form.";
        private const string def_sUnique = "The value is already used in another row.";

        /// <summary>
        /// Only empty text fails the required rule; a single space counts as a value, and without
        /// the flag empty text passes.
        /// </summary>
        [Theory]
        [InlineData("", true, "Field 'txtCode': \n" + def_sRequired)]
        [InlineData(" ", true, null)]
        [InlineData("", false, null)]
        public void TextField_RequiredValue_ReportsAnEmptyValue(string i_sText, bool i_bRequired, string i_sExpected)
        {
            using (Form frmForm = new Form())
            {
                CTextField txtField = CControlsOnFormTests.NewTextField(frmForm, "txtCode", null, null);
                txtField.p_bRequiredValue = i_bRequired;
                txtField.Text = i_sText;

                Assert.Equal(i_sExpected, txtField.Validation());
            }
        }

        /// <summary>
        /// The pattern is checked on non-empty text only: empty passes, although ^[0-9]+$ does not
        /// match it. A null message falls back to def_sRegEx, while a given message replaces it.
        /// </summary>
        [Theory]
        [InlineData("123", null, null)]
        [InlineData("", null, null)]
        [InlineData("12a", null, "Field 'txtCode': \n" + def_sRegEx)]
        [InlineData("x12", "Digits only", "Field 'txtCode': \nDigits only")]
        public void TextField_RegularExpression_ChecksNonEmptyText(string i_sText, string i_sMessage, string i_sExpected)
        {
            using (Form frmForm = new Form())
            {
                CTextField txtField = CControlsOnFormTests.NewTextField(frmForm, "txtCode", null, null);
                txtField.SetRegExValidation("^[0-9]+$", i_sMessage);
                txtField.Text = i_sText;

                Assert.Equal(i_sExpected, txtField.Validation());
            }
        }

        private static CDataGrid NewUniqueGrid(Form io_frmForm, CControlsOnFormTests.CDataSource i_oSource, bool i_bRequired)
        {
            CDataGrid dgrGrid = CControlsOnFormTests.NewGrid(io_frmForm, "CODES");
            // This style call takes the longer argument list; the tests below expect it to check
            // NAME for unique values. i_bRequired is passed where the other grids pass the
            // required flag.
            dgrGrid.SetColumnStyle("NAME", "Name", "", 100, false, false, true, HorizontalAlignment.Left,
                CDataGridTableStyleEx.EDataGridColumnType.eText, "CODES", "NAME", i_bRequired, null, false, "", "",
                null, true, null, null, null, 0);
            dgrGrid.ApplyColumnStyles();
            dgrGrid.Bind(i_oSource);
            return dgrGrid;
        }

        [Fact]
        public void Grid_UniqueValue_MarksCaseInsensitiveRepeatsButNotTheFirstOrEmptyRows()
        {
            using (Form frmForm = new Form())
            {
                CControlsOnFormTests.CDataSource oSource = new CControlsOnFormTests.CDataSource();
                // Rows: abc, null, ABC, x, null, Abc. Compared without case, ABC and Abc repeat
                // abc. The first occurrence and the two empty rows carry no error.
                DataTable dtCodes = CControlsOnFormTests.AddTable(oSource, "CODES", "abc", null, "ABC", "x", null, "Abc");
                CDataGrid dgrGrid = NewUniqueGrid(frmForm, oSource, false);

                Assert.Equal("Field 'CODES.NAME': \n" + def_sUnique, dgrGrid.Validation());
                string[] sarrErrors = new string[dtCodes.Rows.Count];
                for (int i = 0; i < sarrErrors.Length; i++)
                {
                    sarrErrors[i] = dtCodes.Rows[i].GetColumnError("NAME");
                }
                // By row, only rows 2 and 5 carry def_sUnique.
                Assert.Equal(new[] { "", "", def_sUnique, "", "", def_sUnique }, sarrErrors);

                // Once the repeats hold distinct values, a second Validation returns null and
                // clears row 5's earlier error, so errors are worked out again on each call.
                dtCodes.Rows[2]["NAME"] = "abd";
                dtCodes.Rows[5]["NAME"] = "abe";
                Assert.Null(dgrGrid.Validation());
                Assert.Equal("", dtCodes.Rows[5].GetColumnError("NAME"));
            }
        }

        [Fact]
        public void Grid_MissingRequiredValue_IsReportedOnceAndSkipsTheUniqueCheck()
        {
            using (Form frmForm = new Form())
            {
                CControlsOnFormTests.CDataSource oSource = new CControlsOnFormTests.CDataSource();
                // Rows: abc, null, ABC, null. With the required flag on, the required message is
                // returned instead of the unique one, and row 2 (ABC) gets no unique error.
                DataTable dtCodes = CControlsOnFormTests.AddTable(oSource, "CODES", "abc", null, "ABC", null);
                CDataGrid dgrGrid = NewUniqueGrid(frmForm, oSource, true);

                Assert.Equal("Field 'CODES.NAME': \n" + def_sRequired, dgrGrid.Validation());
                // The row error starts with a newline before the message.
                Assert.Equal("\n" + def_sRequired, dtCodes.Rows[3].GetColumnError("NAME"));
                Assert.Equal("", dtCodes.Rows[2].GetColumnError("NAME"));
            }
        }
    }
}
