/*
 * Drives CTextField's inner combo boxes on a real, shown form. The helpers build a field on the
 * test's form, reach inner controls by type name, read the private pop-up form by reflection, and
 * feed keys by calling the controls' key-processing methods by name. Application.DoEvents after
 * each step lets queued window messages run before the asserts. xUnit makes a new instance for
 * each test and disposes it afterwards, so every test gets its own form.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Telviro.Common.CommonControls.Controls;
using Telviro.Common.Dict;
using Telviro.Interfaces.Common.CommonControls.Base;
using Xunit;
using static Telviro.Tests.CommonControls.CControlsOnFormTests;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// The combo box inside a text field: plain, date and dictionary fields (single and
    /// multi-choice) with their drop-down list, on a shown form.
    /// </summary>
    public class CComboBoxTests : IDisposable
    {
        /// <summary>
        /// A dictionary table handed to the field, with or without its descriptions shown.
        /// </summary>
        private class CDictionary : IDictionaryData, IDictionaryDataCore
        {
            private readonly DataTable m_dtDictionary;
            private readonly bool m_bShowDescription;

            public CDictionary(DataTable i_dtDictionary, bool i_bShowDescription)
            {
                m_dtDictionary = i_dtDictionary;
                m_bShowDescription = i_bShowDescription;
            }

            public DataTable p_dtDictionary { get { return m_dtDictionary; } }
            public bool p_bShowDescription { get { return m_bShowDescription; } }
            public int p_nDisplayColumn { get { return 1; } }
        }

        /// <summary>
        /// Every field these tests build lives on this form, and disposing it disposes them too.
        /// </summary>
        private readonly Form m_frmForm = new Form();

        public void Dispose()
        {
            m_frmForm.Dispose();
        }

        #region Helpers

        /// <summary>
        /// A (CODE, NAME) table; the names are text unless another type is given.
        /// </summary>
        private static DataTable NewTable(Type i_oNameType, params object[] i_oarrRows)
        {
            DataTable dtTable = new DataTable("DICT");
            dtTable.Columns.Add("CODE", typeof(string));
            dtTable.Columns.Add("NAME", i_oNameType);
            // Rows are given as alternating code and name pairs: ("B", "Beta", "A", "Alpha") gives
            // two rows. An odd count fails on the missing name.
            for (int i = 0; i < i_oarrRows.Length; i += 2)
            {
                dtTable.Rows.Add(i_oarrRows[i], i_oarrRows[i + 1]);
            }
            // The rows start Unchanged, so any row added later by the control is the only change
            // in the table.
            dtTable.AcceptChanges();
            return dtTable;
        }

        private CTextField NewDictField(ETextFieldType i_eType, DataTable i_dtDictionary, bool i_bShowDescription)
        {
            CTextField txtField = CControlsOnFormTests.NewTextField(m_frmForm, "txtDict", null, null);
            txtField.p_eTextFieldType = i_eType;
            txtField.p_sDictionaryId = "DICT";
            txtField.SetDictionaryData(null, new CDictionary(i_dtDictionary, i_bShowDescription));
            // Showing the form creates the window handles, which the drop-down and key tests need.
            m_frmForm.Show();
            Application.DoEvents();
            return txtField;
        }

        /// <summary>
        /// The key as it reaches the control from the focused text box.
        /// </summary>
        private static void PressKey(Control i_ctrControl, string i_sMethod, Keys i_eKey)
        {
            // WinForms' ProcessCmdKey takes a Message before the key, so a blank one is passed.
            // ProcessDialogKey takes only the key.
            if (i_sMethod == "ProcessCmdKey")
            {
                Call(i_ctrControl, i_sMethod, new Message(), i_eKey);
            }
            else
            {
                Call(i_ctrControl, i_sMethod, i_eKey);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Opens the field's drop-down list with its button and returns the list shown.
        /// </summary>
        private static Form OpenDropDown(CTextField i_txtField)
        {
            Control ctrCombo = FindByType(i_txtField, "CComboBoxEx_Dict");
            ((Button)FindByType(ctrCombo, "Button")).PerformClick();
            Application.DoEvents();
            // m_frmPopUp is private to CComboBoxEx_Base, and GetField does not return private
            // fields of base types. The field is therefore looked up on that type, not on the
            // combo's own type.
            return (Form)typeof(CTextField).Assembly.GetType("Telviro.Common.CommonControls.Controls.CComboBoxEx_Base")
                .GetField("m_frmPopUp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ctrCombo);
        }

        #endregion Helpers

        [Fact]
        public void DateSetByCode_ReportsOneTextChangeAndOneSelectionChange()
        {
            CTextField txtDate = CControlsOnFormTests.NewTextField(m_frmForm, "txtDate", null, null);
            txtDate.p_eTextFieldType = ETextFieldType.eDate;
            m_frmForm.Show();
            Application.DoEvents();
            Control ctrCombo = FindByType(txtDate, "CComboBoxEx_DateTime");
            int nTextChanges = 0;
            int nSelectionChanges = 0;
            // Two base types up, DeclaredOnly picks the TextChanged declared on that exact type,
            // so the handler counts the raises of that event.
            ctrCombo.GetType().BaseType.BaseType.GetEvent("TextChanged", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .AddEventHandler(ctrCombo, (EventHandler)delegate { nTextChanges++; });
            txtDate.SelectedItemChanged += delegate { nSelectionChanges++; };

            // One assignment must give exactly one raise of each event; a repeated raise would
            // make a count of 2.
            txtDate.Text = "2024-03-07";

            Assert.Equal(1, nTextChanges);
            Assert.Equal(1, nSelectionChanges);
        }

        [Fact]
        public void MultiChoiceList_SpaceChecksTheRowShownInASortedList_AndTheListOpensAgain()
        {
            // Table order is B, A, C, but the view is sorted by CODE, so the list shows A first.
            DataTable dtDictionary = NewTable(typeof(string), "B", "Beta", "A", "Alpha", "C", "Gamma");
            dtDictionary.DefaultView.Sort = "CODE";
            CTextField txtMulti = NewDictField(ETextFieldType.eMulti, dtDictionary, false);

            Form frmList = OpenDropDown(txtMulti);
            PressKey(frmList, "ProcessCmdKey", Keys.Space);
            PressKey(frmList, "ProcessCmdKey", Keys.Return);
            // The row checked is the first row shown in the sorted list ("A"), not the first table
            // row ("B").
            Assert.Equal("A", txtMulti.Text);

            frmList = OpenDropDown(txtMulti);
            // The list must open again after being closed by Return. Escape then closes it, so the
            // test does not end with a pop-up open.
            Assert.True(frmList.Visible);
            PressKey(frmList, "ProcessCmdKey", Keys.Escape);
        }

        [Fact]
        public void ListWithNumericDescriptions_GetsOneEmptyRowHoweverOftenItOpens()
        {
            DataTable dtDictionary = NewTable(typeof(int), "A", 10, "B", 20);
            CTextField txtDict = NewDictField(ETextFieldType.eText, dtDictionary, true);

            PressKey(OpenDropDown(txtDict), "ProcessCmdKey", Keys.Escape);
            PressKey(OpenDropDown(txtDict), "ProcessCmdKey", Keys.Escape);

            // The two rows, plus one empty row added to the table itself. A second opening that
            // added another would make 4.
            Assert.Equal(3, dtDictionary.Rows.Count);
        }

        [Fact]
        public void DeleteInsideADescriptionLongerThanTheCode_ClearsTheValue()
        {
            CTextField txtDict = NewDictField(ETextFieldType.eText, NewTable(typeof(string), "A", "Alpha"), false);
            txtDict.AddDictionaryDescriptionLoader(delegate(object i_oSender, string i_sElementId, EventArgs i_oArgs)
            {
                CDictionaryDescriptionLoaderEventArgs oArgs = (CDictionaryDescriptionLoaderEventArgs)i_oArgs;
                // The loader maps the code "A" to "Alpha" and gives null for anything else.
                oArgs.p_sDescription = oArgs.p_sSelectedValue == "A" ? "Alpha" : null;
            });
            txtDict.Text = "A";
            TextBox txtShown = CControlsOnFormTests.FindTextBox(txtDict, "CTextBoxCore");
            // The box shows the description, which is longer than the one-character code.
            Assert.Equal("Alpha", txtShown.Text);

            // Offset 2 lies inside "Alpha" but past the end of the code "A". Delete there must
            // still clear the value.
            txtShown.Select(2, 0);
            PressKey(FindByType(txtDict, "CComboBoxEx_Dict"), "ProcessDialogKey", Keys.Delete);

            Assert.Equal("", txtDict.Text);
        }

        [Fact]
        public void IsValueInDictionary_AnswersForTheValueAsked()
        {
            CTextField txtDict = NewDictField(ETextFieldType.eText, NewTable(typeof(string), "A", "Alpha", "B", "Beta"), true);
            txtDict.p_bDictionaryObligatory = true;
            // The current value is "A", so the next check on "B" shows the method answers for its
            // argument, not for the field's text.
            txtDict.Text = "A";
            CTextFieldCore txtCore = (CTextFieldCore)FindByType(txtDict, "CTextFieldCore");

            Assert.True(txtCore.IsValueInDictionary("B"));
            Assert.False(txtCore.IsValueInDictionary("X"));
        }
    }
}
