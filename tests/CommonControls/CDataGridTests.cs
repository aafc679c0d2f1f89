/*
 * Tests of the grid wrapper on a shown form. NewBoundGrid builds a three-column table and a styled
 * grid bound to it, with insert mode allowed. FindGrid digs out the inner WinForms DataGrid, so
 * the tests can read its table style, its data source and its current row. The tests cover moving
 * a column, changing the sort mode while in insert mode, toggling a bool cell by row number, and
 * the column dialog's Apply taking the label text.
 */
using System.Data;
using System.Windows.Forms;
using Telviro.Common.CommonControls;
using Telviro.Common.CommonControls.Controls;
using Xunit;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// The grid control, its column styles and its column dialog, on a shown form.
    /// </summary>
    public class CDataGridTests
    {
        /// <summary>
        /// A shown grid over a table LIST with the columns A, B (short) and C and two rows, each
        /// column with its style.
        /// </summary>
        private static CDataGrid NewBoundGrid(Form io_frmForm)
        {
            CControlsOnFormTests.CDataSource oSource = new CControlsOnFormTests.CDataSource();
            DataTable dtTable = new DataTable("LIST");
            dtTable.Columns.Add("A", typeof(string));
            dtTable.Columns.Add("B", typeof(short));
            dtTable.Columns.Add("C", typeof(string));
            // Column B is a short holding 0 in both rows, so a toggle shows up as the value 1.
            dtTable.Rows.Add("a0", (short)0, "c0");
            dtTable.Rows.Add("a1", (short)0, "c1");
            dtTable.AcceptChanges();
            oSource.m_dsData.Tables.Add(dtTable);

            CDataGrid dgrGrid = CControlsOnFormTests.NewGrid(io_frmForm, "LIST");
            foreach (string sColumn in new string[] { "A", "B", "C" })
            {
                // Only B gets the bool column type; A and C are text, and each style maps to the
                // field of LIST with the same name.
                dgrGrid.SetColumnStyle(sColumn, sColumn, "", 60, false, false, true, HorizontalAlignment.Left,
                    sColumn == "B" ? CDataGridTableStyleEx.EDataGridColumnType.eBool : CDataGridTableStyleEx.EDataGridColumnType.eText,
                    "LIST", sColumn, false, null, false, "", "");
            }
            // Insert mode is allowed before the styles are applied and the grid is bound; the sort
            // mode test switches into it later.
            dgrGrid.p_bAllowInsertMode = true;
            dgrGrid.ApplyColumnStyles();
            dgrGrid.Bind(oSource);
            io_frmForm.Show();
            Application.DoEvents();
            return dgrGrid;
        }

        private static DataGrid FindGrid(Control i_ctrParent)
        {
            foreach (Control ctrChild in i_ctrParent.Controls)
            {
                // The first DataGrid in depth-first order is taken as the wrapper's inner grid,
                // whatever its type name.
                DataGrid dgrGrid = ctrChild as DataGrid ?? FindGrid(ctrChild);
                if (dgrGrid != null)
                {
                    return dgrGrid;
                }
            }
            return null;
        }

        private static string ColumnOrder(CDataGrid i_dgrGrid)
        {
            string sOrder = "";
            // Reads the first table style only; the mapping names are joined, so "ABC" is the
            // starting order.
            foreach (DataGridColumnStyle oColumn in FindGrid(i_dgrGrid).TableStyles[0].GridColumnStyles)
            {
                sOrder += oColumn.MappingName;
            }
            return sOrder;
        }

        /// <summary>
        /// SetColumnIndex moves one column to a zero-based place and shifts the others, like a
        /// remove and insert on a list. Example: from ABC, moving A to 2 removes A (BC) and inserts
        /// it at 2, giving BCA; moving B to 1 leaves ABC.
        /// </summary>
        [Theory]
        [InlineData("A", 1, "BAC")]
        [InlineData("A", 2, "BCA")]
        [InlineData("B", 2, "ACB")]
        [InlineData("C", 0, "CAB")]
        [InlineData("B", 1, "ABC")]
        public void SetColumnIndex_PutsTheColumnAtTheGivenPlace(string i_sColumn, int i_nIndex, string i_sOrder)
        {
            using (Form frmForm = new Form())
            {
                CDataGrid dgrGrid = NewBoundGrid(frmForm);

                dgrGrid.SetColumnIndex(i_sColumn, i_nIndex);

                Assert.Equal(i_sOrder, ColumnOrder(dgrGrid));
            }
        }

        [Fact]
        public void SortMode_SetInInsertMode_KeepsTheOneInsertColumn()
        {
            using (Form frmForm = new Form())
            {
                CDataGrid dgrGrid = NewBoundGrid(frmForm);
                // Default attributes are read before the mode change. Insert mode then adds the
                // sm_sInsertColumn column to the bound table, which the assert confirms.
                dgrGrid.RetrieveDefaultAttribs();
                dgrGrid.ChangeMode(CDataGrid.sm_nInsertMode);
                DataTable dtTable = ((DataView)FindGrid(dgrGrid).DataSource).Table;
                Assert.True(dtTable.Columns.Contains(CDataGrid.sm_sInsertColumn));
                int nColumns = dtTable.Columns.Count;

                // Changing the sort mode must neither add a second insert column nor drop the
                // existing one, so the column count stays the same.
                dgrGrid.p_eSortMode = CControlsExEnum.EDataGridSortMode.eDisabled;

                Assert.Equal(nColumns, dtTable.Columns.Count);
                Assert.True(dtTable.Columns.Contains(CDataGrid.sm_sInsertColumn));
            }
        }

        [Fact]
        public void BoolColumn_ChangeState_TogglesTheGivenRow_NotTheCurrentOne()
        {
            using (Form frmForm = new Form())
            {
                CDataGrid dgrGrid = NewBoundGrid(frmForm);
                DataGrid dgrInner = FindGrid(dgrGrid);
                DataTable dtTable = ((DataView)dgrInner.DataSource).Table;
                // The current row is 0, so toggling row 1 shows that the argument, not the current
                // row, picks the cell.
                Assert.Equal(0, dgrInner.CurrentRowIndex);

                ((CDataGridBoolColumn)dgrInner.TableStyles[0].GridColumnStyles["B"]).ChangeState(1);

                // Row 0 is untouched at 0, and row 1 went from 0 to 1.
                Assert.Equal((short)0, dtTable.Rows[0]["B"]);
                Assert.Equal((short)1, dtTable.Rows[1]["B"]);
            }
        }

        [Fact]
        public void ColumnConfigForm_Apply_ReturnsTheLabelTypedWithoutAKeyRelease()
        {
            using (Form frmForm = new Form())
            {
                CDataGrid dgrGrid = NewBoundGrid(frmForm);
                // The dialog gets the style of column A and an old label, and is shown and pumped
                // once. The label box is then set directly, with no key event, before Apply is
                // clicked.
                using (CDataGridColumnConfigForm frmConfig = new CDataGridColumnConfigForm())
                {
                    frmConfig.p_oStyle = (IDataGridColumnStyleCommon)FindGrid(dgrGrid).TableStyles[0].GridColumnStyles["A"];
                    frmConfig.p_sColumnLabel = "Old";
                    frmConfig.Show();
                    Application.DoEvents();

                    frmConfig.Controls["m_txtLabel"].Text = "Pasted";
                    ((Button)frmConfig.Controls["m_btnApply"]).PerformClick();

                    Assert.Equal("Pasted", frmConfig.p_sColumnLabel);
                }
            }
        }
    }
}
