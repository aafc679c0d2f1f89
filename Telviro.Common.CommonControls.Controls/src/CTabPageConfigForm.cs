/*
 * A small fixed-size dialog shows a tab page's name read-only and lets the user edit its label.
 * The caller sets p_oTabPage and p_sTabPageLabel before showing it. Load copies both into the text
 * boxes, and the label box writes its text back into p_sTabPageLabel as it is edited. When the
 * form is shown modally, Apply and Cancel close it with OK and Cancel through their DialogResult.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.ComponentModel.Design;
using System.Resources;

using Telviro.Common.Base.CoreUtils;

#endregion

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Summary description for CTabPageConfigForm.
	/// </summary>
	public class CTabPageConfigForm : Form
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.TextBox m_txtLabel;
		private System.Windows.Forms.TextBox m_txtName;
		private System.Windows.Forms.Label m_lblLabel;
		private System.Windows.Forms.Label m_lblName;

		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnApply;

		/// <summary>
		/// p_oTabPage must be set before the form loads; the Load handler reads its Name.
		/// </summary>
		CTabPage m_oTabPage;
		/// <summary>
		/// Carries the label both ways: the caller's value goes in before Load, and the edited text
		/// comes out after the dialog closes.
		/// </summary>
		string	 m_sTabPageLabel;

		public CTabPageConfigForm()
		{			
			InitializeComponent();

			// Resource texts are applied after InitializeComponent. That order replaces the
			// designer's placeholder captions; done earlier, they would be overwritten.
			CControlsResourceManager oRsx = new CControlsResourceManager();

			Text = oRsx.GetResourceString("IDS_CTabPageConfigForm_Title");

			m_lblName.Text = oRsx.GetResourceString("IDS_ControlConfigForm_PageName");
			m_lblLabel.Text= oRsx.GetResourceString("IDS_ControlConfigForm_Label");

			m_btnApply.Text = oRsx.GetResourceString("IDS_ControlConfigForm_Apply");
			m_btnCancel.Text= oRsx.GetResourceString("IDS_ControlConfigForm_Cancel");
		}
		//********************//

		public CTabPage p_oTabPage
		{
			get { return m_oTabPage; }
			set { m_oTabPage = value; }
		}

		public string p_sTabPageLabel
		{
			get { return m_sTabPageLabel; }
			set { m_sTabPageLabel = value; }
		}
		//********************//
		
		protected override void Dispose(bool i_bDisposing)
		{
			// InitializeComponent never assigns components, so it stays null and this check skips
			// its disposal.
			if(i_bDisposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(i_bDisposing);
		}
		//*************************//

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_txtLabel = new System.Windows.Forms.TextBox();
			this.m_txtName = new System.Windows.Forms.TextBox();
			this.m_lblLabel = new System.Windows.Forms.Label();
			this.m_lblName = new System.Windows.Forms.Label();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnApply = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_txtLabel
			// 
			this.m_txtLabel.Location = new System.Drawing.Point(144, 40);
			this.m_txtLabel.Name = "m_txtLabel";
			this.m_txtLabel.Size = new System.Drawing.Size(136, 20);
			this.m_txtLabel.TabIndex = 1;
			this.m_txtLabel.Text = "";
			this.m_txtLabel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTxtLabel_KeyUp);
			// 
			// m_txtName
			// 
			this.m_txtName.Location = new System.Drawing.Point(144, 16);
			this.m_txtName.Name = "m_txtName";
			this.m_txtName.ReadOnly = true;
			this.m_txtName.Size = new System.Drawing.Size(136, 20);
			this.m_txtName.TabIndex = 0;
			this.m_txtName.Text = "";
			// 
			// m_lblLabel
			// 
			this.m_lblLabel.Location = new System.Drawing.Point(16, 40);
			this.m_lblLabel.Name = "m_lblLabel";
			this.m_lblLabel.Size = new System.Drawing.Size(120, 23);
			this.m_lblLabel.TabIndex = 21;
			this.m_lblLabel.Text = "?Etykieta";
			// 
			// m_lblName
			// 
			this.m_lblName.Location = new System.Drawing.Point(16, 16);
			this.m_lblName.Name = "m_lblName";
			this.m_lblName.Size = new System.Drawing.Size(120, 23);
			this.m_lblName.TabIndex = 18;
			this.m_lblName.Text = "?Identyfikator zakładki";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(156, 80);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 3;
			this.m_btnCancel.Text = "?Anuluj";
			this.m_btnCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
			// 
			// m_btnApply
			// 
			this.m_btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnApply.Location = new System.Drawing.Point(68, 80);
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.TabIndex = 2;
			this.m_btnApply.Text = "?Zastosuj";
			this.m_btnApply.Click += new System.EventHandler(this.OnButtonApply_Click);
			// 
			// CTabPageConfigForm
			// 
			this.AcceptButton = this.m_btnApply;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(298, 111);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnApply);
			this.Controls.Add(this.m_txtLabel);
			this.Controls.Add(this.m_txtName);
			this.Controls.Add(this.m_lblLabel);
			this.Controls.Add(this.m_lblName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CTabPageConfigForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "?Konfiguracja zakładki";
			this.Load += new System.EventHandler(this.CTabPageConfigForm_Load);
			this.Activated += new System.EventHandler(this.CTabPageConfigForm_Activated);
			this.ResumeLayout(false);
		}
		#endregion
		//*************************//

		void CTabPageConfigForm_Load(object i_oSender, EventArgs i_oArgs)
		{
			// m_oTabPage must not be null here, or this throws a NullReferenceException.
			m_txtName.Text = m_oTabPage.Name;
			// If p_sTabPageLabel was never set, it is null here and the label box shows empty
			// text.
			m_txtLabel.Text= m_sTabPageLabel;
		}
		//*************************//
		void OnTxtLabel_KeyUp(object i_oSender, KeyEventArgs i_oArgs)
		{
			// The label is stored on every key release, so p_sTabPageLabel keeps the edited text
			// even after Cancel; callers should read it only when the result is OK.
			m_sTabPageLabel = m_txtLabel.Text;
		}
		//*************************//
		void OnButtonApply_Click(object i_oSender, EventArgs i_oArgs)
		{
			// A paste with the mouse raises no key release, so the label is copied once more.
			m_sTabPageLabel = m_txtLabel.Text;
		}
		//*************************//
		void OnButtonCancel_Click(object i_oSender, EventArgs i_oArgs)
		{
		}
		//*************************//
		void CTabPageConfigForm_Activated(object i_oSender, EventArgs i_oArgs)
		{
			// Focus goes to the label box each time the form is activated, since the name box is
			// read-only.
			m_txtLabel.Focus();
		}
	}
}
