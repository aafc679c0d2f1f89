/*
 * End-to-end tests of the example form. Each test instance copies the layout file found next to
 * the test binaries to a temp file. It builds the form with a message channel that answers No,
 * shows the form and pumps messages. The tests then drive controls along a user's paths: mode
 * radio buttons, keys through ProcessCmdKey, mouse events on grid cells, and config dialogs caught
 * by a timer. Dispose disposes the form, turns off the static configuration flag, restores the
 * culture and deletes the temp layout, so no state passes to the next test.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Telviro.Common.CommonControls.Config;
using Telviro.Common.CommonControls.Controls;
using Telviro.Common.CommonControls.Example;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Components.Messages;
using Xunit;
using static Telviro.Tests.CommonControls.CControlsOnFormTests;

namespace Telviro.Tests.ControlsExample
{
    /// <summary>
    /// The jobs of the common controls as the example form places them: the form is built with
    /// a copy of the example's layout file and a message channel that answers No, and shown on
    /// the test display; the tests act on its controls as a user would.
    /// </summary>
    public class CControlsExampleTests : IDisposable
    {
        /// <summary>
        /// Message channel that answers No and counts the questions.
        /// </summary>
        private class CNoChannel : IMessageChannel
        {
            /// <summary>
            /// Counts every question the form asks, so a test can check that exactly one was shown.
            /// </summary>
            public int m_nAsked;

            public EMessageResponse ShowMessage(CMessage_Question i_oMessage)
            {
                m_nAsked++;
                // The answer is No for every question; the masked date test relies on it to see
                // the bad text dropped.
                return EMessageResponse.No;
            }
        }

        private readonly CultureInfo m_oCulture = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// One temp file per test instance, so tests that edit the layout or have it written back
        /// touch neither the shipped file nor each other.
        /// </summary>
        private readonly string m_sLayoutFile = Path.GetTempFileName();
        private readonly CNoChannel m_oChannel = new CNoChannel();
        private CControlsExampleForm m_frmForm;

        public CControlsExampleTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Overwrites the empty file made by GetTempFileName with the shipped layout. The form
            // is only built later, in ShowForm, so a test may edit the copy first.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                CControlsExampleEntryPoint.def_sLayoutFile), m_sLayoutFile, true);
        }

        public void Dispose()
        {
            if (m_frmForm != null)
            {
                m_frmForm.Dispose();
            }
            // Reset whether or not the test set it, so configuration mode cannot carry into the
            // next test.
            CControlCfg_Common.sp_bFormConfigActive = false;
            Thread.CurrentThread.CurrentCulture = m_oCulture;
            File.Delete(m_sLayoutFile);
        }

        #region Helpers

        private CControlsExampleForm ShowForm()
        {
            // The form reads its layout from the temp copy and asks its questions through the
            // counting channel.
            m_frmForm = new CControlsExampleForm(m_oChannel, m_sLayoutFile);
            m_frmForm.Show();
            Application.DoEvents();
            return m_frmForm;
        }

        private T Find<T>(string i_sName) where T : Control
        {
            // Searches every descendant by name and takes the first match; a name with no match
            // throws IndexOutOfRangeException on the empty array.
            return (T)m_frmForm.Controls.Find(i_sName, true)[0];
        }

        private void SetMode(string i_sRadioButton)
        {
            // The mode is changed by clicking its radio button; DoEvents lets the queued work
            // finish before the test reads any state.
            Find<CRadioButton>(i_sRadioButton).PerformClick();
            Application.DoEvents();
        }

        private DataGrid ItemsGrid()
        {
            // The items grid is on the second tab page, which is selected first so the grid is on
            // the shown page before its cells are measured or clicked.
            Find<TabControl>("m_tbcPages").SelectedIndex = 1;
            Application.DoEvents();
            // The inner grid is found by its type name CDataGridCore.
            return (DataGrid)FindByType(Find<CDataGrid>("m_dgrItems"), "CDataGridCore");
        }

        private static DataTable ItemsTable(DataGrid i_dgrGrid)
        {
            // In the example, the inner grid's data source is the DataTable itself, unlike the
            // DataView used in CDataGridTests.
            return (DataTable)i_dgrGrid.DataSource;
        }

        /// <summary>
        /// A mouse click of the left button in the middle of (or at the left edge of) a cell.
        /// </summary>
        private static void ClickCell(DataGrid i_dgrGrid, int i_nRow, string i_sColumn, bool i_bLeftEdge)
        {
            // Index of the column in the table style, which is the column number GetCellBounds
            // takes.
            int nColumn = i_dgrGrid.TableStyles[0].GridColumnStyles.IndexOf(i_dgrGrid.TableStyles[0].GridColumnStyles[i_sColumn]);
            Rectangle oCell = i_dgrGrid.GetCellBounds(i_nRow, nColumn);
            MouseEventArgs oArgs = new MouseEventArgs(MouseButtons.Left, 1,
                i_bLeftEdge ? oCell.X + 3 : oCell.X + oCell.Width / 2, oCell.Y + oCell.Height / 2, 0);
            // Focus comes first, then the protected mouse handlers are called directly through
            // reflection, down before up.
            i_dgrGrid.Focus();
            Call(i_dgrGrid, "OnMouseDown", oArgs);
            Call(i_dgrGrid, "OnMouseUp", oArgs);
            Application.DoEvents();
        }

        private static void PressKey(Control i_ctrControl, Keys i_eKey)
        {
            Message oMessage = new Message();
            // Passes an empty message and the key; the ref Message parameter gets a boxed copy
            // through Call.
            Call(i_ctrControl, "ProcessCmdKey", oMessage, i_eKey);
            Application.DoEvents();
        }

        /// <summary>
        /// Runs the action on the dialog that the opening action shows, and returns the dialog's
        /// type name.
        /// </summary>
        private static string OnDialog(Action i_delOpen, Action<Form> i_delAction)
        {
            // The forms already open are recorded, so the dialog is recognized as a modal form
            // that is not among them. The timer starts before i_delOpen because ShowDialog blocks
            // that call. The dialog's message loop still runs this thread's timer, so the tick can
            // act on the dialog and close it, and i_delOpen then returns. Because sDialog is set,
            // the action runs only once. Calling OnDialog inside an action handles a dialog opened
            // from a dialog.
            string sDialog = null;
            System.Collections.ArrayList alOpen = new System.Collections.ArrayList(Application.OpenForms);
            System.Windows.Forms.Timer tmrWait = new System.Windows.Forms.Timer();
            tmrWait.Interval = 50;
            tmrWait.Tick += delegate
            {
                foreach (Form frmOpen in Application.OpenForms)
                {
                    if (frmOpen.Modal && !alOpen.Contains(frmOpen) && sDialog == null)
                    {
                        tmrWait.Stop();
                        sDialog = frmOpen.GetType().Name;
                        i_delAction(frmOpen);
                        return;
                    }
                }
            };
            tmrWait.Start();
            i_delOpen();
            // Disposed once the opening call returns; if no modal form appeared, sDialog is still
            // null.
            tmrWait.Dispose();
            return sDialog;
        }

        /// <summary>
        /// Clicks the overlay button of the control, showing its tab page first.
        /// </summary>
        private static void ClickConfigButton(Control i_ctrControl)
        {
            // Walks up from the control and selects every tab page on the way, so a control nested
            // in pages is shown before its button is clicked.
            for (Control ctrParent = i_ctrControl; ctrParent != null; ctrParent = ctrParent.Parent)
            {
                if (ctrParent is TabPage)
                {
                    ((TabControl)ctrParent.Parent).SelectedTab = (TabPage)ctrParent;
                    Application.DoEvents();
                }
            }
            ((Button)i_ctrControl.Controls.Find("m_btnControlConfig", false)[0]).PerformClick();
        }

        /// <summary>
        /// Finds the button by name among all descendants of the dialog and clicks it.
        /// </summary>
        private static void Click(Form i_frmDialog, string i_sButton)
        {
            ((Button)i_frmDialog.Controls.Find(i_sButton, true)[0]).PerformClick();
        }

        #endregion Helpers

        [Fact]
        public void DateFields_APickFromCalendarOrPicker_IsWrittenIntoTheField()
        {
            ShowForm();
            CTextField txtDate = Find<CTextField>("m_txtDate");
            Control ctrCombo = FindByType(txtDate, "CComboBoxEx_DateTime");
            // Alt+Down is sent through the protected ProcessDialogKey to open the date pop-up.
            Call(ctrCombo, "ProcessDialogKey", Keys.Alt | Keys.Down);
            // The pop-up is looked for first among the combo's children, then among the open
            // forms.
            Form frmPopUp = (Form)FindByType(ctrCombo, "CComboBoxEx_PopUp_DateTime") ?? GetOpenForm("CComboBoxEx_PopUp_DateTime");
            MonthCalendar calCalendar = (MonthCalendar)frmPopUp.Controls[0];
            calCalendar.SetDate(new DateTime(2024, 3, 7));
            // SetDate only moves the selection; OnDateSelected is called to act as the user's
            // pick.
            Call(calCalendar, "OnDateSelected", new DateRangeEventArgs(calCalendar.SelectionStart, calCalendar.SelectionEnd));
            Application.DoEvents();

            DateTimePicker dtpPicker = (DateTimePicker)FindByType(Find<CTextField>("m_txtDateTime"), "CDateTimePickerCore");
            // Setting Value on the picker core is expected to carry the date into the field's
            // Text.
            dtpPicker.Value = new DateTime(2024, 5, 6);

            // The field's text is parsed back rather than compared as a string, while the inner
            // box shows the long format.
            Assert.Equal(new DateTime(2024, 3, 7), DateTime.Parse(txtDate.Text));
            Assert.Equal("Thursday, 07 March 2024", FindByType(txtDate, "CTextBoxCore").Text);
            Assert.Equal(new DateTime(2024, 5, 6), DateTime.Parse(Find<CTextField>("m_txtDateTime").Text));
        }

        [Fact]
        public void MaskedDateField_TextThatDoesNotParse_IsDiscardedAfterTheChannelsNo()
        {
            ShowForm();
            CTextField txtDateEx = Find<CTextField>("m_txtDateEx");
            // The form starts with this date already loaded in the masked field.
            Assert.Equal(new DateTime(2024, 1, 31), DateTime.Parse(txtDateEx.Text));

            // In the MM/dd/yyyy mask these digits give month 20, so the text cannot be parsed. Tab
            // then leaves the field, which is expected to ask the channel once and, on No, clear
            // the field.
            FindByType(txtDateEx, "CMaskedTextBox").Text = "20241345";
            PressKey(txtDateEx, Keys.Tab);

            Assert.Equal(1, m_oChannel.m_nAsked);
            Assert.Equal("", txtDateEx.Text);
        }

        [Fact]
        public void MetadataFields_TakeLabelDictionaryAndRequired_AndANewCountryClearsTheCity()
        {
            ShowForm();
            CTextField txtCountry = Find<CTextField>("m_txtCountry");
            CTextField txtCity = Find<CTextField>("m_txtCity");
            Assert.Equal("Country", txtCountry.p_sLabel);
            Assert.Equal("City", txtCity.p_sLabel);
            Assert.Equal(CExampleDataSource.def_sCountries, txtCountry.p_sDictionaryId);
            Assert.True(txtCountry.p_bRequiredValue);
            Assert.False(txtCity.p_bRequiredValue);

            txtCountry.Text = "";
            // An empty, required country gives a message that names its label.
            Assert.Contains("Country", txtCountry.Validation());

            txtCountry.Text = "DE";
            // Tab commits the new country. The form is then expected to clear the city and report
            // the change in p_sStatus.
            PressKey(txtCountry, Keys.Tab);

            Assert.Equal("", txtCity.Text);
            Assert.Equal("Country changed to 'DE': city cleared", m_frmForm.p_sStatus);
        }

        [Fact]
        public void Grid_TypedColumns_ToggleTheBoolCell_ReportTheButtonsCell_AndDrawTheStateImage()
        {
            ShowForm();
            SetMode("m_rbnEdit");
            DataGrid dgrGrid = ItemsGrid();
            DataTable dtItems = ItemsTable(dgrGrid);

            // A click in the middle of row 2's ACTIVE cell is expected to leave 1 stored in the
            // row.
            ClickCell(dgrGrid, 2, "ACTIVE", false);
            Assert.Equal((short)1, dtItems.Rows[2]["ACTIVE"]);

            // The current cell is set to row 1, column 5, so the status can report that row and
            // column together with the row's values.
            dgrGrid.CurrentCell = new DataGridCell(1, 5);
            ClickCell(dgrGrid, 1, "DETAILS", true);
            Assert.Equal("Button of row 1, column 5 (DETAILS): CD02 Black", m_frmForm.p_sStatus);

            // The grid is drawn into a bitmap, and the center pixel of row 0's STATE cell is
            // expected to be pure green.
            int nState = dgrGrid.TableStyles[0].GridColumnStyles.IndexOf(dgrGrid.TableStyles[0].GridColumnStyles["STATE"]);
            Rectangle oCell = dgrGrid.GetCellBounds(0, nState);
            using (Bitmap bmpGrid = new Bitmap(dgrGrid.Width, dgrGrid.Height))
            {
                dgrGrid.DrawToBitmap(bmpGrid, new Rectangle(0, 0, dgrGrid.Width, dgrGrid.Height));
                Assert.Equal(Color.Green.ToArgb(), bmpGrid.GetPixel(oCell.X + oCell.Width / 2, oCell.Y + oCell.Height / 2).ToArgb());
            }
        }

        /// <summary>
        /// Each row puts a value into row 1 of the items and names the expected cell error, or null
        /// for a valid change. "ab01" repeats row 0's code AB01 when compared without case, "C-2"
        /// holds a dash, and an empty NAME fails the required rule.
        /// </summary>
        [Theory]
        [InlineData("CODE", "ab01", "The code is already used")]
        [InlineData("NAME", "", "A value is required")]
        [InlineData("CODE", "C-2", "Letters and digits only")]
        [InlineData("CODE", "XY09", null)]
        public void Grid_AChangedCell_IsValidated_WithTheErrorOnTheCellAndInValidation(string i_sColumn, string i_sValue, string i_sError)
        {
            ShowForm();
            SetMode("m_rbnEdit");
            DataGrid dgrGrid = ItemsGrid();
            // Row 1 is taken through the grid's currency manager, so the edit goes through the
            // bound list and EndEdit commits it to the row.
            DataRowView drvRow = (DataRowView)((CurrencyManager)dgrGrid.BindingContext[dgrGrid.DataSource]).List[1];

            drvRow[i_sColumn] = i_sValue;
            drvRow.EndEdit();
            string sValidation = Find<CDataGrid>("m_dgrItems").Validation();

            if (i_sError == null)
            {
                Assert.Equal("", drvRow.Row.GetColumnError(i_sColumn));
                Assert.Null(sValidation);
                Assert.Equal(i_sColumn + ": ok", m_frmForm.p_sStatus);
            }
            else
            {
                // The cell error is trimmed because errors carry a leading newline, as in the
                // required message of CValidatorTests.
                Assert.Equal(i_sError, drvRow.Row.GetColumnError(i_sColumn).Trim());
                Assert.Contains("ITEMS." + i_sColumn, sValidation);
                Assert.Contains(i_sError, sValidation);
                Assert.Equal(i_sColumn + ": " + i_sError, m_frmForm.p_sStatus);
            }
        }

        /// <summary>
        /// In View and SelectOne, Delete leaves three rows and sets no status. In Edit, row 0
        /// (AB01, active) is refused by the form's condition, and row 2 (EF03) is deleted.
        /// </summary>
        [Theory]
        [InlineData("m_rbnView", 2, 3, null)]
        [InlineData("m_rbnSelectOne", 2, 3, null)]
        [InlineData("m_rbnEdit", 0, 3, "Row AB01 is active and cannot be deleted")]
        [InlineData("m_rbnEdit", 2, 2, "Row EF03 deleted")]
        public void Grid_DeleteKey_IsRefusedByReadOnlyAllowDeleteAndTheCallersCondition(string i_sMode, int i_nRow, int i_nRowsLeft, string i_sStatus)
        {
            ShowForm();
            SetMode(i_sMode);
            DataGrid dgrGrid = ItemsGrid();

            // The current cell and the row selection both point to the target row before Delete is
            // pressed on the inner grid.
            dgrGrid.CurrentCell = new DataGridCell(i_nRow, 1);
            dgrGrid.Select(i_nRow);
            PressKey(dgrGrid, Keys.Delete);

            Assert.Equal(i_nRowsLeft, Find<CDataGrid>("m_dgrItems").p_nRowsCount);
            Assert.Equal(i_sStatus ?? "", m_frmForm.p_sStatus);
        }

        /// <summary>
        /// Clicks rows 0 and 2 in the check box column. Single selection keeps only the last click
        /// (EF03); multiple selection keeps both, in row order.
        /// </summary>
        [Theory]
        [InlineData("m_rbnSelectOne", new string[] { "EF03" })]
        [InlineData("m_rbnSelectMany", new string[] { "AB01", "EF03" })]
        public void Grid_SelectionMode_MarksRowsInItsCheckBoxColumn_SingleOrMultiple(string i_sMode, string[] i_sarrSelected)
        {
            ShowForm();
            SetMode(i_sMode);
            DataGrid dgrGrid = ItemsGrid();
            // In a selection mode the insert column comes first in the table style.
            Assert.Equal(CDataGrid.sm_sInsertColumn, dgrGrid.TableStyles[0].GridColumnStyles[0].MappingName);

            ClickCell(dgrGrid, 0, CDataGrid.sm_sInsertColumn, false);
            ClickCell(dgrGrid, 2, CDataGrid.sm_sInsertColumn, false);

            DataRow[] arrSelected = Find<CDataGrid>("m_dgrItems").GetSelectedRows_InsertMode();
            Assert.Equal(i_sarrSelected, Array.ConvertAll(arrSelected, drRow => (string)drRow["CODE"]));

            SetMode("m_rbnView");
            // Back in View mode, the check box column is removed from the table again.
            Assert.False(ItemsTable(dgrGrid).Columns.Contains(CDataGrid.sm_sInsertColumn));
        }

        [Fact]
        public void FormModes_SwitchReadOnlyEnabledLabelAndRequired_OfTheNameFieldAndTheGrid()
        {
            ShowForm();
            CTextField txtName = Find<CTextField>("m_txtName");
            CDataGrid dgrItems = Find<CDataGrid>("m_dgrItems");
            // The form starts in View mode, with both the name field and the grid read-only.
            Assert.True(txtName.p_bReadOnly);
            Assert.True(dgrItems.p_bReadOnly);

            SetMode("m_rbnEdit");
            Assert.False(txtName.p_bReadOnly);
            Assert.True(txtName.p_bRequiredValue);
            // Edit mode appends " *" to the labels of required values, both on the field and in
            // the CODE header.
            Assert.Equal("Store name *", txtName.p_sLabel);
            Assert.False(dgrItems.p_bReadOnly);
            Assert.Equal("Code *", ItemsGrid().TableStyles[0].GridColumnStyles["CODE"].HeaderText);
            txtName.Text = "";
            Assert.Contains("Store name", txtName.Validation());

            // SelectOne makes the name read-only and disabled, and makes the CODE column
            // read-only.
            SetMode("m_rbnSelectOne");
            Assert.True(txtName.p_bReadOnly);
            Assert.False(txtName.Enabled);
            Assert.True(ItemsGrid().TableStyles[0].GridColumnStyles["CODE"].ReadOnly);

            SetMode("m_rbnView");
            Assert.True(txtName.Enabled);
            // View takes the required flag off and restores the plain labels.
            Assert.False(txtName.p_bRequiredValue);
            Assert.Equal("Store name", txtName.p_sLabel);
            Assert.Equal("Code", ItemsGrid().TableStyles[0].GridColumnStyles["CODE"].HeaderText);
        }

        [Fact]
        public void XmlLayout_IsTakenFromTheFileNextToTheExe_AndWrittenBackOnClose()
        {
            // The temp copy is edited before ShowForm, so the form is built from the changed
            // layout.
            XmlDocument xmlLayout = new XmlDocument();
            xmlLayout.Load(m_sLayoutFile);
            ((XmlElement)xmlLayout.SelectSingleNode("//control[@name='m_txtCity']")).SetAttribute("visible", "False");
            ((XmlElement)xmlLayout.SelectSingleNode("//control[@name='m_btnValidate']")).SetAttribute("x", "300");
            ((XmlElement)xmlLayout.SelectSingleNode("//column[@name='NAME']")).SetAttribute("label", "Article");
            ((XmlElement)xmlLayout.SelectSingleNode("//control[@name='m_tabFields']")).SetAttribute("index", "2");
            ((XmlElement)xmlLayout.SelectSingleNode("//control[@name='m_tabItems']")).SetAttribute("index", "1");
            xmlLayout.Save(m_sLayoutFile);

            ShowForm();
            DataGrid dgrGrid = ItemsGrid();
            GridColumnStylesCollection colColumns = dgrGrid.TableStyles[0].GridColumnStyles;
            Assert.Equal("Store name", Find<CTextField>("m_txtName").p_sLabel);
            Assert.False(Find<CTextField>("m_txtCity").Visible);
            Assert.Equal(300, Find<CButton>("m_btnValidate").Left);
            // The column order and DATE's width of 90 are expected as the layout gives them, and
            // NAME takes the edited label.
            Assert.Equal(new string[] { "CODE", "NAME", "STATE", "DATE", "ACTIVE", "DETAILS" },
                new string[] { colColumns[0].MappingName, colColumns[1].MappingName, colColumns[2].MappingName,
                    colColumns[3].MappingName, colColumns[4].MappingName, colColumns[5].MappingName });
            Assert.Equal(90, colColumns["DATE"].Width);
            Assert.Equal("Article", colColumns["NAME"].HeaderText);
            // With index 1 against m_tabFields' 2, m_tabItems becomes the first page.
            Assert.Equal("m_tabItems", Find<TabControl>("m_tbcPages").TabPages[0].Name);

            // The button is moved at run time, then Close is expected to write the whole layout
            // back to the same file.
            Find<CButton>("m_btnValidate").Left = 333;
            m_frmForm.Close();

            xmlLayout.Load(m_sLayoutFile);
            Assert.Equal("333", xmlLayout.SelectSingleNode("//control[@name='m_btnValidate']/@x").Value);
            Assert.Equal("False", xmlLayout.SelectSingleNode("//control[@name='m_txtCity']/@visible").Value);
            Assert.Equal("Article", xmlLayout.SelectSingleNode("//column[@name='NAME']/@label").Value);
            // The tab index written back stays 1, as set before the form was built.
            Assert.Equal("1", xmlLayout.SelectSingleNode("//control[@name='m_tabItems']/@index").Value);
        }

        /// <summary>
        /// Each kind of control opens its own dialog; OnDialog returns the dialog's type name and
        /// presses Cancel to end it.
        /// </summary>
        [Theory]
        [InlineData("m_txtCity", "CTextFieldConfigForm")]
        [InlineData("m_btnValidate", "CSimpleControlConfigForm")]
        [InlineData("m_grpMode", "CSimpleControlConfigForm")]
        [InlineData("m_rbnEdit", "CSimpleControlConfigForm")]
        [InlineData("m_dgrItems", "CDataGridConfigForm")]
        [InlineData("m_tabItems", "CTabControlConfigForm")]
        public void ConfigurationMode_TheOverlayButtonOfEachControl_OpensItsDialog(string i_sControl, string i_sDialog)
        {
            // Set before the form is built; the tests then find each control's m_btnControlConfig
            // overlay button, and Dispose clears the flag.
            CControlCfg_Common.sp_bFormConfigActive = true;
            ShowForm();

            Assert.Equal(i_sDialog, OnDialog(() => ClickConfigButton(Find<Control>(i_sControl)), frmDialog => Click(frmDialog, "m_btnCancel")));
        }

        [Fact]
        public void ConfigurationMode_ApplyChangesCancelRestores_AndApplyIsRefusedWithNothingTicked()
        {
            CControlCfg_Common.sp_bFormConfigActive = true;
            ShowForm();
            CTextField txtCity = Find<CTextField>("m_txtCity");
            CDataGrid dgrItems = Find<CDataGrid>("m_dgrItems");
            // Ticks the hide box of whichever dialog is open.
            Action<Form> delHide = frmDialog => ((CheckBox)frmDialog.Controls.Find("m_chkHide", true)[0]).Checked = true;

            // Cancel and closing the window both leave the control visible; only Apply hides it.
            OnDialog(() => ClickConfigButton(txtCity), frmDialog => { delHide(frmDialog); Click(frmDialog, "m_btnCancel"); });
            Assert.True(txtCity.Visible);
            OnDialog(() => ClickConfigButton(dgrItems), frmDialog => { delHide(frmDialog); frmDialog.Close(); });
            Assert.True(dgrItems.Visible);
            OnDialog(() => ClickConfigButton(txtCity), frmDialog => { delHide(frmDialog); Click(frmDialog, "m_btnApply"); });
            Assert.False(txtCity.Visible);

            bool bApplyWithNothingTicked = true;
            string sColumnDialog = null;
            OnDialog(() => ClickConfigButton(dgrItems), frmDialog =>
            {
                // With every column unticked, Apply is expected to be disabled. Ticking all
                // columns again comes before the column dialog is opened.
                Click(frmDialog, "m_btnUnselectAll");
                bApplyWithNothingTicked = frmDialog.Controls.Find("m_btnApply", true)[0].Enabled;
                Click(frmDialog, "m_btnSelectAll");
                ((ListView)frmDialog.Controls.Find("m_lvColumns", true)[0]).Items[1].Selected = true;
                // With item 1 selected, the column dialog is opened from inside the grid dialog
                // through a nested OnDialog.
                sColumnDialog = OnDialog(() => Click(frmDialog, "m_btnColumnConfig"), frmColumn =>
                {
                    Control txtLabel = frmColumn.Controls.Find("m_txtLabel", true)[0];
                    txtLabel.Text = "Article";
                    // A key-up follows the typed label here, unlike the Apply test in
                    // CDataGridTests, which types no key.
                    Call(txtLabel, "OnKeyUp", new KeyEventArgs(Keys.E));
                    Click(frmColumn, "m_btnApply");
                });
                Click(frmDialog, "m_btnApply");
            });

            Assert.False(bApplyWithNothingTicked);
            Assert.Equal("CDataGridColumnConfigForm", sColumnDialog);
            DataGrid dgrGrid = ItemsGrid();
            Assert.Equal("Article", dgrGrid.TableStyles[0].GridColumnStyles["NAME"].HeaderText);
            // After Apply, a hit at the center of the last cell must still report column 5, so the
            // drawn columns match the styles.
            Rectangle oLastCell = dgrGrid.GetCellBounds(0, 5);
            Assert.Equal(5, dgrGrid.HitTest(oLastCell.X + oLastCell.Width / 2, oLastCell.Y + oLastCell.Height / 2).Column);

            string sPageDialog = null;
            OnDialog(() => ClickConfigButton(Find<CTabPage>("m_tabItems")), frmDialog =>
            {
                ((ListView)frmDialog.Controls.Find("m_lvPages", true)[0]).Items[1].Selected = true;
                // Moves the second page up, making Items the first page; it is then renamed Goods
                // through the page dialog.
                Click(frmDialog, "m_btnUp");
                sPageDialog = OnDialog(() => Click(frmDialog, "m_btnTabPageConfig"), frmPage =>
                {
                    Control txtLabel = frmPage.Controls.Find("m_txtLabel", true)[0];
                    txtLabel.Text = "Goods";
                    Call(txtLabel, "OnKeyUp", new KeyEventArgs(Keys.S));
                    Click(frmPage, "m_btnApply");
                });
                Click(frmDialog, "m_btnApply");
            });

            Assert.Equal("CTabPageConfigForm", sPageDialog);
            TabControl tbcPages = Find<TabControl>("m_tbcPages");
            Assert.Equal(new string[] { "Goods", "Fields" }, new string[] { tbcPages.TabPages[0].Text, tbcPages.TabPages[1].Text });
        }

        [Fact]
        public void Menu_DynamicItemsReportTheirClick_AndAreEnabledOrCheckedById()
        {
            ShowForm();
            Menu.MenuItemCollection colMenus = m_frmForm.Menu.MenuItems;
            MenuItem mnuReports = colMenus[1];
            // Top-level items are File, Reports and Archive, and Archive is itself clickable.
            Assert.Equal(new string[] { "&File", "&Reports", "&Archive" }, new string[] { colMenus[0].Text, mnuReports.Text, colMenus[2].Text });
            // The first File item starts disabled and becomes enabled in Edit mode.
            Assert.False(colMenus[0].MenuItems[0].Enabled);

            mnuReports.MenuItems[1].PerformClick();
            // The status names the clicked item, its id and its sub-id.
            Assert.Equal("Menu item 'Monthly' (id 100, sub-id M)", m_frmForm.p_sStatus);
            colMenus[2].PerformClick();
            Assert.True(colMenus[2].Checked);
            Assert.Equal("Menu item 'Archive' (id 200, sub-id A)", m_frmForm.p_sStatus);

            SetMode("m_rbnEdit");
            Assert.True(colMenus[0].MenuItems[0].Enabled);
            SetMode("m_rbnSelectMany");
            // In SelectMany the second report item is disabled and the first stays enabled.
            Assert.False(mnuReports.MenuItems[1].Enabled);
            Assert.True(mnuReports.MenuItems[0].Enabled);
        }

        [Fact]
        public void RichTextBox_ShowsTheRtfColumn_AndWritesItBackInEditMode_GroupBoxRadioButtonsExcludeEachOther()
        {
            ShowForm();
            CRichTextBox rtbNotes = Find<CRichTextBox>("m_rtbNotes");
            // The text of the RTF column is shown, and the box is read-only in the starting View
            // mode.
            Assert.Equal("Open on Sundays", rtbNotes.Text.Trim());
            Assert.True(rtbNotes.ReadOnly);

            SetMode("m_rbnEdit");
            Assert.False(Find<CRadioButton>("m_rbnView").Checked);
            Assert.False(rtbNotes.ReadOnly);
            rtbNotes.Text = "Closed";
            // WriteValue pushes the box's value into the bound row without the focus leaving the
            // box; the column then holds RTF text containing the new words.
            rtbNotes.DataBindings[0].WriteValue();

            DataRowView drvHeader = (DataRowView)((CurrencyManager)m_frmForm.BindingContext[rtbNotes.DataBindings[0].DataSource]).Current;
            Assert.StartsWith(@"{\rtf", (string)drvHeader["REMARKS"]);
            Assert.Contains("Closed", (string)drvHeader["REMARKS"]);
        }

        /// <summary>
        /// First open form whose type name matches; null when there is none.
        /// </summary>
        private static Form GetOpenForm(string i_sTypeName)
        {
            foreach (Form frmOpen in Application.OpenForms)
            {
                if (frmOpen.GetType().Name == i_sTypeName)
                {
                    return frmOpen;
                }
            }
            return null;
        }
    }
}
