/*
 * Shows a DataView in a grid as the dropdown of an extended combo box and reports the chosen row
 * as its index in that view. The base constructor's Ctor_Init builds the grid; this constructor
 * then binds it to the view, restyles the columns from a clone of the current table style and, in
 * multi-choice mode, wires handlers for a checkbox insert column. At Load the form is sized from
 * column widths and row count and the initial row is selected, and the first activation adds room
 * for scroll bars. Grid current-cell changes, navigation keys acting on the shared
 * CurrencyManager, and type-ahead all end in ChangeSelectedValue, which publishes the grid's
 * current row index.
 */
namespace Telviro.Common.CommonControls.Controls {
  using System;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Windows.Forms;

  using Telviro.Common.Base.CoreUtils;
  using Telviro.Interfaces.Common.Components.Messages;

  // internal
  class CComboBoxEx_PopUp_Dict : CComboBoxEx_PopUp_Base {
    /// <summary>
    /// Makes the scroll-bar enlargement in the Activated handler happen once; without it every
    /// reactivation would grow the form again.
    /// </summary>
    private bool m_bFirstActivation = true;

    private readonly DataView m_dvDict;
    private CDataGridCore m_dgrComboBoxPopUp;
    /// <summary>
    /// Taken from the grid's BindingContext for the same view, so setting Position here moves the
    /// grid's current row.
    /// </summary>
    private CurrencyManager m_cmPopUp;
    /// <summary>
    /// Row index in the view; a negative value means no selection. It starts as the constructor
    /// index and follows the grid's current row.
    /// </summary>
    private int m_nSelectedIndex;

    /// <summary>
    /// Static settings shared by every instance: colours and line style are read when the grid is
    /// built, the limits when a popup is sized, so changes affect only later popups or sizings.
    /// </summary>
    public static Color sm_colSelectionBackColor = SystemColors.Highlight;
    public static Color sm_colSelectionForeColor = SystemColors.HighlightText;
    public static DataGridLineStyle sm_eDataGridLineStyle = DataGridLineStyle.Solid;

    public static int sm_nMaxDisplayDataRows = 8;
    public static int sm_nMinDisplayColumnCount = 2;
    public static int sm_nMaxDisplayColumnCount = 5;
    public static int sm_nPreferredColumnWidth = 100;
    public static int sm_nMaxRowsScannedForColumnWidth = 10;
    public static int sm_nColumnWidthMargin = 10;

    /// <summary>
    /// Columns this narrow or narrower count as hidden when summing the popup width.
    /// </summary>
    private const int def_nHiddenColumnWidth = 1;
    private const int def_nFormBorderWidth = 2;

    /// <summary>
    /// Constructor index, restored by CancelChanges.
    /// </summary>
    private readonly int m_nOriginalIndex = -1;

    /// <summary>
    /// Only the value 1 has an effect: it hides the first grid column, see IsColumnVisible.
    /// </summary>
    private readonly int m_nFieldDisplayColumn;
    /// <summary>
    /// Number of visible columns counted into the popup width, raised to at least
    /// sm_nMinDisplayColumnCount.
    /// </summary>
    private readonly int m_nDisplayColumn;
    private CDataGridTableStyleEx m_oDataGridStyle;

    private readonly CIntelliSense m_oIntelliSense;
    /// <summary>
    /// In single choice a click picks a row and closes; in multi-choice the insert column is ticked
    /// per row and the popup stays open.
    /// </summary>
    private readonly bool m_bMultiChoice;

