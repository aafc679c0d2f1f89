/*
 * A modal dialog edits one CTextField in place. The caller passes the field to SetTextField and
 * then shows the form. Load snapshots the field's label, visibility, enablement, position, size
 * and label width, then fills the controls; the name, table code, field code, dictionary and
 * required flag are shown read-only. Each editable control writes to the field at once, and the
 * spinners are then reloaded from what the field reports. The form's DialogResult on close decides
 * whether those live edits stay or the snapshot is written back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;

namespace Telviro.Common.CommonControls.Controls
{
  /// <summary>
  /// Edits the text field live: each control writes straight to m_txtField, and Cancel puts back
  /// the values captured when the form loaded.
  /// </summary>
  public class CTextFieldConfigForm : Form
  {
    #region Fields

    private Container components;
    private Label m_lblName;
    private Label m_lblPosX;
    private Label m_lblPosY;
    private TextBox m_txtName;

    private NumericUpDown m_nudPosX;
    private NumericUpDown m_nudPosY;
    private NumericUpDown m_nudWidth;
    private Label m_lblWidth;

    private TextBox m_txtTableCode;
    private TextBox m_txtFieldCode;
    private TextBox m_txtDict;
    private Button m_btnApply;
    private Button m_btnCancel;
    private NumericUpDown m_nudWidthLabel;
    private Label m_lblTableCode;
    private Label m_lblFieldCode;
    private Label m_lblDict;
    private TextBox m_txtLabel;
    private Label m_lblLabel;
    private CheckBox m_chkDisable;
    private Label m_lblHeight;
    private NumericUpDown m_nudHeight;
    private Label m_lblWidthLabel;
    private CheckBox m_chkHide;

    /// <summary>
    /// The control being edited, shared by every handler; nothing here copies it, so each change
    /// lands on the real field immediately.
    /// </summary>
    private CTextField m_txtField;

    /// <summary>
    /// Snapshot taken in Load and written back by OnButtonCancel_Click. Hide and disable are stored
    /// as the inverse of Visible and Enabled, matching the checkbox meaning.
    /// </summary>
    private string m_sLabel;
    private bool m_bHide;
    private bool m_bDisable;
    private int m_nPosX;
    private int m_nPosY;
    private int m_nWidth;
    private int m_nWidthLabel;
    private int m_nHeight;

    /// <summary>
    /// True until Load has filled every spinner. Load sets the spinners one at a time, and each set
    /// raises ValueChanged. Without this guard, setting X to 40 while Y still holds 0 would move
    /// the field to (40, 0).
    /// </summary>
    private bool m_bBeforeFormLoad = true;

    /// <summary>
    /// Assigned once in the constructor from resources and used only to display the required flag.
    /// </summary>
    private readonly string m_sStringYes;
    private readonly string m_sStringNo;

    private TextBox m_txtRequired;
    private Label m_lblRequired;
    #endregion

    #region Methods

    /// <summary>
    /// InitializeComponent must run first, because it creates the labels and buttons whose designer
    /// texts are then replaced with resource strings.
    /// </summary>
    public CTextFieldConfigForm()
    {
      InitializeComponent();

      CControlsResourceManager oResourceManager = new CControlsResourceManager();
      Text = oResourceManager.GetResourceString("IDS_CTextFieldConfigForm_Title");

      m_lblName.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Name");
      m_lblTableCode.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_TableCode");
      m_lblFieldCode.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_FieldCode");
      m_lblDict.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Dictionary");
      m_lblRequired.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Required");
      m_lblLabel.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Label");
      m_chkHide.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Hide");
      m_chkDisable.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Disable");
      m_lblPosX.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_PosX");
      m_lblPosY.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_PosY");
      m_lblWidth.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Width");
      m_lblWidthLabel.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_WidthLabel");
      m_lblHeight.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Height");
      m_btnApply.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Apply");
      m_btnCancel.Text = oResourceManager.GetResourceString("IDS_ControlConfigForm_Cancel");
      m_sStringYes = oResourceManager.GetResourceString("IDS_ControlConfigForm_Yes");
      m_sStringNo = oResourceManager.GetResourceString("IDS_ControlConfigForm_No");
    }

    /// <summary>
    /// Must be called before the form is shown, because Load reads m_txtField without a null check.
    /// </summary>
    public void SetTextField(CTextField i_txtField)
    {
      CUfxAssert.IsNotNull(i_txtField);

      m_txtField = i_txtField;
    }

    protected override void Dispose(bool i_bDisposing)
    {
      if (i_bDisposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(i_bDisposing);
    }

    /// <summary>
    /// Runs once, when the form is first shown, so SetTextField must already have been called.
    /// </summary>
    private void CTextFieldConfigForm_Load(object i_oSender, EventArgs i_oArgs)
    {
      // These are the originals that Cancel restores, so they are read before any control is set.
      m_sLabel = m_txtField.p_sLabel;
      m_bHide = !m_txtField.Visible;
      m_bDisable = !m_txtField.Enabled;
      m_nPosX = m_txtField.Location.X;
      m_nPosY = m_txtField.Location.Y;
      m_nWidth = m_txtField.Size.Width;
      m_nWidthLabel = m_txtField.p_nLabelWidth;
      m_nHeight = m_txtField.Size.Height;

      m_txtName.Text = m_txtField.p_sName;
      m_txtTableCode.Text = m_txtField.p_sTableCode;
      m_txtFieldCode.Text = m_txtField.p_sFieldCode;
      m_txtDict.Text = m_txtField.p_sDictionaryId;
      // Read-only display; the yes and no strings come from resources loaded in the constructor.
      m_txtRequired.Text = (m_txtField.p_bRequiredValue ? m_sStringYes : m_sStringNo);
      m_txtLabel.Text = m_sLabel;
      m_chkHide.Checked = m_bHide;
      m_chkDisable.Checked = m_bDisable;
      // Each assignment raises ValueChanged, but the handlers return early while m_bBeforeFormLoad
      // is still true.
      m_nudPosX.Value = m_nPosX;
      m_nudPosY.Value = m_nPosY;
      m_nudWidth.Value = m_nWidth;
      m_nudWidthLabel.Value = m_nWidthLabel;
      m_nudHeight.Value = m_nHeight;

      // Cleared only after all five spinners hold the field's values, so the first user edit is
      // the first one applied.
      m_bBeforeFormLoad = false;
    }

    private void OnTxtLabel_KeyUp(object i_oSender, KeyEventArgs i_oArgs)
    {
      // Runs on every key release, so the field's label follows typing.
      m_txtField.p_sLabel = m_txtLabel.Text;
    }

    private void OnChkHide_CheckedChanged(object i_oSender, EventArgs i_oArgs)
    {
      // Checked means hidden, so the checkbox value is inverted before it is written to Visible.
      m_txtField.Visible = !m_chkHide.Checked;
    }

    private void OnChkDisable_CheckedChanged(object i_oSender, EventArgs i_oArgs)
    {
      // Checked means disabled, so the value is inverted as for the hide box.
      m_txtField.Enabled = !m_chkDisable.Checked;
    }

    /// <summary>
    /// Also bound to Leave, so the position is re-applied when focus leaves either spinner.
    /// </summary>
    private void OnNudPosXY_ValueChanged(object i_oSender, EventArgs i_oArgs)
    {
      if (m_bBeforeFormLoad)
        return;

      // The decimal spinner values are truncated to int to build the point.
      Point oPoint = new Point((int)m_nudPosX.Value, (int)m_nudPosY.Value);

      // The spinners are reloaded from Location rather than kept as typed, so they show the
      // position the field actually has. If that differs, setting Value raises ValueChanged once
      // more.
      m_txtField.Location = oPoint;
      // X is reloaded before Y, so a nested call raised by the X change still reads the Y spinner
      // as the user left it.
      m_nudPosX.Value = m_txtField.Location.X;
      m_nudPosY.Value = m_txtField.Location.Y;
    }

    /// <summary>
    /// Shared by the width and height spinners for both ValueChanged and Leave, so a change to
    /// either one re-applies the whole size.
    /// </summary>
    private void OnNudSize_ValueChanged(object i_oSender, EventArgs i_oArgs)
    {
      if (m_bBeforeFormLoad)
        return;

      Size oSize = new Size((int)m_nudWidth.Value, (int)m_nudHeight.Value);

      // As with the position, the spinners are reloaded from Size so they show the size the field
      // actually took.
      m_txtField.Size = oSize;
      m_nudWidth.Value = m_txtField.Size.Width;
      m_nudHeight.Value = m_txtField.Size.Height;

      // A size change can alter the label width, so its spinner is refreshed as well.
      m_nudWidthLabel.Value = m_txtField.p_nLabelWidth;
    }

    /// <summary>
    /// Also bound to the label-width spinner's Leave event.
    /// </summary>
    private void OnNudWidthLabel_ValueChanged(object i_oSender, EventArgs i_oArgs)
    {
      if (m_bBeforeFormLoad)
        return;

      // A label width change can alter the total width, so both spinners are reloaded from the
      // field.
      m_txtField.p_nLabelWidth = (int)m_nudWidthLabel.Value;
      // Reloading the width can raise OnNudSize_ValueChanged, which also refreshes the label-width
      // spinner before the next line sets it again.
      m_nudWidth.Value = m_txtField.Size.Width;
      m_nudWidthLabel.Value = m_txtField.p_nLabelWidth;
    }

    private void OnButtonApply_Click(object i_oSender, EventArgs i_oArgs)
    {
      // A paste with the mouse raises no key release, so the label is copied once more.
      m_txtField.p_sLabel = m_txtLabel.Text;
    }

    /// <summary>
    /// Restores every original when the dialog closes with any result but OK: the Cancel button,
    /// Escape or the window's close box. The label width is set before the size, so the stored
    /// width is written last and takes effect.
    /// </summary>
    private void OnButtonCancel_Click(object i_oSender, EventArgs i_oArgs)
    {
      // Writes the snapshot in the same order the properties were read in Load, except that label
      // width comes before size.
      m_txtField.p_sLabel = m_sLabel;
      m_txtField.Visible = !m_bHide;
      m_txtField.Enabled = !m_bDisable;
      Point oPoint = new Point(m_nPosX, m_nPosY);
      m_txtField.Location = oPoint;
      m_txtField.p_nLabelWidth = m_nWidthLabel;
      Size oSize = new Size(m_nWidth, m_nHeight);
      m_txtField.Size = oSize;
    }

    /// <summary>
    /// The Cancel button's DialogResult is Cancel, so after that button the restore runs twice,
    /// writing the same snapshot both times.
    /// </summary>
    private void CTextFieldConfigForm_Closed(object i_oSender, EventArgs i_oArgs)
    {
      // Only the Apply button has DialogResult OK, so it is the only path that keeps the live
      // edits.
      if (DialogResult != DialogResult.OK)
        OnButtonCancel_Click(i_oSender, i_oArgs);
    }

    private void CTextFieldConfigForm_Activated(object i_oSender, EventArgs i_oArgs)
    {
      // Puts focus on the label box each time the dialog is activated.
      m_txtLabel.Focus();
    }

    /// <summary>
    /// Builds the layout and wires the handlers. Every spinner has both ValueChanged and Leave
    /// bound, the checkboxes use CheckedChanged and the label box uses KeyUp. Apply and Cancel
    /// become the Accept and Cancel buttons, so Enter closes the form with OK and Escape closes it
    /// with Cancel. The spinners are set up between BeginInit and EndInit. Load, Activated and
    /// Closed are registered at the end.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_chkHide = new System.Windows.Forms.CheckBox();
      this.m_lblName = new System.Windows.Forms.Label();
      this.m_lblPosX = new System.Windows.Forms.Label();
      this.m_lblPosY = new System.Windows.Forms.Label();
      this.m_txtName = new System.Windows.Forms.TextBox();
      this.m_nudPosX = new System.Windows.Forms.NumericUpDown();
      this.m_nudPosY = new System.Windows.Forms.NumericUpDown();
      this.m_nudWidth = new System.Windows.Forms.NumericUpDown();
      this.m_nudWidthLabel = new System.Windows.Forms.NumericUpDown();
      this.m_lblWidth = new System.Windows.Forms.Label();
      this.m_lblWidthLabel = new System.Windows.Forms.Label();
      this.m_txtTableCode = new System.Windows.Forms.TextBox();
      this.m_lblTableCode = new System.Windows.Forms.Label();
      this.m_txtFieldCode = new System.Windows.Forms.TextBox();
      this.m_lblFieldCode = new System.Windows.Forms.Label();
      this.m_txtDict = new System.Windows.Forms.TextBox();
      this.m_lblDict = new System.Windows.Forms.Label();
      this.m_btnApply = new System.Windows.Forms.Button();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.m_txtLabel = new System.Windows.Forms.TextBox();
      this.m_lblLabel = new System.Windows.Forms.Label();
      this.m_chkDisable = new System.Windows.Forms.CheckBox();
      this.m_lblHeight = new System.Windows.Forms.Label();
      this.m_nudHeight = new System.Windows.Forms.NumericUpDown();
      this.m_txtRequired = new System.Windows.Forms.TextBox();
      this.m_lblRequired = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.m_nudPosX)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_nudPosY)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_nudWidthLabel)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).BeginInit();
      this.SuspendLayout();
      // 
      // m_chkHide
      // 
      this.m_chkHide.Location = new System.Drawing.Point(16, 168);
      this.m_chkHide.Name = "m_chkHide";
      this.m_chkHide.TabIndex = 6;
      this.m_chkHide.Text = "?Ukryj";
      this.m_chkHide.CheckedChanged += new System.EventHandler(this.OnChkHide_CheckedChanged);
      // 
      // m_lblName
      // 
      this.m_lblName.Location = new System.Drawing.Point(16, 16);
      this.m_lblName.Name = "m_lblName";
      this.m_lblName.TabIndex = 1;
      this.m_lblName.Text = "?Identyfikator";
      // 
      // m_lblPosX
      // 
      this.m_lblPosX.Location = new System.Drawing.Point(16, 200);
      this.m_lblPosX.Name = "m_lblPosX";
      this.m_lblPosX.TabIndex = 2;
      this.m_lblPosX.Text = "?Pozycja X";
      // 
      // m_lblPosY
      // 
      this.m_lblPosY.Location = new System.Drawing.Point(16, 224);
      this.m_lblPosY.Name = "m_lblPosY";
      this.m_lblPosY.TabIndex = 3;
      this.m_lblPosY.Text = "?Pozycja Y";
      // 
      // m_txtName
      // 
      this.m_txtName.Location = new System.Drawing.Point(128, 16);
      this.m_txtName.Name = "m_txtName";
      this.m_txtName.ReadOnly = true;
      this.m_txtName.Size = new System.Drawing.Size(136, 20);
      this.m_txtName.TabIndex = 0;
      this.m_txtName.Text = "";
      // 
      // m_nudPosX
      // 
      this.m_nudPosX.Location = new System.Drawing.Point(128, 200);
      this.m_nudPosX.Maximum = new decimal(new int[] {
                                                       3200,
                                                       0,
                                                       0,
                                                       0});
      this.m_nudPosX.Minimum = new decimal(new int[] {
                                                       3200,
                                                       0,
                                                       0,
                                                       -2147483648});
      this.m_nudPosX.Name = "m_nudPosX";
      this.m_nudPosX.Size = new System.Drawing.Size(80, 20);
      this.m_nudPosX.TabIndex = 8;
      this.m_nudPosX.ValueChanged += new System.EventHandler(this.OnNudPosXY_ValueChanged);
      this.m_nudPosX.Leave += new System.EventHandler(this.OnNudPosXY_ValueChanged);
      // 
      // m_nudPosY
      // 
      this.m_nudPosY.Location = new System.Drawing.Point(128, 224);
      this.m_nudPosY.Maximum = new decimal(new int[] {
                                                       3200,
                                                       0,
                                                       0,
                                                       0});
      this.m_nudPosY.Minimum = new decimal(new int[] {
                                                       3200,
                                                       0,
                                                       0,
                                                       -2147483648});
      this.m_nudPosY.Name = "m_nudPosY";
      this.m_nudPosY.Size = new System.Drawing.Size(80, 20);
      this.m_nudPosY.TabIndex = 9;
      this.m_nudPosY.ValueChanged += new System.EventHandler(this.OnNudPosXY_ValueChanged);
      this.m_nudPosY.Leave += new System.EventHandler(this.OnNudPosXY_ValueChanged);

      // 
      // m_nudWidth
      // 
      this.m_nudWidth.Location = new System.Drawing.Point(128, 256);
      this.m_nudWidth.Maximum = new decimal(new int[] {
                                                        3200,
                                                        0,
                                                        0,
                                                        0});
      this.m_nudWidth.Minimum = new decimal(new int[] {
                                                        3200,
                                                        0,
                                                        0,
                                                        -2147483648});
      this.m_nudWidth.Name = "m_nudWidth";
      this.m_nudWidth.Size = new System.Drawing.Size(80, 20);
      this.m_nudWidth.TabIndex = 10;
      this.m_nudWidth.ValueChanged += new System.EventHandler(this.OnNudSize_ValueChanged);
      this.m_nudWidth.Leave += new System.EventHandler(this.OnNudSize_ValueChanged);
      this.m_nudWidthLabel.Location = new System.Drawing.Point(128, 280);
      this.m_nudWidthLabel.Maximum = new decimal(new int[] {
                                                             3200,
                                                             0,
                                                             0,
                                                             0});
      this.m_nudWidthLabel.Minimum = new decimal(new int[] {
                                                             3200,
                                                             0,
                                                             0,
                                                             -2147483648});
      this.m_nudWidthLabel.Name = "m_nudWidthLabel";
      this.m_nudWidthLabel.Size = new System.Drawing.Size(80, 20);
      this.m_nudWidthLabel.TabIndex = 11;
      this.m_nudWidthLabel.ValueChanged += new System.EventHandler(this.OnNudWidthLabel_ValueChanged);
      this.m_nudWidthLabel.Leave += new System.EventHandler(this.OnNudWidthLabel_ValueChanged);
      // 
      // m_lblWidth
      // 
      this.m_lblWidth.Location = new System.Drawing.Point(16, 256);
      this.m_lblWidth.Name = "m_lblWidth";
      this.m_lblWidth.TabIndex = 11;
      this.m_lblWidth.Text = "?Szerokość";
      // 
      // m_lblWidthLabel
      // 
      this.m_lblWidthLabel.Location = new System.Drawing.Point(16, 280);
      this.m_lblWidthLabel.Name = "m_lblWidthLabel";
      this.m_lblWidthLabel.TabIndex = 12;
      this.m_lblWidthLabel.Text = "?Szerokość opisu";
      // 
      // m_txtTableCode
      // 
      this.m_txtTableCode.Location = new System.Drawing.Point(128, 40);
      this.m_txtTableCode.Name = "m_txtTableCode";
      this.m_txtTableCode.ReadOnly = true;
      this.m_txtTableCode.Size = new System.Drawing.Size(136, 20);
      this.m_txtTableCode.TabIndex = 1;
      this.m_txtTableCode.Text = "";
      // 
      // m_lblTableCode
      // 
      this.m_lblTableCode.Location = new System.Drawing.Point(16, 40);
      this.m_lblTableCode.Name = "m_lblTableCode";
      this.m_lblTableCode.TabIndex = 13;
      this.m_lblTableCode.Text = "?TableCode";
      // 
      // m_txtFieldCode
      // 
      this.m_txtFieldCode.Location = new System.Drawing.Point(128, 64);
      this.m_txtFieldCode.Name = "m_txtFieldCode";
      this.m_txtFieldCode.ReadOnly = true;
      this.m_txtFieldCode.Size = new System.Drawing.Size(136, 20);
      this.m_txtFieldCode.TabIndex = 2;
      this.m_txtFieldCode.Text = "";
      // 
      // m_lblFieldCode
      // 
      this.m_lblFieldCode.Location = new System.Drawing.Point(16, 64);
      this.m_lblFieldCode.Name = "m_lblFieldCode";
      this.m_lblFieldCode.TabIndex = 15;
      this.m_lblFieldCode.Text = "?FieldCode";
      // 
      // m_txtDict
      // 
      this.m_txtDict.Location = new System.Drawing.Point(128, 88);
      this.m_txtDict.Name = "m_txtDict";
      this.m_txtDict.ReadOnly = true;
      this.m_txtDict.Size = new System.Drawing.Size(136, 20);
      this.m_txtDict.TabIndex = 3;
      this.m_txtDict.Text = "";
      // 
      // m_lblDict
      // 
      this.m_lblDict.Location = new System.Drawing.Point(16, 88);
      this.m_lblDict.Name = "m_lblDict";
      this.m_lblDict.TabIndex = 17;
      this.m_lblDict.Text = "?Słownik";
      // 
      // m_btnApply
      // 
      this.m_btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_btnApply.Location = new System.Drawing.Point(61, 344);
      this.m_btnApply.Name = "m_btnApply";
      this.m_btnApply.TabIndex = 13;
      this.m_btnApply.Text = "?Zastosuj";
      this.m_btnApply.Click += new System.EventHandler(this.OnButtonApply_Click);
      // 
      // m_btnCancel
      // 
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.Location = new System.Drawing.Point(144, 344);
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.TabIndex = 14;
      this.m_btnCancel.Text = "?Anuluj";
      this.m_btnCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
      // 
      // m_txtLabel
      // 
      this.m_txtLabel.Location = new System.Drawing.Point(128, 136);
      this.m_txtLabel.Name = "m_txtLabel";
      this.m_txtLabel.Size = new System.Drawing.Size(136, 20);
      this.m_txtLabel.TabIndex = 5;
      this.m_txtLabel.Text = "";
      this.m_txtLabel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTxtLabel_KeyUp);
      // 
      // m_lblLabel
      // 
      this.m_lblLabel.Location = new System.Drawing.Point(16, 136);
      this.m_lblLabel.Name = "m_lblLabel";
      this.m_lblLabel.TabIndex = 19;
      this.m_lblLabel.Text = "?Etykieta";
      // 
      // m_chkDisable
      // 
      this.m_chkDisable.Location = new System.Drawing.Point(128, 168);
      this.m_chkDisable.Name = "m_chkDisable";
      this.m_chkDisable.TabIndex = 7;
      this.m_chkDisable.Text = "?Wyłącz";
      this.m_chkDisable.CheckedChanged += new System.EventHandler(this.OnChkDisable_CheckedChanged);
      // 
      // m_lblHeight
      // 
      this.m_lblHeight.Location = new System.Drawing.Point(16, 304);
      this.m_lblHeight.Name = "m_lblHeight";
      this.m_lblHeight.TabIndex = 22;
      this.m_lblHeight.Text = "?Wysokość";
      // 
      // m_nudHeight
      // 
      this.m_nudHeight.Location = new System.Drawing.Point(128, 304);
      this.m_nudHeight.Maximum = new decimal(new int[] {
                                                         3200,
                                                         0,
                                                         0,
                                                         0});
      this.m_nudHeight.Minimum = new decimal(new int[] {
                                                         3200,
                                                         0,
                                                         0,
                                                         -2147483648});
      this.m_nudHeight.Name = "m_nudHeight";
      this.m_nudHeight.Size = new System.Drawing.Size(80, 20);
      this.m_nudHeight.TabIndex = 12;
      this.m_nudHeight.ValueChanged += new System.EventHandler(this.OnNudSize_ValueChanged);
      this.m_nudHeight.Leave += new System.EventHandler(this.OnNudSize_ValueChanged);
      // 
      // m_txtRequired
      // 
      this.m_txtRequired.Location = new System.Drawing.Point(128, 112);
      this.m_txtRequired.Name = "m_txtRequired";
      this.m_txtRequired.ReadOnly = true;
      this.m_txtRequired.Size = new System.Drawing.Size(136, 20);
      this.m_txtRequired.TabIndex = 4;
      this.m_txtRequired.Text = "";
      // 
      // m_lblRequired
      // 
      this.m_lblRequired.Location = new System.Drawing.Point(16, 112);
      this.m_lblRequired.Name = "m_lblRequired";
      this.m_lblRequired.TabIndex = 24;
      this.m_lblRequired.Text = "?Wymagana wart.";
      // 
      // CTextFieldConfigForm
      // 
      this.AcceptButton = this.m_btnApply;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.m_btnCancel;
      this.ClientSize = new System.Drawing.Size(280, 375);
      this.Controls.Add(this.m_txtRequired);
      this.Controls.Add(this.m_lblRequired);
      this.Controls.Add(this.m_lblHeight);
      this.Controls.Add(this.m_nudHeight);
      this.Controls.Add(this.m_chkDisable);
      this.Controls.Add(this.m_txtLabel);
      this.Controls.Add(this.m_lblLabel);
      this.Controls.Add(this.m_btnCancel);
      this.Controls.Add(this.m_btnApply);
      this.Controls.Add(this.m_txtDict);
      this.Controls.Add(this.m_lblDict);
      this.Controls.Add(this.m_txtFieldCode);
      this.Controls.Add(this.m_lblFieldCode);
      this.Controls.Add(this.m_txtTableCode);
      this.Controls.Add(this.m_lblTableCode);
      this.Controls.Add(this.m_lblWidthLabel);
      this.Controls.Add(this.m_lblWidth);
      this.Controls.Add(this.m_nudWidthLabel);
      this.Controls.Add(this.m_nudWidth);
      this.Controls.Add(this.m_nudPosY);
      this.Controls.Add(this.m_nudPosX);
      this.Controls.Add(this.m_txtName);
      this.Controls.Add(this.m_lblPosY);
      this.Controls.Add(this.m_lblPosX);
      this.Controls.Add(this.m_lblName);
      this.Controls.Add(this.m_chkHide);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CTextFieldConfigForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "?Konfiguracja pola TextField";
      this.Load += new System.EventHandler(this.CTextFieldConfigForm_Load);
      this.Activated += new System.EventHandler(this.CTextFieldConfigForm_Activated);
      this.Closed += new System.EventHandler(this.CTextFieldConfigForm_Closed);
      ((System.ComponentModel.ISupportInitialize)(this.m_nudPosX)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_nudPosY)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_nudWidthLabel)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
