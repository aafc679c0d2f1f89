/*
 * Shared helpers and two tests for the common controls on a real form. The helpers build a data
 * source of named tables, add text fields and grids to a form, search a control tree by type name,
 * and call methods of any access through reflection. The other test classes reuse these helpers
 * through the enclosing class, including a static import. The form test binds a text field and a
 * grid to one source, shows the form and pumps messages once. It then checks values, color, row
 * count, validation and the captured trace. The theory loads a serialized image list from the
 * controls assembly's resources.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Controls;
using Xunit;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// The controls the program's windows use, created on a shown form under the test display.
    /// </summary>
    public class CControlsOnFormTests
    {
        /// <summary>
        /// Data source of a form: the tables of one data set by name.
        /// </summary>
        internal class CDataSource : IControlDataSource
        {
            /// <summary>
            /// The set that holds the tables; AddTable and the tests add tables straight to it, and
            /// both lookups below go by table name.
            /// </summary>
            public readonly DataSet m_dsData = new DataSet();

            public DataTable GetDataTable(string i_sTable)
            {
                // The name indexer of DataTableCollection returns null for a table the set does
                // not hold.
                return m_dsData.Tables[i_sTable];
            }

            public DataView GetDataView(string i_sTable)
            {
                // Returns the table's DefaultView, so every caller that asks for the same table
                // shares one view and its sort and filter.
                return m_dsData.Tables[i_sTable].DefaultView;
            }
        }

        /// <summary>
        /// Builds a table with one string column NAME and one row per value, then adds it to the
        /// source. A null value is stored as DBNull so tests can make empty cells. AcceptChanges
        /// leaves every row Unchanged, as if loaded. Example: AddTable(s, "LIST", "alpha", null)
        /// yields two rows, the second DBNull. A second table of the same name in the set throws
        /// DuplicateNameException.
        /// </summary>
        internal static DataTable AddTable(CDataSource io_oSource, string i_sName, params string[] i_sarrValues)
        {
            DataTable dtTable = new DataTable(i_sName);
            dtTable.Columns.Add("NAME", typeof(string));
            foreach (string sValue in i_sarrValues)
            {
                dtTable.Rows.Add(sValue == null ? (object)DBNull.Value : sValue);
            }
            dtTable.AcceptChanges();
            io_oSource.m_dsData.Tables.Add(dtTable);
            return dtTable;
        }

        /// <summary>
        /// The label equals the name, which is why validation messages in the tests read "Field
        /// 'txtCode'". Null table and field codes give an unbound field. Each field gets its own
        /// error provider. Binding is left to the caller through Bind.
        /// </summary>
        internal static CTextField NewTextField(Form io_frmForm, string i_sName, string i_sTable, string i_sField)
        {
            CTextField txtField = new CTextField();
            txtField.Name = i_sName;
            txtField.p_sLabel = i_sName;
            txtField.p_sTableCode = i_sTable;
            txtField.p_sFieldCode = i_sField;
            txtField.SetErrorProvider(new CErrorProvider(new ErrorProvider()));
            io_frmForm.Controls.Add(txtField);
            return txtField;
        }

        /// <summary>
        /// Every grid made here has the name "grid" and the size 300 by 150; its data member is the
        /// table name. Column styles, ApplyColumnStyles and Bind are left to the caller.
        /// </summary>
        internal static CDataGrid NewGrid(Form io_frmForm, string i_sTable)
        {
            CDataGrid dgrGrid = new CDataGrid();
            dgrGrid.Name = "grid";
            dgrGrid.Size = new Size(300, 150);
            dgrGrid.p_sDataMember = i_sTable;
            io_frmForm.Controls.Add(dgrGrid);
            return dgrGrid;
        }

        /// <summary>
        /// The first control of the given type name among the control's children, at any depth.
        /// </summary>
        internal static Control FindByType(Control i_ctrParent, string i_sTypeName)
        {
            // Depth first in the order of each Controls collection: a child is checked, then its
            // own subtree, before its next sibling is looked at.
            foreach (Control ctrChild in i_ctrParent.Controls)
            {
                // Only the runtime type's short name is compared, so a subclass of the named type
                // does not match.
                Control ctrFound = ctrChild.GetType().Name == i_sTypeName ? ctrChild : FindByType(ctrChild, i_sTypeName);
                if (ctrFound != null)
                {
                    return ctrFound;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls a method of any access by name and argument count; what it throws is thrown as is.
        /// </summary>
        internal static object Call(object i_oTarget, string i_sMethod, params object[] i_oarrArgs)
        {
            // Walks from the runtime type up to object and takes only the methods declared at each
            // level, so private methods of base classes are reachable and a derived override is
            // met before the base version.
            for (Type oType = i_oTarget.GetType(); oType != null; oType = oType.BaseType)
            {
                foreach (MethodInfo oMethod in oType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only the name and the parameter count are compared; among overloads with the
                    // same count, whichever GetMethods lists first is called.
                    if (oMethod.Name == i_sMethod && oMethod.GetParameters().Length == i_oarrArgs.Length)
                    {
                        try
                        {
                            // Invoke takes the arguments as objects; for a ref parameter such as
                            // ProcessCmdKey's Message, the changed value goes back into the array,
                            // not into the caller's variable.
                            return oMethod.Invoke(i_oTarget, i_oarrArgs);
                        }
                        catch (TargetInvocationException oException)
                        {
                            // Rethrows the called method's own exception instead of the reflection
                            // wrapper, so an assert or test failure shows the real exception type.
                            throw oException.InnerException;
                        }
                    }
                }
            }
            // Reached only when no level of the hierarchy declares a method with that name and
            // parameter count.
            throw new MissingMethodException(i_sMethod);
        }

        /// <summary>
        /// The first text box of the given type among the control's children, at any depth.
        /// </summary>
        internal static TextBox FindTextBox(Control i_ctrParent, string i_sTypeName)
        {
            foreach (Control ctrChild in i_ctrParent.Controls)
            {
                TextBox txtBox = ctrChild as TextBox;
                // A TextBox of another type name is not a match, but its own children are still
                // searched.
                if (txtBox == null || txtBox.GetType().Name != i_sTypeName)
                {
                    txtBox = FindTextBox(ctrChild, i_sTypeName);
                }
                if (txtBox != null)
                {
                    return txtBox;
                }
            }
            return null;
        }

        [Fact]
        public void TextFieldGridAndButton_OnShownForm_WorkWithoutAssertOrMissingResource()
        {
            // The using order disposes the form before the trace capture, so the capture is open
            // for everything done to the form.
            using (CTraceCapture oTrace = new CTraceCapture())
            using (Form frmForm = new Form())
            {
                CDataSource oSource = new CDataSource();
                AddTable(oSource, "ONE", "hello");
                AddTable(oSource, "LIST", "alpha", "beta", "gamma");

                CTextField txtField = NewTextField(frmForm, "txtName", "ONE", "NAME");
                // The field is required but its source row holds "hello", so Validation must
                // return null.
                txtField.p_bRequiredValue = true;
                CDataGrid dgrGrid = NewGrid(frmForm, "LIST");
                dgrGrid.Top = 30;
                dgrGrid.SetColumnStyle("NAME", "Name", "", 120, false, false, true, HorizontalAlignment.Left,
                    CDataGridTableStyleEx.EDataGridColumnType.eText, "LIST", "NAME", true, null, false, "", "");
                // Styles are applied after SetColumnStyle and before Bind.
                dgrGrid.ApplyColumnStyles();
                CButton btnOk = new CButton();
                btnOk.Text = "OK";
                btnOk.Top = 190;
                frmForm.Controls.Add(btnOk);

                // Both controls are bound before Show. DoEvents then lets the messages queued by
                // showing the form run before the checks.
                txtField.Bind(oSource);
                dgrGrid.Bind(oSource);
                frmForm.Show();
                Application.DoEvents();

                Assert.Equal("hello", txtField.Text);
                // The inner text box of the filled, required field is expected to use the system
                // window text color.
                Assert.Equal(SystemColors.WindowText, FindTextBox(txtField, "CTextBoxCore").ForeColor);
                Assert.Equal(3, dgrGrid.p_nRowsCount);
                Assert.Null(txtField.Validation());
                Assert.Null(dgrGrid.Validation());
                // The trace must hold no assert output and no missing-resource report from
                // building, binding and showing.
                Assert.DoesNotContain("ASSERT:", oTrace.p_sText);
                Assert.DoesNotContain("Missing resource", oTrace.p_sText);
            }
        }

        [Theory]
        [InlineData("Telviro.Common.CommonControls.Controls.CDataGridConfigForm")]
        [InlineData("Telviro.Common.CommonControls.Controls.CTabControlConfigForm")]
        public void ConfigForm_ImageListStream_HoldsTheUpAndDownImages(string i_sBaseName)
        {
            // Reads, from the controls assembly, the serialized image list that each config form
            // stores under m_ilImages.ImageStream.
            ResourceManager oResources = new ResourceManager(i_sBaseName, typeof(CDataGrid).Assembly);
            ImageList ilImages = new ImageList();
            ilImages.ImageStream = (ImageListStreamer)oResources.GetObject("m_ilImages.ImageStream");

            // Two images are expected, the second 16 by 16 pixels.
            Assert.Equal(2, ilImages.Images.Count);
            Assert.Equal(new Size(16, 16), ilImages.Images[1].Size);
        }
    }
}