    // ctor
    public CComboBoxEx_PopUp_Dict(
      Control i_frmOwner,
      IMessageChannel i_oMessageChannel,
      DataView i_dvDict,
      int i_nFieldDisplayColumn,
      int i_nDisplayColumn,
      int i_nIndex,
      bool i_bMultiChoice)
      : base(i_frmOwner, i_oMessageChannel) {

      // With a null view the constructor stops here: the grid already exists from Ctor_Init but
      // stays unbound and none of the setup below runs.
      if (i_dvDict == null)
        return;

      m_dvDict = i_dvDict;
      m_nFieldDisplayColumn = i_nFieldDisplayColumn;
      m_nDisplayColumn = i_nDisplayColumn;
      m_bMultiChoice = i_bMultiChoice;

      if (m_nDisplayColumn < sm_nMinDisplayColumnCount) {
        m_nDisplayColumn = sm_nMinDisplayColumnCount;
      }

      m_nSelectedIndex = i_nIndex;
      m_nOriginalIndex = i_nIndex;

      // Binding must precede styling, since Ctor_InitGrid returns early when the grid has no data
      // source.
      Ctor_InitDict();

      FormBorderStyle = FormBorderStyle.FixedSingle;

      m_dgrComboBoxPopUp.p_bAllowDelete = false;
      m_dgrComboBoxPopUp.p_bDisableKeysHandling = true;

      m_oIntelliSense = new CIntelliSense();

      m_dgrComboBoxPopUp.RegisterMessgageChannel(m_oMessageChannel);

      CUfxAssert.IsNotNull(m_oDataGridStyle, "m_oDataGridStyle == null");

      m_oDataGridStyle.RegisterMessageChannel(m_oMessageChannel);

      // Multi-choice extras: commit ticks on mouse down, handle the grid's select-all and
      // unselect-all of the insert column, and keep the whole current row highlighted.
      if (m_bMultiChoice) {
        m_dgrComboBoxPopUp.MouseDown +=
          new MouseEventHandler(OnDgrComboBoxPopUp_MouseDown);

        m_dgrComboBoxPopUp.p_delSelectAll_InsertColumn +=
          new System.EventHandler(OnDgrComboBoxPopUp_SelectAll_InsertColumn);

        m_dgrComboBoxPopUp.p_delUnSelectAll_InsertColumn +=
          new System.EventHandler(OnDgrComboBoxPopUp_UnSelectAll_InsertColumn);

        m_dgrComboBoxPopUp.CurrentCellChanged +=new EventHandler(OnDgrComboBoxPopUp_CurrentCellChanged_MultiChoice);
      }
    }

    public int p_nSelectedIndex {
      get {
        return m_nSelectedIndex;
      }
    }

    #region Overrided methods - metody klasy bazowej

    protected override void Dispose(bool i_bDisposing) {
      base.Dispose(i_bDisposing);
    }

    /// <summary>
    /// Runs from the base constructor before this class's constructor body, so the grid exists by
    /// the time the body binds it.
    /// </summary>
    protected override void Ctor_Init() {
      base.Ctor_Init();

      // windows stuff
      InitializeComponent();
    }

    /// <summary>
    /// Both steps overwrite the provisional width that SetInitFormWidth set during construction.
    /// </summary>
    protected override void SetSize() {
      EvaluatePopUpHeight();
      EvaluatePopUpWidth();
    }

    protected override void CComboBoxExPopUp_Load(
      object i_oSender,
      System.EventArgs i_oArgs) {

      base.CComboBoxExPopUp_Load(i_oSender, i_oArgs);

      SetInitValue();
    }

    protected override void ChangeSelectedValue() {
      // Publishes a boxed int: moving to the third row stores 2 in m_nSelectedIndex and sends 2
      // through SelectedValueChanged.
      m_nSelectedIndex = m_dgrComboBoxPopUp.CurrentRowIndex;

      // evaluate current value
      p_oCurrentValue = m_dgrComboBoxPopUp.CurrentRowIndex;
    }

    protected override void CComboBoxExPopUp_Activated(
      object i_oSender,
      System.EventArgs i_oArgs) {

      if (m_bFirstActivation) {
        m_bFirstActivation = false;

        OnFirstActivation_UpdateSizeWithScrollBars();
        Invalidate();
      }
    }

    protected override void CComboBoxExPopUp_Deactivate(
      object i_oSender,
      System.EventArgs i_oArgs) {

      ConditionalClosePrv();
    }

    /// <summary>
    /// In single choice the helper steps the index within the view's row count and the currency
    /// manager follows; in multi-choice the call changes nothing.
    /// </summary>
    protected override void ChangeSelectedValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep i_eStep) {
      CUfxAssert.IsNotNull(m_dvDict);

      if (!m_bMultiChoice) {
        CComboBoxEx_SelectionChangeHelper_Dict.EvaluateNewSelectionValue(i_eStep, ref m_nSelectedIndex, m_dvDict.Count);

        CUfxAssert.IsNotNull(m_cmPopUp);
        m_cmPopUp.Position = m_nSelectedIndex;
      }
    }

