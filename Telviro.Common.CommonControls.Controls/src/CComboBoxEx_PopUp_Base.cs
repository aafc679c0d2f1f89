/*
 * Serves as the abstract popup form behind an extended combo box. The constructor stores the owner
 * control and message channel, then calls the virtual Ctor_Init, which hides the form from the
 * taskbar and wires Load, Activated, Deactivate and Leave. At Load the subclass's SetSize sizes
 * the form, and losing activation or focus closes it unless the one-way closing latch is up.
 * Command keys pass through ProcessCmdKey into Handle_KeyUp, which runs a commit or cancel hook
 * and then closes the form. Subclasses report a selection by assigning p_oCurrentValue.
 */
namespace Telviro.Common.CommonControls.Controls {
  using System;

  using System.Windows.Forms;

  using Telviro.Common.Base.CoreUtils;
  using Telviro.Interfaces.Common.Components.Messages;

  // internal
  abstract class CComboBoxEx_PopUp_Base : System.Windows.Forms.Form {
    // ctor
    protected CComboBoxEx_PopUp_Base(Control i_ctrOwner, IMessageChannel i_oMessageChannel) {
      CUfxAssert.IsNotNull(i_ctrOwner);

      m_ctrOwner = i_ctrOwner;

      m_oMessageChannel = i_oMessageChannel;

      // Ctor_Init is virtual and runs from here, so an override executes before the derived
      // constructor body and cannot rely on values that body stores.
      Ctor_Init();
    }

    #region ICComboBoxEx_PopUp_Base Members - wszystkie metody i właściwości nais_prefix

    // public
    public object p_oSelectedValue {
      get {
        // Starts as a plain new object, so readers get a non-null value until a subclass publishes
        // a selection.
        return m_oSelectedValue;
      }
    }

    internal event EventHandler SelectedValueChanged;

    // internal
    internal bool p_bIsClosing {
      get {
        return m_bIsClosing;
      }

      // Once the latch is up, the deactivate and leave handlers below skip Close on a form that is
      // already closing.
      set {
        // raz podniesiona flaga nie może być opuszczona
        if (m_bIsClosing == false && value == true) {
          m_bIsClosing = value;
        }
      }
    }

    #endregion

    protected virtual void Ctor_Init() {
      ShowInTaskbar = false;

      // registering events handlers
      Load += new EventHandler(CComboBoxExPopUp_Load);
      Activated += new EventHandler(CComboBoxExPopUp_Activated);
      Deactivate += new EventHandler(CComboBoxExPopUp_Deactivate);
      Leave +=
        new EventHandler(CComboBoxExPopUpBase_Leave);
    }

    protected virtual void ChangeSelectedValue() {
    }

    #region Addidional methods - pomocnicze metody klasy.

    /// <summary>
    /// Write-only: it stores the value and raises SelectedValueChanged on every assignment,
    /// including one that repeats the current value.
    /// </summary>
    protected object p_oCurrentValue {
      set {
        m_oSelectedValue = value;

        if (SelectedValueChanged != null) {
          SelectedValueChanged(this, EventArgs.Empty);
        }
      }
    }

    protected virtual void CComboBoxExPopUp_Load(
      object      i_oSender,
      System.EventArgs i_oArgs) {

      SetSize();
    }

    protected virtual void CComboBoxExPopUp_Activated(
      object      i_oSender,
      System.EventArgs i_oArgs) {
    }

    protected virtual void CComboBoxExPopUp_Deactivate(
      object      i_oSender,
      System.EventArgs i_oArgs) {

      if (!p_bIsClosing) {
        Close();
      }
    }

    protected virtual void CComboBoxExPopUpBase_Leave(object i_oSender, EventArgs i_oArgs) {

      if (!p_bIsClosing) {
        Close();
      }
    }

    /// <summary>
    /// Matching uses the full key data, so Shift+Tab and Alt+Up/Down need exactly those modifiers;
    /// Ctrl+Tab, for example, falls to default and is not consumed.
    /// </summary>
    protected virtual bool Handle_KeyUp(Keys i_eKeys) {
      switch (i_eKeys) {

      case Keys.Return:
          CommitChanges();
        break;

      case Keys.Escape:
          CancelChanges();
        break;

      case Keys.Tab:
          CommitChanges();
        break;

      case Keys.Shift | Keys.Tab:
          CommitChanges();
        break;

      case Keys.Alt | Keys.Up:
          CancelChanges();
        break;

      case Keys.Alt | Keys.Down:
          CancelChanges();

        break;

      default:
        return false;
      }

      Close();

      return true;
    }

    protected virtual void Handle_MouseUp(MouseEventArgs i_oArgs) {
    }

    protected virtual void ChangeSelectedValue(
      CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep i_eStep) {
    }

    /// <summary>
    /// A true result ends processing here, so consumed keys never reach the base form or the
    /// focused control.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message io_oMessage, Keys i_eKeyData) {
      if (Handle_KeyUp(i_eKeyData))
        return true;

      return base.ProcessCmdKey(ref io_oMessage, i_eKeyData);
    }

    protected virtual void CancelChanges() {
    }

    protected virtual void CommitChanges() {
    }

    #endregion

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 273);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;

      this.Name = "CComboBoxEx_PopUp_Base";
    }
    #endregion

    //======================================================
    //============ PRIVATE ==================================
    //======================================================
    #region Fields - pole klasy

    // perform
    protected abstract void SetSize();

    private bool m_bIsClosing;

    // messages
    protected IMessageChannel m_oMessageChannel;

    // controls
    protected Control m_ctrOwner;

    // non-events
    protected object m_oSelectedValue = new object();
    #endregion
  }
}
