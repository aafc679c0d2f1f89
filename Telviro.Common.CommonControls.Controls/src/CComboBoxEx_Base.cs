/*
 * Implements a Windows Forms combo-box-like edit control that switches to drop-down style once it
 * has a dictionary id and opens its own pop-up form instead of a native list. It also provides a
 * date-entry variant built on that control. The base keeps a text snapshot taken on Enter and on
 * binding-context change, which Escape restores and HasTextChanged compares against. It keeps a
 * second snapshot, taken when a pop-up opens, which decides whether closing the pop-up raises
 * TextChanged. Opening the drop-down calls the virtual CreatePopUpForm: a null result closes at
 * once, while a form gets Load, SelectedValueChanged, Closing and Closed handlers and is placed
 * below the control. The date variant keeps its value in a CUfxDateTime, parses typed text into
 * it, writes the formatted value back into the inherited Text, and steps the date with arrow and
 * page keys through CComboBoxEx_SelectionChangeHelper_DateTime.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;                       // DllImport
using Telviro.Common.Base.CoreUtils;                           // CDebug, ...
using Telviro.Common.Base.BasicTypes;
using Telviro.Interfaces.Common.CommonControls;               // IDictionaryCoreControl, ...
using Telviro.Interfaces.Common.CommonControls.Base;          // IDictionaryData
using Telviro.Interfaces.Common.Components.Messages;          // IMessageChannel
using Telviro.Common.CommonControls.Base;                      // DEventNotification, ...

namespace Telviro.Common.CommonControls.Controls
{
    //=========================================================================================================
    internal class CComboBoxEx_Base : CComboBoxCore, IDictionaryCoreControl
    {
        /// <summary>
        /// Size set by the constructor, 100 by 21 pixels; EvaluatePopUpLocation later uses the
        /// control's current Width and Height, not these constants.
        /// </summary>
        protected const int def_nDefaultHeight                          = 21;
        protected const int def_nDefaultWidth                           = 100;

        public const string def_sInsertColumn =        "Wstaw";
        /// <summary>
        /// Validator signature: it receives the control, may write a message into io_sErrorMessage,
        /// and returns a bool result.
        /// </summary>
        public delegate bool ExternalValidation(CComboBoxEx_Base i_txtField, ref string io_sErrorMessage);

        //-----------------------------------------------------------------------------------------------------
        public CComboBoxEx_Base() 
        { 
            // Starts in Simple style; ChangeControlMode switches to DropDown only once a non-empty
            // dictionary id is set.
            p_eDropDownStyle   = ComboBoxStyle.Simple;
            Width              = def_nDefaultWidth;
            Height             = def_nDefaultHeight;
        }

        //-----------------------------------------------------------------------------------------------------
        public void RegisterMessgageChannel(IMessageChannel i_oMessageChannel)
        {
            // Stored only; CComboBoxEx_DateTime hands it to each pop-up form it creates.
            m_oMessageChannel = i_oMessageChannel;
        }
        
        //-----------------------------------------------------------------------------------------------------
        protected Telviro.Interfaces.Common.Components.Messages.IMessageChannel m_oMessageChannel;

        private System.ComponentModel.Container components;

        #region IDictionaryCoreControl Members
        //-----------------------------------------------------------------------------------------------------
        public bool p_bRequiredValue
        {
            get { return m_bRequiredValue; }
            set { m_bRequiredValue = value; }
        }

       //-----------------------------------------------------------------------------------------------------
        public CControlsExEnum.EFieldType p_eFieldType
        {
            get { return m_eFieldType; }
        }

        //-----------------------------------------------------------------------------------------------------
        public string p_sDictionaryId
        {
            get { return m_sDictionaryId; }
            set
            {
                // Only a real change reruns ChangeControlMode and OnDictionaryIdChanged; assigning
                // the same id, including null to null, does nothing.
                if (m_sDictionaryId != value)
                {
                    m_sDictionaryId = value;
                    ChangeControlMode();
                    OnDictionaryIdChanged(EventArgs.Empty);
                }
            }
        }

        //-----------------------------------------------------------------------------------------------------
        public bool p_bDictionaryObligatory
        {
            get { return m_bDictionaryObligatory; }
            set
            {
                // Unlike the dictionary id, this reruns ChangeControlMode on every assignment,
                // though the style it picks depends only on m_sDictionaryId.
                m_bDictionaryObligatory = value;
                ChangeControlMode();
            }
        }

        //-----------------------------------------------------------------------------------------------------
        public IDictionaryData p_oDictionaryData
        {
            get { return m_oDictionaryData; }
            set 
            {
                // No equality check here: every assignment, even of the same object or null,
                // reruns the style choice and raises OnDictionaryDataChanged.
                m_oDictionaryData = value;
                ChangeControlMode();
                OnDictionaryDataChanged(EventArgs.Empty);
            }
        }

        //-----------------------------------------------------------------------------------------------------
        public string p_sEmptyRow_Text
        {
            // Write-only; the value is kept in m_sEmptyRow_Text for subclasses, and each
            // assignment raises OnEmptyRow_Text_Changed.
            set 
            { 
                m_sEmptyRow_Text = value; 
                ChangeControlMode();
                OnEmptyRow_Text_Changed(EventArgs.Empty);
            }
        }

        //-----------------------------------------------------------------------------------------------------
        public void RefreshDictionaryDescription()
        {
            // Delegates to the virtual RefreshDisplayValue, which is empty here, so this has an
            // effect only in subclasses that override it.
            RefreshDisplayValue();
        }

        //-----------------------------------------------------------------------------------------------------
        public bool p_bMultiChoice
        {
            get { return m_bMultiChoice; }
            set { m_bMultiChoice = value; }
        }

        //-----------------------------------------------------------------------------------------------------
        public DEventNotification p_delDepCleanChangeNotification
        {
            set { m_delDepCleanChangeNotification = value; }
            get { return m_delDepCleanChangeNotification; }
        }

        //-----------------------------------------------------------------------------------------------------
        public DEventNotification p_delDictionaryReloadNotification
        {
            get { return m_delDictionaryReloadNotification; }
            set { m_delDictionaryReloadNotification = value; }
        }

        //-----------------------------------------------------------------------------------------------------
        public DEventNotification p_delDictionaryLoadDefaultNotification
        {
            get { return m_delDictionaryLoadDefaultNotification; }
            set { m_delDictionaryLoadDefaultNotification = value; }
        }

        //-----------------------------------------------------------------------------------------------------
        public object p_oDisplayValue
        {
            // In the base, both the display value and the selected value are the raw Text;
            // CComboBoxEx_DateTime hides both with new, so which one a caller gets depends on the
            // static type it uses.
            get { return Text; }
        }

        //-----------------------------------------------------------------------------------------------------
        public object p_oSelectedValue
        {
            get { return Text; }
        }

        //-----------------------------------------------------------------------------------------------------
        public void AddDictionaryDescriptionLoader(DEventNotification i_delDictionaryDescriptionLoader)
        {
            // Keeps a single loader: after the assertion on the old and new delegates, the field
            // is replaced, not combined with an earlier delegate.
            CUfxAssert.IsFirstAssignment_NotNull(m_delDictionaryDescriptionLoader, i_delDictionaryDescriptionLoader);
            m_delDictionaryDescriptionLoader = i_delDictionaryDescriptionLoader;
        }
        #endregion
 
        //-----------------------------------------------------------------------------------------------------
        public virtual bool ProcessKey(char i_cCharCode)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Base", "ProcessKey()");
            char cKey = i_cCharCode;
            // Only printable input is taken (letters, digits, punctuation, separators and
            // symbols); control characters such as Tab or Enter return false so the caller can
            // handle them.
            if (   char.IsLetterOrDigit(cKey)
                || char.IsPunctuation(cKey) 
                || char.IsSeparator(cKey)
                || char.IsSymbol(cKey) )
            {
                string sKey = cKey.ToString();
                CUfxAssert.IsNotNull(sKey);
                // The typed character replaces the whole text and the caret goes after it: for 'a'
                // the text becomes "a", with selection start 1 and length 0.
                Text = sKey;
                if (! sKey.IsNullOrEmpty())
                {
                    p_nSelectionStart  = 1;     
                    p_nSelectionLength = 0;       
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        //-----------------------------------------------------------------------------------------------------
        // Zwraca informację czy można wprowadzić wartość do listy
        public virtual bool BeginEdit_DialogKey(Keys i_eKey)
        {
            // Delete and Backspace focus the control and clear it through the virtual ChangeText,
            // so a subclass's clearing logic runs; every other key returns false.
            switch (i_eKey)
            {
                case Keys.Delete:
                case Keys.Back:
                    Focus();
                    ChangeText("");
                    return true;
            }
            return false;
        }

        //-----------------------------------------------------------------------------------------------------
        public virtual bool BeginEdit_DialogChar(char i_cKey)
        {
            // The test is inverted: non-printable characters return true with the text unchanged,
            // so the return value alone does not tell whether text was replaced.
            if (   ! char.IsLetterOrDigit(i_cKey) 
                && ! char.IsPunctuation(i_cKey) 
                && ! char.IsSeparator(i_cKey)
                && ! char.IsSymbol(i_cKey))
            {
                return true;
            }

            string sKey = i_cKey.ToString();
            if (sKey.IsNullOrEmpty())
            {
                return false;
            }

            // Unlike BeginEdit_DialogKey, this assigns Text directly rather than through
            // ChangeText, so overrides of ChangeText are not called.
            Text = sKey;
            p_nSelectionStart = 1;       
            p_nSelectionLength = 0;       
            return true;
        }

        //-----------------------------------------------------------------------------------------------------
        [DllImport("user32.dll", EntryPoint = "ToAscii")]
        public static extern unsafe Int32 API_ToAscii(int i_nVirtualKey, int i_nScanCode, byte* io_pnKeyState, ref uint io_nChar, int i_nFlags);
        [DllImport("user32.dll", EntryPoint = "GetKeyboardState")]
        public static extern unsafe int API_GetKeyboardState(byte* io_pnKeyState);

        //-----------------------------------------------------------------------------------------------------
        // http://social.msdn.microsoft.com/Forums/en-US/winforms/thread/d959ec8a-de7e-4e1e-a874-52cf24319f71/
        public static unsafe char GetAsciiCharacter(int i_nKeyCode, int i_nFlags)
        {
            uint nChar = 0;
            // GetKeyboardState fills all 256 virtual-key entries, which ToAscii reads to apply the
            // current Shift, Caps Lock and similar states.
            byte[] arrKeyState = new byte[256];

            // The array is pinned so the native calls can read and write it through a raw pointer
            // while the garbage collector cannot move it.
            fixed (byte* pKeyState = arrKeyState)
            {
                API_GetKeyboardState(pKeyState);
                // i_nFlags is passed as ToAscii's scan-code argument, and ToAscii's own flags
                // argument is 0; nChar starts at 0, so if nothing is written the result is '\0'.
                API_ToAscii(i_nKeyCode, i_nFlags, pKeyState, ref nChar, 0);
            }
            return (char)nChar;
        }
        #region Events handling

        //-----------------------------------------------------------------------------------------------------
        protected virtual void OnDictionaryDataChanged(EventArgs i_oArgs)
        {
        }

        //-----------------------------------------------------------------------------------------------------
        protected virtual void OnDictionaryIdChanged(EventArgs i_oArgs)
        {
        }
       
        //-----------------------------------------------------------------------------------------------------
        protected virtual void OnEmptyRow_Text_Changed(EventArgs i_oArgs)
        {
        }
        
        //-----------------------------------------------------------------------------------------------------
        protected override void OnMouseDown(MouseEventArgs i_oArgs)
        {

        }
        
        //-----------------------------------------------------------------------------------------------------
        protected override void Dispose(bool i_bDisposing)
        {
            // Managed children are released only on an explicit Dispose, not from a finalizer; the
            // base dispose runs in both cases.
            if (i_bDisposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(i_bDisposing);
        }

        //-----------------------------------------------------------------------------------------------------
        protected override void OnDropDown(EventArgs i_oArgs)
        {
            base.OnDropDown(i_oArgs);
            // Base processing runs first, then the pop-up. When no form is created, as with the
            // base CreatePopUpForm returning null, the closed handler runs at once to reset
            // p_bDroppedDown. It compares Text with m_sTextBeforePopUp, which was not updated on
            // this path.
            if (! ShowPopUp())
            {
                OnPopUpForm_Closed(this, EventArgs.Empty);
            }
        }
        #endregion Events handling

        //-----------------------------------------------------------------------------------------------------
        protected virtual void frmPopUp_SelectedValueChanged(object i_oSender, EventArgs i_oArgs)
        {

        }

        //-----------------------------------------------------------------------------------------------------
        protected virtual void ChangeText(string i_sValue)
        {
            Text = i_sValue;
        }

        //-----------------------------------------------------------------------------------------------------
        protected virtual CComboBoxEx_PopUp_Base CreatePopUpForm()
        {
            return null;
        }

        //-----------------------------------------------------------------------------------------------------
        protected virtual void ChangeControlMode()
        {
            // Any non-empty dictionary id selects DropDown, otherwise Simple; neither the
            // obligatory flag nor the dictionary data affects the choice.
            if (! m_sDictionaryId.IsNullOrEmpty())
            {
                p_eDropDownStyle = ComboBoxStyle.DropDown;
            }
            else
            {
                p_eDropDownStyle = ComboBoxStyle.Simple;
            }
        }

        //-----------------------------------------------------------------------------------------------------
        protected override bool ProcessDialogKey(System.Windows.Forms.Keys i_eKeyData)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Base", "ProcessDialogKey()", i_eKeyData.ToString());
            switch(i_eKeyData)
            {
                // Escape restores the text captured on Enter or binding-context change and is
                // consumed even when nothing changed, so the base never sees it; other keys fall
                // through to the base.
                case Keys.Escape:
                    if (Text == m_sOldText) return true;
                    ChangeText(m_sOldText);
                    return true;
            }
            return base.ProcessDialogKey(i_eKeyData);
        }

        //-----------------------------------------------------------------------------------------------------
        protected virtual string GetText()
        {
            return Text;
        }

        //-----------------------------------------------------------------------------------------------------
        protected override void OnEnter(EventArgs i_oArgs)
        {
            // The snapshot is taken before base.OnEnter raises the Enter event, so Enter handlers
            // already see it; GetText is virtual, so a subclass can choose what gets snapshotted.
            m_bEditMode = true;
            m_sOldText = GetText();
            base.OnEnter(i_oArgs);
        }
        
        //-----------------------------------------------------------------------------------------------------
        protected override void OnLeave(EventArgs i_oArgs)
        {
            // Base first, so Leave handlers still see p_bEditMode as true; edit mode is cleared
            // only afterwards.
            base.OnLeave(i_oArgs);
            m_bEditMode = false;
        }

        #region Public properties
        //-----------------------------------------------------------------------------------------------------
        protected bool p_bIsDictionary
        {
            get 
            {
                return ! m_sDictionaryId.IsNullOrEmpty();
            }
        }

        //-----------------------------------------------------------------------------------------------------
        protected bool p_bEditMode
        {
            get
            {
                // True only between OnEnter and OnLeave, and only while the control is not
                // read-only.
                if (! p_bReadOnly && m_bEditMode) return true;
                return false;
            }
        }
        #endregion Public properties

        //-----------------------------------------------------------------------------------------------------
        public virtual bool HasTextChanged()
        {
            // Compares with the snapshot from OnEnter or OnBindingContextChanged; before either
            // has run m_sOldText is null, so any non-null Text counts as changed.
            if (m_sOldText != Text) return true;
            return false;
        }

        //-----------------------------------------------------------------------------------------------------
        protected void RaiseShowPopUp()
        {
            // Only sets the drop-down state through p_bDroppedDown; ShowPopUp itself runs from
            // OnDropDown.
            p_bDroppedDown = true;
        }

        //-----------------------------------------------------------------------------------------------------
        protected virtual void RefreshDisplayValue() 
        {
        }

        //-----------------------------------------------------------------------------------------------------
        protected override void OnBindingContextChanged(System.EventArgs i_oArgs)
        {
            base.OnBindingContextChanged(i_oArgs);
            // After the base handler runs, re-snapshot so that Escape and HasTextChanged compare
            // against the text present under the new binding context.
            m_sOldText = GetText();
        }

        #region Private ...
        //-----------------------------------------------------------------------------------------------------
        private bool ShowPopUp()
        {
            // Every opening builds a fresh form and overwrites m_frmPopUp; the four handlers are
            // attached to that new form only.
            m_frmPopUp = CreatePopUpForm();
            if (m_frmPopUp != null)
            {
                m_frmPopUp.Load                            += new EventHandler(OnPopUpForm_Load);
                m_frmPopUp.SelectedValueChanged            += new EventHandler(frmPopUp_SelectedValueChanged);
                m_frmPopUp.Closing                         += new CancelEventHandler(OnPopUpForm_Closing);
                m_frmPopUp.Closed                          += new EventHandler(OnPopUpForm_Closed);

                // Snapshot taken before Show so that OnPopUpForm_Closed can tell whether the
                // pop-up session changed the text.
                m_sTextBeforePopUp = Text;
                // Show is modeless, so this returns true while the form is still open; positioning
                // happens later, in OnPopUpForm_Load.
                m_frmPopUp.Show();
                return true;
            }
            return false;
        }

        //-----------------------------------------------------------------------------------------------------
        private Point EvaluatePopUpLocation(System.Windows.Forms.Control i_frmPopUp)
        {
            CUfxAssert.IsNotNull(i_frmPopUp);
            // The position is measured in the parent's coordinates, just below the control. The
            // screen test and the caller both convert it through the parent's PointToScreen.
            Point oPopUpPos       = new Point(Left, Bottom);
            Point oCbxInScreenPos = Parent.PointToScreen(oPopUpPos);
            // Only the primary screen's bounds are tested, whichever screen the control is on.
            Rectangle oScreenBounds = Screen.PrimaryScreen.Bounds;
            
            // If the pop-up would run past the screen's bottom, it flips above the control: with
            // Bottom 50, Height 21 and a 200-pixel pop-up, Y becomes 50 - 200 - 21 - 1 = -172, so
            // its lower edge lands at 28, one pixel above the control's top at 29.
            if ((oScreenBounds.Bottom) < (oCbxInScreenPos.Y + i_frmPopUp.Height))
            {
                oPopUpPos.Y = oPopUpPos.Y - i_frmPopUp.Height - Height - 1;
            }
            // If the pop-up would run past the right edge, it is right-aligned instead: with Left
            // 10, Width 100 and a 150-pixel pop-up, X becomes 10 + 100 - 150 - 2 = -42, so it ends
            // at 108, two pixels left of the control's right edge at 110.
            if ((oScreenBounds.Right) < (oCbxInScreenPos.X + i_frmPopUp.Width))
            {
                oPopUpPos.X = oPopUpPos.X + Width - i_frmPopUp.Width - 2;
            }
            return oPopUpPos;
        }

        //-----------------------------------------------------------------------------------------------------
        private void OnPopUpForm_Closed(object i_oSender, EventArgs i_oArgs)
        {
            // Runs both after a real pop-up closes and directly from OnDropDown when no pop-up was
            // created.
            p_bDroppedDown = false;
            if (m_sTextBeforePopUp != Text)
            {
                // TextChanged is raised only for a net change across the pop-up session, measured
                // against m_sTextBeforePopUp.
                OnTextChanged(EventArgs.Empty);
            }
        }

        //-----------------------------------------------------------------------------------------------------
        private void OnPopUpForm_Closing(object i_oSender, CancelEventArgs i_oArgs)
        {
            // Flags the pop-up as closing, then returns focus to this control while the form is
            // still going away.
            m_frmPopUp.p_bIsClosing = true;
            Focus();
        }

        //-----------------------------------------------------------------------------------------------------
        private void OnPopUpForm_Load(object i_oSender, EventArgs i_oArgs)
        {
            // EvaluatePopUpLocation works in parent coordinates, so its result is converted to
            // screen coordinates for the top-level form.
            m_frmPopUp.Location = Parent.PointToScreen(EvaluatePopUpLocation(m_frmPopUp));
        }
        #endregion Private ...

        #region Protected  members ...

        /// <summary>
        /// eText by default; CComboBoxEx_DateTime sets eDate in its constructor, and its
        /// CreatePopUpForm refuses any other type.
        /// </summary>
        protected CControlsExEnum.EFieldType            m_eFieldType                            = CControlsExEnum.EFieldType.eText; ///<summary> Określa typ pola</summary>
        protected ComboBoxStyle                         m_eDefDropDownStyle                     = ComboBoxStyle.Simple;            ///<summary> Domyślny styl kontrolki</summary>

        protected bool                                  m_bRequiredValue;
        protected string                                m_sDictionaryId;
        protected bool                                  m_bDictionaryObligatory;
        protected string                                m_sEmptyRow_Text;

        //-----------------------------------------------------------------------------------------------------
        private CComboBoxEx_PopUp_Base                  m_frmPopUp;
    	protected IDictionaryData                       m_oDictionaryData;
        protected DEventNotification                    m_delDepCleanChangeNotification          = null;
        protected DEventNotification                    m_delDictionaryReloadNotification        = null;
        protected DEventNotification                    m_delDictionaryLoadDefaultNotification   = null;
        protected DEventNotification                    m_delDictionaryDescriptionLoader         = null;
        protected string                                m_sDictionaryParam;
        /// <summary>
        /// Text snapshot set in OnEnter and OnBindingContextChanged; read by the Escape handling
        /// and by HasTextChanged.
        /// </summary>
        protected string                                m_sOldText;
        protected bool                                  m_bDictionaryInitialized                 = false;
        private string                                  m_sTextBeforePopUp;                             ///<summary> do pamiętania tekstu przed wejściem do popupa </summary>
        /// <summary>
        /// Set in OnEnter and cleared in OnLeave; read only through p_bEditMode.
        /// </summary>
        private bool                                    m_bEditMode;
        protected bool                                  m_bMultiChoice;
        #endregion
    }

    #region CComboBoxEx_DateTime
    //=========================================================================================================
    internal class CComboBoxEx_DateTime : CComboBoxEx_Base, IInnerTextBoxCore, IInnerControlCore
    {
        /// <summary>
        /// Bounds that the selection helper uses to clamp day and month steps.
        /// </summary>
        public static readonly DateTime     def_tmDateTimePicker_MaxValue   = new DateTime(9998, 12, 31);    //tmMaxDate
        public static readonly DateTime     def_tmDateTimePicker_MinValue   = new DateTime(1753, 1, 1);      //tmMinDate
        private const          string       def_sEmptyDate_DisplayValue = "";
        /// <summary>
        /// Static and mutable: each new control copies it into p_sFormat in its constructor, so a
        /// change affects only controls built afterwards; "D" is the standard long-date pattern.
        /// </summary>
        public static          string       sm_sDefaultFormat = "D";        
        /// <summary>
        /// A non-empty id, so ChangeControlMode puts this control in DropDown style.
        /// </summary>
        public const           string       def_sDateTimePicker_DictionaryId = "MonthCalendar";

        /// <summary>
        /// Null means no date; SetDateTimePrv reuses this same instance on later changes, and
        /// p_oSelectedValue hands out this very object.
        /// </summary>
        private CUfxDateTime                m_oDateTime;

        //-----------------------------------------------------------------------------------------------------
        public CComboBoxEx_DateTime()
        {
            m_eFieldType = CControlsExEnum.EFieldType.eDate;
            // Goes through the base setter, which reruns ChangeControlMode and so switches to
            // DropDown; the obligatory flag is set on the field directly because this class hides
            // that setter.
            base.p_sDictionaryId = def_sDateTimePicker_DictionaryId;
            m_bDictionaryObligatory = true;
            p_sFormat = sm_sDefaultFormat;
        }

        #region ICComboBoxEx_Dict_Members
        //-----------------------------------------------------------------------------------------------------
        public new string Text                         
        {
            // Hides the inherited Text only for callers typed as this class. Code in the base
            // classes still reaches the inherited Text, which holds the formatted display string,
            // while this getter returns the culture's short date string.
            get
            {
                CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "getText");
                if (m_oDateTime == null) return "";
                return m_oDateTime.m_tmDateTime.ToShortDateString();
            }
            set
            {
                // Setting parses through ChangeText, so unparsable text clears the date instead of
                // being shown.
                ChangeText(value); 
            }
        }

        //-----------------------------------------------------------------------------------------------------
        public new bool p_bDictionaryObligatory
        {
            // Read-only here; the base setter is still reachable through a CComboBoxEx_Base or
            // IDictionaryCoreControl reference.
            get { return m_bDictionaryObligatory; }
        }

        //-----------------------------------------------------------------------------------------------------
        public new string p_sDictionaryId
        {
            // Hides the setter, so a date control's id can be changed only through a base-typed or
            // interface reference.
            get { return base.p_sDictionaryId; }
        }

        //-----------------------------------------------------------------------------------------------------
        public string GetDisplayValue(string i_sElementId, string i_sValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "GetDisplayValue()");
            // Returns the value unchanged; the element id is not used.
            return i_sValue;
        }

        //-----------------------------------------------------------------------------------------------------
        public override bool ProcessKey(char i_cCharCode)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "ProcessKey()", i_cCharCode.ToString());
            // Every character is reported as handled, and none of them alters the text.
            return true;
        }
        #endregion

        //-----------------------------------------------------------------------------------------------------
        public override bool BeginEdit_DialogKey(Keys i_eKey)
        {
            // Delete and Backspace clear the date, Alt+Down requests the pop-up, and true is
            // returned for every key, handled or not.
            switch (i_eKey)
            {
                case Keys.Delete:
                case Keys.Back:
                    Focus();
                    ChangeText("");
                    break;
                case Keys.Down | Keys.Alt:
                    Focus();
                    RaiseShowPopUp();
                    break;
            }

            return true;
        }

        //-----------------------------------------------------------------------------------------------------
        public override bool BeginEdit_DialogChar(char i_cKey)
        {
            // All characters are reported as accepted without changing the text.
            return true;
        }

        //-----------------------------------------------------------------------------------------------------
        public new object p_oDisplayValue
        {
            get 
            {
                CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "p_oDisplayValue");

                return Text; 
            }
        }

        //-----------------------------------------------------------------------------------------------------
        public new object p_oSelectedValue
        {
            get 
            {
                CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "p_oSelectedValue");

                // Returns the live CUfxDateTime, not a copy: later arrow-key steps and
                // SetDateTimePrv mutate it in place, while clearing sets the field to null and
                // leaves the caller's object as it was.
                return m_oDateTime; 
            }
        }

        //-----------------------------------------------------------------------------------------------------
        void IInnerTextBoxCore.SetText(string i_sValue)
        {
            // Explicit interface member, so text arriving through that interface is parsed like
            // any other.
            ChangeText(i_sValue);
        }

        //-----------------------------------------------------------------------------------------------------
        // Zasygnalizuj aktywność control
        protected override void OnGotFocus(System.EventArgs i_oArgs)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "OnGotFocus()");
            base.OnGotFocus(i_oArgs);
        }
        
        //-----------------------------------------------------------------------------------------------------
        // Zasygnalizuj utratę aktywności kontrolki
        protected override void OnLostFocus(System.EventArgs i_oArgs)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "OnLostFocus()");
            base.OnLostFocus(i_oArgs);
        }

        //-----------------------------------------------------------------------------------------------------
        protected override void frmPopUp_SelectedValueChanged(object i_oSender, EventArgs i_oArgs)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "frmPopUp_SelectedValueChanged");
            CComboBoxEx_PopUp_DateTime frmPopUpDateTime  = i_oSender as CComboBoxEx_PopUp_DateTime;
            CUfxAssert.IsNotNull(frmPopUpDateTime);
            if (frmPopUpDateTime == null) return;
            // Any exception, including a selected value that is not a DateTime, is swallowed
            // before SetText runs, so the display keeps its previous text.
            try
            {
                object oNewDateTime = frmPopUpDateTime.p_oSelectedValue;
                // A null value or one whose string form is empty clears the date.
                if (oNewDateTime != null && oNewDateTime.ToString().Length > 0)
                    SetDateTimePrv((DateTime)oNewDateTime);            
                else 
                    ResetDateTimePrv();

                SetText();
            }
            catch (System.Exception)
            {
            }
        }

        //-----------------------------------------------------------------------------------------------------
        protected override void ChangeText(string i_sValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "ChangeText");
            // Empty input, null or unparsable text all clear the date, while exceptions other than
            // ArgumentNullException and FormatException propagate; SetText then rewrites the
            // inherited Text from the stored value.
            if (i_sValue.IsNullOrEmpty())
            {
                ResetDateTimePrv();
            }
            else
            {
                try
                {
                    SetDateTimePrv(DateTime.Parse(i_sValue));
                }
                catch (System.ArgumentNullException)
                {
                    ResetDateTimePrv();
                }
                catch (System.FormatException)
                {
                    ResetDateTimePrv();
                }
            }
            SetText();
        }

        //-----------------------------------------------------------------------------------------------------
        protected override CComboBoxEx_PopUp_Base CreatePopUpForm()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "CreatePopUpForm");
            // Refuses any field type but eDate; the null return makes OnDropDown run its closed
            // handling at once.
            if (m_eFieldType != CControlsExEnum.EFieldType.eDate)
            {
                CUfxAssert.Impossible("ShowPopUp(): Invalid field type: {0}", m_eFieldType.ToString());
                return null;
            }
            // Passes the current short-date Text as the pop-up's starting value.
            return new CComboBoxEx_PopUp_DateTime(this, m_oMessageChannel, Text);
        }
        
       //-----------------------------------------------------------------------------------------------------
        protected override bool ProcessDialogKey(System.Windows.Forms.Keys i_eKeyData)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_Dict", "ProcessDialogKey()", i_eKeyData.ToString());

            switch(i_eKeyData)
            {
                // Ctrl+C works even when read-only: it copies the short-date Text, or an empty
                // string when a password character is set.
                case Keys.C | Keys.Control:
                    if (p_cPasswordChar == 0)
                    {
                        Clipboard.SetDataObject(Text);
                        return true;
                    }
                    Clipboard.SetDataObject("");
                    return true;
            }

            // Read-only controls consume every other key without acting on it.
            if (p_bReadOnly) return true;
            switch(i_eKeyData)
            {
                // Compares the short-date Text with m_sOldText, which is the inherited display
                // text snapshotted on Enter; when they differ, the snapshot is parsed again
                // through ChangeText.
                case Keys.Escape:
                    if (Text == m_sOldText) break;
                    ChangeText(m_sOldText);
                    return true;

                case Keys.Delete:
                case Keys.Back:
                    // Clears the field first; assigning "" then goes through ChangeText, which
                    // clears again and rewrites the display.
                    ResetDateTimePrv();
                    Text = "";
                    return true;

                // Alt+Down only requests the drop-down, while plain Down steps the date by one
                // day.
                case Keys.Down | Keys.Alt:
                    RaiseShowPopUp();
                    break;

                // Up and Down step by a day, PageUp and PageDown by a month, and Home and End
                // leave the date unchanged; all of them start from the current time when the
                // control is empty.
                case Keys.Up     :  ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.ePrev    ); break;
                case Keys.Down   :  ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eNext    ); break;
                case Keys.Prior  :  ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.ePrevPage); break;
                case Keys.Next   :  ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eNextPage); break;
                case Keys.Home   :  ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eFirst   ); break;
                case Keys.End    :  ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eLast    ); break;
            }
            // Every key returns true, so no key, including Tab, reaches the base handler.
            return true;
        }

       //-----------------------------------------------------------------------------------------------------
        protected override bool ProcessDialogChar(char i_cCode)
        {
            // Characters are asserted never to arrive here; true still marks them as consumed.
            CUfxAssert.Impossible("CComboBoxEx_DateTime.ProcessDialogChar() !");
            return true;
        }

        //-----------------------------------------------------------------------------------------------------
        protected override string FormatDisplayValue(object i_oValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "FormatDisplayValue", i_oValue.ToString());
            CUfxAssert.IsNotNull(i_oValue);
            // With no date stored, the result is empty text whatever the argument.
            if (m_oDateTime == null) return "";
            // The value's string form is parsed back and reformatted with p_sFormat: if parsing
            // fails the unformatted string is returned, and an empty string formats the current
            // time instead.
            string sValue = i_oValue.ToString(); 

            if (! p_sFormat.IsNullOrEmpty())
            {
                try
                {
                    if (! sValue.IsNullOrEmpty())
                    {
                        DateTime oDateTime = DateTime.Parse(sValue);
                        sValue = oDateTime.ToString(p_sFormat);                    
                    }
                    else
                        sValue = DateTime.Now.ToString(p_sFormat);
                }
                catch (System.FormatException)       { }
                catch (System.OverflowException)     { }
                catch (System.ArgumentNullException) { }
            }
            return sValue;
        }

        #region Private ...
        //-----------------------------------------------------------------------------------------------------
        private void SetText()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "SetText()");
            // Writes base.Text, the inherited property, because assigning the hiding Text would
            // call ChangeText, which calls SetText again.
            if (m_oDateTime == null) 
                base.Text = "";
            else 
                base.Text = FormatDisplayValue(m_oDateTime);
        }
        //-----------------------------------------------------------------------------------------------------
        private void ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep i_eStep)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "ChangeSelectedValue()", i_eStep.ToString());

            // upewnij się czy dataTime został wcześniej ustawiony
            AssureSetDateTimePrv_Now();
            CUfxAssert.IsNotNull(m_oDateTime);
            // m_tmDateTime is passed by ref, so the helper changes the stored date in place, and
            // SetText then refreshes the display.
            CComboBoxEx_SelectionChangeHelper_DateTime.EvaluateNewSelectionValue(i_eStep, ref m_oDateTime.m_tmDateTime);
            SetText();
        }

        //-----------------------------------------------------------------------------------------------------
        private void AssureSetDateTimePrv_Now()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "AssureSetDateTimePrv_Now()");
            // On an empty control, Down first sets the current date and time, then steps one day
            // from it.
            if (m_oDateTime == null) 
            {
                SetDateTimePrv(DateTime.Now);
            }
        }

        //-----------------------------------------------------------------------------------------------------
        private void SetDateTimePrv(DateTime i_tmDateTime)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "SetDateTimePrv()", i_tmDateTime.ToString());
            // Reuses the existing object when there is one, so references obtained earlier from
            // p_oSelectedValue follow the change.
            if (m_oDateTime == null)
                m_oDateTime = new CUfxDateTime(i_tmDateTime);
            else
                m_oDateTime.m_tmDateTime = i_tmDateTime;
        }

        //-----------------------------------------------------------------------------------------------------
        private void ResetDateTimePrv()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "ResetDateTimePrv()");
            // Drops the object rather than changing it, so earlier holders of p_oSelectedValue
            // keep the old date.
            m_oDateTime = null;
        }
        #endregion

    }
#endregion
}