    /// <summary>
    /// Republishes the index from construction without moving the grid; the base Handle_KeyUp then
    /// closes the form. A popup opened at row 4 and moved to row 7 reports 4 after Escape.
    /// </summary>
    protected override void CancelChanges() {
      m_nSelectedIndex = m_nOriginalIndex;

      // jedynie poinformuj o zmianie wyboru.
      p_oCurrentValue = m_nOriginalIndex;
    }

    protected override void CComboBoxExPopUpBase_Leave(object i_oSender, EventArgs i_oArgs) {
      ConditionalClosePrv();
    }

    /// <summary>
    /// Navigation keys and Space are consumed without closing the popup; only the remaining keys
    /// reach the base, which commits or cancels and closes. Space is consumed even in single
    /// choice, where CheckRow does nothing.
    /// </summary>
    protected override bool Handle_KeyUp(Keys i_eKeys) {
      switch (i_eKeys) {
      // * specjalne przypadki
      case Keys.Up:
        ChangePosition(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.ePrev);
        return true;

      case Keys.Down:
        ChangePosition(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eNext);
        return true;

      case Keys.PageUp:
        ChangePosition(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.ePrevPage);
        return true;

      case Keys.PageDown:
        ChangePosition(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eNextPage);
        return true;

      case Keys.Home:
        ChangePosition(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eFirst);
        return true;

      case Keys.End:
        ChangePosition(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eLast);
        return true;
 
      case Keys.Right:
        ChangeColumn(1);
        return true;

      case Keys.Left:
        ChangeColumn(-1);
        return true;

      case Keys.Space:
        CheckRow();
        return true;
      }

      // * uwspólna część - metoda klasy bazowej
      return base.Handle_KeyUp(i_eKeys);
    }

    /// <summary>
    /// Characters collected in the IntelliSense buffer are matched against the start of the first
    /// column's values. A hit moves to that row and publishes it; a miss calls RollbackLastKey on
    /// the buffer, so typing continues from the last matching prefix.
    /// </summary>
    protected override bool ProcessDialogChar(char i_cCode) {
      // sprawdzaj dalej - jeśli nie wykryto słowa do selekcji
      if (!m_oIntelliSense.ProcessKey(i_cCode))
        return false;

      // znaleziono sekwencję do sprawdzenia:
      if (m_oIntelliSense.p_sValue == null)
        return false;

      CUfxAssert.IsNotNull(m_oDataGridStyle);

      if (m_oDataGridStyle.GridColumnStyles.Count == 0) 
        return false;

      if (m_oDataGridStyle.GridColumnStyles[0] == null)
        return false;

      // Type-ahead always searches the first column style, which may be the hidden column when
      // m_nFieldDisplayColumn is 1.
      string sColumn = m_oDataGridStyle.GridColumnStyles[0].MappingName;

      CUfxAssert.StringNotEmpty(sColumn);

      string sPattern = m_oIntelliSense.p_sValue;

      // sprawdź poprawność
      int nFoundPos = FindElement(sColumn, sPattern);

      // zaakceptuj zmianę:
      if (nFoundPos >= 0) {
        // powiadom CM i inicuj zmiany
        m_cmPopUp.Position = nFoundPos;

        // Publishing is called directly so the new row is reported at once after the position
        // change.
        ChangeSelectedValue();
      }

      // nie znaleziono: zwróc bufor intelli-sense
      else {
        m_oIntelliSense.RollbackLastKey();
      }

      return base.ProcessDialogChar(i_cCode);
    }

    #endregion

    #region auxilliary methods - metody pomocnicze

