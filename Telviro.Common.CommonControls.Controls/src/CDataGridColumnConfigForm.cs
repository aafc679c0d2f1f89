/*
 * Shows the column name taken from the supplied style as read-only and lets the user edit a label
 * for that column. The caller sets p_oStyle and p_sColumnLabel before showing the dialog, then
 * reads p_sColumnLabel after it closes. Apply and Cancel close the form through their DialogResult
 * values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Dialog showing a column's read-only name and letting the user edit its label.
	/// </summary>
	public class CDataGridColumnConfigForm : Form
	{
		private System.ComponentModel.Container components;

		private System.Windows.Forms.TextBox m_txtLabel;
		private System.Windows.Forms.TextBox m_txtName;
		private System.Windows.Forms.Label m_lblLabel;
		private System.Windows.Forms.Label m_lblName;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnApply;

		/// <summary>
		/// Only its p_sName is read, when the form loads.
		/// </summary>
		private IDataGridColumnStyleCommon m_oStyle=null;
		/// <summary>
		/// Read back by the caller after the dialog closes; it is updated on every key release in
		/// the label box and on Apply.
		/// </summary>
		private string m_sColumnLabel=null;


		public CDataGridColumnConfigForm()
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			// Set control labels
			//
			CControlsResourceManager oResMan=new CControlsResourceManager();
			// Set after InitializeComponent so the resource strings replace the designer's
			// placeholder texts.
			Text=oResMan.GetResourceString("IDS_CDataGridColumnConfigForm_Title");
			m_lblName.Text=oResMan.GetResourceString("IDS_ControlConfigForm_ColumnName");
			m_lblLabel.Text=oResMan.GetResourceString("IDS_ControlConfigForm_Label");
			m_btnApply.Text=oResMan.GetResourceString("IDS_ControlConfigForm_Apply");
			m_btnCancel.Text=oResMan.GetResourceString("IDS_ControlConfigForm_Cancel");
		}

		public IDataGridColumnStyleCommon p_oStyle
		{
			get
			{
				return(m_oStyle);
			}
			set
			{
				m_oStyle=value;
			}
		}

		public string p_sColumnLabel
		{
			get
			{
				return(m_sColumnLabel);
			}
			set
			{
				m_sColumnLabel=value;
			}
		}


		#region Clean up
		protected override void Dispose(bool i_bDisposing)
		{
			if(i_bDisposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(i_bDisposing);
		}
		#endregion


		#region Events
		private void CDataGridColumnConfigForm_Load(object i_oSender, EventArgs i_oArgs)
		{
			// Requires p_oStyle to be set before the form is shown.
			m_txtName.Text=m_oStyle.p_sName;
			// A null label shows as an empty box.
			m_txtLabel.Text=m_sColumnLabel;
		}


		private void OnTxtLabel_KeyUp(object i_oSender, KeyEventArgs i_oArgs)
		{
			// Text changed without a key release (for example a mouse paste) is copied on Apply.
			m_sColumnLabel=m_txtLabel.Text;
		}

		private void OnButtonApply_Click(object i_oSender, EventArgs i_oArgs)
		{
			// Apply is also the AcceptButton, so pressing Enter copies the text here and closes
			// with OK.
			m_sColumnLabel=m_txtLabel.Text;
		}

		/// <summary>
		/// Key releases may already have copied typed text into the label before Cancel, so only
		/// the dialog result tells whether to use it.
		/// </summary>
		private void OnButtonCancel_Click(object i_oSender, EventArgs i_oArgs)
		{
		}

		private void CDataGridColumnConfigForm_Activated(object i_oSender, System.EventArgs i_oArgs)
		{
			// Runs on every activation, so the editable box, not the read-only name, gets focus.
			m_txtLabel.Focus();
		}
		#endregion


		#region Designer generated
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
			this.m_txtLabel.KeyUp+=new KeyEventHandler(OnTxtLabel_KeyUp);
			//
			// m_txtName
			//
			this.m_txtName.Location = new System.Drawing.Point(144, 16);
			this.m_txtName.Name = "m_txtName";
			this.m_txtName.ReadOnly=true;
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
			this.m_lblName.Text = "?Identyfikator kolumny";
			//
			// m_btnCancel
			//
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(156, 80);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 3;
			this.m_btnCancel.Text = "?Anuluj";
			this.m_btnCancel.Click+=new EventHandler(OnButtonCancel_Click);
			//
			// m_btnApply
			//
			this.m_btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnApply.Location = new System.Drawing.Point(68, 80);
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.TabIndex = 2;
			this.m_btnApply.Text = "?Zastosuj";
			this.m_btnApply.Click+=new EventHandler(OnButtonApply_Click);
			//
			// CDataGridColumnConfigForm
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
			this.Name = "CDataGridColumnConfigForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "?Konfiguracja kolumny grida";
			this.Load += new EventHandler(CDataGridColumnConfigForm_Load);
			this.Activated += new EventHandler(CDataGridColumnConfigForm_Activated);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
