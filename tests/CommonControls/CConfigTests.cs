/*
 * Covers configuring controls from XML layout nodes and the dialogs that edit a control live. Node
 * wraps a parsed XML root in CXMLConfigEx for Configure, and GetConfiguartion's dump is compared
 * as a flat "name=value" string by Attributes. ShowAndClose runs a dialog modally and does the
 * edits and the closing from its Shown event, so the tests run without a user. The form-based
 * tests show their form first, so the controls have handles and a laid-out position.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Controls;
using Xunit;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// Controls configured from their XML layout node (CXMLConfigEx and the CControlCfg_*
    /// classes) and dumping their layout back.
    /// </summary>
    public class CConfigTests
    {
        private static CXMLConfigEx Node(string i_sXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(i_sXml);
            return new CXMLConfigEx(xmlDocument.DocumentElement);
        }

        /// <summary>
        /// Shows the dialog modally, makes the edits once it is up and then closes it as the
        /// user would: with the given button, or with the window's close box when none is given.
        /// </summary>
        private static DialogResult ShowAndClose(Form i_frmDialog, Action<Form> i_delEdit, string i_sButton)
        {
            // Shown fires inside the modal loop once the dialog is visible, so the edits act on a
            // live dialog before it closes.
            i_frmDialog.Shown += delegate
            {
                i_delEdit(i_frmDialog);
                if (i_sButton == null)
                {
                    // Closing a modal form without a DialogResult set makes ShowDialog return
                    // Cancel.
                    i_frmDialog.Close();
                }
                else
                {
                    ((Button)i_frmDialog.Controls.Find(i_sButton, true)[0]).PerformClick();
                }
            };
            // The result is whatever the clicked button set, or Cancel for Close.
            return i_frmDialog.ShowDialog();
        }

        private static T Find<T>(Form i_frmDialog, string i_sName) where T : Control
        {
            // The search covers nested children too; a missing name throws on [0].
            return (T)i_frmDialog.Controls.Find(i_sName, true)[0];
        }

        private static string Attributes(XmlNode i_xmlNode)
        {
            string sText = "";
            foreach (XmlAttribute xmlAttribute in i_xmlNode.Attributes)
            {
                // Attributes are listed in document order, so the comparisons check the order as
                // well as the values.
                sText += xmlAttribute.Name + "=" + xmlAttribute.Value + " ";
            }
            return sText.Trim();
        }

        [Fact]
        public void Button_Configure_TakesTheAttributesGiven_AndKeepsCurrentValuesForMissingOrBadOnes()
        {
            using (CButton btnGo = new CButton())
            {
                btnGo.Name = "btnGo";
                btnGo.Text = "Old";
                btnGo.Bounds = new Rectangle(5, 6, 80, 25);
                IConfigurableControl oConfigurable = btnGo;

                // Only x and label replace values. width 'wide' is not a number, so width stays
                // 80, and y and height are absent, so they stay 6 and 25.
                oConfigurable.Configure(Node("<control x='30' width='wide' label='Go' enabled='false' />"));

                Assert.Equal(new Rectangle(30, 6, 80, 25), btnGo.Bounds);
                Assert.Equal("Go", btnGo.Text);
                Assert.False(btnGo.Enabled);
                XmlDocument xmlDump = oConfigurable.GetConfiguartion();
                // The dump lists every attribute the button writes, including an empty
                // description, not just the ones configured.
                Assert.Equal("name=btnGo enabled=False visible=True description= x=30 y=6 width=80 height=25 label=Go",
                    Attributes(xmlDump.DocumentElement));

                using (CButton btnCopy = new CButton())
                {
                    ((IConfigurableControl)btnCopy).Configure(new CXMLConfigEx(xmlDump.DocumentElement));
                    Assert.Equal(btnGo.Bounds, btnCopy.Bounds);
                    Assert.Equal("Go", btnCopy.Text);
                    Assert.False(btnCopy.Enabled);
                }
            }
        }

        [Fact]
        public void Grid_Configure_AppliesColumnNodesAndSort_AndDumpsThemBack()
        {
            using (Form frmForm = new Form())
            {
                CControlsOnFormTests.CDataSource oSource = new CControlsOnFormTests.CDataSource();
                DataTable dtList = CControlsOnFormTests.AddTable(oSource, "LIST", "beta", "alpha", "gamma");
                dtList.Columns.Add("ID", typeof(int));
                CDataGrid dgrGrid = CControlsOnFormTests.NewGrid(frmForm, "LIST");
                foreach (string sColumn in new[] { "ID", "NAME" })
                {
                    // Both columns start at width 50, left-aligned, with the column name as the
                    // label.
                    dgrGrid.SetColumnStyle(sColumn, sColumn, "", 50, false, false, true, HorizontalAlignment.Left,
                        CDataGridTableStyleEx.EDataGridColumnType.eText, "LIST", sColumn, false, null, false, "", "");
                }
                dgrGrid.ApplyColumnStyles();
                dgrGrid.Bind(oSource);

                // The MISSING column and the column without a name have no matching style and give
                // no column in the dump.
                dgrGrid.Configure(Node("<control sortExpression='NAME DESC'>"
                    + "<column name='NAME' width='150' label='Label' index='0' align='Right' />"
                    + "<column name='MISSING' width='10' /><column width='10' /></control>"));

                // With NAME DESC the order is gamma, beta, alpha, so the current row becomes
                // "gamma".
                Assert.Equal("gamma", dgrGrid.p_drCurrentRow["NAME"]);
                XmlNodeList xmlColumns = dgrGrid.GetConfiguartion().DocumentElement.SelectNodes("column");
                Assert.Equal(2, xmlColumns.Count);
                // NAME takes index 0 with the node's width, alignment and label, with the label
                // dumped as shown, trailing dot included. ID keeps its style values and moves to
                // index 1.
                Assert.Equal("name=NAME enabled=True visible=True width=150 nullText= index=0 align=Right label=Label. dictionaryObligatory=False",
                    Attributes(xmlColumns[0]));
                Assert.Equal("name=ID enabled=True visible=True width=50 nullText= index=1 align=Left label=ID dictionaryObligatory=False",
                    Attributes(xmlColumns[1]));
            }
        }

        /// <summary>
        /// Closing the live-editing dialogs with the close box is a Cancel: the control gets its
        /// state back, as with the Cancel button.
        /// </summary>
        [Fact]
        public void ConfigForms_ClosedWithTheCloseBox_RollBackTheEdits()
        {
            using (Form frmForm = new Form())
            {
                CButton btnGo = new CButton();
                btnGo.Text = "Go";
                btnGo.Location = new Point(10, 10);
                frmForm.Controls.Add(btnGo);
                CTextField txtField = CControlsOnFormTests.NewTextField(frmForm, "txtName", "ONE", "NAME");
                txtField.Location = new Point(10, 50);
                frmForm.Show();
                Application.DoEvents();
                // Both dialogs expose m_chkHide and m_nudPosX, so one edit serves both: hide the
                // control and move it to X 77.
                Action<Form> delEdit = frmDialog =>
                {
                    Find<CheckBox>(frmDialog, "m_chkHide").Checked = true;
                    Find<NumericUpDown>(frmDialog, "m_nudPosX").Value = 77;
                };

                // null closes with the close box and m_btnCancel clicks Cancel. Both must return
                // Cancel and restore the control.
                foreach (string sButton in new[] { null, "m_btnCancel" })
                {
                    CSimpleControlConfigForm frmButton = new CSimpleControlConfigForm();
                    frmButton.p_oControl = btnGo;
                    frmButton.p_eControlType = CSimpleControlConfigForm.EControlType.eButton;
                    Assert.Equal(DialogResult.Cancel, ShowAndClose(frmButton, delEdit, sButton));
                    CTextFieldConfigForm frmField = new CTextFieldConfigForm();
                    frmField.SetTextField(txtField);
                    Assert.Equal(DialogResult.Cancel, ShowAndClose(frmField, delEdit, sButton));

                    // Both controls must be visible again at Left 10 after each way of closing.
                    // The second round also starts from this restored state.
                    Assert.Equal(new object[] { true, 10, true, 10 }, new object[] { btnGo.Visible, btnGo.Left, txtField.Visible, txtField.Left });
                }
            }
        }

        /// <summary>
        /// A label put in without a key, as a paste with the mouse does, is what Apply hands back.
        /// </summary>
        [Fact]
        public void TabPageConfigForm_Apply_ReturnsTheLabelInTheTextBox()
        {
            using (Form frmForm = new Form())
            {
                TabControl tbcPages = new TabControl();
                CTabPage tabPage = new CTabPage();
                tabPage.Name = "tabPage";
                tabPage.Text = "Old";
                tbcPages.TabPages.Add(tabPage);
                frmForm.Controls.Add(tbcPages);
                frmForm.Show();
                CTabPageConfigForm frmPage = new CTabPageConfigForm();
                frmPage.p_oTabPage = tabPage;
                frmPage.p_sTabPageLabel = tabPage.Text;

                // The label is set straight on the text box, with no key events. Apply must still
                // return OK and hand back "New".
                Assert.Equal(DialogResult.OK, ShowAndClose(frmPage, frmDialog => Find<TextBox>(frmDialog, "m_txtLabel").Text = "New", "m_btnApply"));
                Assert.Equal("New", frmPage.p_sTabPageLabel);
            }
        }
    }
}
