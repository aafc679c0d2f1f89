/*
 * Lets the user reorder, show, hide and relabel the columns of a CDataGrid, and change the grid's
 * visibility, enabled state, position and size, from a modal dialog. The caller first passes the
 * grid, its table style and the full column list to SetColumnStyles. Load then copies each column
 * style into a checkable ListView row, keeps the style object in the row's Tag, and saves the
 * grid's current state. Row order, checks and new labels stay in the list and in a table of
 * pending labels until Apply rebuilds both style collections from the rows. The property fields
 * change the grid at once, and Cancel, or any close without OK, writes the saved state back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Summary description for CDataGridConfigForm
	/// </summary>
	internal class CDataGridConfigForm : Form
	{
		#region Fields
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Each row is one column style. The check box is the column's visibility, and the row
		/// order is the order Apply gives the columns.
		/// </summary>
		private System.Windows.Forms.ListView m_lvColumns;
		private System.Windows.Forms.Button m_btnUp;
		private System.Windows.Forms.Button m_btnDown;
		private System.Windows.Forms.ImageList m_ilImages;
		private System.Windows.Forms.Button m_btnApply;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Panel m_pnlControlBar;
		private System.Windows.Forms.Button m_btnSelectAll;
		private System.Windows.Forms.Button m_btnUnselectAll;
		private System.Windows.Forms.ColumnHeader m_colVisibility;
		private System.Windows.Forms.ColumnHeader m_colTableCode;
		private System.Windows.Forms.ColumnHeader m_colFieldCode;
		private System.Windows.Forms.ColumnHeader m_colName;
		private System.Windows.Forms.ColumnHeader m_colDictionary;
		private System.Windows.Forms.ColumnHeader m_colRequired;
		private System.Windows.Forms.CheckBox m_chkDisable;
		private System.Windows.Forms.Label m_lblHeight;
		private System.Windows.Forms.Label m_lblWidth;
		private System.Windows.Forms.NumericUpDown m_nudHeight;
		private System.Windows.Forms.NumericUpDown m_nudWidth;
		private System.Windows.Forms.NumericUpDown m_nudPosY;
		private System.Windows.Forms.NumericUpDown m_nudPosX;
		private System.Windows.Forms.TextBox m_txtName;
		private System.Windows.Forms.Label m_lblPosY;
		private System.Windows.Forms.Label m_lblPosX;
		private System.Windows.Forms.Label m_lblName;
		private System.Windows.Forms.CheckBox m_chkHide;
		private System.Windows.Forms.GroupBox m_gbxProperties;
		private System.Windows.Forms.GroupBox m_gbxNavigator;
		private System.Windows.Forms.ColumnHeader m_colLabel;
		private System.Windows.Forms.Panel m_pnlListView;
		private System.Windows.Forms.Panel m_pnlButtons;
		private System.Windows.Forms.Button m_btnColumnConfig;
		
		/// <summary>
		/// The grid being configured, null until SetColumnStyles. Load reads it, the property
		/// handlers and Cancel write to it, and Apply asks it to rebind its columns.
		/// </summary>
		private CDataGrid					 m_dgrGrid;
		/// <summary>
		/// Table style whose GridColumnStyles Apply clears and refills with the visible columns
		/// only.
		/// </summary>
		private CDataGridTableStyleEx		 m_oStyle;
		/// <summary>
		/// Every column, hidden ones included. SetColumnStyles stores the caller's own ArrayList
		/// reference, so when Apply empties and refills it, the caller sees the new order.
		/// </summary>
		private ArrayList				 m_alStyleList;
		
		private readonly CControlsResourceManager m_oResManager = new CControlsResourceManager();
		/// <summary>
		/// Pending labels keyed by p_sName. They are written when the column dialog returns OK and
		/// read in Apply. Nothing clears the table, so a second Apply on the same form writes the
		/// same labels again.
		/// </summary>
		private readonly Hashtable m_htNewColumnNames = new Hashtable();

		/// <summary>
		/// These six values are the grid state saved in Load and written back by
		/// OnButtonCancel_Click. Nothing else changes them.
		/// </summary>
		private bool m_bHide;
		private bool m_bDisable;
		private int m_nPosX;
		private int m_nPosY;
		private int m_nWidth;
		private int m_nHeight;

		/// <summary>
		/// Localized words that FillStyles shows in the Required cell. They are readonly, so they
		/// are assigned only in the constructor.
		/// </summary>
		private readonly string m_sStringNo;
		private readonly string m_sStringYes;
		/// <summary>
		/// While this is true, the position and size handlers return without touching the grid. The
		/// hide and disable handlers do not check it.
		/// </summary>
		private bool m_bBeforeFormLoad = true;	//informuje ze form jest w trakcie inicjalizacji

		#endregion Fields

		#region Consructors
		public CDataGridConfigForm()
		{
			// Resource strings replace the placeholder texts set by the designer, so they must
			// come after InitializeComponent.
			InitializeComponent();

			Text = m_oResManager.GetResourceString("IDS_CDataGridConfigForm_Title");
			m_colName.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_ColumnName");
			m_colLabel.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Label");
			m_colRequired.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Required");
			m_colTableCode.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_TableCode");
			m_colFieldCode.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_FieldCode");
			m_colDictionary.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Dictionary");
			m_btnSelectAll.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_SelectAll");
			m_btnUnselectAll.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_UnselectAll");
			m_btnColumnConfig.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_ColumnConfig");
			m_lblName.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Name");
			m_chkHide.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Hide");
			m_chkDisable.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Disable");
			m_lblPosX.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_PosX");
			m_lblPosY.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_PosY");
			m_lblWidth.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Width");
			m_lblHeight.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Height");
			m_btnApply.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Apply");
			m_btnCancel.Text = m_oResManager.GetResourceString("IDS_ControlConfigForm_Cancel");
			m_sStringYes = m_oResManager.GetResourceString("IDS_ControlConfigForm_Yes");
			m_sStringNo = m_oResManager.GetResourceString("IDS_ControlConfigForm_No");
		}
		#endregion Constructors
		
		#region Method SetColumnStyles
		/// <summary>
		/// Metoda przypisuje standardową kolekcje kolumn gridowi wywołującemu okno konfiguracji gridu
		/// </summary>
		/// <param name="i_dgrGrid">Grid dla którego jest wywoływana konfiguracja</param>
		/// <param name="i_oStyle">Styl zdefinowany dla tego grida w TableStyles</param>
		/// <param name="i_oStyleList">Kolekcja kolumn określonych w stylu grida</param>
		public void SetColumnStyles(				CDataGrid i_dgrGrid,
										CDataGridTableStyleEx i_oStyle,
													ArrayList i_oStyleList)
		{
			// The three references are kept as given, and Load and Apply later use them without
			// further null checks.
			CUfxAssert.IsNotNull(i_dgrGrid);
			CUfxAssert.IsNotNull(i_oStyle);
			CUfxAssert.IsNotNull(i_oStyleList);
			m_dgrGrid		= i_dgrGrid;
			m_oStyle		= i_oStyle;
			m_alStyleList	= i_oStyleList;
		}		
		#endregion Method SetColumnStyles
		#region Dispose
		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose(bool i_bDisposing)
		{
			if (i_bDisposing)
			{
				// components owns the ImageList created with it in InitializeComponent, so
				// disposing it releases the button images.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(i_bDisposing);
		}
		#endregion Dispose

		#region method FillStyles
		/// <summary>
		/// Metoda wypełnia listę aktualnymi danymi o kolumnach
		/// </summary>
		private void FillStyles()
		{
			// Clearing first keeps a repeated call from adding each column twice.
			m_lvColumns.Items.Clear();
			foreach (IDataGridColumnStyleCommon oStyle in m_alStyleList)
			{
				// The item's own text fills the narrow first column and stays empty, so only the
				// check box shows there. The sub-items follow the header order Name, Label,
				// Required, TableCode, FieldCode, Dictionary, which is why
				// OnButtonColumnConfig_Click finds the label at SubItems[2].
				ListViewItem lvItem = new ListViewItem("", 0);
				lvItem.Checked = oStyle.Visible;
				lvItem.SubItems.Add(oStyle.p_sName);
				lvItem.SubItems.Add(oStyle.HeaderText);
				lvItem.SubItems.Add(oStyle.p_bRequiredValue ? m_sStringYes : m_sStringNo);
				lvItem.SubItems.Add(oStyle.p_sTableCode);
				lvItem.SubItems.Add(oStyle.p_sFieldCode);
				lvItem.SubItems.Add(oStyle.p_sDictionaryId);
				// The row carries the style object itself, so moving a row moves its style too.
				// Apply and the column dialog read the style back from here.
				lvItem.Tag = oStyle;

				m_lvColumns.Items.Add(lvItem);
			}
			// Selecting the first row gives Up, Down and the column dialog a target at once. With
			// no columns, nothing is selected and those handlers return early.
			if (m_lvColumns.Items.Count > 0)
				m_lvColumns.Items[0].Selected = true;
		}
		#endregion

		#region Event Method CDataGridConfigForm_Load
		/// <summary>
		/// SetColumnStyles must have been called before the form is shown, since m_dgrGrid is used
		/// here. The original grid state is saved for Cancel before the controls are filled. The
		/// numeric fields accept only -3200 to 3200, so a grid location or size outside that range
		/// makes these assignments throw.
		/// </summary>
		private void CDataGridConfigForm_Load(object i_oSender, System.EventArgs i_oArgs)
		{
			FillStyles();
			
			m_bHide			= !m_dgrGrid.Visible;
			m_bDisable		= !m_dgrGrid.Enabled;			
			m_nPosX			= m_dgrGrid.Location.X;
			m_nPosY			= m_dgrGrid.Location.Y;
			m_nWidth		= m_dgrGrid.Size.Width;
			m_nHeight		= m_dgrGrid.Size.Height;

			m_txtName.Text		= m_dgrGrid.Name;
			// Setting these raises CheckedChanged, which reapplies to the grid the same visibility
			// and enabled state it already has.
			m_chkHide.Checked	= m_bHide;
			m_chkDisable.Checked= m_bDisable;
			// m_bBeforeFormLoad is still true, so the ValueChanged events these assignments raise
			// do not reach the grid.
			m_nudPosX.Value		= m_nPosX;
			m_nudPosY.Value		= m_nPosY;
			m_nudWidth.Value	= m_nWidth;
			m_nudHeight.Value	= m_nHeight;

			m_bBeforeFormLoad = false;
		}
		#endregion Event Method CDataGridConfigForm_Load

		#region Event Method OnButtonUp_Click
		private void OnButtonUp_Click(object i_oSender, System.EventArgs i_oArgs)
		{
			if (m_lvColumns.SelectedIndices.Count == 0)
				return;

			int nCurrentIndex = m_lvColumns.SelectedIndices[0];
			if (nCurrentIndex == 0)
				return;

			// Remove followed by Insert keeps the same item, with its Tag and check state. It must
			// be reselected because removal drops the selection. MultiSelect is off, so index 0 is
			// the only selection.
			ListViewItem lvCurrentItem = m_lvColumns.Items[nCurrentIndex];

			m_lvColumns.Items.RemoveAt(nCurrentIndex);
			m_lvColumns.Items.Insert(nCurrentIndex-1, lvCurrentItem);
			lvCurrentItem.Selected = true;
		}
		#endregion Event Method OnButtonUp_Click

		#region Event Method OnButtonDown_Click
		private void OnButtonDown_Click(object i_oSender, System.EventArgs i_oArgs)
		{
			if (m_lvColumns.SelectedIndices.Count == 0)
				return;

			int nCurrentIndex = m_lvColumns.SelectedIndices[0];
			if (nCurrentIndex == m_lvColumns.Items.Count - 1)
				return;

			// Mirror of the move up. The last row cannot move further down.
			ListViewItem lvCurrentItem = m_lvColumns.Items[nCurrentIndex];

			// Example: with rows A, B, C and B selected at index 1, B is removed and reinserted at
			// 2. The result is A, C, B, with B still selected.
			m_lvColumns.Items.RemoveAt(nCurrentIndex);
			m_lvColumns.Items.Insert(nCurrentIndex + 1, lvCurrentItem);
			lvCurrentItem.Selected = true;
		}
		#endregion Event Method OnButtonDown_Click

		#region OnButtonColumnConfig_Click
		private void OnButtonColumnConfig_Click(object i_oSender, System.EventArgs i_oArgs)
		{
			if (m_lvColumns.SelectedIndices.Count == 0)
				return;

			int nCurrentIndex = m_lvColumns.SelectedIndices[0];
			ListViewItem lvCurrentItem = m_lvColumns.Items[nCurrentIndex];
			// FillStyles set the Tag to the style, and it survives moves, so the cast returns the
			// same object that Apply will update.
			IDataGridColumnStyleCommon currentStyle = (IDataGridColumnStyleCommon)lvCurrentItem.Tag;

			CDataGridColumnConfigForm columnConfigFrm = new CDataGridColumnConfigForm();
			columnConfigFrm.p_oStyle = currentStyle;
			// Labels are keyed by p_sName, so a pending rename is offered instead of the stored
			// HeaderText. Columns sharing a p_sName would share one label.
			if (m_htNewColumnNames.Contains(currentStyle.p_sName))
				columnConfigFrm.p_sColumnLabel = (string)m_htNewColumnNames[currentStyle.p_sName];
			else
				columnConfigFrm.p_sColumnLabel = currentStyle.HeaderText;

			// A label is recorded only on OK. On any other result, any earlier pending label stays
			// as it was, and the style's HeaderText itself is never changed here.
			if (columnConfigFrm.ShowDialog() == DialogResult.OK)
			{
				m_htNewColumnNames[currentStyle.p_sName] = columnConfigFrm.p_sColumnLabel;
				//Zmieniamy tytuł kolumny
				lvCurrentItem.SubItems[2].Text = columnConfigFrm.p_sColumnLabel;
			}
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here
			// once its label has been read.
			columnConfigFrm.Dispose();
		}
		#endregion OnButtonColumnConfig_Click

		#region Event Method OnButtonApply_Click
		/// <summary>
		/// Rebuilds both collections in the list's current order. m_alStyleList keeps every column,
		/// hidden ones included, while GridColumnStyles gets only the visible ones. Pending label
		/// changes are written to HeaderText here and nowhere earlier. Each Tag must also be a
		/// DataGridColumnStyle for the cast.
		/// </summary>
		private void OnButtonApply_Click(object i_oSender, System.EventArgs i_oArgs)
		{
			// Nothing is lost by emptying both collections, because every style is still held by a
			// row's Tag. Example: rows C (unchecked), A, B give m_alStyleList C, A, B and
			// GridColumnStyles A, B.
			m_oStyle.GridColumnStyles.Clear();
			// m_btnApply's DialogResult is OK, so the form closes after this handler. The Closed
			// handler then keeps the live position, size, visibility and enabled edits instead of
			// restoring them.
			m_alStyleList.Clear();

			for (int nCurrentItemIndex = 0; nCurrentItemIndex < m_lvColumns.Items.Count; nCurrentItemIndex++)
			{
				IDataGridColumnStyleCommon currentColumnStyle =
														(IDataGridColumnStyleCommon) m_lvColumns.Items[nCurrentItemIndex].Tag;
				// The check box state becomes the column's Visible, which decides below whether
				// the style reaches GridColumnStyles.
				currentColumnStyle.Visible	= m_lvColumns.Items[nCurrentItemIndex].Checked;
				if (m_htNewColumnNames.Contains(currentColumnStyle.p_sName))
					currentColumnStyle.HeaderText = (string)m_htNewColumnNames[currentColumnStyle.p_sName];
				
				m_alStyleList.Add(currentColumnStyle);

				if (currentColumnStyle.Visible)
					m_oStyle.GridColumnStyles.Add((DataGridColumnStyle) currentColumnStyle);					
			}
			// Adds the style to the grid again so it binds the columns anew (Mono's grid shows one
			// column fewer after its column styles changed).
			m_dgrGrid.ApplyColumnStyles();
		}
		#endregion Event Method OnButtonApply_Click

		#region Event Method OnButtonCancel_Click
		/// <summary>
		/// Restores only the grid state captured in Load. Column order, visibility and labels need
		/// no undo because they reach the styles only in Apply.
		/// </summary>
		private void OnButtonCancel_Click(object i_oSender, System.EventArgs i_oArgs)
		{
			// m_btnCancel's DialogResult is Cancel, so the form closes after this runs.
			// CDataGridConfigForm_Closed then calls this method again and writes the same saved
			// values a second time.
			m_dgrGrid.Visible	= !m_bHide;
			m_dgrGrid.Enabled	= !m_bDisable;
			Point oLocation		= new Point(m_nPosX, m_nPosY);
			m_dgrGrid.Location	= oLocation;
			Size oSize			= new Size(m_nWidth, m_nHeight);
			m_dgrGrid.Size		= oSize;
		}

		/// <summary>
		/// Only m_btnApply sets DialogResult to OK. Escape, the Cancel button and the close box
		/// therefore all end here with the grid restored.
		/// </summary>
		private void CDataGridConfigForm_Closed(object i_oSender, System.EventArgs i_oArgs)
		{
			// The window's close box restores the grid as Cancel does.
			if (DialogResult != DialogResult.OK)
				OnButtonCancel_Click(i_oSender, i_oArgs);
		}
		#endregion Event Method OnButtonCancel_Click

		#region Event Method OnButtonSelectAll_Click
		private void OnButtonSelectAll_Click(object i_oSender, System.EventArgs i_oArgs)
		{
			foreach (ListViewItem lvItem in m_lvColumns.Items)
				lvItem.Checked = true;

			// Keeps Apply consistent with the rule from ItemCheck: at least one checked column is
			// needed.
			m_btnApply.Enabled = true;
		}
		#endregion Event Method OnButtonSelectAll_Click

		#region Event Method OnButtonUnselectAll_Click
		private void OnButtonUnselectAll_Click(object i_oSender, System.EventArgs i_oArgs)
		{
			foreach (ListViewItem lvItem in m_lvColumns.Items)
				lvItem.Checked = false ;
			
			// With nothing checked, Apply would leave the grid with no column styles. It stays
			// disabled until a row is checked again or Select all is used.
			m_btnApply.Enabled = false;
		}
		#endregion Event Method OnButtonUnselectAll_Click

		#region Event Method OnLvColumns_ItemCheck
		/// <summary>
		/// ItemCheck fires before the item's Checked changes, so the item being toggled is counted
		/// by NewValue and the others by Checked. Apply stays enabled only while at least one
		/// column is checked. For example, unchecking the last checked item gives a count of 0 and
		/// disables it.
		/// </summary>
		private void OnLvColumns_ItemCheck(object i_oSender, System.Windows.Forms.ItemCheckEventArgs i_oArgs)
		{			
			int nCheckedItemNo = 0;
			for (int i = 0; i < m_lvColumns.Items.Count; i++)
			{
				ListViewItem lvItem = m_lvColumns.Items[i];
				if (i == i_oArgs.Index)
				{
					if (i_oArgs.NewValue == CheckState.Checked)
						nCheckedItemNo++;
				}
				else
				{
					if (lvItem.Checked)
						nCheckedItemNo++;
				}
			}
			// Example: with three rows and two checked, unchecking one counts 1 and keeps Apply
			// enabled.
			if (nCheckedItemNo > 0)
				m_btnApply.Enabled = true;
			else
				m_btnApply.Enabled = false;
		}
		#endregion Event Method OnLvColumns_ItemCheck

		#region Event Method OnChkHide_CheckedChanged
		/// <summary>
		/// Live preview. The grid changes at once, and Cancel puts back the state saved in Load.
		/// </summary>
		private void OnChkHide_CheckedChanged(object i_oSender, System.EventArgs i_oArgs)
		{
			if (m_chkHide.Checked)
				m_dgrGrid.Visible = false;
			else
				m_dgrGrid.Visible = true;
		}
		#endregion Event Method OnChkHide_CheckedChanged

		#region Event Method OnChkDisable_CheckedChanged
		/// <summary>
		/// The same live preview as the Hide box, for Enabled. Neither handler checks
		/// m_bBeforeFormLoad, so the assignment in Load runs it too.
		/// </summary>
		private void OnChkDisable_CheckedChanged(object i_oSender, System.EventArgs i_oArgs)
		{
			if (m_chkDisable.Checked)
				m_dgrGrid.Enabled = false;
			else
				m_dgrGrid.Enabled = true;
		}
		#endregion Event Method OnChkDisable_CheckedChanged

		#region Event Method OnNudPosXY_ValueChanged
		/// <summary>
		/// Shared by X and Y for both ValueChanged and Leave. It always applies both fields
		/// together, so the handler does not need to know which field raised it.
		/// </summary>
		private void OnNudPosXY_ValueChanged(object i_oSender, System.EventArgs i_oArgs)
		{
			// Without this check, setting m_nudPosX in Load would move the grid to the new X
			// paired with the field's Y, still 0 from the designer, before Y is filled.
			if(m_bBeforeFormLoad)
				return;

			Point oLocation		=new Point((int)m_nudPosX.Value, (int)m_nudPosY.Value);
			m_dgrGrid.Location	= oLocation;
			//Wyrównywanie do standardowych wartości
			m_nudPosX.Value		= m_dgrGrid.Location.X;
			m_nudPosY.Value		= m_dgrGrid.Location.Y;
		}
		#endregion OnNudPosXY_ValueChanged

		#region Event Method OnNudSize_ValueChanged
		private void OnNudSize_ValueChanged(object i_oSender, System.EventArgs i_oArgs)
		{
			if(m_bBeforeFormLoad)
				return;

			// As with the position, both fields go to the grid in one Size. The fields are then
			// overwritten with the size the grid kept, which re-enters this handler if it differs.
			Size oSize		   = new Size((int)m_nudWidth.Value, (int)m_nudHeight.Value);
			m_dgrGrid.Size	   = oSize;
			//Wyrównywanie do standardowych wartości
			m_nudWidth.Value	= m_dgrGrid.Size.Width;
			m_nudHeight.Value   = m_dgrGrid.Size.Height;
		}
        #endregion Event Method OnNudSize_ValueChanged

        #region Method InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CDataGridConfigForm));
            this.m_lvColumns = new System.Windows.Forms.ListView();
            this.m_colVisibility = new System.Windows.Forms.ColumnHeader();
            this.m_colName = new System.Windows.Forms.ColumnHeader();
            this.m_colLabel = new System.Windows.Forms.ColumnHeader();
            this.m_colRequired = new System.Windows.Forms.ColumnHeader();
            this.m_colTableCode = new System.Windows.Forms.ColumnHeader();
            this.m_colFieldCode = new System.Windows.Forms.ColumnHeader();
            this.m_colDictionary = new System.Windows.Forms.ColumnHeader();
            this.m_btnUp = new System.Windows.Forms.Button();
            this.m_ilImages = new System.Windows.Forms.ImageList(this.components);
            this.m_pnlControlBar = new System.Windows.Forms.Panel();
            this.m_gbxProperties = new System.Windows.Forms.GroupBox();
            this.m_pnlButtons = new System.Windows.Forms.Panel();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.m_chkDisable = new System.Windows.Forms.CheckBox();
            this.m_lblPosX = new System.Windows.Forms.Label();
            this.m_nudPosX = new System.Windows.Forms.NumericUpDown();
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_nudWidth = new System.Windows.Forms.NumericUpDown();
            this.m_txtName = new System.Windows.Forms.TextBox();
            this.m_lblHeight = new System.Windows.Forms.Label();
            this.m_lblWidth = new System.Windows.Forms.Label();
            this.m_nudHeight = new System.Windows.Forms.NumericUpDown();
            this.m_lblPosY = new System.Windows.Forms.Label();
            this.m_chkHide = new System.Windows.Forms.CheckBox();
            this.m_nudPosY = new System.Windows.Forms.NumericUpDown();
            this.m_gbxNavigator = new System.Windows.Forms.GroupBox();
            this.m_btnColumnConfig = new System.Windows.Forms.Button();
            this.m_btnDown = new System.Windows.Forms.Button();
            this.m_btnUnselectAll = new System.Windows.Forms.Button();
            this.m_btnSelectAll = new System.Windows.Forms.Button();
            this.m_pnlListView = new System.Windows.Forms.Panel();
            this.m_pnlControlBar.SuspendLayout();
            this.m_gbxProperties.SuspendLayout();
            this.m_pnlButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudPosX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudPosY)).BeginInit();
            this.m_gbxNavigator.SuspendLayout();
            this.m_pnlListView.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lvColumns
            // 
            this.m_lvColumns.CheckBoxes = true;
            this.m_lvColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_colVisibility,
            this.m_colName,
            this.m_colLabel,
            this.m_colRequired,
            this.m_colTableCode,
            this.m_colFieldCode,
            this.m_colDictionary});
            this.m_lvColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lvColumns.FullRowSelect = true;
            this.m_lvColumns.GridLines = true;
            this.m_lvColumns.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_lvColumns.HideSelection = false;
            this.m_lvColumns.Location = new System.Drawing.Point(0, 0);
            this.m_lvColumns.MultiSelect = false;
            this.m_lvColumns.Name = "m_lvColumns";
            this.m_lvColumns.Size = new System.Drawing.Size(730, 365);
            this.m_lvColumns.TabIndex = 0;
            this.m_lvColumns.View = System.Windows.Forms.View.Details;
            this.m_lvColumns.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnLvColumns_ItemCheck);
            // 
            // m_colVisibility
            // 
            this.m_colVisibility.Text = "!";
            this.m_colVisibility.Width = 20;
            // 
            // m_colName
            // 
            this.m_colName.Text = "?Identyfikator kolumny";
            this.m_colName.Width = 130;
            // 
            // m_colLabel
            // 
            this.m_colLabel.Text = "?Etykieta";
            this.m_colLabel.Width = 120;
            // 
            // m_colRequired
            // 
            this.m_colRequired.Text = "?Wymagane";
            this.m_colRequired.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_colRequired.Width = 80;
            // 
            // m_colTableCode
            // 
            this.m_colTableCode.Text = "?TableCode";
            this.m_colTableCode.Width = 120;
            // 
            // m_colFieldCode
            // 
            this.m_colFieldCode.Text = "?FieldCode";
            this.m_colFieldCode.Width = 120;
            // 
            // m_colDictionary
            // 
            this.m_colDictionary.Text = "?Słownik";
            this.m_colDictionary.Width = 120;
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
            // m_pnlControlBar
            // 
            this.m_pnlControlBar.Controls.Add(this.m_gbxProperties);
            this.m_pnlControlBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlControlBar.Location = new System.Drawing.Point(8, 421);
            this.m_pnlControlBar.Name = "m_pnlControlBar";
            this.m_pnlControlBar.Size = new System.Drawing.Size(730, 104);
            this.m_pnlControlBar.TabIndex = 0;
            // 
            // m_gbxProperties
            // 
            this.m_gbxProperties.Controls.Add(this.m_pnlButtons);
            this.m_gbxProperties.Controls.Add(this.m_chkDisable);
            this.m_gbxProperties.Controls.Add(this.m_lblPosX);
            this.m_gbxProperties.Controls.Add(this.m_nudPosX);
            this.m_gbxProperties.Controls.Add(this.m_lblName);
            this.m_gbxProperties.Controls.Add(this.m_nudWidth);
            this.m_gbxProperties.Controls.Add(this.m_txtName);
            this.m_gbxProperties.Controls.Add(this.m_lblHeight);
            this.m_gbxProperties.Controls.Add(this.m_lblWidth);
            this.m_gbxProperties.Controls.Add(this.m_nudHeight);
            this.m_gbxProperties.Controls.Add(this.m_lblPosY);
            this.m_gbxProperties.Controls.Add(this.m_chkHide);
            this.m_gbxProperties.Controls.Add(this.m_nudPosY);
            this.m_gbxProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gbxProperties.Location = new System.Drawing.Point(0, 0);
            this.m_gbxProperties.Name = "m_gbxProperties";
            this.m_gbxProperties.Size = new System.Drawing.Size(730, 104);
            this.m_gbxProperties.TabIndex = 31;
            this.m_gbxProperties.TabStop = false;
            // 
            // m_pnlButtons
            // 
            this.m_pnlButtons.Controls.Add(this.m_btnCancel);
            this.m_pnlButtons.Controls.Add(this.m_btnApply);
            this.m_pnlButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_pnlButtons.Location = new System.Drawing.Point(567, 16);
            this.m_pnlButtons.Name = "m_pnlButtons";
            this.m_pnlButtons.Size = new System.Drawing.Size(160, 85);
            this.m_pnlButtons.TabIndex = 31;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(80, 56);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.TabIndex = 1;
            this.m_btnCancel.Text = "?Anuluj";
            this.m_btnCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
            // 
            // m_btnApply
            // 
            this.m_btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnApply.Location = new System.Drawing.Point(0, 56);
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.TabIndex = 0;
            this.m_btnApply.Text = "?Zastosuj";
            this.m_btnApply.Click += new System.EventHandler(this.OnButtonApply_Click);
            // 
            // m_chkDisable
            // 
            this.m_chkDisable.Location = new System.Drawing.Point(400, 15);
            this.m_chkDisable.Name = "m_chkDisable";
            this.m_chkDisable.Size = new System.Drawing.Size(80, 24);
            this.m_chkDisable.TabIndex = 30;
            this.m_chkDisable.Text = "?Wyłącz";
            this.m_chkDisable.CheckedChanged += new System.EventHandler(this.OnChkDisable_CheckedChanged);
            // 
            // m_lblPosX
            // 
            this.m_lblPosX.Location = new System.Drawing.Point(16, 48);
            this.m_lblPosX.Name = "m_lblPosX";
            this.m_lblPosX.TabIndex = 22;
            this.m_lblPosX.Text = "?Pozycja X";
            // 
            // m_nudPosX
            // 
            this.m_nudPosX.Location = new System.Drawing.Point(120, 48);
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
            this.m_nudPosX.TabIndex = 24;
            this.m_nudPosX.ValueChanged += new System.EventHandler(this.OnNudPosXY_ValueChanged);
            this.m_nudPosX.Leave += new System.EventHandler(this.OnNudPosXY_ValueChanged);
            // 
            // m_lblName
            // 
            this.m_lblName.Location = new System.Drawing.Point(16, 16);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.TabIndex = 21;
            this.m_lblName.Text = "?Identyfikator";
            // 
            // m_nudWidth
            // 
            this.m_nudWidth.Location = new System.Drawing.Point(400, 48);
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
            this.m_nudWidth.TabIndex = 26;
            this.m_nudWidth.ValueChanged += new System.EventHandler(this.OnNudSize_ValueChanged);
            this.m_nudWidth.Leave += new System.EventHandler(this.OnNudSize_ValueChanged);
            // 
            // m_txtName
            // 
            this.m_txtName.Location = new System.Drawing.Point(120, 16);
            this.m_txtName.Name = "m_txtName";
            this.m_txtName.ReadOnly = true;
            this.m_txtName.Size = new System.Drawing.Size(136, 20);
            this.m_txtName.TabIndex = 20;
            this.m_txtName.Text = "";
            // 
            // m_lblHeight
            // 
            this.m_lblHeight.Location = new System.Drawing.Point(288, 72);
            this.m_lblHeight.Name = "m_lblHeight";
            this.m_lblHeight.TabIndex = 29;
            this.m_lblHeight.Text = "?Wysokość";
            // 
            // m_lblWidth
            // 
            this.m_lblWidth.Location = new System.Drawing.Point(288, 48);
            this.m_lblWidth.Name = "m_lblWidth";
            this.m_lblWidth.TabIndex = 28;
            this.m_lblWidth.Text = "?Szerokość";
            // 
            // m_nudHeight
            // 
            this.m_nudHeight.Location = new System.Drawing.Point(400, 72);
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
            this.m_nudHeight.TabIndex = 27;
            this.m_nudHeight.ValueChanged += new System.EventHandler(this.OnNudSize_ValueChanged);
            this.m_nudHeight.Leave += new System.EventHandler(this.OnNudSize_ValueChanged);
            // 
            // m_lblPosY
            // 
            this.m_lblPosY.Location = new System.Drawing.Point(16, 72);
            this.m_lblPosY.Name = "m_lblPosY";
            this.m_lblPosY.TabIndex = 23;
            this.m_lblPosY.Text = "?Pozycja Y";
            // 
            // m_chkHide
            // 
            this.m_chkHide.Location = new System.Drawing.Point(288, 15);
            this.m_chkHide.Name = "m_chkHide";
            this.m_chkHide.Size = new System.Drawing.Size(80, 24);
            this.m_chkHide.TabIndex = 19;
            this.m_chkHide.Text = "?Ukryj";
            this.m_chkHide.CheckedChanged += new System.EventHandler(this.OnChkHide_CheckedChanged);
            // 
            // m_nudPosY
            // 
            this.m_nudPosY.Location = new System.Drawing.Point(120, 72);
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
            this.m_nudPosY.TabIndex = 25;
            this.m_nudPosY.ValueChanged += new System.EventHandler(this.OnNudPosXY_ValueChanged);
            this.m_nudPosY.Leave += new System.EventHandler(this.OnNudPosXY_ValueChanged);
            // 
            // m_gbxNavigator
            // 
            this.m_gbxNavigator.Controls.Add(this.m_btnColumnConfig);
            this.m_gbxNavigator.Controls.Add(this.m_btnUp);
            this.m_gbxNavigator.Controls.Add(this.m_btnDown);
            this.m_gbxNavigator.Controls.Add(this.m_btnUnselectAll);
            this.m_gbxNavigator.Controls.Add(this.m_btnSelectAll);
            this.m_gbxNavigator.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_gbxNavigator.Location = new System.Drawing.Point(0, 365);
            this.m_gbxNavigator.Name = "m_gbxNavigator";
            this.m_gbxNavigator.Size = new System.Drawing.Size(730, 48);
            this.m_gbxNavigator.TabIndex = 32;
            this.m_gbxNavigator.TabStop = false;
            // 
            // m_btnColumnConfig
            // 
            this.m_btnColumnConfig.Location = new System.Drawing.Point(464, 16);
            this.m_btnColumnConfig.Name = "m_btnColumnConfig";
            this.m_btnColumnConfig.Size = new System.Drawing.Size(120, 23);
            this.m_btnColumnConfig.TabIndex = 4;
            this.m_btnColumnConfig.Text = "?Właściwości kolumny";
            this.m_btnColumnConfig.Click += new System.EventHandler(this.OnButtonColumnConfig_Click);
            // 
            // m_btnDown
            // 
            this.m_btnDown.ImageIndex = 1;
            this.m_btnDown.ImageList = this.m_ilImages;
            this.m_btnDown.Location = new System.Drawing.Point(64, 16);
            this.m_btnDown.Name = "m_btnDown";
            this.m_btnDown.Size = new System.Drawing.Size(40, 23);
            this.m_btnDown.TabIndex = 1;
            this.m_btnDown.Click += new System.EventHandler(this.OnButtonDown_Click);
            // 
            // m_btnUnselectAll
            // 
            this.m_btnUnselectAll.Location = new System.Drawing.Point(288, 16);
            this.m_btnUnselectAll.Name = "m_btnUnselectAll";
            this.m_btnUnselectAll.Size = new System.Drawing.Size(120, 23);
            this.m_btnUnselectAll.TabIndex = 3;
            this.m_btnUnselectAll.Text = "?Odznacz wszystkie";
            this.m_btnUnselectAll.Click += new System.EventHandler(this.OnButtonUnselectAll_Click);
            // 
            // m_btnSelectAll
            // 
            this.m_btnSelectAll.Location = new System.Drawing.Point(160, 16);
            this.m_btnSelectAll.Name = "m_btnSelectAll";
            this.m_btnSelectAll.Size = new System.Drawing.Size(120, 23);
            this.m_btnSelectAll.TabIndex = 2;
            this.m_btnSelectAll.Text = "?Zaznacz wszystkie";
            this.m_btnSelectAll.Click += new System.EventHandler(this.OnButtonSelectAll_Click);
            // 
            // m_pnlListView
            // 
            this.m_pnlListView.Controls.Add(this.m_lvColumns);
            this.m_pnlListView.Controls.Add(this.m_gbxNavigator);
            this.m_pnlListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlListView.Location = new System.Drawing.Point(8, 8);
            this.m_pnlListView.Name = "m_pnlListView";
            this.m_pnlListView.Size = new System.Drawing.Size(730, 413);
            this.m_pnlListView.TabIndex = 1;
            // 
            // CDataGridConfigForm
            // 
            this.AcceptButton = this.m_btnApply;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(746, 533);
            this.Controls.Add(this.m_pnlListView);
            this.Controls.Add(this.m_pnlControlBar);
            this.DockPadding.All = 8;
            this.MinimizeBox = false;
            this.Name = "CDataGridConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "?Konfiguracja grida";
            this.Closed += new System.EventHandler(this.CDataGridConfigForm_Closed);
            this.Load += new System.EventHandler(this.CDataGridConfigForm_Load);
            this.m_pnlControlBar.ResumeLayout(false);
            this.m_gbxProperties.ResumeLayout(false);
            this.m_pnlButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_nudPosX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudPosY)).EndInit();
            this.m_gbxNavigator.ResumeLayout(false);
            this.m_pnlListView.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion Method InitializeComponent

    }      
}
