/*
 * Edits one existing control live: its caption, visibility, enabled state, position and size. The
 * caller sets p_oControl and p_eControlType before showing the dialog. Load records the control's
 * current values in private fields and fills the editors, and from then on each editor's handler
 * writes straight to the control. Apply closes with OK and keeps the edits; closing with any other
 * result calls the cancel handler, which writes the recorded values back. The m_bBeforeFormLoad
 * flag keeps the up-down handlers from moving the control while Load is still filling them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls {
	public class CSimpleControlConfigForm : System.Windows.Forms.Form {

		/// <summary>
		/// Chooses which of the three classes m_oControl is cast to in every switch. It must match
		/// the control's real class, or the `as` cast yields null before the IsNotNull call.
		/// </summary>
		public enum EControlType {
			eGroupBox,
			eButton,
			eRadioButton
		}

		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label m_lblName;
		private System.Windows.Forms.Label m_lblPosX;
		private System.Windows.Forms.Label m_lblPosY;
		private System.Windows.Forms.TextBox m_txtName;
		private System.Windows.Forms.NumericUpDown m_nudPosX;
		private System.Windows.Forms.NumericUpDown m_nudPosY;
		private System.Windows.Forms.NumericUpDown m_nudWidth;
		private System.Windows.Forms.Label m_lblWidth;
		private System.Windows.Forms.Button m_btnApply;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.NumericUpDown m_nudHeight;
		private System.Windows.Forms.Label m_lblHeight;
		private System.Windows.Forms.TextBox m_txtLabel;
		private System.Windows.Forms.Label m_lblLabel;
		private System.Windows.Forms.CheckBox m_chkDisable;
		
		private System.Windows.Forms.CheckBox m_chkHide;

		/// <summary>
		/// The target control, changed in place as the user edits. Dispose releases only
		/// components, so this form never disposes it.
		/// </summary>
		private System.Windows.Forms.Control m_oControl;

		private CSimpleControlConfigForm.EControlType m_eControlType;

		/// <summary>
		/// These fields hold the values recorded in Load, which OnButtonCancel_Click writes back.
		/// m_bHide and m_bDisable hold the inverse of Visible and Enabled, so they match the check
		/// boxes.
		/// </summary>
		private string m_sLabel;
		private bool m_bHide;
		private bool m_bDisable;
		private int m_nPosX;
		private int m_nPosY;
		private int m_nWidth;
		private int m_nHeight;



		/// <summary>
		/// InitializeComponent has to run first so the labels exist. The resource strings then
		/// replace the designer's placeholder texts.
		/// </summary>
		public CSimpleControlConfigForm() {
			InitializeComponent();

			CControlsResourceManager oControlsResourceManager = new CControlsResourceManager();

			this.Text		= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_Title");
			m_lblName.Text		= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_Name");
			m_lblLabel.Text		= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_Label");
			m_chkHide.Text		= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_Hide");
			m_chkDisable.Text	= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_Disable");
			m_lblPosX.Text		= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_PosX");
			m_lblPosY.Text		= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_PosY");
			m_lblWidth.Text		= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_Width");
			m_lblHeight.Text	= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_Height");
			m_btnApply.Text		= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_Apply");
			m_btnCancel.Text	= oControlsResourceManager.GetResourceString("IDS_ControlConfigForm_Cancel");
		}


		/// <summary>
		/// Must be set before the dialog is shown: Load reads m_oControl.Text first, so a null
		/// target throws there.
		/// </summary>
		public Control p_oControl {

			get {
				return m_oControl;
			}

			set {
				m_oControl = value;
			}
		} 

		public CSimpleControlConfigForm.EControlType p_eControlType {

			get {
				return m_eControlType;
			}

			set {
				m_eControlType = value;
			}
		} 

		
		
		protected override void Dispose( bool i_bDisposing ) {
			if( i_bDisposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( i_bDisposing );
		}

		/// <summary>
		/// Stays true until Load has put the recorded values into the up-downs.
		/// </summary>
		private bool m_bBeforeFormLoad = true;

		
		/// <summary>
		/// Records the target's state before any editor is filled, because filling the editors can
		/// itself raise change events.
		/// </summary>
		private void CSimpleControlConfigForm_Load(object i_oSender, System.EventArgs i_oArgs) {
			m_sLabel	= m_oControl.Text;

			switch(m_eControlType) {
			case CSimpleControlConfigForm.EControlType.eGroupBox:
				CGroupBox oCGroupBox = m_oControl as CGroupBox;
				CUfxAssert.IsNotNull(oCGroupBox);
				m_bHide		= !oCGroupBox.Visible;
				m_bDisable	= !oCGroupBox.Enabled;
				break;
			case CSimpleControlConfigForm.EControlType.eButton:
				CButton oCButton = m_oControl as CButton;
				CUfxAssert.IsNotNull(oCButton);
				m_bHide		= !oCButton.Visible;
				m_bDisable	= !oCButton.Enabled;
				break;
			case CSimpleControlConfigForm.EControlType.eRadioButton:
				CRadioButton oCRadioButton = m_oControl as CRadioButton;
				CUfxAssert.IsNotNull(oCRadioButton);
				m_bHide		= !oCRadioButton.Visible;
				m_bDisable	= !oCRadioButton.Enabled;
				break;
			default:
				CUfxAssert.Impossible("Niemożliwy warunek switch(m_eControlType) z wartością({0})", m_eControlType.ToString());
				break;
			}
			m_nPosX		= m_oControl.Location.X;
			m_nPosY		= m_oControl.Location.Y;
			m_nWidth	= m_oControl.Size.Width;
			m_nHeight	= m_oControl.Size.Height;

			m_txtName.Text		= m_oControl.Name;
			m_txtLabel.Text		= m_sLabel;
			// Setting Checked raises CheckedChanged only when the value changes, and the handler
			// then writes the state the control already has, so these lines need no guard.
			m_chkHide.Checked	= m_bHide;
			m_chkDisable.Checked= m_bDisable;
			// The up-downs accept -3200 to 3200; the designer sets the sign flag in the Decimal
			// bits for the minimum. A control placed or sized outside that range makes these
			// assignments throw ArgumentOutOfRangeException.
			m_nudPosX.Value		= m_nPosX;
			m_nudPosY.Value		= m_nPosY;
			m_nudWidth.Value	= m_nWidth;
			m_nudHeight.Value	= m_nHeight;


			// Cleared only after all four up-downs hold their values.
			m_bBeforeFormLoad	= false;
		}


		/// <summary>
		/// Copies the caption on every key release, so the target shows the new text while the user
		/// types.
		/// </summary>
		private void OnTxtLabel_KeyUp(object i_oSender, System.Windows.Forms.KeyEventArgs i_oArgs) {
			m_oControl.Text		= m_txtLabel.Text;
		}

		private void OnChkHide_CheckedChanged(object i_oSender, System.EventArgs i_oArgs) {
			// The check box means hidden, so its state is inverted before it goes to Visible.
			bool bVisible = !m_chkHide.Checked;
			switch(m_eControlType) {
			case CSimpleControlConfigForm.EControlType.eGroupBox:
				CGroupBox oCGroupBox = m_oControl as CGroupBox;
				CUfxAssert.IsNotNull(oCGroupBox);
				oCGroupBox.Visible = bVisible;
				break;
			case CSimpleControlConfigForm.EControlType.eButton:
				CButton oCButton = m_oControl as CButton;
				CUfxAssert.IsNotNull(oCButton);
				oCButton.Visible = bVisible;
				break;
			case CSimpleControlConfigForm.EControlType.eRadioButton:
				CRadioButton oCRadioButton = m_oControl as CRadioButton;
				CUfxAssert.IsNotNull(oCRadioButton);
				oCRadioButton.Visible = bVisible;
				break;
			default:
				CUfxAssert.Impossible("Niemożliwy warunek switch(m_eControlType) z wartością({0})", m_eControlType.ToString());
				break;
			}
		}

		private void OnChkDisable_CheckedChanged(object i_oSender, System.EventArgs i_oArgs) {
			bool bEnabled = !m_chkDisable.Checked;
			switch(m_eControlType) {
			case CSimpleControlConfigForm.EControlType.eGroupBox:
				CGroupBox oCGroupBox = m_oControl as CGroupBox;
				CUfxAssert.IsNotNull(oCGroupBox);
				oCGroupBox.Enabled = bEnabled;
				break;
			case CSimpleControlConfigForm.EControlType.eButton:
				CButton oCButton = m_oControl as CButton;
				CUfxAssert.IsNotNull(oCButton);
				oCButton.Enabled = bEnabled;
				break;
			case CSimpleControlConfigForm.EControlType.eRadioButton:
				CRadioButton oCRadioButton = m_oControl as CRadioButton;
				CUfxAssert.IsNotNull(oCRadioButton);
				oCRadioButton.Enabled = bEnabled;
				break;
			default:
				CUfxAssert.Impossible("Niemożliwy warunek switch(m_eControlType) z wartością({0})", m_eControlType.ToString());
				break;
			}
		}


		/// <summary>
		/// Without the guard, Load's first assignment to m_nudPosX would move the control to the
		/// new X paired with m_nudPosY's default of 0. The Leave event is wired here too, so the
		/// value is applied once more when focus leaves the box.
		/// </summary>
		private void OnNudPosXY_ValueChanged(object i_oSender, System.EventArgs i_oArgs) {
			if(m_bBeforeFormLoad) {
				return;
			}
			Point oNewPos  = new Point((int)m_nudPosX.Value, (int)m_nudPosY.Value);
			m_oControl.Location = oNewPos;
			// Reads the location back so the editors show what the control actually took. If a
			// value changes, ValueChanged fires again and re-enters this handler, which then finds
			// the two sides in agreement.
			m_nudPosX.Value = m_oControl.Location.X;
			m_nudPosY.Value = m_oControl.Location.Y;
		}

		private void OnNudSize_ValueChanged(object i_oSender, System.EventArgs i_oArgs) {
			if(m_bBeforeFormLoad) {
				return;
			}

			Size oNewSize = new Size((int)m_nudWidth.Value, (int)m_nudHeight.Value);
			m_oControl.Size	= oNewSize;
			// For example, if the control limits its own size and the user enters width 10 where
			// the control keeps 20, the read-back sets m_nudWidth to 20. The handler then runs
			// once more with 20 and changes nothing.
			m_nudWidth.Value	= m_oControl.Size.Width;
			m_nudHeight.Value	= m_oControl.Size.Height;
		}


		/// <summary>
		/// Every other edit is already live on the control; the caption is copied once more, since a
		/// paste with the mouse raises no key release. Its DialogResult of OK is what closes the
		/// dialog.
		/// </summary>
		private void OnButtonApply_Click(object i_oSender, System.EventArgs i_oArgs) {
			m_oControl.Text		= m_txtLabel.Text;
		}

		private void OnButtonCancel_Click(object i_oSender, System.EventArgs i_oArgs) {
			// Every property is put back in the same way it was captured, so the dialog leaves no
			// trace. This runs when the dialog closes with any result but OK: the Cancel button,
			// Escape or the window's close box.
			m_oControl.Text	= m_sLabel;

			switch(m_eControlType) {
			case CSimpleControlConfigForm.EControlType.eGroupBox:
				CGroupBox oCGroupBox = m_oControl as CGroupBox;
				CUfxAssert.IsNotNull(oCGroupBox);
				oCGroupBox.Visible = !m_bHide;
				oCGroupBox.Enabled = !m_bDisable;
				break;
			case CSimpleControlConfigForm.EControlType.eButton:
				CButton oCButton = m_oControl as CButton;
				CUfxAssert.IsNotNull(oCButton);
				oCButton.Visible = !m_bHide;
				oCButton.Enabled = !m_bDisable;
				break;
			case CSimpleControlConfigForm.EControlType.eRadioButton:
				CRadioButton oCRadioButton = m_oControl as CRadioButton;
				CUfxAssert.IsNotNull(oCRadioButton);
				oCRadioButton.Visible = !m_bHide;
				oCRadioButton.Enabled = !m_bDisable;
				break;
			default:
				CUfxAssert.Impossible("Niemożliwy warunek switch(m_eControlType) z wartością({0})", m_eControlType.ToString());
				break;
			}
			
			Point oOldPos = new Point(m_nPosX, m_nPosY);
			m_oControl.Location = oOldPos;

			Size oOldSize = new Size(m_nWidth, m_nHeight);
			m_oControl.Size = oOldSize;
		}
		
		/// <summary>
		/// Any close whose result isn't OK triggers the restore. The Cancel button already ran it
		/// from its Click, so the restore runs twice, and the second pass writes the same values.
		/// </summary>
		private void CSimpleControlConfigForm_Closed(object i_oSender, System.EventArgs i_oArgs) {
			if(DialogResult != DialogResult.OK) {
				OnButtonCancel_Click(i_oSender, i_oArgs);
			}
		}

		/// <summary>
		/// Puts focus in the caption box every time the dialog is activated, not only the first
		/// time.
		/// </summary>
		private void CSimpleControlConfigForm_Activated(object i_oSender, System.EventArgs i_oArgs) {
			m_txtLabel.Focus();
		}


		#region ComponentDesigner generated code

		/// <summary>
		/// Builds the editors and wires their handlers. AcceptButton lets Enter act as Apply, and
		/// CancelButton lets Escape close with Cancel. The "?" texts are placeholders that the
		/// constructor overwrites.
		/// </summary>
		private void InitializeComponent() {
			this.m_chkHide = new System.Windows.Forms.CheckBox();
			this.m_lblName = new System.Windows.Forms.Label();
			this.m_lblPosX = new System.Windows.Forms.Label();
			this.m_lblPosY = new System.Windows.Forms.Label();
			this.m_txtName = new System.Windows.Forms.TextBox();
			this.m_nudPosX = new System.Windows.Forms.NumericUpDown();
			this.m_nudPosY = new System.Windows.Forms.NumericUpDown();
			this.m_nudWidth = new System.Windows.Forms.NumericUpDown();
			this.m_nudHeight = new System.Windows.Forms.NumericUpDown();
			this.m_lblWidth = new System.Windows.Forms.Label();
			this.m_lblHeight = new System.Windows.Forms.Label();
			this.m_txtLabel = new System.Windows.Forms.TextBox();
			this.m_lblLabel = new System.Windows.Forms.Label();
			this.m_btnApply = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_chkDisable = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPosX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPosY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// m_chkHide
			// 
			this.m_chkHide.Location = new System.Drawing.Point(16, 72);
			this.m_chkHide.Name = "m_chkHide";
			this.m_chkHide.TabIndex = 0;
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
			this.m_lblPosX.Location = new System.Drawing.Point(16, 104);
			this.m_lblPosX.Name = "m_lblPosX";
			this.m_lblPosX.TabIndex = 2;
			this.m_lblPosX.Text = "?Pozycja X";
			// 
			// m_lblPosY
			// 
			this.m_lblPosY.Location = new System.Drawing.Point(16, 128);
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
			this.m_txtName.TabIndex = 1;
			this.m_txtName.Text = "";
			// 
			// m_nudPosX
			// 
			this.m_nudPosX.Location = new System.Drawing.Point(128, 104);
			this.m_nudPosX.Maximum = new System.Decimal(new int[] {
																	  3200,
																	  0,
																	  0,
																	  0});
			this.m_nudPosX.Minimum = new System.Decimal(new int[] {
																	  3200,
																	  0,
																	  0,
																	  -2147483648});
			this.m_nudPosX.Name = "m_nudPosX";
			this.m_nudPosX.Size = new System.Drawing.Size(80, 20);
			this.m_nudPosX.TabIndex = 5;
			this.m_nudPosX.ValueChanged += new System.EventHandler(this.OnNudPosXY_ValueChanged);
			this.m_nudPosX.Leave += new System.EventHandler(this.OnNudPosXY_ValueChanged);
			// 
			// m_nudPosY
			// 
			this.m_nudPosY.Location = new System.Drawing.Point(128, 128);
			this.m_nudPosY.Maximum = new System.Decimal(new int[] {
																	  3200,
																	  0,
																	  0,
																	  0});
			this.m_nudPosY.Minimum = new System.Decimal(new int[] {
																	  3200,
																	  0,
																	  0,
																	  -2147483648});
			this.m_nudPosY.Name = "m_nudPosY";
			this.m_nudPosY.Size = new System.Drawing.Size(80, 20);
			this.m_nudPosY.TabIndex = 6;
			this.m_nudPosY.ValueChanged += new System.EventHandler(this.OnNudPosXY_ValueChanged);
			this.m_nudPosY.Leave += new System.EventHandler(this.OnNudPosXY_ValueChanged);
			// 
			// m_nudWidth
			// 
			this.m_nudWidth.Location = new System.Drawing.Point(128, 160);
			this.m_nudWidth.Maximum = new System.Decimal(new int[] {
																	   3200,
																	   0,
																	   0,
																	   0});
			this.m_nudWidth.Minimum = new System.Decimal(new int[] {
																	   3200,
																	   0,
																	   0,
																	   -2147483648});
			this.m_nudWidth.Name = "m_nudWidth";
			this.m_nudWidth.Size = new System.Drawing.Size(80, 20);
			this.m_nudWidth.TabIndex = 7;
			this.m_nudWidth.ValueChanged += new System.EventHandler(this.OnNudSize_ValueChanged);
			this.m_nudWidth.Leave += new System.EventHandler(this.OnNudSize_ValueChanged);
			// 
			// m_nudHeight
			// 
			this.m_nudHeight.Location = new System.Drawing.Point(128, 184);
			this.m_nudHeight.Maximum = new System.Decimal(new int[] {
																		3200,
																		0,
																		0,
																		0});
			this.m_nudHeight.Minimum = new System.Decimal(new int[] {
																		3200,
																		0,
																		0,
																		-2147483648});
			this.m_nudHeight.Name = "m_nudHeight";
			this.m_nudHeight.Size = new System.Drawing.Size(80, 20);
			this.m_nudHeight.TabIndex = 8;
			this.m_nudHeight.ValueChanged += new System.EventHandler(this.OnNudSize_ValueChanged);
			this.m_nudHeight.Leave += new System.EventHandler(this.OnNudSize_ValueChanged);
			// 
			// m_lblWidth
			// 
			this.m_lblWidth.Location = new System.Drawing.Point(16, 160);
			this.m_lblWidth.Name = "m_lblWidth";
			this.m_lblWidth.TabIndex = 11;
			this.m_lblWidth.Text = "?Szerokość";
			// 
			// m_lblHeight
			// 
			this.m_lblHeight.Location = new System.Drawing.Point(16, 184);
			this.m_lblHeight.Name = "m_lblHeight";
			this.m_lblHeight.TabIndex = 12;
			this.m_lblHeight.Text = "?Wysokość";
			// 
			// m_txtLabel
			// 
			this.m_txtLabel.Location = new System.Drawing.Point(128, 40);
			this.m_txtLabel.Name = "m_txtLabel";
			this.m_txtLabel.Size = new System.Drawing.Size(136, 20);
			this.m_txtLabel.TabIndex = 4;
			this.m_txtLabel.Text = "";
			this.m_txtLabel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTxtLabel_KeyUp);
			// 
			// m_lblLabel
			// 
			this.m_lblLabel.Location = new System.Drawing.Point(16, 40);
			this.m_lblLabel.Name = "m_lblLabel";
			this.m_lblLabel.TabIndex = 17;
			this.m_lblLabel.Text = "?Etykieta";
			// 
			// m_btnApply
			// 
			this.m_btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnApply.Location = new System.Drawing.Point(59, 224);
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.TabIndex = 9;
			this.m_btnApply.Text = "?Zastosuj";
			this.m_btnApply.Click += new System.EventHandler(this.OnButtonApply_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(147, 224);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 10;
			this.m_btnCancel.Text = "?Anuluj";
			this.m_btnCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
			// 
			// m_chkDisable
			// 
			this.m_chkDisable.Location = new System.Drawing.Point(128, 72);
			this.m_chkDisable.Name = "m_chkDisable";
			this.m_chkDisable.TabIndex = 18;
			this.m_chkDisable.Text = "?Wyłącz";
			this.m_chkDisable.CheckedChanged += new System.EventHandler(this.OnChkDisable_CheckedChanged);
			// 
			// CSimpleControlConfigForm
			// 
			this.AcceptButton = this.m_btnApply;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(280, 255);
			this.Controls.Add(this.m_chkDisable);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnApply);
			this.Controls.Add(this.m_txtLabel);
			this.Controls.Add(this.m_lblLabel);
			this.Controls.Add(this.m_lblHeight);
			this.Controls.Add(this.m_lblWidth);
			this.Controls.Add(this.m_nudHeight);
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
			this.Name = "CSimpleControlConfigForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "?Konfiguracja kontrolki";
			this.Load += new System.EventHandler(this.CSimpleControlConfigForm_Load);
			this.Activated += new System.EventHandler(this.CSimpleControlConfigForm_Activated);
			this.Closed += new System.EventHandler(this.CSimpleControlConfigForm_Closed);
			((System.ComponentModel.ISupportInitialize)(this.m_nudPosX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPosY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