    /// <summary>
    /// KeyPreview lets the form see keys before the grid, Manual start position leaves placement to
    /// the caller, and the grid fills the form with row headers hidden.
    /// </summary>
    private void InitializeComponent() {
      // ctor:
      m_dgrComboBoxPopUp = new CDataGridCore();

      m_dgrComboBoxPopUp.BeginInit();
      SuspendLayout();

      // 
      // CComboBoxPopUp
      // 
      AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      ClientSize = new System.Drawing.Size(316, 144);
      ControlBox = false;

      Controls.Add(m_dgrComboBoxPopUp);

      FormBorderStyle = FormBorderStyle.None;
      KeyPreview = true;

      Name = "CComboBoxExPopUp";
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.Manual;

      // 
      // m_dgrComboBoxPopUp
      // 
      m_dgrComboBoxPopUp.AllowNavigation = false;
      m_dgrComboBoxPopUp.AllowSorting = false;
      m_dgrComboBoxPopUp.BackgroundColor = SystemColors.Window;
      m_dgrComboBoxPopUp.BorderStyle = BorderStyle.None;

      m_dgrComboBoxPopUp.CaptionVisible = false;
      m_dgrComboBoxPopUp.DataMember = "";
      m_dgrComboBoxPopUp.Dock = DockStyle.Fill;
      m_dgrComboBoxPopUp.HeaderForeColor = SystemColors.ControlText;
      m_dgrComboBoxPopUp.Location = new Point(0, 0);
      m_dgrComboBoxPopUp.Name = "m_dgrComboBoxPopUp";
      m_dgrComboBoxPopUp.p_bBrowser = true;
      m_dgrComboBoxPopUp.Size = new Size(314, 142);
      m_dgrComboBoxPopUp.TabIndex = 1;

      m_dgrComboBoxPopUp.CurrentCellChanged += new EventHandler(OnDgrComboBoxPopUp_CurrentCellChanged);

      m_dgrComboBoxPopUp.MouseUp += new MouseEventHandler(OnDgrComboBoxPopUp_MouseUp);

      m_dgrComboBoxPopUp.RowHeaderWidth = 0;
      m_dgrComboBoxPopUp.RowHeadersVisible = false;

      m_dgrComboBoxPopUp.VisibleChanged += new EventHandler(OnDgrComboBoxPopUp_VisibleChanged);

      m_dgrComboBoxPopUp.p_delSortOrderChanged +=
        new CDataGridCore.DSortOrderChangedHandler(
          OnDgrComboBoxPopUp_p_delSortOrderChanged);


      m_dgrComboBoxPopUp.SelectionBackColor = sm_colSelectionBackColor;
      m_dgrComboBoxPopUp.SelectionForeColor = sm_colSelectionForeColor;
      m_dgrComboBoxPopUp.GridLineStyle = sm_eDataGridLineStyle;

      m_dgrComboBoxPopUp.EndInit();
      ResumeLayout(false);
    }

    /// <summary>
    /// An index inside the view's count makes that row, column 0, current and highlights it; any
    /// other index clears the current cell so nothing looks selected.
    /// </summary>
    private void SetInitValue() {
      // ustaw wskaźnik do poprawnej pozycji: jeśli Current == null to
      // na NO_CURRENT_CELL

      if (m_nSelectedIndex >= 0 && m_nSelectedIndex < m_dvDict.Count) {
        m_dgrComboBoxPopUp.CurrentCell = new DataGridCell(m_nSelectedIndex, 0);
        m_dgrComboBoxPopUp.Select(m_dgrComboBoxPopUp.CurrentRowIndex);

      } else {
        m_dgrComboBoxPopUp.SetNoCurrentCell();
      }
    }

    private void EvaluatePopUpHeight() {
      CUfxAssert.IsNotNull(m_dvDict);

      if (m_dvDict == null)
        return;

      // Example with 12 rows, sm_nMaxDisplayDataRows 8 and PreferredRowHeight 16: 8 * 16 = 128,
      // plus 19 when column headers show, plus 2 for the border, gives 149.
      int nRows = 0;

      // 1. wyznacz ilość wierszy do wyświetlania
      if (m_dvDict.Count > sm_nMaxDisplayDataRows) {
        nRows = sm_nMaxDisplayDataRows;
      } else {
        nRows = m_dvDict.Count;
      }

      // 2. dodaj wysokość nagłówka kolumn oraz ramkę
      int nHeight = nRows * m_dgrComboBoxPopUp.PreferredRowHeight;

      if (m_dgrComboBoxPopUp.ColumnHeadersVisible) {
        nHeight += 19;
      }

      nHeight += def_nFormBorderWidth;

      Height = nHeight;
    }

