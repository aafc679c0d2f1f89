/*
 * Dialog for showing, hiding, reordering and relabelling the CTabPage pages of the TabControl that
 * holds a given page. SetTabPage must be called before the form is shown. It records that
 * TabControl and its CTabPage pages, and Load turns them into checkable ListView rows whose Tag
 * holds the page. Labels edited through CTabPageConfigForm are kept in a hashtable keyed by page
 * Name. Visibility, labels and, when allowed, the row order are written to the pages only when
 * Apply is clicked; no other handler changes the pages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using System.ComponentModel.Design.Serialization;
using Telviro.Common.CommonControls;

namespace Telviro.Common.CommonControls.Controls
{
	internal class CTabControlConfigForm : Form
	{
		#region Pola

		private readonly CControlsResourceManager m_oResManager = new CControlsResourceManager();

		//Przechowuje nazwy stron, które zostały zmienione (bez zapisu do pliku .resx)
		private readonly Hashtable m_htNewTabPageNames = new Hashtable();
		/// <summary>
		/// Stays true only when every page of the TabControl is a CTabPage; otherwise the list does
		/// not cover all pages, so its row positions cannot stand for TabPages positions, and
		/// reordering is turned off.
		/// </summary>
		private bool m_bFullConfig = true;

		#endregion

		#region Inicjalizacja formy

		public CTabControlConfigForm()
		{
			// Must run first, because it creates the controls whose captions are localized below.
			InitializeComponent();

			//lokalizacja stalych etykiet
			Text = m_oResManager.GetResourceString("IDS_CTabControlConfigForm_Title");
			m_colName.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_PageName");
			m_colLabel.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Label");
			m_btnSelectAll.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_SelectAll");
			m_btnUnselectAll.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_UnselectAll");
			m_btnTabPageConfig.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_TabPageConfig");
			m_btnApply.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Apply");
			m_btnCancel.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Cancel");
		}

		public void SetTabPage(CTabPage i_oTabPage)
		{
			CUfxAssert.IsNotNull(i_oTabPage);

			m_oTabPage = i_oTabPage;

			// The page must already sit in a TabControl; another kind of parent fails the cast.
			m_tbcTabControl = (TabControl)i_oTabPage.Parent;

			m_alTabPageList = new ArrayList();
            foreach (TabPage oTabPage in m_tbcTabControl.TabPages)
			{
				//Interesuja nas tylko strony klasy CTabPage
				CTabPage oTabPageEx = oTabPage as CTabPage;
				if (oTabPageEx != null)
				{
					m_alTabPageList.Add(oTabPageEx);
				}
			}

			// For a control with 4 pages of which 3 are CTabPage, 3 differs from 4, so full
			// configuration is turned off.
			if (!(m_alTabPageList.Count == m_tbcTabControl.TabPages.Count))
			{
				m_bFullConfig = false;
			}
		}

		#endregion

		#region Dispose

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

		#endregion

		#region Obsluga listy

		private void FillPages()
		{
			//Lista zawiera nazwy kolejnych stron
			m_lvPages.Items.Clear();

			foreach (CTabPage oTabPage in m_alTabPageList)
			{
				// The first column shows only the check box, which stands for page visibility; the
				// next two subitems show Name and Text.
				ListViewItem oLvItem = new ListViewItem("", 0);
				oLvItem.Checked = oTabPage.Visible;
				oLvItem.SubItems.Add(oTabPage.Name);
				oLvItem.SubItems.Add(oTabPage.Text);
				oLvItem.Tag = oTabPage;
				m_lvPages.Items.Add(oLvItem);
                // The starting page is matched by Name rather than by reference.
                if (oTabPage.Name == m_oTabPage.Name) 
				{
					oLvItem.Selected = true;
				}
			}
		}

		#endregion

		#region Obsługa zdarzeń

        private void CTabControlConfigForm_Load(object i_oSender, EventArgs i_oArgs)
		{
			FillPages();

			// Up and Down stay disabled when not all pages are listed.
			m_btnUp.Enabled = m_bFullConfig;
			m_btnDown.Enabled = m_bFullConfig;
		}

        private void OnButtonUp_Click(object i_oSender, EventArgs i_oArgs)
		{
			if (m_lvPages.SelectedIndices.Count == 0)
			{
				//Nic nie jest zaznaczone
				return;
			}

			// MultiSelect is off, so only the first selected index matters.
			int nIndex = m_lvPages.SelectedIndices[0];
			if (nIndex == 0)
			{
				//Najwyzszy jest
				return;
			}

			ListViewItem oLvItem = m_lvPages.Items[nIndex];
			m_lvPages.Items.RemoveAt(nIndex);
			m_lvPages.Items.Insert(nIndex - 1, oLvItem);
			// Selection is set again after reinsertion so that repeated clicks keep moving the
			// same row.
			oLvItem.Selected = true;
		}

        private void OnButtonDown_Click(object i_oSender, EventArgs i_oArgs)
		{
			if (m_lvPages.SelectedIndices.Count == 0)
			{
				//Nic nie jest zaznaczone
				return;
			}

			int nIndex = m_lvPages.SelectedIndices[0];	
			//Najnizszy jest ?
			if (nIndex == m_lvPages.Items.Count - 1)
			{
				return;
			}

			ListViewItem oLvItem = m_lvPages.Items[nIndex];
			m_lvPages.Items.RemoveAt(nIndex);
			m_lvPages.Items.Insert(nIndex + 1, oLvItem);
			oLvItem.Selected = true;
		}

        private void OnButtonTabPageConfig_Click(object i_oSender, EventArgs i_oArgs)
		{
			if (m_lvPages.SelectedIndices.Count == 0)
			{
				//Nic nie jest zaznaczone
				return;
			}
			
			int nIndex = m_lvPages.SelectedIndices[0];  
			ListViewItem oLvItem = m_lvPages.Items[nIndex];
			CTabPage oTabPage = (CTabPage)oLvItem.Tag;
            CTabPageConfigForm oForm = new CTabPageConfigForm();            
            oForm.p_oTabPage = oTabPage;
			// An earlier unsaved label takes priority over the page's Text, so a second edit
			// starts from the first one.
			if (m_htNewTabPageNames.Contains(oTabPage.Name))
			{
                oForm.p_sTabPageLabel= (string)m_htNewTabPageNames[oTabPage.Name];
			}
			else
			{
                oForm.p_sTabPageLabel = oTabPage.Text;
			}
            DialogResult eDlgResult = oForm.ShowDialog();
            if (eDlgResult == DialogResult.OK)
			{
                //Zapamietaj nazwe
                m_htNewTabPageNames[oTabPage.Name] = oForm.p_sTabPageLabel;
                //Pokaz zmodifikowana nazwe na ekranie
                oLvItem.SubItems[(int)EColumns.Label].Text = oForm.p_sTabPageLabel;
			}
            oForm.Dispose();
		}

        private void OnButtonApply_Click(object i_oSender, EventArgs i_oArgs)
		{
			CTabPage oSelectedTabPage = null;
			// Rows are handled top to bottom, and each page is removed and reinserted at its row
			// index; for rows C, A, B over pages A, B, C, step 0 gives C, A, B and the later steps
			// keep that order. p_nIndex is one-based.
			for (int nIndex = 0; nIndex < m_lvPages.Items.Count; nIndex++)
			{
				//Rekonstrukcja kolejnosci i ustalenie pierwszej widocznej strony
				CTabPage oTabPage = (CTabPage)m_lvPages.Items[nIndex].Tag;
				CUfxAssert.IsNotNull(oTabPage);

				oTabPage.Visible = m_lvPages.Items[nIndex].Checked;
				if (m_htNewTabPageNames.Contains(oTabPage.Name))
				{
					oTabPage.Text = (string)m_htNewTabPageNames[oTabPage.Name];
				}
				
				if (m_bFullConfig)
				{
                    oTabPage.p_nIndex = nIndex+1;
					m_tbcTabControl.TabPages.Remove(oTabPage);
					m_tbcTabControl.TabPages.Insert(nIndex, oTabPage);
				}

				// An unchecked (hidden) row is never made the selected tab.
				if (m_lvPages.Items[nIndex].Selected && m_lvPages.Items[nIndex].Checked)
				{
					oSelectedTabPage = oTabPage;
				}
			}

			// If the selected row is unchecked or no row is selected, the current tab stays
			// selected.
			if (oSelectedTabPage != null)
			{
				m_tbcTabControl.SelectedTab = oSelectedTabPage;
			}
		}

        /// <summary>
        /// Closing comes from the button's DialogResult; because edits live only in the list and
        /// the hashtable, nothing reaches the pages.
        /// </summary>
        private void OnButtonCancel_Click(object i_oSender, EventArgs i_oArgs)
		{
		}

        private void OnButtonSelectAll_Click(object i_oSender, EventArgs i_oArgs)
		{
			foreach (ListViewItem oItem in m_lvPages.Items)
			{
				oItem.Checked = true;
			}
			m_btnApply.Enabled = true;
		}

        private void OnButtonUnselectAll_Click(object i_oSender, EventArgs i_oArgs)
		{
			foreach (ListViewItem oItem in m_lvPages.Items)
			{
				oItem.Checked = false;
			}
			// Unchecking each row also raises ItemCheck, which recounts the checked rows to the
			// same result.
			m_btnApply.Enabled = false;
		}

        /// <summary>
        /// ItemCheck fires before the item's Checked changes, so the row being changed is counted
        /// from NewValue. For example, unchecking the only checked row of three counts 0, which
        /// disables Apply.
        /// </summary>
        private void OnLvPages_ItemCheck(object i_oSender, ItemCheckEventArgs i_oArgs)
		{
			//If at least one tab page is visible, ok button is enabled
			int nCheckCount = 0;
			for (int i = 0; i < m_lvPages.Items.Count; i++)
			{
				ListViewItem oItem = m_lvPages.Items[i];
				if (i == i_oArgs.Index)
				{
					//Item is actually being checked or unchecked
					if (i_oArgs.NewValue == CheckState.Checked)
					{
            			nCheckCount++;
					}
				}
				else
				{
					if (oItem.Checked) 
					{
						nCheckCount++;
					}
				}
			}
			m_btnApply.Enabled = (nCheckCount > 0);
		}

		#endregion

		#region Generated
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ListView m_lvPages;
		private System.Windows.Forms.Button m_btnUp;
		private System.Windows.Forms.Button m_btnDown;
		private System.Windows.Forms.ImageList m_ilImages;
		private System.Windows.Forms.Button m_btnApply;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnSelectAll;
		private System.Windows.Forms.Button m_btnUnselectAll;
		private System.Windows.Forms.ColumnHeader m_colVisibility;
		private System.Windows.Forms.ColumnHeader m_colName;
		private System.Windows.Forms.GroupBox m_gbxNavigator;
		private System.Windows.Forms.ColumnHeader m_colLabel;
		private System.Windows.Forms.Panel m_pnlListView;
		private System.Windows.Forms.Button m_btnTabPageConfig;
		private System.Windows.Forms.Panel m_pnlButtons;

		/// <summary>
		/// These three fields stay null until SetTabPage runs, and FillPages reads them on Load.
		/// </summary>
		private TabControl m_tbcTabControl;

		private CTabPage m_oTabPage;
		private ArrayList m_alTabPageList;

		#endregion

		/// <summary>
		/// Apply and Cancel carry DialogResult OK and Cancel and act as AcceptButton and
		/// CancelButton, so either one closes the modal form after its Click handler runs.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CTabControlConfigForm));
            this.m_lvPages = new System.Windows.Forms.ListView();
            this.m_colVisibility = new System.Windows.Forms.ColumnHeader();
            this.m_colName = new System.Windows.Forms.ColumnHeader();
            this.m_colLabel = new System.Windows.Forms.ColumnHeader();
            this.m_btnUp = new System.Windows.Forms.Button();
            this.m_ilImages = new System.Windows.Forms.ImageList(this.components);
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.m_gbxNavigator = new System.Windows.Forms.GroupBox();
            this.m_pnlButtons = new System.Windows.Forms.Panel();
            this.m_btnTabPageConfig = new System.Windows.Forms.Button();
            this.m_btnDown = new System.Windows.Forms.Button();
            this.m_btnUnselectAll = new System.Windows.Forms.Button();
            this.m_btnSelectAll = new System.Windows.Forms.Button();
            this.m_pnlListView = new System.Windows.Forms.Panel();
            this.m_gbxNavigator.SuspendLayout();
            this.m_pnlButtons.SuspendLayout();
            this.m_pnlListView.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lvPages
            // 
            this.m_lvPages.CheckBoxes = true;
            this.m_lvPages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_colVisibility,
            this.m_colName,
            this.m_colLabel});
            this.m_lvPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lvPages.FullRowSelect = true;
            this.m_lvPages.GridLines = true;
            this.m_lvPages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_lvPages.HideSelection = false;
            this.m_lvPages.Location = new System.Drawing.Point(0, 0);
            this.m_lvPages.MultiSelect = false;
            this.m_lvPages.Name = "m_lvPages";
            this.m_lvPages.Size = new System.Drawing.Size(488, 245);
            this.m_lvPages.TabIndex = 0;
            this.m_lvPages.View = System.Windows.Forms.View.Details;
            this.m_lvPages.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnLvPages_ItemCheck);
            // 
            // m_colVisibility
            // 
            this.m_colVisibility.Text = "!";
            this.m_colVisibility.Width = 20;
            // 
            // m_colName
            // 
            this.m_colName.Text = "?Identyfikator zakładki";
            this.m_colName.Width = 200;
            // 
            // m_colLabel
            // 
            this.m_colLabel.Text = "?Etykieta";
            this.m_colLabel.Width = 200;
            // 
            // m_btnUp
            // 
            this.m_btnUp.ImageIndex = 0;
            this.m_btnUp.ImageList = this.m_ilImages;
            this.m_btnUp.Location = new System.Drawing.Point(16, 16);
            this.m_btnUp.Name = "m_btnUp";
            this.m_btnUp.Size = new System.Drawing.Size(40, 23);
            this.m_btnUp.TabIndex = 0;
            this.m_btnUp.Click += new System.EventHandler(this.OnButtonUp_Click);
            // 
            // m_ilImages
            // 
            this.m_ilImages.ImageSize = new System.Drawing.Size(16, 16);
            this.m_ilImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilImages.ImageStream")));
            this.m_ilImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(0, 32);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.TabIndex = 1;
            this.m_btnCancel.Text = "?Anuluj";
            this.m_btnCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
            // 
            // m_btnApply
            // 
            this.m_btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnApply.Location = new System.Drawing.Point(0, 0);
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.TabIndex = 0;
            this.m_btnApply.Text = "?Zastosuj";
            this.m_btnApply.Click += new System.EventHandler(this.OnButtonApply_Click);
            // 
            // m_gbxNavigator
            // 
            this.m_gbxNavigator.Controls.Add(this.m_pnlButtons);
            this.m_gbxNavigator.Controls.Add(this.m_btnTabPageConfig);
            this.m_gbxNavigator.Controls.Add(this.m_btnUp);
            this.m_gbxNavigator.Controls.Add(this.m_btnDown);
            this.m_gbxNavigator.Controls.Add(this.m_btnUnselectAll);
            this.m_gbxNavigator.Controls.Add(this.m_btnSelectAll);
            this.m_gbxNavigator.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_gbxNavigator.Location = new System.Drawing.Point(0, 245);
            this.m_gbxNavigator.Name = "m_gbxNavigator";
            this.m_gbxNavigator.Size = new System.Drawing.Size(488, 80);
            this.m_gbxNavigator.TabIndex = 32;
            this.m_gbxNavigator.TabStop = false;
            // 
            // m_pnlButtons
            // 
            this.m_pnlButtons.Controls.Add(this.m_btnCancel);
            this.m_pnlButtons.Controls.Add(this.m_btnApply);
            this.m_pnlButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_pnlButtons.Location = new System.Drawing.Point(409, 16);
            this.m_pnlButtons.Name = "m_pnlButtons";
            this.m_pnlButtons.Size = new System.Drawing.Size(76, 61);
            this.m_pnlButtons.TabIndex = 5;
            // 
            // m_btnTabPageConfig
            // 
            this.m_btnTabPageConfig.Location = new System.Drawing.Point(240, 16);
            this.m_btnTabPageConfig.Name = "m_btnTabPageConfig";
            this.m_btnTabPageConfig.Size = new System.Drawing.Size(120, 23);
            this.m_btnTabPageConfig.TabIndex = 4;
            this.m_btnTabPageConfig.Text = "?Właściwości zakładki";
            this.m_btnTabPageConfig.Click += new System.EventHandler(this.OnButtonTabPageConfig_Click);
            // 
            // m_btnDown
            // 
            this.m_btnDown.ImageIndex = 1;
            this.m_btnDown.ImageList = this.m_ilImages;
            this.m_btnDown.Location = new System.Drawing.Point(16, 48);
            this.m_btnDown.Name = "m_btnDown";
            this.m_btnDown.Size = new System.Drawing.Size(40, 23);
            this.m_btnDown.TabIndex = 1;
            this.m_btnDown.Click += new System.EventHandler(this.OnButtonDown_Click);
            // 
            // m_btnUnselectAll
            // 
            this.m_btnUnselectAll.Location = new System.Drawing.Point(88, 48);
            this.m_btnUnselectAll.Name = "m_btnUnselectAll";
            this.m_btnUnselectAll.Size = new System.Drawing.Size(120, 23);
            this.m_btnUnselectAll.TabIndex = 3;
            this.m_btnUnselectAll.Text = "?Odznacz wszystkie";
            this.m_btnUnselectAll.Click += new System.EventHandler(this.OnButtonUnselectAll_Click);
            // 
            // m_btnSelectAll
            // 
            this.m_btnSelectAll.Location = new System.Drawing.Point(88, 16);
            this.m_btnSelectAll.Name = "m_btnSelectAll";
            this.m_btnSelectAll.Size = new System.Drawing.Size(120, 23);
            this.m_btnSelectAll.TabIndex = 2;
            this.m_btnSelectAll.Text = "?Zaznacz wszystkie";
            this.m_btnSelectAll.Click += new System.EventHandler(this.OnButtonSelectAll_Click);
            // 
            // m_pnlListView
            // 
            this.m_pnlListView.Controls.Add(this.m_lvPages);
            this.m_pnlListView.Controls.Add(this.m_gbxNavigator);
            this.m_pnlListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlListView.Location = new System.Drawing.Point(8, 8);
            this.m_pnlListView.Name = "m_pnlListView";
            this.m_pnlListView.Size = new System.Drawing.Size(488, 325);
            this.m_pnlListView.TabIndex = 1;
            // 
            // CTabControlConfigForm
            // 
            this.AcceptButton = this.m_btnApply;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(504, 341);
            this.Controls.Add(this.m_pnlListView);
            this.DockPadding.All = 8;
            this.MinimizeBox = false;
            this.Name = "CTabControlConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "?Konfiguracja zakładek";
            this.Load += new System.EventHandler(this.CTabControlConfigForm_Load);
            this.m_gbxNavigator.ResumeLayout(false);
            this.m_pnlButtons.ResumeLayout(false);
            this.m_pnlListView.ResumeLayout(false);
            this.ResumeLayout(false);
        }
	}
}
