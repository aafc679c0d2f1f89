/*
 * Edits a value that is either free text or a code from a dictionary table, and keeps two values
 * in step: the selected value (the code the control reports) and the display value (what the box
 * shows). The table is loaded lazily: InitDict calls the reload delegate, and then InitDictData
 * picks the code and display columns, adds an empty row or a multi-choice flag column, and takes
 * the table's DefaultView. Keys either step through that view or feed a typed-prefix search
 * (CIntelliSense) when the dictionary is obligatory. Each value change goes through ChangeText,
 * which sets both values, writes base.Text with its own text-changed handling muted, and then
 * raises OnTextChanged once. In multi-choice mode, codes are joined with a separator and the
 * picked rows are marked in the flag column.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.Dict;
using Telviro.Interfaces.Common.CommonControls.Base;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// CComboBoxEx_Dict
    /// </summary>
    internal class CComboBoxEx_Dict : CComboBoxEx_Base, IInnerTextBoxCore, IInnerControlCore, IInnerDictControlCore
    {
        #region public members

        /// <summary>
        /// Domyslny serparator dalszych czesci "blizszego" kodu kontrolki
        /// </summary>
        public static string def_sMultiStringSeparator = "|";

        #endregion

        #region private members

        /// <summary>
        /// Marks "no row selected" in m_nSelectedIndex. The failure path and the non-edit display
        /// path both reset the index to it.
        /// </summary>
        private const int def_nEmptyRowIndex = -1;
        /// <summary>
        /// Holds the prefix typed so far for the incremental search. It is cleared on entering the
        /// control, on Escape, on every navigation key and before a key that starts editing.
        /// </summary>
        private readonly CIntelliSense m_oIntelliSense;
        /// <summary>
        /// This is the same table object that m_oDictionaryData exposes, so the empty row and flag
        /// column added in InitDictData change that shared table.
        /// </summary>
        private DataTable m_dtDictionary;
        /// <summary>
        /// This is the table's DefaultView. Every index in this class, including m_nSelectedIndex
        /// and the index handed to the pop-up, is a position in this view, not in the table's Rows.
        /// </summary>
        private DataView m_dvDictionary;
        /// <summary>
        /// InitDictData always sets this to 0, so codes are read from the first column.
        /// </summary>
        private int m_nCodeColumn;
        /// <summary>
        /// Set to 1 only when descriptions are shown and the table has at least two columns;
        /// otherwise 0, which is the code column itself.
        /// </summary>
        private int m_nDisplayColumn;
        /// <summary>
        /// Taken from the dictionary data and used only by the pop-up list, so the list can show a
        /// different column from the box.
        /// </summary>
        private int m_nDropDownDisplayColumn;
        /// <summary>
        /// GetSelectedValueFromDict overwrites this on every lookup, including with -1 on a miss,
        /// so any text lookup can clear it.
        /// </summary>
        private int m_nSelectedIndex = def_nEmptyRowIndex;
        /// <summary>
        /// Starts as an empty string rather than null. ChangeText(null), sent when the pop-up
        /// closes with no row, makes it null, and HasTextChanged then reports a change.
        /// </summary>
        private object m_oSelectedValue = "";
        /// <summary>
        /// This is what base.Text is set to. It falls back to an empty string whenever the selected
        /// value is null, so ToString on it stays safe.
        /// </summary>
        private object m_oDisplayValue = "";
        private string m_sElementId;
        /// <summary>
        /// Set when the loaded table has no columns. While it is set, InitDict does nothing, and
        /// text changes copy the display value into the selected value. OnEnter, CreatePopUpForm
        /// and ChangeSelectedValue clear it to retry.
        /// </summary>
        private bool m_bDictionaryInitializationFailed;
        /// <summary>
        /// When true, OnEnter keeps the typed prefix instead of clearing it. BeginEdit_DialogChar
        /// sets it so that a search started by a first character can continue.
        /// </summary>
        private bool m_bDisableIntelliSenseReset;
        /// <summary>
        /// Set to false only around writes to base.Text made by ChangeText and RefreshDisplayValue.
        /// This makes OnTextChanged skip the lookup for that write.
        /// </summary>
        private bool m_bEnableTextChangedEventHandling = true;
        /// <summary>
        /// The setter of p_bLoadDefaultDictionaryValue runs LoadDefaultDictionaryValue as soon as
        /// it is set to true.
        /// </summary>
        private bool m_bLoadDefaultDictionaryValue;
        /// <summary>
        /// Static switch shared by all instances, read only by InsertEmptyRow. When it is false,
        /// single-choice dictionaries get no leading empty row.
        /// </summary>
        private static bool sm_bInsertEmptyRow = true;

        #endregion

        #region controll event handlers

        /// <summary>
        /// CComboBoxEx_Dict
        /// </summary>
        public CComboBoxEx_Dict()
        {
            // CreatePopUpForm refuses to open the list for any other field type, so this control
            // starts as text.
            m_eFieldType = CControlsExEnum.EFieldType.eText;
            m_oIntelliSense = new CIntelliSense();
        }

        #endregion        

        #region private event handlers

        /// <summary>
        /// p_bDisableIntelliSenseReset
        /// </summary>
        internal bool p_bDisableIntelliSenseReset
        {
            get { return m_bDisableIntelliSenseReset; }
            set { m_bDisableIntelliSenseReset = value; }
        }

        #endregion

        #region protected members

        /// <summary>
        /// OnEnter
        /// </summary>
        /// <param name="i_oArgs">i_oArgs</param>
        protected override void OnEnter(EventArgs i_oArgs)
        {
            base.OnEnter(i_oArgs);
            // Clearing both flags makes the next InitDict call the reload delegate again, so each
            // focus entry sees fresh dictionary data.
            m_bDictionaryInitialized = false; //force dictionary reload
            m_bDictionaryInitializationFailed = false; //force dictionary reload
            // When the flag is set, the prefix typed before focus arrived is left in place, so the
            // search continues from it.
            if (m_bDisableIntelliSenseReset)
            {
                //it's reset from outside
            }
            else
            {
                m_bDisableIntelliSenseReset = false;
                // Every other entry starts a new prefix search from an empty string.
                m_oIntelliSense.Reset();
            }
        }

        /// <summary>
        /// CreatePopUpForm
        /// </summary>
        /// <returns></returns>
        protected override CComboBoxEx_PopUp_Base CreatePopUpForm()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "CreatePopUpForm");

            // Only text fields can show the dictionary list; returning null means no pop-up is
            // created.
            if (m_eFieldType != CControlsExEnum.EFieldType.eText)
            {
                CUfxAssert.Impossible("ShowPopUp(): Invalid field type: {0}",
                                      m_eFieldType.ToString());
                return null;
            }

            //Load dictionary if hasn't been done already
            m_bDictionaryInitialized = false; //force dictionary reload
            // The reload is forced each time the list opens. InitDict returns quietly when either
            // delegate is missing, so the initialized flag can stay false and no pop-up is shown.
            m_bDictionaryInitializationFailed = false;
            InitDict();

            if (m_bDictionaryInitialized == false)
            {
                return null;
            }

            // In single-choice mode with no current row, the shown text is looked up in the
            // display column. This sets the index and value, so the list opens on the matching
            // row.
            if (m_nSelectedIndex < 0 && m_bMultiChoice == false)
            {
                SetSelectedValue(GetSelectedValueFromDict(base.Text, false));
            }

            // The flag column is rebuilt from the current text so that the list shows the existing
            // picks. When no text match set an index, the list starts at row 0.
            if (m_bMultiChoice == true && p_bIsDictionary == true)
            {
                SetCheckForMultiChoice(Text);
                if (m_nSelectedIndex < 0)
                {
                    m_nSelectedIndex = 0;
                }
            }

            // A text field reaching this point is expected to be a dictionary field. The check
            // only asserts and does not stop the pop-up.
            CUfxAssert.Assert(p_bIsDictionary, "CreatePopUpForm(): Niewlasciwa sciezka wykonania, kontrolka nie jest kontrolka slownikowa !");

            // The pop-up receives the view itself, so the flags it changes are in the same table
            // that AcceptChanges commits when a value is chosen.
            return new CComboBoxEx_PopUp_Dict(
                this,
                m_oMessageChannel,
                m_dvDictionary,
                m_nDisplayColumn,
                m_nDropDownDisplayColumn,
                m_nSelectedIndex,
                m_bMultiChoice);
        }

        /// <summary>
        /// AcceptChanges
        /// </summary>
        protected void AcceptChanges()
        {
            // Commits pending edits so that flag changes are not left as modified rows. The view
            // must already exist.
            m_dvDictionary.Table.AcceptChanges();
        }

        /// <summary>
        /// SetCheckForMultiChoice
        /// </summary>
        /// <param name="i_sText">i_sText</param>
        protected void SetCheckForMultiChoice(string i_sText)
        {
            // Marks the rows named in the text; all of them or none. Trace with codes A, B, C:
            // "A|C" flags A and C. "A|X" fails on X, so every flag is cleared again.
            if (m_bMultiChoice == true && m_dvDictionary != null)
            {
                bool bAllAreInDictionary = true;
                // Clears through Table.Rows, which covers all rows whatever the view filter is.
                // The marks that follow use view positions.
                foreach (DataRow drRow in m_dvDictionary.Table.Rows)
                {
                    drRow[def_sInsertColumn] = 0;
                }
                // An empty text still gives one empty item, which must match a row like any other
                // item.
                string[] asValue = i_sText.Split(def_sMultiStringSeparator[0]);
                foreach (string sValue in asValue)
                {
                    // With the columns InitDictData chooses, both values of the flag passed here
                    // make the comparison use column 0, the codes. Matching is exact and
                    // case-sensitive, and items are not trimmed.
                    int nDictItemIndex = GetDictionaryItemIndex(sValue, ((IDictionaryDataCore)p_oDictionaryData).p_bShowDescription);
                    if (nDictItemIndex > -1)
                    {
                        m_dvDictionary[nDictItemIndex][def_sInsertColumn] = 1;
                    }
                    else
                    {
                        bAllAreInDictionary = false;
                    }
                }

                // A single unknown item discards the partial marks, so the list never shows a
                // half-matched selection.
                if (bAllAreInDictionary == false)
                {
                    for (int i = 0; i < m_dvDictionary.Count; i++)
                    {
                        m_dvDictionary[i][def_sInsertColumn] = 0;
                    }
                }
                // Commits the flag edits so the rows read as unchanged before the pop-up opens.
                m_dvDictionary.Table.AcceptChanges();
            }
        }

        /// <summary>
        /// frmPopUp_SelectedValueChanged
        /// </summary>
        /// <param name="i_oSender">Zrodlo event</param>
        /// <param name="i_oArgs">Argumenty</param>
        protected override void frmPopUp_SelectedValueChanged(object i_oSender, EventArgs i_oArgs)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "frmPopUp_SelectedValueChanged");

            // Commits the flags changed in the pop-up before they are read back below.
            if (m_bMultiChoice == true && p_bIsDictionary == true)
            {
                AcceptChanges();
            }
            CComboBoxEx_PopUp_Dict oPopUpForm = i_oSender as CComboBoxEx_PopUp_Dict;

            // Besides the assertion, a sender of another type is ignored, so the value does not
            // change.
            CUfxAssert.IsNotNull(oPopUpForm);
            if (oPopUpForm == null)
            {
                return;
            }

            // No row chosen: ChangeText(null) makes the selected value null and the shown text
            // empty.
            if (oPopUpForm.p_nSelectedIndex < 0)
            {
                ChangeText(null);
                return;
            }

            m_nSelectedIndex = oPopUpForm.p_nSelectedIndex;

            // In single-choice mode, the chosen row's code becomes the value, and ChangeText then
            // derives the shown text from it.
            string sItem = null;
            if (m_bMultiChoice == false)
            {
                //Konwertujemy wartosc
                sItem = GetDictionaryItem_Code(m_nSelectedIndex);

                ChangeText(sItem);
            }
            else
            {
                // Collects the codes of flagged rows in view order. With rows A=1, B=0, C=1 the
                // result is "A|C"; with no flags it is an empty string.
                ArrayList oSelectedItems = new ArrayList();
                for (int i = 0; i < m_dvDictionary.Count; i++)
                {
                    // The flag column holds Int16 values, so its string form is compared with "1".
                    if (m_dvDictionary[i] != null && m_dvDictionary[i][def_sInsertColumn].ToString() == "1")
                    {
                        sItem = GetDictionaryItem_Code(i);
                        oSelectedItems.Add(sItem);
                    }
                }

                string[] asItems = (string[])oSelectedItems.ToArray(typeof(string));
                string sResultItem = string.Join(def_sMultiStringSeparator, asItems);
                ChangeText(sResultItem);
            }
        }

        /// <summary>
        /// ChangeText
        /// </summary>
        /// <param name="i_sValue">Nowa wartosc tekstu</param>
        protected override void ChangeText(string i_sValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "ChangeText()");

            // The argument is taken as a code. Both the selected value and the display value are
            // set before the box text changes.
            SetSelectedValue(i_sValue);

            // Writing base.Text raises the text-changed path during the write. Muting it stops a
            // lookup of a half-updated state, and the handling runs once, explicitly, after the
            // write.
            m_bEnableTextChangedEventHandling = false;
            try
            {
                base.Text = m_oDisplayValue.ToString();
            }
            finally
            {
                m_bEnableTextChangedEventHandling = true;
            }
            // Runs the full handling once the values agree. Callers that call OnTextChanged again
            // afterwards make the lookup run a second time.
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>
        /// HandleDeleteKeyPressed
        /// </summary>
        protected virtual void HandleDeleteKeyPressed()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "HandleDeleteKeyPressed()");

            // Nothing to delete when there is no value. A non-null value is cast as a string.
            if (m_oSelectedValue == null)
            {
                return;
            }
            string sSelectedValue = (string)m_oSelectedValue;
            int nSelectedValueLength = sSelectedValue.Length;
            if (nSelectedValueLength == 0)
            {
                return;
            }
            // With the caret at the end of the value there is nothing after it to delete. The
            // length compared is the code's length, even when the shown text is formatted.
            if (p_nSelectionStart == nSelectedValueLength)
            {
                return;
            }

            int nSelectionStart = p_nSelectionStart;
            int nSelectionLength = p_nSelectionLength;
            // With no selection, one character after the caret is removed. Example: value "ABCD",
            // caret at 1, length 0 gives "ACD".
            if (nSelectionLength == 0)
            {
                nSelectionLength = 1;
            }

            //if value is formatted
            if (CStringExt.IsNullOrEmpty(p_sFormat) == false)
            {
                //Kasujemy na wyswietlanym tekscie
                sSelectedValue = GetDisplayText();
            }
            CUfxAssert.IsNotNull(sSelectedValue);
            // When the range runs past the end, for instance a formatted text shorter than the
            // code, the whole value is cleared rather than letting Remove throw.
            if (sSelectedValue.Length < nSelectionStart + nSelectionLength)
            {
                sSelectedValue = "";
            }
            else
            {
                CUfxAssert.Assert((sSelectedValue.Length >= nSelectionStart + nSelectionLength),
                   "HandleDeleteKeyPressed() sSelectedValue.Length < nSelectionStart + nSelectionLength!");

                sSelectedValue = sSelectedValue.Remove(nSelectionStart, nSelectionLength);
            }
            // The edited string becomes the new code. The caret is put back afterwards because
            // ChangeText has rewritten the box text.
            ChangeText(sSelectedValue);
            p_nSelectionStart = nSelectionStart;
            p_nSelectionLength = 0;
        }

        /// <summary>
        /// GetText
        /// </summary>
        /// <returns></returns>
        protected override string GetText()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetText()");

            // Reports the selected code, not the shown description, or null once the value has
            // been cleared.
            if (m_oSelectedValue != null)
            {
                return m_oSelectedValue.ToString();
            }
            return null;
        }

        /// <summary>
        /// ProcessDialogKey
        /// </summary>
        /// <param name="i_eKeyData">Flags representing the combination of modifier and normal keys pressed simultaneously</param>
        /// <returns></returns>
        protected override bool ProcessDialogKey(Keys i_eKeyData)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "ProcessDialogKey()", i_eKeyData.ToString());
            switch (i_eKeyData)
            {
                // Ctrl+C is handled before the read-only check, so copying works in read-only
                // mode. It copies this class's Text, which is the code, and copies an empty string
                // when a password character is set.
                case Keys.Control | Keys.C:
                    if (p_cPasswordChar == 0)
                    {
                        //Copy the text to clipboard
                        Clipboard.SetDataObject(Text);
                    }
                    else
                    {
                        Clipboard.SetDataObject("");
                    }
                    return true;
            }
            // A read-only box consumes every other dialog key, so none of them can edit it.
            if (p_bReadOnly)
            {
                return true;
            }
            switch (i_eKeyData)
            {
                // Escape only drops the typed prefix and then passes on to the base handling.
                case Keys.Escape:
                    m_oIntelliSense.Reset();
                    break;
                // The navigation keys act only on dictionary controls. Each one steps the
                // selection through the view and clears the prefix, so the next letter starts a
                // new search.
                case Keys.Up:
                    if (p_bIsDictControl)
                    {
                        ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.ePrev);
                        m_oIntelliSense.Reset();
                        return true;
                    }
                    break;
                case Keys.Down:
                    if (p_bIsDictControl)
                    {
                        ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eNext);
                        m_oIntelliSense.Reset();
                        return true;
                    }
                    break;
                case Keys.Prior:
                    if (p_bIsDictControl)
                    {
                        ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.ePrevPage);
                        m_oIntelliSense.Reset();
                        return true;
                    }
                    break;
                case Keys.Next:
                    if (p_bIsDictControl)
                    {
                        ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eNextPage);
                        m_oIntelliSense.Reset();
                        return true;
                    }
                    break;
                case Keys.Home:
                    if (p_bIsDictControl)
                    {
                        ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eFirst);
                        m_oIntelliSense.Reset();
                        return true;
                    }
                    break;
                case Keys.End:
                    if (p_bIsDictControl)
                    {
                        ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eLast);
                        m_oIntelliSense.Reset();
                        return true;
                    }
                    break;
                // In an obligatory dictionary a partial code cannot stand, so Delete clears the
                // whole value. Otherwise it deletes characters. The key is consumed in both cases.
                case Keys.Delete:
                    if (p_bIsDictControl && p_bDictionaryObligatory)
                    {
                        ChangeText("");
                        m_oIntelliSense.Reset();
                    }
                    else
                    {
                        HandleDeleteKeyPressed();
                    }
                    return true;
                case Keys.Back:
                    // With no prefix typed, Backspace first empties the value. The key is then
                    // handed to the prefix search as a character, and it is consumed.
                    if (p_bIsDictControl && p_bDictionaryObligatory == true)
                    {
                        if (CStringExt.IsNullOrEmpty(m_oIntelliSense.p_sValue))
                        {
                            ChangeText("");
                            m_oIntelliSense.Reset();
                        }
                        //Jesli nie zrobimy mozemy zwac wyjatki w funkcji HasTextChanged, nie mozemy wyczyscic m_oSelectedValue
                        ExecuteIntelliSenseJob((char)i_eKeyData);
                        return true;
                    }
                    break;
                // Enter in an obligatory dictionary only ends the prefix search and does not reach
                // the base handling.
                case Keys.Enter:
                    if (p_bIsDictControl && p_bDictionaryObligatory)
                    {
                        m_oIntelliSense.Reset();
                        return true;
                    }
                    break;
                // The comma keys move the caret past the comma when the value looks numeric;
                // otherwise they fall through to the base handling.
                case Keys.Decimal:
                case Keys.Oemcomma:
                    if (HandleDecimalKey())
                    {
                        return true;
                    }
                    break;
                // Alt+Down opens the pop-up; Alt+Up is swallowed.
                case Keys.Alt | Keys.Down:
                    // Opens the list without passing the key on.
                    RaiseShowPopUp();
                    return true;
                case Keys.Alt | Keys.Up:
                    return true;
            }
            return base.ProcessDialogKey(i_eKeyData);
        }

        /// <summary>
        /// ProcessDialogChar
        /// </summary>
        /// <param name="i_cCode">Char code</param>
        /// <returns></returns>
        protected override bool ProcessDialogChar(char i_cCode)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "------ ProcessDialogChar() -------- ", i_cCode.ToString());

            // Every character goes to the prefix search and is consumed, so free typing never
            // reaches the box of an obligatory dictionary.
            if (this.m_bDictionaryObligatory)
            {
                this.ExecuteIntelliSenseJob(i_cCode);
                return true;
            }
            else
            {
                return base.ProcessDialogChar(i_cCode);
            }
        }

        /// <summary>
        /// ProcessKey
        /// </summary>
        /// <param name="i_cCharCode">Char code of the key pressed (supports A-Z only for the moment)</param>
        /// <returns></returns>
        public override bool ProcessKey(char i_cCharCode)
        {
            // Focus is taken first so the following change applies to the active editor. The
            // method returns false even after handling the key.
            Focus();
            if (p_bDictionaryObligatory)
            {
                // A key arriving from outside starts a new search rather than extending an old
                // prefix.
                m_oIntelliSense.Reset();
                ExecuteIntelliSenseJob(i_cCharCode);
                return false;
            }
            return base.ProcessKey(i_cCharCode);
        }

        /// <summary>
        /// BeginEdit_DialogKey
        /// </summary>
        /// <param name="i_eKey">i_eKey</param>
        /// <returns></returns>
        public override bool BeginEdit_DialogKey(Keys i_eKey)
        {
            // When editing starts with Back or Delete the value is cleared; Alt+Down opens the
            // list. Other keys go to the base handling.
            switch (i_eKey)
            {
                case Keys.Back:
                case Keys.Delete:
                    Focus();
                    ChangeText("");
                    m_oIntelliSense.Reset();
                    return true;
                case Keys.Alt | Keys.Down:
                    Focus();
                    RaiseShowPopUp();
                    return true;
            }
            return base.BeginEdit_DialogKey(i_eKey);
        }

        /// <summary>
        /// BeginEdit_DialogChar
        /// </summary>
        /// <param name="i_cKey">i_cKey</param>
        /// <returns></returns>
        public override bool BeginEdit_DialogChar(char i_cKey)
        {
            Focus();
            if (!p_bDictionaryObligatory)
            {
                return base.BeginEdit_DialogChar(i_cKey);
            }
            // A new search starts from this character. The flag then makes later OnEnter calls
            // keep the prefix instead of clearing it.
            m_oIntelliSense.Reset();
            m_bDisableIntelliSenseReset = true;
            ExecuteIntelliSenseJob(i_cKey);
            return true;
        }

        /// <summary>
        /// ExecuteIntelliSenseJob
        /// </summary>
        /// <param name="i_cCharCode">i_cCharCode</param>
        protected virtual void ExecuteIntelliSenseJob(char i_cCharCode)
        {
            // Without a dictionary id there is nothing to search.
            if (CStringExt.IsNullOrEmpty(m_sDictionaryId))
            {
                return;
            }

            // The search object decides whether the key changes the prefix; false leaves the value
            // as it is.
            if (m_oIntelliSense.ProcessKey(i_cCharCode) == false)
            {
                return;
            }

            //It means that dictionary was not initialized at the first stage, so I'll do this now
            if (!p_bIsDictInitialized)
            {
                InitDict();
            }

            // Searches the description column when descriptions are shown, and otherwise column 0,
            // the codes.
            int nColumnIndex = 0;
            CUfxAssert.IsNotNull(p_oDictionaryData);
            if (((IDictionaryDataCore)p_oDictionaryData).p_bShowDescription)
            {
                nColumnIndex = 1;
            }
            // Example: prefix "ab" with rows "Apple" and "Abbey" matches the second row, because
            // only the first two characters are compared, in upper case.
            int nItemIndex = FindDictItemIndex_Like(nColumnIndex, m_oIntelliSense.p_sValue);
            // On a miss the last character is dropped, so the prefix stays the longest one that
            // matched. When that leaves it empty, the value is cleared.
            if (nItemIndex < 0)
            {
                m_oIntelliSense.RollbackLastKey();
                if (m_oIntelliSense.p_sValue.Length == 0)
                {
                    ChangeText("");
                    OnTextChanged(EventArgs.Empty);
                    return;
                }
            }
            // After the rollback the previous match stays selected and nothing changes.
            if (nItemIndex < 0)
            {
                return;
            }

            // The matched row's code becomes the value, and the box shows that row's display text.
            string sValue = GetDictionaryItem_Code(nItemIndex);
            ChangeText(sValue);
            OnTextChanged(EventArgs.Empty);

            // Highlights the first characters of the shown text, as many as the typed prefix has.
            p_nSelectionStart = 0;
            p_nSelectionLength = m_oIntelliSense.p_sValue.Length;
        }

        /// <summary>
        /// FindDictItemIndex_Like
        /// </summary>
        /// <param name="i_nColumn">i_nColumn</param>
        /// <param name="i_sItem">i_sItem</param>
        /// <returns></returns>
        protected int FindDictItemIndex_Like(int i_nColumn, string i_sItem)
        {
            // Returns the first view row whose column value starts with the item, ignoring case.
            // It returns -1 when there is no view, the item is empty, or no row matches.
            int nItemIndex = -1;
            if (m_dvDictionary == null)
            {
                return nItemIndex;
            }
            if (CStringExt.IsNullOrEmpty(i_sItem))
            {
                return nItemIndex;
            }
            // Both sides are upper-cased with the current culture before comparing.
            i_sItem = i_sItem.ToUpper();
            for (int i = 0; i < m_dvDictionary.Count; i++)
            {
                string sIntelliSenseColumnValue = GetDictionaryItem(i_nColumn, i);
                // Rows with an empty value in the searched column, such as the inserted empty
                // row's code, are skipped.
                if (CStringExt.IsNullOrEmpty(sIntelliSenseColumnValue))
                {
                    continue;
                }
                // A value shorter than the prefix cannot start with it, and this check also keeps
                // Substring in range.
                if (sIntelliSenseColumnValue.Length < i_sItem.Length)
                {
                    continue;
                }
                sIntelliSenseColumnValue = sIntelliSenseColumnValue.Substring(0, i_sItem.Length);
                sIntelliSenseColumnValue = sIntelliSenseColumnValue.ToUpper();
                if (sIntelliSenseColumnValue != i_sItem)
                {
                    continue;
                }
                nItemIndex = i;
                break;
            }
            return nItemIndex;
        }

        /// <summary>
        /// OnTextChanged
        /// </summary>
        /// <param name="i_oArgs">i_oArgs</param>
        protected override void OnTextChanged(EventArgs i_oArgs)
        {
            // Skipped while ChangeText or RefreshDisplayValue writes base.Text, so writing the
            // display value does not start a second lookup.
            if (m_bEnableTextChangedEventHandling == false)
            {
                return;
            }
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "OnTextChanged()");
            if (p_bIsDictControl)
            {
                // The shown text is looked up in the display column: a hit gives that row's code,
                // a miss gives the text itself. The lookup also sets m_nSelectedIndex.
                string sSelectedValue = GetSelectedValueFromDict(base.Text, false);

                // The selected value is updated only when the dictionary is loaded and not
                // obligatory; the display value is always recomputed.
                SetSelectedValueOnTextChanged(sSelectedValue);

                // Replaces the typed text with the display value derived above.
                base.Text = m_oDisplayValue.ToString();

                // With no usable table, whatever is shown is also taken as the value.
                if (m_bDictionaryInitializationFailed)
                {
                    m_oSelectedValue = m_oDisplayValue;
                }
            }
            else
            {
                // Outside dictionary mode the value and the shown text are the same string.
                m_oSelectedValue = base.Text;
                m_oDisplayValue = base.Text;
            }
            base.OnTextChanged(i_oArgs);
        }

        /// <summary>
        /// HasTextChanged
        /// </summary>
        /// <returns></returns>
        public override bool HasTextChanged()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "HasTextChanged()");
            // A cleared value counts as changed. Otherwise the code is compared with m_sOldText,
            // not with the shown description.
            if (m_oSelectedValue == null)
            {
                return true;
            }

            if (m_sOldText != m_oSelectedValue.ToString())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// RefreshDisplayValue
        /// </summary>
        protected override void RefreshDisplayValue()
        {
            // Same derivation as OnTextChanged, but it raises no text-changed event: the base.Text
            // write is muted and nothing is called afterwards.
            if (p_bIsDictControl)
            {
                string sSelectedValue = GetSelectedValueFromDict(base.Text, false);

                SetSelectedValueOnTextChanged(sSelectedValue);

                m_bEnableTextChangedEventHandling = false;
                try
                {
                    base.Text = m_oDisplayValue.ToString();
                }
                finally
                {
                    m_bEnableTextChangedEventHandling = true;
                }
                
                if (m_bDictionaryInitializationFailed)
                {
                    m_oSelectedValue = m_oDisplayValue;
                }
            }
            else
            {
                m_oSelectedValue = base.Text;
                m_oDisplayValue = base.Text;
            }
        }

        #endregion

        #region private event handlers

        #region InitDict

        /// <summary>
        /// InitDict
        /// </summary>
        private void InitDict()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "InitDict()");
            // Loads at most once until a caller clears the initialized flag. It gives up quietly
            // when either notification delegate is missing or an earlier load failed. The
            // load-default delegate is required here even though it is not called.
            if (m_bDictionaryInitialized)
            {
                return;
            }

            if (m_delDictionaryReloadNotification == null)
            {
                return;
            }

            if (m_delDictionaryLoadDefaultNotification == null)
            {
                return;
            }
            if (m_bDictionaryInitializationFailed)
            {
                return;
            }

            CUfxAssert.IsNotNull(m_delDictionaryReloadNotification);
            // The reload delegate is expected to fill m_oDictionaryData, which InitDictData reads
            // straight after.
            m_delDictionaryReloadNotification(this, m_sElementId, EventArgs.Empty);
            InitDictData();
        }

        /// <summary>
        /// InitDictData
        /// </summary>
        private void InitDictData()
        {
            // No data leaves the control uninitialized, so later calls try again.
            if (m_oDictionaryData == null)
            {
                return;
            }

            // A table with no columns is a failure. Clearing the table and view makes lookups
            // return -1 or an empty string instead of throwing.
            if (m_oDictionaryData.p_dtDictionary.Columns.Count < 1)
            {
                m_dtDictionary = null;
                m_dvDictionary = null;
                m_bDictionaryInitializationFailed = true;
                return;
            }

            // When descriptions are shown, the box shows column 1, and the control is switched to
            // obligatory so that typing goes through the prefix search. Nothing here switches it
            // back.
            if (((IDictionaryDataCore)m_oDictionaryData).p_bShowDescription && m_oDictionaryData.p_dtDictionary.Columns.Count > 1)
            {
                m_nDisplayColumn = 1;
                if (m_bDictionaryObligatory == false)
                {
                    m_bDictionaryObligatory = true;
                }
            }
            else
            {
                m_nDisplayColumn = 0;
            }

            m_nDropDownDisplayColumn = ((IDictionaryDataCore)m_oDictionaryData).p_nDisplayColumn;
            m_nCodeColumn = 0;
            m_dtDictionary = m_oDictionaryData.p_dtDictionary;

            // Multi-choice gets the flag column and no empty row; single-choice may get an empty
            // row at the top.
            if (m_bMultiChoice)
            {
                InsertInsertColumn();
            }
            else
            {
                InsertEmptyRow();
            }

            // DefaultView belongs to the table, so any sort or filter set on it elsewhere changes
            // every index used here.
            m_dvDictionary = m_dtDictionary.DefaultView;

            // An index at or beyond the row count is reset to the first row.
            if (m_dvDictionary.Count <= m_nSelectedIndex)
            {
                m_nSelectedIndex = 0;
            }
            // Set last, only after the table and view are both ready.
            m_bDictionaryInitialized = true;
        }

        #endregion

		/// <summary>
		/// FindDictItemIndex
		/// </summary>
		/// <param name="i_sItem">i_sItem</param>
		/// <param name="i_bSearchInsideCodeColumnOnly">i_bSearchInsideCodeColumnOnly</param>
		/// <returns></returns>
		private int FindDictItemIndex(string i_sItem, bool i_bSearchInsideCodeColumnOnly)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "FindDictItemIndex()");

            int nItemIndex = -1;
            // A null item gives -1 without scanning.
            if (i_sItem == null)
            {
                return nItemIndex;
            }

            nItemIndex = GetDictionaryItemIndex(i_sItem, i_bSearchInsideCodeColumnOnly); 
            return nItemIndex;
        }

		/// <summary>
		/// GetDictionaryItemIndex
		/// </summary>
		/// <param name="i_sItem">i_sItem</param>
		/// <param name="i_bSearchInsideCodeColumnOnly">i_bSearchInsideCodeColumnOnly</param>
		/// <returns></returns>
		private int GetDictionaryItemIndex(string i_sItem, bool i_bSearchInsideCodeColumnOnly)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetDictionaryItemIndex()");

            if (m_dvDictionary == null)
            {
                return -1;
            }

            int nItemIndex = -1;

            // Scans the view in order; the first row whose value is exactly equal wins, so among
            // duplicates the lowest index is returned. True compares codes, false compares display
            // values.
            for (int i = 0; i < m_dvDictionary.Count; i++)
            {
                string sColumnValue;
                if (i_bSearchInsideCodeColumnOnly == true)
                {
                    sColumnValue = GetDictionaryItem_Code(i);
                }
                else
                {
                    sColumnValue = GetDictionaryItem_Value(i);
                }

                if (i_sItem == sColumnValue)
                {
                    nItemIndex = i;
                    break;
                }
            }

            return nItemIndex;
        }

		/// <summary>
		/// GetDictionaryItem_Code
		/// </summary>
		/// <param name="i_nIndex">i_nIndex</param>
		/// <returns></returns>
		private string GetDictionaryItem_Code(int i_nIndex)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetDictionaryItem_Code()");
            // Reads the code column, 0, of the given view row.
            return GetDictionaryItem(m_nCodeColumn, i_nIndex);
        }

		/// <summary>
		/// GetDictionaryItem_Value
		/// </summary>
		/// <param name="i_nIndex">i_nIndex</param>
		/// <returns></returns>
		private string GetDictionaryItem_Value(int i_nIndex)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetDictionaryItem_Value()");
            // Reads the display column, 1 or 0, of the given view row.
            return GetDictionaryItem(m_nDisplayColumn, i_nIndex);
        }

		/// <summary>
		/// GetDictionaryItem
		/// </summary>
		/// <param name="i_nColumn">i_nColumn</param>
		/// <param name="i_nIndex">i_nIndex</param>
		/// <returns></returns>
		private string GetDictionaryItem(int i_nColumn, int i_nIndex)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetDictionaryItem()");

            // Returns an empty string when there is no view, so callers get a plain string.
            if (m_dvDictionary == null)
            {
                return "";
            }

            CUfxAssert.IsNotNull(m_dvDictionary);
            CUfxAssert.Assert((i_nIndex >= 0), "GetDictionaryItem(int i_nIndex): i_nIndex >= 0");
            CUfxAssert.Assert((i_nIndex < m_dvDictionary.Count), "GetDictionaryItem(int i_nIndex): i_nIndex <= m_dvDictionary.Count");
            CUfxAssert.Assert((i_nColumn >= 0), "GetDictionaryItem(int i_nIndex): m_nDisplayColumn >= 0");
            CUfxAssert.Assert((m_dvDictionary.Table.Columns.Count > i_nColumn), "GetDictionaryItem(int i_nIndex): m_dvDictionary.Table.Columns.Count > m_nDisplayColumn");

            // A DBNull cell becomes an empty string.
            return m_dvDictionary[i_nIndex][i_nColumn].ToString();
        }

		/// <summary>
		/// ChangeSelectedValue
		/// </summary>
		/// <param name="i_eStep">i_eStep</param>
		private void ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep i_eStep)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "ChangeSelectedValue()", i_eStep.ToString());

            // Non-dictionary fields ignore the navigation keys.
            if (p_bIsDictionary == false)
            {
                return;
            }

            if (p_bIsDictInitialized == false)
            {
                // The failure flag is cleared so a navigation key retries the load.
                m_bDictionaryInitializationFailed = false; //force dictionary reload
                InitDict();
            }

            if (p_bIsDictInitialized)
            {
                // With no current row, the shown text is resolved first, so stepping starts from
                // the row that matches it.
                if (m_nSelectedIndex < 0)
                {
                    SetSelectedValue(GetSelectedValueFromDict(base.Text, false));
                    OnTextChanged(EventArgs.Empty);
                }

                if (p_bIsDictEmpty == false)
                {
                    int nCurrentIndex = m_nSelectedIndex;
                    // The helper moves the index for the given step within the view's row count. A
                    // negative result leaves the value unchanged, and the text is selected either
                    // way.
                    CComboBoxEx_SelectionChangeHelper_Dict.EvaluateNewSelectionValue(i_eStep, ref nCurrentIndex, m_dvDictionary.Count);
                    if (nCurrentIndex >= 0)
                    {
                        ChangeText(GetDictionaryItem_Code(nCurrentIndex));
                        OnTextChanged(EventArgs.Empty);
                    }
                    SelectAll();
                }
            }
            else
            {
                // When loading failed, the shown value falls back to an empty string for
                // obligatory fields, or to the current text.
                m_oDisplayValue = SetDisplayValueAfterDictionaryInitializationFailure();
            }
        }
		/// <summary>
		/// SetSelectedValueOnTextChanged
		/// </summary>
		/// <param name="i_sSelectedValue">i_sSelectedValue</param>
		private void SetSelectedValueOnTextChanged(string i_sSelectedValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "SetSelectedValueOnTextChanged()");

            // A null value shows as an empty string. Otherwise an obligatory or unloaded
            // dictionary keeps its previous code, while the display is still derived from the new
            // text.
            if (m_oSelectedValue != null)
            {
                if (m_bDictionaryInitialized && !m_bDictionaryObligatory)
                {
                    m_oSelectedValue = i_sSelectedValue;
                }
                SetDisplayValue(i_sSelectedValue);
            }
            else
            {
                m_oDisplayValue = "";
            }
        }

		/// <summary>
		/// SetSelectedIndex
		/// </summary>
		/// <param name="i_nIndex">i_nIndex</param>
		private void SetSelectedIndex(int i_nIndex)
        {
            // Negative indexes and an empty table are ignored. The count is taken from the table's
            // rows, not from the view.
            if (i_nIndex >= 0 && p_nDictionaryDataCount > 0)
            {
                m_nSelectedIndex = i_nIndex;
                ChangeText(GetDictionaryItem_Code(i_nIndex));
                OnTextChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// SetSelectedValue
		/// </summary>
		/// <param name="i_sSelectedValue">i_sSelectedValue</param>
		private void SetSelectedValue(string i_sSelectedValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "SetSelectedValueOnTextChanged()");

            // Null is stored as is, and the display then becomes an empty string rather than null.
            m_oSelectedValue = i_sSelectedValue;
            if (m_oSelectedValue != null)
            {
                SetDisplayValue(i_sSelectedValue);
            }
            else
            {
                m_oDisplayValue = "";
            }
            CUfxAssert.IsNotNull(m_oDisplayValue);
        }

		/// <summary>
		/// SetDisplayValue
		/// </summary>
		/// <param name="i_sSelectedValue">i_sSelectedValue</param>
		private void SetDisplayValue(string i_sSelectedValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "SetDisplayValue()");

            if (p_bIsDictControl)
            {
                // Single-choice maps one code. Multi-choice maps each code on its own, so with A
                // meaning Alpha and C meaning Gamma, "A|C" shows "Alpha|Gamma", and unknown codes
                // are shown as they are.
                if (m_bMultiChoice == false)
                {
                    m_oDisplayValue = GetDictDisplayValue(i_sSelectedValue);
                }
                else
                {
                    ArrayList oDisplayItems = new ArrayList();
                    string[] asValues = i_sSelectedValue.Split(def_sMultiStringSeparator[0]);
                    foreach (string sValue in asValues)
                    {
                        oDisplayItems.Add(GetDictDisplayValue(sValue));
                    }
                    string[] asDisplayItems = (string[])oDisplayItems.ToArray(typeof(string));
                    m_oDisplayValue = string.Join(def_sMultiStringSeparator, asDisplayItems);
                }
            }
            else
            {
                m_oDisplayValue = i_sSelectedValue;
            }
        }

		/// <summary>
		/// GetDictDisplayValue
		/// </summary>
		/// <param name="i_sSelectedValue">i_sSelectedValue</param>
		/// <returns></returns>
		private string GetDictDisplayValue(string i_sSelectedValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetDictDisplayValue()");

            string sDisplayValue;
            // In edit mode the code is resolved against the loaded table, loading it if needed, by
            // searching the code column. Outside edit mode the description loader is asked
            // instead, so no table is loaded just to display a value.
            if (p_bEditMode)
            {
                if (!p_bIsDictInitialized)
                {
                    InitDict();
                }
                if (p_bIsDictInitialized)
                {
                    sDisplayValue = GetDisplayValueFromDict(i_sSelectedValue, true);
                }
                else
                {
                    sDisplayValue = SetDisplayValueAfterDictionaryInitializationFailure();
                }
            }
            else
            {
                sDisplayValue = GetDisplayValueFromCache(m_sElementId, i_sSelectedValue);
                // A value resolved through the loader has no row in the view, so the index is
                // cleared.
                m_nSelectedIndex = def_nEmptyRowIndex;
            }
            return sDisplayValue;
        }

		/// <summary>
		/// GetDisplayValueFromCache
		/// </summary>
		/// <param name="i_sElementId">i_sElementId</param>
		/// <param name="i_sSelectedValue">i_sSelectedValue</param>
		/// <returns></returns>
		private string GetDisplayValueFromCache(string i_sElementId, string i_sSelectedValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetDisplayValueFromCache()");

            // With no loader the code itself is shown.
            if (m_delDictionaryDescriptionLoader == null)
            {
                return i_sSelectedValue;
            }

            CUfxAssert.IsNotNull(i_sSelectedValue);
            // The loader fills p_sDescription; when it leaves it null, the code is shown.
            CDictionaryDescriptionLoaderEventArgs oArgs = new CDictionaryDescriptionLoaderEventArgs(m_sDictionaryId, i_sSelectedValue);
            m_delDictionaryDescriptionLoader(this, i_sElementId, oArgs);
            CUfxAssert.IsNotNull(oArgs);
            if (oArgs.p_sDescription != null)
            {
                return oArgs.p_sDescription;
            }
            return i_sSelectedValue;
        }

        #region IInnerTextBox Member

        /// <summary>
        /// CComboBoxEx_Dict
        /// </summary>
        public string Text
        {
            // This property hides base.Text. The getter returns the code and the setter goes
            // through ChangeText, so assigning a code shows its description. Code in this class
            // uses base.Text for the shown string.
            get { return GetText(); }
            set 
            {
                ChangeText(value);
            }
        }

        /// <summary>
        /// The interface path behaves exactly like the Text setter.
        /// </summary>
        void IInnerTextBoxCore.SetText(string i_sValue)
        {
            ChangeText(i_sValue);
        }

        #endregion

        #region IInnerDictControl Member

        /// <summary>
        /// GetDisplayValue
        /// </summary>
        /// <param name="i_sElementId">i_sElementId</param>
        /// <param name="i_sValue">i_sValue</param>
        /// <returns></returns>
        public string GetDisplayValue(string i_sElementId, string i_sValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetDisplayValue");
            CUfxAssert.Assert(this.p_bIsDictControl, "GetDisplayValue() Wywolanie metody dla kolumny, ktora nie jest slownikowa !");
            CUfxAssert.StringNotEmpty(i_sElementId);

            // Always goes through the description loader, never the loaded table, and falls back
            // to the given value.
            string sDisplayValue = GetDisplayValueFromCache(i_sElementId, i_sValue);
            if (sDisplayValue != null)
            {
                return sDisplayValue;
            }

            return i_sValue;
        }

        /// <summary>
        /// p_sElementId
        /// </summary>
        public string p_sElementId
        {
            get { return m_sElementId; }
            set { m_sElementId = value; }
        }

        /// <summary>
        /// p_nDictionaryDataCount
        /// </summary>
        public int p_nDictionaryDataCount
        {
            // Counts the table's rows, including an inserted empty row, and gives 0 before the
            // first load.
            get
            {
                if (m_dtDictionary == null)
                {
                    return 0;
                }
                else
                {
                    return m_dtDictionary.Rows.Count;
                }
            }
        }

        /// <summary>
        /// p_bLoadDefaultDictionaryValue
        /// </summary>
        public bool p_bLoadDefaultDictionaryValue
        {
            get { return m_bLoadDefaultDictionaryValue; }
            set 
            { 
                // Setting true loads at once; setting false only stores the flag.
                m_bLoadDefaultDictionaryValue = value;
                if (m_bLoadDefaultDictionaryValue)
                {
                    LoadDefaultDictionaryValue();
                }
            }
        }

        /// <summary>
        /// p_oSelectedValue
        /// </summary>
        public object p_oSelectedValue
        {
            get { return m_oSelectedValue; }
        }

        /// <summary>
        /// p_oDisplayValue
        /// </summary>
        public object p_oDisplayValue
        {
            get { return m_oDisplayValue; }
        }

        /// <summary>
        /// LoadDefaultDictionaryValue
        /// </summary>
        public void LoadDefaultDictionaryValue()
        {
            if (p_bLoadDefaultDictionaryValue && m_delDictionaryLoadDefaultNotification != null)
            {
                // Asks for the default data and then builds the view directly, skipping InitDict's
                // guards. When exactly one row exists in an obligatory dictionary it is selected;
                // an inserted empty row counts toward that one.
                m_delDictionaryLoadDefaultNotification(this, null, EventArgs.Empty);
                if (!p_bIsDictInitialized)
                {
                    InitDictData();
                }

                if (p_bDictionaryObligatory && p_nDictionaryDataCount == 1)
                {
                    SetSelectedIndex(0);
                }
            }
        }

        /// <summary>
        /// IsValueInDictionary
        /// </summary>
        /// <param name="i_sValue">i_sValue</param>
        /// <returns></returns>
        public bool IsValueInDictionary(string i_sValue)
        {
            // Returns true, meaning acceptable, whenever the check does not apply: not a
            // dictionary, not obligatory, empty value, no delegate, no data or no rows. False
            // comes only from a filter that finds no row.
            if (p_bIsDictionary == false)
            {
                return true;
            }
            if (p_bDictionaryObligatory == false)
            {
                return true;
            }
            if (CStringExt.IsNullOrEmpty(i_sValue))
            {
                return true;
            }
            if (m_delDictionaryLoadDefaultNotification == null)
            {
                return true;
            }

            m_delDictionaryLoadDefaultNotification(this, null, EventArgs.Empty);
            if (p_bIsDictInitialized == false)
            {
                InitDictData();
            }

            if (m_oDictionaryData == null || m_oDictionaryData.p_dtDictionary == null)
            {
                return true;
            }
            if (m_oDictionaryData.p_dtDictionary.Rows.Count == 0)
            {
                return true;
            }

            string sCodeColumn = m_oDictionaryData.p_dtDictionary.Columns[m_nCodeColumn].ColumnName;
            // Single quotes are doubled so the value can be placed inside a DataTable.Select
            // string literal. The column name is inserted unescaped.
            string sFilterValue = (i_sValue ?? "").Replace("'", "''");
            // Example: the value O'Neil yields the filter "<code column> = 'O''Neil'".
            string sFilterExpr = string.Format("{0} = '{1}'", sCodeColumn, sFilterValue);
            // The comparison follows the table's CaseSensitive setting, unlike the exact string
            // comparisons used elsewhere in this class.
            DataRow [] arrFiltered = m_oDictionaryData.p_dtDictionary.Select(sFilterExpr);
            if (arrFiltered == null || arrFiltered.Length == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// CheckIfInDictionary
        /// </summary>
        /// <param name="i_sItems">i_sItems</param>
        /// <returns></returns>
        public bool CheckIfInDictionary(string i_sItems)
        {
            if (CStringExt.IsNullOrEmpty(i_sItems))
            {
                // An empty string is accepted before anything else. Unlike IsValueInDictionary, a
                // non-dictionary field, a missing delegate or missing data gives false here.
                return true;
            }
            if (p_bIsDictionary == false)
            {
                return false;
            }
            if (m_delDictionaryLoadDefaultNotification == null)
            {
                return false;
            }

            m_delDictionaryLoadDefaultNotification(this, null, EventArgs.Empty);
            if (p_bIsDictInitialized == false)
            {
                InitDictData();
            }

            if (m_oDictionaryData == null || m_oDictionaryData.p_dtDictionary == null)
            {
                return false;
            }
            // Each item, trimmed, must equal some code exactly; the first missing item stops with
            // false. Example: "A| B" with codes A and B returns true, because " B" is trimmed.
            // Stored codes are not trimmed.
            string[] asItems = i_sItems.Split(def_sMultiStringSeparator[0]);
            bool bResult = true;
            foreach (string sItem in asItems)
            {
                bool bItemIsInDictionary = false;
			    foreach (System.Data.DataRow oRow in m_oDictionaryData.p_dtDictionary.Rows)
			    {
                    if (oRow[this.m_nCodeColumn].ToString() == sItem.Trim())
                    {
                        bItemIsInDictionary = true;
                        break;
                    }
			    }
                if (!bItemIsInDictionary)
                {
                    bResult = false;
                    break;
                }
            }
            return bResult;
        }

        #endregion

        #endregion

        #region private members

		/// <summary>
		/// p_bIsDictControl
		/// </summary>
		private bool p_bIsDictControl {
            // A control counts as a dictionary control exactly when it has a dictionary id.
            get { return !CStringExt.IsNullOrEmpty(m_sDictionaryId); }
        }

		/// <summary>
		/// p_bIsDictInitialized
		/// </summary>
		private bool p_bIsDictInitialized {
            get
            {
                CUfxAssert.StringNotEmpty(m_sDictionaryId, "Kontrolka nie jest kontrolka slownikowa!");
                return m_bDictionaryInitialized;
            }
        }

		/// <summary>
		/// p_bIsDictEmpty
		/// </summary>
		private bool p_bIsDictEmpty {
            // A dictionary that is not loaded reports as not empty.
            get
            {
                CUfxAssert.StringNotEmpty(m_sDictionaryId, "Kontrolka nie jest kontrolka slownikowa!");
                if (!m_bDictionaryInitialized)
                {
                    return false;
                }
                CUfxAssert.IsNotNull(m_dvDictionary);
                if (m_dvDictionary.Count > 0)
                {
                    return false;
                }
                return true;
            }
        }

		/// <summary>
		/// GetSelectedValueFromDict
		/// </summary>
		/// <param name="i_sValue">i_sValue</param>
		/// <param name="i_bSearchInCodeColumn">i_bSearchInCodeColumn</param>
		/// <returns></returns>
		private string GetSelectedValueFromDict(string i_sValue, bool i_bSearchInCodeColumn)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetSelectedValueFromDict()");

            // Side effect: the index is stored even when it is -1, so a miss clears the current
            // row. A hit returns the row's code; a miss returns the input unchanged.
            int nIndex = FindDictItemIndex(i_sValue, i_bSearchInCodeColumn);
            m_nSelectedIndex = nIndex;
            if (nIndex >= 0)
            {
                return GetDictionaryItem_Code(nIndex);
            }
            return i_sValue;
        }
		/// <summary>
		/// GetDisplayValueFromDict
		/// </summary>
		/// <param name="i_sValue">i_sValue</param>
		/// <param name="i_bSearchInCodeColumn">i_bSearchInCodeColumn</param>
		/// <returns></returns>
		private string GetDisplayValueFromDict(string i_sValue, bool i_bSearchInCodeColumn)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "GetDisplayValueFromDict()");

            // Unlike the lookup above, the index is only updated on a hit.
            int nIndex = FindDictItemIndex(i_sValue, i_bSearchInCodeColumn);
            if (nIndex >= 0)
            {
                m_nSelectedIndex = nIndex;
                return GetDictionaryItem_Value(nIndex);
            }
            return i_sValue;
        }

		/// <summary>
		/// SetDisplayValueAfterDictionaryInitializationFailure
		/// </summary>
		/// <returns></returns>
		private string SetDisplayValueAfterDictionaryInitializationFailure()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "SetDisplayValueAfterDictionaryInitializationFailure()");
            // The index is cleared. Obligatory fields show an empty string; others keep whatever
            // text is in the box.
            m_nSelectedIndex = def_nEmptyRowIndex;
            CUfxAssert.IsNotNull(m_oDisplayValue);
            if (m_bDictionaryObligatory)
            {
                return "";
            }
            return base.Text;
        }

        #region Helpers

		/// <summary>
		/// HandleDecimalKey
		/// </summary>
		/// <returns></returns>
		private bool HandleDecimalKey()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "HandleDecimalKey()");

            // Example: with the comma key giving ',' and the value "12,5", the caret moves to 3,
            // just after the comma. The value read is this class's Text, that is the code.
            char cComma = GetAsciiCharacter((int)Keys.Oemcomma, 0);
            string sText = Text;
            int nCommaIndex = sText.IndexOf(cComma);
            if (nCommaIndex < 0)
            {
                return false;
            }
            // Only digits, the comma and '-' are allowed; any other character lets the key pass
            // on.
            if (IsNumber(sText, cComma) == false)
            {
                return false;
            }
            p_nSelectionStart = nCommaIndex + 1;
            p_nSelectionLength = 0;
            return true;

        }

        /// <summary>
        /// Checks only which characters appear, not their order or count, so "-1,2" and "1-2," both
        /// pass.
        /// </summary>
        private static bool IsNumber(string i_sText, char i_cComma)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "IsNumber()");
            CUfxAssert.IsNotNull(i_sText);
            for (int i = 0; i < i_sText.Length; i++)
            {
                if (Char.IsDigit(i_sText, i) == false && i_sText[i] != i_cComma && i_sText[i] != '-')
                {
                    return false;
                }
            }
            return true;
        }

		/// <summary>
		/// InsertInsertColumn
		/// </summary>
		private void InsertInsertColumn()
        {
            // Adds the column only once per table and only in multi-choice mode.
            if (m_bMultiChoice && !m_oDictionaryData.p_dtDictionary.Columns.Contains(def_sInsertColumn))
            {
                // The flag column added for multi-choice marks each row as picked (1) or not (0);
                // it is added once to the shared dictionary table, and no empty row is inserted in
                // this mode.
                DataColumn oInsertColumn = new DataColumn(def_sInsertColumn, typeof(System.Int16));
                // Rows start as not picked.
                oInsertColumn.DefaultValue = 0;
                m_oDictionaryData.p_dtDictionary.Columns.Add(oInsertColumn);
            }
        }        

		/// <summary>
		/// InsertEmptyRow
		/// </summary>
		private void InsertEmptyRow()
        {
            // Skipped when the static switch is off, when a value is required, or when there is no
            // table or no columns.
            if (!sm_bInsertEmptyRow)
            {
                return;
            }
            if (m_bRequiredValue)
            {
                return;
            }
            if (m_dtDictionary == null)
            {
                return;
            }
            if (m_dtDictionary.Columns.Count == 0)
            {
                return;
            }
            DataColumn oDataColumn;
            // The placeholder text goes into column 1 when it exists, which is the description
            // column, and otherwise into column 0. The code column stays at its default.
            if (m_dtDictionary.Columns.Count < 2)
            {
                oDataColumn = m_dtDictionary.Columns[0];
            }
            else
            {
                oDataColumn = m_dtDictionary.Columns[1];
            }

            DataRow oDataRow = m_dtDictionary.NewRow();
            CControlsResourceManager oResManager = new CControlsResourceManager();
            // The resource text is used unless m_sEmptyRow_Text is set.
            string sEmptyRowDescription = oResManager.GetResourceString("IDS_CComboBoxEx_Dict_Text_EmptyRowDescription");
            if (CStringExt.IsNullOrEmpty(m_sEmptyRow_Text) == false)
            {
                sEmptyRowDescription = m_sEmptyRow_Text;
            }
            // If the column's type cannot hold the text, the setter throws ArgumentException; the
            // row is then used without the placeholder text.
            try
            {
                oDataRow[oDataColumn.ColumnName] = sEmptyRowDescription;
            }
            catch (ArgumentException)
            {
                //nothing
            }
            // The duplicate check runs against the fully prepared row's column and the value it
            // really holds, so reopening the drop-down (which forces a reload each time) does not
            // stack a second empty row on a dictionary table that already holds one.
            if (EmptyRowExists(oDataColumn.ColumnName, oDataRow[oDataColumn.ColumnName].ToString()))
            {
                return;
            }


            // Placed first in the table, so it is row 0 of an unsorted view. The row is left as
            // added; no AcceptChanges follows.
            m_dtDictionary.Rows.InsertAt(oDataRow, 0);
        }        

		/// <summary>
		/// EmptyRowExists
		/// </summary>
		/// <param name="i_sColumn">i_sColumn</param>
		/// <param name="i_sValue">i_sValue</param>
		/// <returns></returns>
		private bool EmptyRowExists(string i_sColumn, string i_sValue)
        {
            // Scans the table rows and skips rows that are deleted, whose current values cannot be
            // read, and rows that are detached.
            CUfxAssert.StringNotEmpty(i_sColumn);
            CUfxAssert.IsNotNull(i_sValue);

            if (m_dtDictionary == null)
            {
                return false;
            }
            if (m_dtDictionary.Rows.Count == 0)
            {
                return false;
            }

            foreach(DataRow oDataRow in m_dtDictionary.Rows)
            {
                if (oDataRow.RowState == DataRowState.Detached)
                {
                    continue;
                }
                if (oDataRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                // Any row whose column equals the text counts, so a real entry with the same
                // description also stops the empty row from being added.
                if (oDataRow[i_sColumn].ToString() == i_sValue)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #endregion
    }
}