    private void EvaluatePopUpWidth() {
      CUfxAssert.IsNotNull(m_dgrComboBoxPopUp);

      if (m_dgrComboBoxPopUp == null)
        return;

      CUfxAssert.IsNotNull(m_oDataGridStyle);
      CUfxAssert.IsNotNull(m_oDataGridStyle.GridColumnStyles);

      // 1. scan the grid style
      int nWidth = 0;
      int nCount = 0;
      // Example: m_nDisplayColumn 3 in multi-choice allows 4 visible columns, the checkbox column
      // included; 5 in multi-choice would be 6, capped at sm_nMaxDisplayColumnCount.
      int nMaxCount = m_nDisplayColumn + (m_bMultiChoice ? 1 : 0);

      if (nMaxCount > sm_nMaxDisplayColumnCount) {
        nMaxCount = sm_nMaxDisplayColumnCount;
      }

      // Widths are summed in style order until nMaxCount visible columns are counted; with widths
      // 1, 120, 100, 100 and nMaxCount 2, the first is skipped as hidden and the sum is 220.
      for (int i = 0; i < m_oDataGridStyle.GridColumnStyles.Count; ++i) {
        // add only visible columns
        if (m_oDataGridStyle.GridColumnStyles[i].Width > def_nHiddenColumnWidth) {
          nWidth += m_oDataGridStyle.GridColumnStyles[i].Width;
          ++nCount;

          if (nCount >= nMaxCount)
            break;
        }
      }

      // plus add small frame around the grid (top, left and right)
      nWidth += def_nFormBorderWidth;

      // The popup is never narrower than the owner: 222 against an owner 250 wide becomes 250.
      if (nWidth < m_ctrOwner.Width)
        nWidth = m_ctrOwner.Width;

      Width = nWidth;
    }

    /// <summary>
    /// Grows the form by the system scroll bar sizes for each grid scroll bar that is showing, so
    /// the bars do not cover rows or columns.
    /// </summary>
    private void OnFirstActivation_UpdateSizeWithScrollBars() {
      // 1. wymiar poziomy
      if (m_dgrComboBoxPopUp.IsScrollBarVisible_Vertical) {
        Width += SystemInformation.VerticalScrollBarWidth;
      }

      // 2. wymiar pionowy
      if (m_dgrComboBoxPopUp.IsScrollBarVisible_Horizontal) {
        Height += SystemInformation.HorizontalScrollBarHeight;
      }

      // With no selection the current cell is cleared again, so no row looks chosen when the popup
      // first shows.
      if (m_nSelectedIndex < 0) {
        m_dgrComboBoxPopUp.SetNoCurrentCell();
      }
    }

    private void Ctor_InitDict() {
      Ctor_BindGrid();
      Ctor_InitGrid();
    }

    private void Ctor_InitGrid() {
      if (m_dgrComboBoxPopUp.DataSource == null)
        return;

      m_oDataGridStyle = 
        m_dgrComboBoxPopUp.GetCurrentTableStyle();

      CUfxAssert.IsNotNull(m_oDataGridStyle);

      if (m_oDataGridStyle == null)
        return;

      // The loop reads column names from this clone while the live style is restyled, so
      // SetColumnIndex moving the insert column to first place does not shift the columns still to
      // be visited.
      CDataGridTableStyleEx oStyle = (CDataGridTableStyleEx)m_oDataGridStyle.Clone();

      CUfxAssert.IsNotNull(oStyle);

      m_dgrComboBoxPopUp.p_bDisableExternalKeysHandling = false;
      // najpierw wstawaiamy kolumny wszystkie - w pierwszej kolejności
      m_oDataGridStyle.p_eDefaultTextColumnBorderStyle = BorderStyle.None;
      for (int nCol = 0; nCol < oStyle.GridColumnStyles.Count; ++nCol) {
        string sColumn = oStyle.GridColumnStyles[nCol].MappingName;

        bool bColVisible = IsColumnVisible(nCol, sColumn);
        int nWidth = GetColumnWidth(sColumn);

        bool bIsReadOnly = true;

        string sHeaderText = sColumn;

        CDataGridTableStyleEx.EDataGridColumnType eType = 
          CDataGridTableStyleEx.EDataGridColumnType.eText;

        // Only in multi-choice does the insert column become an editable checkbox with resource
        // header text, width 40 and first position; in single choice it stays a read-only text
        // column.
        if (sColumn == CComboBoxEx_Base.def_sInsertColumn && m_bMultiChoice) {
          CControlsResourceManager oRM = new CControlsResourceManager();

          sHeaderText = oRM.GetResourceString("IDS_CDataGrid_InsertColumn_HeaderText");
          eType = CDataGridTableStyleEx.EDataGridColumnType.eBool;
          m_oDataGridStyle.SetColumnIndex(sColumn, 0);

          bIsReadOnly = false;
          nWidth = 40;
        }

        m_oDataGridStyle.SetColumnStyle(
          sColumn,
          sHeaderText,
          "",
          nWidth,
          bIsReadOnly,
          true,
          bColVisible,
          HorizontalAlignment.Left,
          eType,
          "",
          "",
          false,
          null,
          false,
          "",
          "",
          0,
          true);
      }

      // Single choice makes both style and grid read-only; multi-choice keeps the checkbox
      // editable but stops the view from adding or deleting rows.
      if (!m_bMultiChoice) {
        m_oDataGridStyle.RowHeaderWidth = 0;
        m_oDataGridStyle.ReadOnly = true;
        m_oDataGridStyle.RowHeadersVisible = false;

        m_dgrComboBoxPopUp.PreferredRowHeight = m_oDataGridStyle.PreferredRowHeight;
        m_dgrComboBoxPopUp.ReadOnly = true;

      } else {
        m_oDataGridStyle.RowHeaderWidth = 0;
        m_oDataGridStyle.RowHeadersVisible = false;

        m_dgrComboBoxPopUp.PreferredRowHeight = m_oDataGridStyle.PreferredRowHeight;
        m_dgrComboBoxPopUp.p_bAllowDelete = false;

        m_dgrComboBoxPopUp.p_bEnableSelects_InsertColumn = true;

        m_dvDict.AllowNew = false;
        m_dvDict.AllowDelete = false;
      }

      // dodaj styl do gridu
      m_dgrComboBoxPopUp.TableStyles.Add(m_oDataGridStyle);

      // Provisional width, the sum of all column widths including hidden ones; SetSize at Load
      // replaces it.
      SetInitFormWidth(m_oDataGridStyle);

      m_dgrComboBoxPopUp.ResizeColumns();
    }

    private void Ctor_BindGrid() {
      CUfxAssert.IsNotNull(m_dvDict);

      if (m_dvDict == null)
        return;

      m_dgrComboBoxPopUp.DataSource = m_dvDict;

      m_cmPopUp = (CurrencyManager)m_dgrComboBoxPopUp.BindingContext[m_dvDict];
    }

    private void OnDgrComboBoxPopUp_CurrentCellChanged(
      object i_oSender,
      EventArgs i_oArgs) {

      // Every current-cell change, whether from mouse, keys or position changes, publishes the new
      // row index.
      ChangeSelectedValue();
      Invalidate();

      // Focus returns to an open quick-search form so typing there continues after the grid moves.
      if (m_dgrComboBoxPopUp.p_bIsQuickSearchFormOpen) {
        m_dgrComboBoxPopUp.FocusOnQuickSearchForm();
      }
    }

    private void OnDgrComboBoxPopUp_MouseUp(
      object            i_oSender,
      MouseEventArgs i_oArgs) {

      // Commits a click's checkbox edit into the table.
      if (m_bMultiChoice) {
        m_dvDict.Table.AcceptChanges();
      }

      if (!m_bMultiChoice) {
        SelectRow(m_nSelectedIndex);
      }

      // Only a click on a cell chooses: single choice publishes and closes, multi-choice publishes
      // and stays open; clicks elsewhere in the grid stop here.
      if (m_dgrComboBoxPopUp.p_oTestGrid == null)
        return;

      if (m_dgrComboBoxPopUp.p_oTestGrid != null && 
          m_dgrComboBoxPopUp.p_oTestGrid.Type == DataGrid.HitTestType.Cell) {

        if (m_bMultiChoice) {
          ChangeSelectedValue();
        } else {
          ChangeSelectedValue();
          Invalidate();
          Close();
        }
      }
    }

    private void CheckRow() {
      if (m_bMultiChoice && m_nSelectedIndex > -1 && m_dvDict != null) {
        // The row is taken through the view, so a sorted or filtered view toggles the row shown.
        // The column is read as short, so "Wstaw" is expected to hold 0 or 1.
        DataRow oRow = m_dvDict[m_nSelectedIndex].Row;
        short   nCheck = (short)oRow[CComboBoxEx_Base.def_sInsertColumn];

        // Toggle: 1 becomes 0, any other value becomes 1.
        oRow[CComboBoxEx_Base.def_sInsertColumn] = (nCheck == 1 ? 0 : 1);
        // The write is committed before the index is republished and the row re-highlighted.
        m_dvDict.Table.AcceptChanges();
        ChangeSelectedValue();
        SelectRow(m_nSelectedIndex);
      }
    }

    /// <summary>
    /// Ignores negative indexes and those not below the table's row count.
    /// </summary>
    private void SelectRow(int i_nRowIndex) {
      if (i_nRowIndex >= 0 && m_dvDict != null) {
        if (m_dvDict.Table.Rows.Count > i_nRowIndex) {
          m_dgrComboBoxPopUp.Select(i_nRowIndex);
        }
      }
    }

    private void OnDgrComboBoxPopUp_p_delSortOrderChanged(
      object      i_oSender,
      string      i_sColumn,
      bool        i_bAscending,
      EventArgs i_oArgs) {

      // After a sort the current position can hold a different row, so the current-cell handler
      // republishes the index.
      OnDgrComboBoxPopUp_CurrentCellChanged(this, EventArgs.Empty);

      Invalidate();
    }

    private void OnDgrComboBoxPopUp_VisibleChanged(
      object      i_oSender,
      EventArgs i_oArgs) {

      // Column widths, and in single choice the row highlight, are redone each time the grid
      // becomes visible.
      if (m_dgrComboBoxPopUp.Visible) {
        m_dgrComboBoxPopUp.ResizeColumns();
        if (!m_bMultiChoice) {
          SelectRow(m_nSelectedIndex);
        }
      }
    }

    private void SetInitFormWidth(DataGridTableStyle i_oStyle) {
      Width = 0;
      for (int i = 0; i < i_oStyle.GridColumnStyles.Count; ++i) {
        Width += i_oStyle.GridColumnStyles[i].Width;
      }
    }

    private bool IsColumnVisible(int i_nIndex, string i_sMappingName) {
      if (i_nIndex == 0 && m_nFieldDisplayColumn == 1)
        return false;

      return true;
    }

    private int GetColumnWidth(string i_sMappingName) {
      // Width starts at sm_nPreferredColumnWidth and only grows. Rows 0 through
      // sm_nMaxRowsScannedForColumnWidth are measured in table order, 11 with the default. A
      // 130-pixel text gives 130 + 1 + 10 = 141, and a later text widens it only if wider than
      // 141.
      int nWidth = sm_nPreferredColumnWidth;

      // oblicz szerokość kolumny
      using (Graphics graphics = m_dgrComboBoxPopUp.CreateGraphics()) {
        CUfxAssert.IsNotNull(m_dvDict);
        CUfxAssert.Assert(m_dvDict.Table.Columns.Contains(i_sMappingName), "GetColumnWidth():m_dvDict.Table.Columns.Contains(i_sMappingName)");

        for (int i = 0; i < m_dvDict.Table.Rows.Count; ++i) {
          float    fTextWidth = graphics.MeasureString(m_dvDict.Table.Rows[i][i_sMappingName].ToString(), m_dgrComboBoxPopUp.Font).Width;
          int nTextWidth = (int)fTextWidth;

          if (nWidth < nTextWidth) {
            nWidth = nTextWidth + def_nHiddenColumnWidth + sm_nColumnWidthMargin;
          }

          if (i >= sm_nMaxRowsScannedForColumnWidth)
            break;
        }
      }

      return nWidth;
    }

    /// <summary>
    /// Returns whether it closed. The popup stays open while the grid's quick-search form is open,
    /// since activating that form deactivates this one, and while already closing.
    /// </summary>
    private bool ConditionalClosePrv() {

      if (m_dgrComboBoxPopUp.p_bIsQuickSearchFormOpen)
        return false;

      if (p_bIsClosing) {
        return false;
      }

      Close();
      return true;
    }

    private void ChangePosition(
      CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep i_eStep) {
      CUfxAssert.IsNotNull(m_cmPopUp);

      // 1. zachowaj wartość current record
      int nPos = m_cmPopUp.Position;

      // 2. zmień położenie
      int nCount = m_cmPopUp.Count;

      // nie ma elementu na pozycji wyjściowej
      if (m_nSelectedIndex < 0 && i_eStep == CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eNext) {
        if (nCount > 0) {
          m_cmPopUp.Position = 0;
          m_dgrComboBoxPopUp.Select(0);
          OnDgrComboBoxPopUp_CurrentCellChanged(this, EventArgs.Empty);
          return;
        }
      }

      int nTempIndex = nPos;

      // The helper computes the new index from the current position, the step and the view's
      // count; a negative result leaves the position alone.
      CComboBoxEx_SelectionChangeHelper_Dict.EvaluateNewSelectionValue(i_eStep, ref nTempIndex, m_dvDict.Count);

      if (nTempIndex < 0)
        return;

      m_cmPopUp.Position = nTempIndex;
    }

    private void OnDgrComboBoxPopUp_MouseDown(object i_oSender, MouseEventArgs i_oArgs) {
      if (m_bMultiChoice) {
        m_dvDict.Table.AcceptChanges();
      }
    }

    /// <summary>
    /// Moves the current cell one column in the same row; a left move stops at column 0, a right
    /// move at the table's column count.
    /// </summary>
    private void ChangeColumn(int i_nMove) {
      // pobierz numer bieżącego wiersza
      DataGridCell dgc = m_dgrComboBoxPopUp.CurrentCell;

      CUfxAssert.IsNotNull(dgc);

      int nColumn = dgc.ColumnNumber;
      int nCount;

      if (i_nMove > 0) {
        nCount = m_dvDict.Table.Columns.Count; // <-wyświetlaj wszystkie

        if ((nColumn + i_nMove) > nCount) {
          nColumn = nCount;

        } else {
          nColumn += i_nMove;
        }
      } else {
        if ((nColumn + i_nMove) < 0) {
          nColumn = 0;

        } else {
          nColumn += i_nMove;
        }
      }

      // ręcznie wymuszam zmianę current cell:
      int nRowIndex = dgc.RowNumber;
      m_dgrComboBoxPopUp.CurrentCell = new DataGridCell(nRowIndex, nColumn);

      return;
    }

    private int FindElement(string i_sColumn, string i_sPattern) {
      CUfxAssert.StringNotEmpty(i_sColumn);
      CUfxAssert.IsNotNull(m_dvDict);

      if (i_sPattern == null)
        return -1;

      // Both sides are uppercased with the current culture, so case is ignored: pattern "ab"
      // against "Abc" compares "AB" with "AB" and returns that row. The first match in view order
      // wins, and values shorter than the pattern are skipped.
      i_sPattern = i_sPattern.ToUpper();

      string sCurrentValue;

      for (int i = 0; i < m_dvDict.Count; ++i) {
        sCurrentValue = m_dvDict[i][i_sColumn].ToString();

        if (sCurrentValue.Length < i_sPattern.Length)
          continue;

        if (i_sPattern.Length > 0) {
          sCurrentValue = sCurrentValue.Substring(0, i_sPattern.Length);
        }

        sCurrentValue = sCurrentValue.ToUpper();

        // testuje specjalny przypadek z (brak)
        if (i_sPattern.Length == 0 && sCurrentValue == "(BRAK)") {
          return i;
        }

        if (sCurrentValue == i_sPattern) {
          return i;
        }
      }

      return -1;
    }

    // wszyscy wybrani - zaznaczenie kolumny Wstaw
    private void OnDgrComboBoxPopUp_SelectAll_InsertColumn(
        object      i_oSender,
        EventArgs   i_oArgs) {

      // Every table row is set, not only those in the view, and then committed; the index is
      // republished even when there is no insert column.
      if (m_dvDict.Table.Columns.Contains(CComboBoxEx_Base.def_sInsertColumn) == true) {
        foreach (DataRow oRow in m_dvDict.Table.Rows) {
          oRow[CComboBoxEx_Base.def_sInsertColumn] = 1;
        }
        //restujemy tabele wstawiając wybrane zmiany
        m_dvDict.Table.AcceptChanges();
      }
      ChangeSelectedValue();
    }

    private void OnDgrComboBoxPopUp_UnSelectAll_InsertColumn(
      object      i_oSender,
      EventArgs   i_oArgs) {

      // Mirror of select-all: every table row gets 0, committed, then the index is republished.
      if (m_dvDict.Table.Columns.Contains(CComboBoxEx_Base.def_sInsertColumn) == true) {
        foreach (DataRow oRow in m_dvDict.Table.Rows) {
          oRow[CComboBoxEx_Base.def_sInsertColumn] = 0;
        }
        //restujemy tabele wstawiając wybrane zmiany
        m_dvDict.Table.AcceptChanges();
      }
      ChangeSelectedValue();
    }

    private void OnDgrComboBoxPopUp_CurrentCellChanged_MultiChoice(object i_oSender, EventArgs i_oArgs) {
      // Keeps the whole current row highlighted as the current cell moves in multi-choice mode.
      SelectRow(m_dgrComboBoxPopUp.CurrentRowIndex);
    }

    #endregion
  }
}
