/*
 * Extends the Windows Forms DataGrid, bound to a DataSet, DataTable or DataView, with its own
 * keyboard and mouse handling, row highlighting, quick search, sorting and row deletion. Input
 * arrives through ProcessCmdKey, ProcessDialogChar, ProcessDialogKey and OnMouseDown, which move
 * CurrentCell. The CurrentCell setter and OnCurrentCellChanged keep that cell matched to the
 * CurrencyManager position and to an optional row lock, then highlight the current row again.
 * Search and sort requests, from hot keys or the column header context menu, become a
 * DataTable.Select filter or a DataView.Sort string that reorders the view or moves the position.
 */
using System;
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.Data;
using System.Text;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;

using Telviro.Common.CommonControls.Base;

using Telviro.Common.Base.Utils;
using Telviro.Common.Components.Messages;
using Telviro.Common.Components.CommonMessages;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.CommonControls.Base;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Most members of the project interfaces implemented here are empty or return constants. The
    /// dictionary and field members forward to the CDataGridTableStyleEx in TableStyles[0].
    /// Keyboard and column lookups also index TableStyles[0], so a table style must be attached
    /// before the grid receives input.
    /// </summary>
    public class CDataGridCore : DataGrid, IConfigurableControl, IFieldsConfigurableControl, IDictionaryControl, IDependencyCleanableControl, ICommonControl, IValidableControl, IBindableControl
    {


        /// <summary>
        /// Callback that DeleteCurrentRow asks about the row it is about to delete. The row is
        /// deleted only when the callback returns true; when no callback is set, deletion goes
        /// ahead without asking.
        /// </summary>
        public delegate bool DExternalDeleteConditionFulfilled(object i_oSender, DataRow o_drRowToDelete, EventArgs i_oArgs);
        #region ActiveX exposed
        /// <summary>
        /// Both quick search delegates receive the column mapping name and the typed text. The
        /// Changing one runs before the search moves the position, and the Changed one runs after
        /// it.
        /// </summary>
        public delegate void DQuickSearchTextChangedHandler(object i_oSender, string i_sColumn,
                                                                 string i_sSearchText, EventArgs i_oArgs);
        public delegate void DQuickSearchTextChangingHandler(object i_oSender, string i_sColumn,
                                                        string i_sSearchText, EventArgs i_oArgs);
        /// <summary>
        /// Both sort delegates receive the column mapping name and the direction. Changing fires
        /// before the DataView sort string is replaced and Changed fires after, on both the hot-key
        /// path and the context menu path.
        /// </summary>
        public delegate void DSortOrderChangedHandler(object i_oSender, string i_sColumn,
                                                            bool i_bAscending, EventArgs i_oArgs);
        public delegate void DSortOrderChangingHandler(object i_oSender, string i_sColumn,
                                                            bool i_bAscending, EventArgs i_oArgs);
        #endregion

        #region Constants
        /// <summary>
        /// Appended after the column name to form a DataView.Sort string such as "Name ASC".
        /// </summary>
        const string def_sSortAscending = "ASC";
        const string def_sSortDescending = "DESC";
        /// <summary>
        /// Number of rows that PageUp and PageDown jump when the grid handles those keys itself.
        /// </summary>
        const int def_nPageSize = 20;
        #endregion

        #region Attributes
        /// <summary>
        /// Browse mode only takes effect together with ReadOnly. OnDoubleClick raises the event
        /// only when both are set. SelectCurrentRow highlights the current row on ordinary cell
        /// changes only in that case.
        /// </summary>
        private bool m_bBrowser = false;

        /// <summary>
        /// When this is set, UnSelectRow does nothing and Select keeps earlier selections. The Ctrl
        /// and Ctrl+Shift range selection keys are also passed to the base grid instead of being
        /// swallowed.
        /// </summary>
        private bool m_bMultiRowSelect = false;

        /// <summary>
        /// Hit-test result and client point of the last press that reached OnMouseDown while the
        /// grid had focus. GetCurrentColumn, GetCurrentColumnHeaderText and the quick search popup
        /// read them, so they describe the header that was last clicked.
        /// </summary>
        private HitTestInfo m_oDataGridHitInfo = null;
        private Point m_oDataGridHitPoint = new Point();

        /// <summary>
        /// While the lock is on, the CurrentCell setter replaces any requested row with
        /// m_nCurrentRow, so only the column can change. OnCurrentCellChanged also refreshes
        /// m_nCurrentRow after every handled change.
        /// </summary>
        private bool m_bLockPositionOnCurrentRow = false;
        private int m_nCurrentRow = 0;
        private int m_nCurrentColumn = 0;
        #endregion

        #region ActiveX exposed attributes
        /// <summary>
        /// Row states that allow DeleteCurrentRow to remove a row; a mask of zero also allows every
        /// state. The default holds all five listed states, so every row passes until a narrower
        /// mask is assigned.
        /// </summary>
        private DataRowState m_eRowDeleteFilter_RowState = DataRowState.Added
                                                         | DataRowState.Modified
                                                         | DataRowState.Deleted
                                                         | DataRowState.Unchanged
                                                         | DataRowState.Detached;
        private DExternalDeleteConditionFulfilled m_delExternalDeleteCondition;
        #endregion


        #region References
        /// <summary>
        /// Used by quick search to ask the user whether to search the whole list. It has to be
        /// registered before a search-next that finds nothing, because that is when the question is
        /// shown.
        /// </summary>
        protected IMessageChannel m_oMessageChannel = null;
        /// <summary>
        /// Created on first use and reused afterwards, so its search handler is attached only once.
        /// Dispose releases it together with the grid.
        /// </summary>
        private CQuickSearchFrom m_frmQuickSearchForm = null;
        #endregion
        #region Event handling


        /// <summary>
        /// InitContextMenu records whatever ContextMenu exists at this point as the menu to fall
        /// back to. Built-in header sorting is turned off because sorting runs through the hot keys
        /// and the custom context menu.
        /// </summary>
        public CDataGridCore()
        {
            this.HorizScrollBar.Visible = false;
            this.VertScrollBar.Visible = false;
            this.BackColor = CDataGridTableStyleEx.def_nDefaultDataGridBackColor;
            this.AlternatingBackColor = CDataGridTableStyleEx.def_nDefaultDataGridAlternateBackColor;
            this.GridLineColor = CDataGridTableStyleEx.def_nDefaultDataGridGridColor;
            this.InitContextMenu();
            this.AllowSorting = false;
        }


        /// <summary>
        /// When true, ProcessDialogChar and ProcessDialogKey go straight to the base grid, and
        /// ProcessCmdKey skips its navigation, delete and selection cases. The Alt/Ctrl digit keys
        /// and F3 are still handled, because they are checked before this flag.
        /// </summary>
        public bool p_bDisableKeysHandling
        {
            get
            {
                return m_bDisableKeysHandling;
            }
            set
            {
                m_bDisableKeysHandling = value;
            }
        }

        private bool m_bDisableKeysHandling = false;

        internal DataRow p_drCurrentRepaintedRow
        {
            get
            {
                return m_drCurrentRepaintedRow;
            }
            set
            {
                m_drCurrentRepaintedRow = value;
            }
        }


        /// <summary>
        /// Detects a double click from presses on a text field column's editor. A press within the
        /// system double-click time of the last recorded press raises OnDoubleClick; otherwise the
        /// time is recorded. With a 500 ms setting, presses 300 ms apart count as a double click
        /// and presses 700 ms apart only reset the time. OnDoubleClick still raises the event only
        /// in read-only browse mode.
        /// </summary>
        internal void DataGridTextFieldMouseDown()
        {
            if (DateTime.Now < m_dtMouseDownTime.AddMilliseconds(SystemInformation.DoubleClickTime))
            {
                this.OnDoubleClick(EventArgs.Empty);
            }
            else
            {
                m_dtMouseDownTime = DateTime.Now;
            }
        }


        /// <summary>
        /// Must be true for the Delete key to remove a row; it is off by default.
        /// </summary>
        public bool p_bAllowDelete
        {
            get
            {
                return m_bAllowDelete;
            }
            set
            {
                m_bAllowDelete = value;
            }
         }

        public bool p_bMultiRowSelect
        {
            get
            {
                return m_bMultiRowSelect;
            }
            set
            {
                m_bMultiRowSelect = value;
            }
        }

        public bool p_bBrowser
        {
            get
            {
                return m_bBrowser;
            }
            set
            {
                m_bBrowser = value;
            }
        }

        /// <summary>
        /// Reports the base grid's own scrollbars, which the constructor hides. ResizeColumns reads
        /// the vertical one to subtract its width.
        /// </summary>
        public bool IsScrollBarVisible_Vertical
        {
            get
            {
                return VertScrollBar.Visible;
            }
        }

        public bool IsScrollBarVisible_Horizontal
        {
            get
            {
                return HorizScrollBar.Visible;
            }
        }

        /// <summary>
        /// Hides DataGrid.Select(int) for calls made through this type. Without multi-row
        /// selection, every other row is cleared first so only one row stays highlighted. Calls
        /// made through a DataGrid reference reach the base method directly.
        /// </summary>
        public void Select(int i_nRowIndex)
        {
            if (!m_bMultiRowSelect)
            {
                UnSelectRow();
            }
            base.Select(i_nRowIndex);
        }

        /// <summary>
        /// Returns a newly built style derived from the bound table, not the style attached in
        /// TableStyles.
        /// </summary>
        public CDataGridTableStyleEx GetCurrentTableStyle()
        {
            return RetrieveCurrentTableStyle();
        }


        public HitTestInfo p_oTestGrid
        {
            get
            {
                return m_oDataGridHitInfo;
            }
        }

        /// <summary>
        /// Win32 SendMessage. SetNoCurrentCell uses it to deliver window messages synchronously to
        /// this grid's own handle.
        /// </summary>
        [DllImport("user32.dll", CharSet= CharSet.Ansi, SetLastError=false, CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern bool SendMessage(System.IntPtr i_hWnd, int i_nMsg, int i_nWParam, int i_nLParam);

        /// <summary>
        /// While m_bSetNoCurrentCellMouseClick is set, OnMouseDown lets presses on the column
        /// header or the row-resize area reach the base grid. Both messages are sent synchronously,
        /// so the flag is cleared only after both have been processed.
        /// </summary>
        public void SetNoCurrentCell()
        {
            //schowanie lipnego Cell curosa
            m_bSetNoCurrentCellMouseClick = true;
            CDataGridCore.SendMessage(this.Handle, 0x201, 0, 0);
            CDataGridCore.SendMessage(this.Handle, 0x202, 0, 0);
            m_bSetNoCurrentCellMouseClick = false;
        }

        /// <summary>
        /// Only a CDataGridTableStyleEx in TableStyles[0] is resized. The width passed leaves out
        /// the vertical scrollbar: a client width of 600 with a visible 17-pixel scrollbar gives
        /// 583. OnSizeChanged calls this after every resize.
        /// </summary>
        public void ResizeColumns()
        {
            if (this.TableStyles.Count > 0)
            {
                CDataGridTableStyleEx oTableStyle = this.TableStyles[0] as CDataGridTableStyleEx;

                if (oTableStyle != null)
                {
                    //szerokość grida
                    int nGridWidth = this.ClientSize.Width;

                    if (IsScrollBarVisible_Vertical)
                    {
                        nGridWidth -= SystemInformation.VerticalScrollBarWidth;
                    }

                    //uwaga - taka magia
                    //inwalidacja powoduje goniaca w piete (czasami tylko)
                    this.SuspendLayout();

                    //resize
                    oTableStyle.ResizeColumns(nGridWidth);

                    // Passing true performs the layout held back during the resize at once.
                    this.ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// Reads CurrentCell, so the grid needs a current cell before locking. While the lock is
        /// on, HandleKeyPressed_Tab also refuses to leave the row.
        /// </summary>
        public void LockPositionOnCurrentRow()
        {
            m_bLockPositionOnCurrentRow = true;
            m_nCurrentRow = this.CurrentCell.RowNumber;
        }

        public void UnLockPositionOnCurrentRow()
        {
            m_bLockPositionOnCurrentRow = false;
        }

        /// <summary>
        /// Returns the named column of the row at the CurrencyManager position. It returns null
        /// when there is no data source, no binding context or no current position. The current
        /// item is cast to DataRowView.
        /// </summary>
        internal object GetCurrentValue(string i_sColumn)
        {
            CUfxAssert.StringNotEmpty(i_sColumn);
            if (DataSource != null)
            {
                if(this.BindingContext != null)
                    {
                    CurrencyManager cmManager = this.GetCurrencyManager();
                    if (cmManager != null && cmManager.Position >= 0)
                    {
                        DataRowView drCurrentRow = (DataRowView)cmManager.Current;
                        if (drCurrentRow != null)
                        {
                            return drCurrentRow[i_sColumn];
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Only a non-empty string is written as given; null, an empty string and any non-string
        /// value are stored as DBNull. For example, "abc" is stored as is, while "" or the integer
        /// 5 becomes DBNull.
        /// </summary>
        internal void SetCurrentValue(string i_sColumn, object i_oValue)
        {
            CUfxAssert.StringNotEmpty(i_sColumn);
            if (DataSource != null)
            {
                CurrencyManager cmManager = this.GetCurrencyManager();
                if (cmManager.Position >= 0)
                {
                    DataRowView drCurrentRow = (DataRowView)cmManager.Current;
                    // The current row must not be in the Deleted state, because DataRow refuses
                    // field writes to deleted rows.
                    CUfxAssert.Assert(drCurrentRow.Row.RowState != DataRowState.Deleted, "SetCurrentValue(): drCurrentRow.Row.RowState != DataRowState.Deleted");

                    if (i_oValue != null && i_oValue is string && (string) i_oValue != "")
                    {
                        drCurrentRow[i_sColumn] = i_oValue;
                    }
                    else
                    {
                        drCurrentRow[i_sColumn] = DBNull.Value;
                    }
                }
            }
        }

        #endregion

        #region ActiveX exposed
        //ActiveX#IConfigurableControl
        public void PreConfiguration(object i_oParams)
        { }

        //ActiveX#IConfigurableControl
        public bool IsPreConfigurationNeeded()
        {
            return false;
        }

        //ActiveX#IConfigurableControl
        public void Configure(CXMLConfigEx i_oConfig)
        { }

        //ActiveX#IConfigurableControl
        public void ResourceConfiguration(CResourceManagerEx i_oResourceManager)
        {}      //tutaj brak stringów

        //ActiveX#IConfigurableControl
        public bool IsResourceConfigurationNeeded()
        {
            return false;
        }

        //ActiveX#IConfigurableControl
        public XmlDocument GetConfiguartion()
        {
            return null;
        }

        //ActiveX#IConfigurableControl
        public string p_sControlName
        {
            get
            {
                return this.Name;
            }
        }

        //ActiveX#IDependencyCleanableControl
        public void DependencyCleanup(string i_sElementId)
        {}

        //ActiveX#IValidableControl
        public void AddChangeNotification(DEventNotification i_delEventNotification)
        { }

        //ActiveX#IFieldsConfigurableControl
        public object GetValue(string i_sElementId)
        {
            // Forwards to the CDataGridTableStyleEx in TableStyles[0]. The dictionary members
            // below forward the same way, so they all need that style attached.
            CDataGridTableStyleEx dgGridStyle = GetDataGridTableStyleEx();
            return dgGridStyle.GetValue(i_sElementId);
        }

        //ActiveX#IBusinessLogicControl
        public void RegisterMessgageChannel(IMessageChannel i_oMessageChannel)
        {
            // Kept for the quick search confirmation question.
            m_oMessageChannel = i_oMessageChannel;
        }

        //ActiveX#ICommonControl
        public string p_sName
        {
            get
            {
                return this.Name;
            }
        }

        //ActiveX#ICommonControl
        public void ChangeMode(int i_nModeId)
        { }

        //ActiveX#IFieldsConfigurableControl
        public void FieldsConfiguration(IFieldConfigurationContainer i_oConfig, string i_sConfigGroupId)
        { }

        //ActiveX#IDictionaryControl
        public void LoadDefaultDictionaryValue()
        { }

        //ActiveX#IDictionaryControl
        public bool p_bLoadDefaultDictionaryValue
        {
            get
            {
                // Always returns false, and the setter ignores the value, so default dictionary
                // values are never loaded through this grid.
                return false;
            }
            set
            { }
        }

        //ActiveX#IDictionaryControl
        public void SetDictionaryData(string i_sElementId, IDictionaryData i_oDictionary)
        {
            CDataGridTableStyleEx dgGridStyle = GetDataGridTableStyleEx();
            dgGridStyle.SetDictionaryData(i_sElementId, i_oDictionary);
        }

        //ActiveX#IDictionaryControl
        public void RegisterDictionaryParamsMapping(IDictionaryParamsMappingRegistrator io_oDictionaryParamsMapping)
        {
            CDataGridTableStyleEx dgGridStyle = GetDataGridTableStyleEx();
            dgGridStyle.RegisterDictionaryParamsMapping(io_oDictionaryParamsMapping);
        }

        //ActiveX#IDictionaryControl
        public void RegisterDictionaryMapping(IDictionaryMappingRegistrator io_oDictionaryMapping)
        {
            CDataGridTableStyleEx dgGridStyle = GetDataGridTableStyleEx();
            dgGridStyle.RegisterDictionaryMapping(io_oDictionaryMapping);
        }

        //ActiveX#IDictionaryControl
        public void AddDictionaryReloadNotification(DEventNotification i_delEventNotification)
        {
            CDataGridTableStyleEx dgGridStyle = GetDataGridTableStyleEx();
            dgGridStyle.AddDictionaryReloadNotification(i_delEventNotification);
        }

        //ActiveX#IDictionaryControl
        public void AddDictionaryLoadDefaultNotification(DEventNotification i_delEventNotification)
        {
            CDataGridTableStyleEx dgGridStyle = GetDataGridTableStyleEx();
            dgGridStyle.AddDictionaryLoadDefaultNotification(i_delEventNotification);
        }

        //ActiveX#IDictionaryControl
        public void AddDictionaryDescriptionLoader(DEventNotification i_oDictionaryDescriptionLoader)
        {
            CDataGridTableStyleEx dgGridStyle = GetDataGridTableStyleEx();
            dgGridStyle.AddDictionaryDescriptionLoader(i_oDictionaryDescriptionLoader);
        }

        //ActiveX#IDictionaryControl
        public void RefreshDictionaryDescription()
        {}

        //ActiveX#IValidableControl
        public string Validation()
        {
            return null;
        }

        //ActiveX#IValidableControl
        public void SetErrorProvider(CErrorProviderBase i_oErrorProvider)
        { }

        //ActiveX#IBindableControl
        public void Bind(IControlDataSource i_oDataSource)
        { }

        //ActiveX#IBindableControl
        public void Unbind()
        { }

        /// <summary>
        /// The quick search callbacks are plain delegate properties, not events: assigning one
        /// replaces any earlier handler.
        /// </summary>
        public DQuickSearchTextChangingHandler p_delQuickSearchTextChanging
        {
            get
            {
                return m_delQuickSearchTextChanging;
            }
            set
            {
                m_delQuickSearchTextChanging = value;
            }
        }

        public DQuickSearchTextChangedHandler p_delQuickSearchTextChanged
        {
            get
            {
                return m_delQuickSearchTextChanged;
            }
            set
            {
                m_delQuickSearchTextChanged = value;
            }
        }

        /// <summary>
        /// Multicast event backed by m_delSortOrderChanging, so handlers are combined and removed
        /// in the usual way.
        /// </summary>
        public event DSortOrderChangingHandler p_delSortOrderChanging
        {
            add
            {
                m_delSortOrderChanging += value;
            }
            remove
            {
                m_delSortOrderChanging -= value;
            }
        }

        public event DSortOrderChangedHandler p_delSortOrderChanged
        {
            add
            {
                m_delSortOrderChanged += value;
            }
            remove
            {
                m_delSortOrderChanged -= value;
            }
        }
        #endregion


        #region ActiveX exposed atributes
        /// <summary>
        /// True only while ShowQuickSearchForm is inside ShowDialog.
        /// </summary>
        internal bool p_bIsQuickSearchFormOpen
        {
            get
            {
                return m_bIsQuickSearchFormOpen;
            }
        }
        #endregion

        #region ActiveX exposed functionality
        /// <summary>
        /// Only brings an existing form forward; nothing happens before the first quick search.
        /// </summary>
        internal void FocusOnQuickSearchForm()
        {
            if (m_frmQuickSearchForm != null)
            {
                m_frmQuickSearchForm.BringToFront();
            }
        }

        internal bool p_bIsQuickSearchFormFocused
        {
            get
            {
                if (m_bIsQuickSearchFormOpen && m_frmQuickSearchForm != null)
                {
                    return m_frmQuickSearchForm.Focused;
                }
                return false;
            }
        }

        /// <summary>
        /// Close ends the modal ShowDialog, after which ShowQuickSearchForm clears the open flag.
        /// </summary>
        internal void CloseQuickSearchForm()
        {
            if (m_bIsQuickSearchFormOpen && m_frmQuickSearchForm != null)
            {
                m_frmQuickSearchForm.Close();
            }
        }
        #endregion

        #region ActiveX exposed atributes
        /// <summary>
        /// See m_eRowDeleteFilter_RowState and IsCurrentRowDeleteFilterConditionFulfilled for how
        /// the mask is tested.
        /// </summary>
        public DataRowState p_eRowDeleteFilter_RowState
        {
            get
            {
                return m_eRowDeleteFilter_RowState;
            }
            set
            {
                m_eRowDeleteFilter_RowState = value;
            }
        }

        public DExternalDeleteConditionFulfilled p_delExternalDeleteConditionFulfilled
        {
            get
            {
                return m_delExternalDeleteCondition;
            }
            set
            {
                m_delExternalDeleteCondition = value;
            }
        }
        #endregion

        #region ActiveX exposed atributes
        /// <summary>
        /// When true, which is the default, a Tab, Shift+Tab or Return that HandleKeyPressed_Tab
        /// handled is consumed. When false, the key also goes on to the base grid.
        /// </summary>
        internal bool p_bDisableExternalKeysHandling
        {
            get
            {
                return m_bDisableExternalKeysHandling;
            }
            set
            {
                m_bDisableExternalKeysHandling = value;
            }
        }
        #endregion

        #region ActiveX exposed atributes
        /// <summary>
        /// The value lives on the context menu. Without a menu, the getter reports false and the
        /// setter does nothing.
        /// </summary>
        public bool p_bEnableSorting
        {
            get
            {
                CDataGridCoreContextMenu contextmenu = this.GetContextMenu();
                if (contextmenu != null)
                {
                    return contextmenu.p_bEnableSorting;
                }
                return false;
            }
            set
            {
                CDataGridCoreContextMenu contextmenu = this.GetContextMenu();
                if (contextmenu != null)
                {
                    contextmenu.p_bEnableSorting = value;
                }
            }
        }
        #endregion

        #region ActiveX exposed events
        /// <summary>
        /// Only one handler is kept: add replaces the previous handler, and remove clears it
        /// whatever handler is passed. It is raised when the context menu's select-all item fires.
        /// </summary>
        public event EventHandler p_delSelectAll_InsertColumn
        {
            add
            {
                m_delSelectAll_InsertColumn = value;
            }
            remove
            {
                m_delSelectAll_InsertColumn = null;
            }
        }
        #endregion
        #region ActiveX exposed events
        public event EventHandler p_delUnSelectAll_InsertColumn
        {
            add
            {
                m_delUnSelectAll_InsertColumn = value;
            }
            remove
            {
                m_delUnSelectAll_InsertColumn = null;
            }
        }
        #endregion

        #region ActiveX exposed atributes
        public bool p_bEnableSelects_InsertColumn
        {
            get
            {
                CDataGridCoreContextMenu contextmenu = this.GetContextMenu();
                if (contextmenu != null)
                {
                    return contextmenu.p_bEnableSelects_InsertColumn;
                }
                return false;
            }
            set
            {
                CDataGridCoreContextMenu contextmenu = this.GetContextMenu();
                if (contextmenu != null)
                {
                    contextmenu.p_bEnableSelects_InsertColumn = value;
                }
            }
        }
        #endregion
        #region ActiveX exposed events
        /// <summary>
        /// Single-handler event like the select events. EnableContextMenu raises it each time a
        /// right-click on a column header installs the custom menu.
        /// </summary>
        internal event EventHandler p_delContextMenuEnabled
        {
            add
            {
                m_delContextMenuEnabled = value;
            }
            remove
            {
                m_delContextMenuEnabled = null;
            }
        }
        #endregion

        #region ActiveX exposed events
        /// <summary>
        /// Forwards straight to the custom menu's Popup event, so handlers stay attached to that
        /// menu object even while another menu is installed.
        /// </summary>
        public event EventHandler p_delContextMenuPopup
        {
            add
            {
                m_mnuContextMenu.Popup += value;
            }
            remove
            {
                m_mnuContextMenu.Popup -= value;
            }
        }
        #endregion

        #region ActiveX exposed atributes
        /// <summary>
        /// Reads and writes the extra items held by the context menu. Without a menu, the getter
        /// returns null and assignments are ignored.
        /// </summary>
        public ArrayList p_oAdditionalContextMenuItems
        {
            get
            {
                CDataGridCoreContextMenu contextmenu = this.GetContextMenu();

                if (contextmenu == null)
                {
                    return null;
                }
                else
                {
                    return contextmenu.p_oAdditionalContextMenuItems;
                }
            }
            set
            {
                CDataGridCoreContextMenu contextmenu = this.GetContextMenu();

                if (contextmenu == null)
                {
                    return;
                }
                else
                {
                    contextmenu.p_oAdditionalContextMenuItems = value;
                }
            }
        }
        #endregion
        #region ActiveX exposed events

        /// <summary>
        /// Single-handler event raised at the end of DeleteCurrentRow once the read-only,
        /// permission, position and row-state checks have passed. It is raised whether or not the
        /// external condition allowed the deletion.
        /// </summary>
        internal event EventHandler p_delOnDeleteCurrentRow
        {
            add
            {
                m_delOnDeleteCurrentRow = value;
            }
            remove
            {
                m_delOnDeleteCurrentRow = null;
            }
        }
        #endregion

        #region Overriden properties
        //nadpisane, bo zaciąga wiersze do inserta
        public DataGridCell CurrentCell
        {
            get
            {
                return base.CurrentCell;
            }
            // This setter hides the base property for code that uses this type. An assignment is
            // dropped when the current text field column rejects its value, so the user cannot
            // leave an invalid cell. Under the row lock only the column part is applied: a request
            // for (7, 2) with locked row 3 becomes (3, 2).
            set
            {
                if (!IsCurrentCellValueValid())
                {
                    return;
                }

                if (!m_bLockPositionOnCurrentRow)
                {
                    base.CurrentCell = value;
                }
                else
                {
                    base.CurrentCell = new DataGridCell(m_nCurrentRow, value.ColumnNumber);
                }
            }
        }

        /// <summary>
        /// Non-text columns, and a grid without column styles, always count as valid. For a text
        /// field column, StartColumnEditing is called before the value check, so asking for
        /// validity also starts editing.
        /// </summary>
        private bool IsCurrentCellValueValid()
        {
            DataGridColumnStyle dataGridColumnStyle = GetCurrentColumnStyle();
            CDataGridTextFieldColumn dataGridTextFieldColumn = dataGridColumnStyle as CDataGridTextFieldColumn;
            if (dataGridTextFieldColumn == null)
            {
                return true;
            }
            dataGridTextFieldColumn.StartColumnEditing();
            return dataGridTextFieldColumn.IsCurrentValueValid();
        }
        #endregion

        #region internal functionality
        /// <summary>
        /// Returns the sort string of the view the grid shows, or null without a data source.
        /// </summary>
        internal string GetCurrentSortExpression()
        {
            DataView dvDataSource = this.GetDefaultDataSourceView();
            CUfxAssert.IsNotNull(dvDataSource);
            if (dvDataSource == null)
            {
                return null;
            }
            return dvDataSource.Sort;
        }

        /// <summary>
        /// Clearing DataView.Sort returns the view to the table's own row order.
        /// </summary>
        internal void ResetSorting()
        {
            DataView dvDataSource = this.GetDefaultDataSourceView();
            CUfxAssert.IsNotNull(dvDataSource);
            if (dvDataSource == null)
            {
                return;
            }
            dvDataSource.Sort = null;

        }
        #endregion


        #region Overriden functionality
        /// <summary>
        /// The quick search form is disposed only on an explicit Dispose, but the reference is
        /// dropped in both cases.
        /// </summary>
        protected override void Dispose(bool i_bDisposing)
        {
            if (i_bDisposing && m_frmQuickSearchForm != null)
            {
                m_frmQuickSearchForm.Dispose();
            }
            m_frmQuickSearchForm = null;
            base.Dispose(i_bDisposing);
        }
        //--------------------------------------------------------------------------
        // metoda jest wołana automatycznie przez framework
        //--------------------------------------------------------------------------
        protected override bool ProcessCmdKey(ref Message io_oMessage, Keys i_eKeyData)
        {
            // Hot keys are checked before the disable flag, so they work in every mode. Alt+1 to
            // Alt+9 open quick search on columns 0 to 8 and Alt+0 on column 9. F3 repeats the last
            // search. Ctrl+digit sorts the same column ascending and Ctrl+Shift+digit sorts it
            // descending. The numbers are column style indexes, not visible positions.
            switch (i_eKeyData)
            {
                case Keys.Alt | Keys.D1:
                    this.ActivateQuickSearchForm(0);
                    return (true);
                case Keys.Alt | Keys.D2:
                    this.ActivateQuickSearchForm(1);
                    return (true);
                case Keys.Alt | Keys.D3:
                    this.ActivateQuickSearchForm(2);
                    return (true);
                case Keys.Alt | Keys.D4:
                    this.ActivateQuickSearchForm(3);
                    return (true);
                case Keys.Alt | Keys.D5:
                    this.ActivateQuickSearchForm(4);
                    return (true);
                case Keys.Alt | Keys.D6:
                    this.ActivateQuickSearchForm(5);
                    return (true);
                case Keys.Alt | Keys.D7:
                    this.ActivateQuickSearchForm(6);
                    return (true);
                case Keys.Alt | Keys.D8:
                    this.ActivateQuickSearchForm(7);
                    return (true);
                case Keys.Alt | Keys.D9:
                    this.ActivateQuickSearchForm(8);
                    return (true);
                case Keys.Alt | Keys.D0:
                    this.ActivateQuickSearchForm(9);
                    return (true);
                case Keys.F3:
                    this.SearchNext();
                    return (true);
                case Keys.Control | Keys.D1:
                    this.ChangeSortOrder(0, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D1:
                    this.ChangeSortOrder(0, false);
                    return (true);
                case Keys.Control | Keys.D2:
                    this.ChangeSortOrder(1, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D2:
                    this.ChangeSortOrder(1, false);
                    return (true);
                case Keys.Control | Keys.D3:
                    this.ChangeSortOrder(2, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D3:
                    this.ChangeSortOrder(2, false);
                    return (true);
                case Keys.Control | Keys.D4:
                    this.ChangeSortOrder(3, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D4:
                    this.ChangeSortOrder(3, false);
                    return (true);
                case Keys.Control | Keys.D5:
                    this.ChangeSortOrder(4, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D5:
                    this.ChangeSortOrder(4, false);
                    return (true);
                case Keys.Control | Keys.D6:
                    this.ChangeSortOrder(5, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D6:
                    this.ChangeSortOrder(5, false);
                    return (true);
                case Keys.Control | Keys.D7:
                    this.ChangeSortOrder(6, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D7:
                    this.ChangeSortOrder(6, false);
                    return (true);
                case Keys.Control | Keys.D8:
                    this.ChangeSortOrder(7, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D8:
                    this.ChangeSortOrder(7, false);
                    return (true);
                case Keys.Control | Keys.D9:
                    this.ChangeSortOrder(8, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D9:
                    this.ChangeSortOrder(8, false);
                    return (true);
                case Keys.Control | Keys.D0:
                    this.ChangeSortOrder(9, true);
                    return (true);
                case Keys.Control | Keys.Shift | Keys.D0:
                    this.ChangeSortOrder(9, false);
                    return (true);
            }

            // With key handling disabled, every key except the hot keys above goes to the base
            // grid.
            if (p_bDisableKeysHandling)
            {
                return (base.ProcessCmdKey(ref io_oMessage, i_eKeyData));
            }

            bool bTextFieldIsFocused = false;
            // Whether the current text column's editor has focus decides if arrow, paging,
            // Home/End and Delete keys move the grid or stay with the text box. TableStyles[0]
            // must exist at this point.
            DataGridColumnStyle currentColumnStyle = this.TableStyles[0].GridColumnStyles[this.CurrentCell.ColumnNumber];

            if (currentColumnStyle is CDataGridTextFieldColumn)
            {
                bTextFieldIsFocused = ((CDataGridTextFieldColumn)currentColumnStyle).p_bTextFieldIsFocused;
            }

            switch (i_eKeyData)
            {
                // Return behaves exactly like Tab. When HandleKeyPressed_Tab returns false, or it
                // handled the key but external handling is allowed, the key also reaches the base
                // grid.
                case Keys.Tab:
                case Keys.Return:
                    if (HandleKeyPressed_Tab(false))
                    {
                        if (m_bDisableExternalKeysHandling)
                        {
                            return true;
                        }
                    }
                    break;
                case (Keys.Shift | Keys.Tab):
                    if (HandleKeyPressed_Tab(true))
                    {
                        if (m_bDisableExternalKeysHandling)
                        {
                            return true;
                        }
                    }
                    break;
                // Arrow keys assign CurrentCell through the overridden setter, so validation and
                // the row lock apply to them. They are then consumed.
                case Keys.Up:
                    if (!bTextFieldIsFocused)
                    {
                        this.CurrentCell = new DataGridCell(this.CurrentCell.RowNumber - 1
                        , this.CurrentCell.ColumnNumber);
                        return (true);
                    }
                    break;
                case Keys.Down:
                    if (!bTextFieldIsFocused)
                    {
                        this.CurrentCell = new DataGridCell(this.CurrentCell.RowNumber + 1
                        , this.CurrentCell.ColumnNumber);
                        return (true);
                    }
                    break;
                case Keys.Left:
                    if (!bTextFieldIsFocused)
                    {
                        this.CurrentCell = new DataGridCell(this.CurrentCell.RowNumber
                        , this.CurrentCell.ColumnNumber - 1);
                        return (true);
                    }
                    break;
                case Keys.Right:
                    if (!bTextFieldIsFocused)
                    {
                        this.CurrentCell = new DataGridCell(this.CurrentCell.RowNumber
                        , this.CurrentCell.ColumnNumber + 1);
                        return (true);
                    }
                    break;
                // Delete removes the row only when the current row is selected. Outside multi-row
                // selection, a row becomes selected through SelectCurrentRow in browse mode or
                // through a click on the row header.
                case Keys.Delete:
                    if (!bTextFieldIsFocused)
                    {
                        if (IsCurrentRowSelected())
                        {
                            this.DeleteCurrentRow();
                            return (true);
                        }
                    }
                    break;
                // Moves up 20 rows, clamped at the top: row 25 goes to 5, while rows 20 and 15
                // both go to row 0.
                case Keys.PageUp:
                    if (!bTextFieldIsFocused)
                    {
                        if (this.CurrentCell.RowNumber - def_nPageSize > 0)
                        {
                            this.CurrentCell = new DataGridCell(this.CurrentCell.RowNumber - def_nPageSize
                            , this.CurrentCell.ColumnNumber);
                        }
                        else
                        {
                            this.CurrentCell = new DataGridCell(0, this.CurrentCell.ColumnNumber);
                        }
                        return (true);
                    }
                    break;
                // Moves down 20 rows, clamped at the last row: with 30 rows, row 5 goes to 25 and
                // row 15 goes to 29, because 35 is not below 30.
                case Keys.PageDown:
                    if (!bTextFieldIsFocused)
                    {
                        if (this.CurrentCell.RowNumber + def_nPageSize < GetRowsCount())
                        {
                            this.CurrentCell = new DataGridCell(this.CurrentCell.RowNumber + def_nPageSize
                            , this.CurrentCell.ColumnNumber);
                        }
                        else
                        {
                            this.CurrentCell = new DataGridCell(GetRowsCount() - 1
                             , this.CurrentCell.ColumnNumber);
                        }
                        return (true);
                    }
                    break;
                // Home and End move to the first or last row but still pass the key on to the base
                // grid, unlike the other navigation keys here.
                case Keys.Home:
                    if (!bTextFieldIsFocused)
                    {
                        this.CurrentCell = new DataGridCell(0, this.CurrentCell.ColumnNumber);
                    }
                    break;
                case Keys.End:
                    if (!bTextFieldIsFocused)
                    {
                        this.CurrentCell = new DataGridCell(GetRowsCount() - 1
                      , this.CurrentCell.ColumnNumber);
                    }
                    break;
                // Multi-row selection keys are swallowed unless multi-row selection is on, in
                // which case the base grid handles them.
                case Keys.Control | Keys.PageUp:
                case Keys.Control | Keys.PageDown:
                case Keys.Control | Keys.Up:
                case Keys.Control | Keys.Down:
                case Keys.Control | Keys.A:
                case Keys.Control | Keys.Shift | Keys.PageUp:
                case Keys.Control | Keys.Shift | Keys.PageDown:
                case Keys.Control | Keys.Shift | Keys.End:
                case Keys.Control | Keys.Shift | Keys.Home:
                case Keys.Control | Keys.Shift | Keys.Up:
                case Keys.Control | Keys.Shift | Keys.Down:
                    if (!m_bMultiRowSelect)
                    {
                        return (true);
                    }
                    break;
            }
            return (base.ProcessCmdKey(ref io_oMessage, i_eKeyData));
        }

        /// <summary>
        /// Returns false without calling the base, so key messages previewed from child controls
        /// are never handled here and stay with the child.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message io_oMessage)
        {

            return false;
        }

        /// <summary>
        /// A typed character is consumed with no effect when the grid or the current column is
        /// read-only, or when the column is a bool column. A text field column whose editor is not
        /// focused may start editing from the character. Escape is left out so it keeps its normal
        /// handling.
        /// </summary>
        protected override bool ProcessDialogChar(char i_cCharCode)
        {
            if (p_bDisableKeysHandling)
            {
                return (base.ProcessDialogChar(i_cCharCode));
            }
            if (this.ReadOnly)
            {
                return true;
            }
            DataGridColumnStyle pColStyle = this.TableStyles[0].GridColumnStyles[this.CurrentCell.ColumnNumber];

            if (pColStyle.ReadOnly)
            {
                return true;
            }

            if (pColStyle as CDataGridBoolColumn != null)
            {
                return true;
            }

            CDataGridTextFieldColumn pTextFieldColumn = pColStyle as CDataGridTextFieldColumn;

            if (pTextFieldColumn != null && i_cCharCode != (char)System.Windows.Forms.Keys.Escape)
            {
                if (!pTextFieldColumn.p_bTextFieldIsFocused)
                {
                    if (pTextFieldColumn.BeginEdit_DialogChar(i_cCharCode))
                    {
                        return true;
                    }
                }
            }
            return (base.ProcessDialogChar(i_cCharCode));
        }

        /// <summary>
        /// Applies the same read-only rules as ProcessDialogChar. Bool and button text columns
        /// receive every key first, and a plain text field column receives keys only while its
        /// editor is unfocused. A key is consumed when the column's BeginEdit_DialogKey reports
        /// that it handled it.
        /// </summary>
        protected override bool ProcessDialogKey(Keys i_eKeyData)
        {
            if (p_bDisableKeysHandling)
            {
                return (base.ProcessDialogKey(i_eKeyData));
            }

            if (this.ReadOnly)
            {
                return true;
            }


            DataGridColumnStyle pColStyle = this.TableStyles[0].GridColumnStyles[this.CurrentCell.ColumnNumber];

            if (pColStyle.ReadOnly)
            {
                return true;
            }

            CDataGridBoolColumn pBoolColumn = pColStyle as CDataGridBoolColumn;

            if (pBoolColumn != null)
            {
                if (pBoolColumn.BeginEdit_DialogKey(i_eKeyData))
                {
                    return true;
                }
            }

            CDataGridButtonTextFieldColumn pButtonTextFieldColumn = pColStyle as CDataGridButtonTextFieldColumn;
            if (pButtonTextFieldColumn != null)
            {
                if (pButtonTextFieldColumn.BeginEdit_DialogKey(i_eKeyData))
                {
                    return true;
                }
            }


            CDataGridTextFieldColumn pTextFieldColumn = pColStyle as CDataGridTextFieldColumn;

            if (pTextFieldColumn != null)
            {
                if (!pTextFieldColumn.p_bTextFieldIsFocused)
                {
                    if (pTextFieldColumn.BeginEdit_DialogKey(i_eKeyData))
                    {
                        return true;
                    }
                }
            }
            return (base.ProcessDialogKey(i_eKeyData));
        }

        /// <summary>
        /// The whole control is redrawn after every mouse release.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs i_oArgs)
        {
            base.OnMouseUp(i_oArgs);
            // DataGrid bug fixing!!!
            this.Invalidate(); //trzeba
        }

        /// <summary>
        /// Presses on an unfocused grid are dropped completely, without reaching the base handler.
        /// For a focused grid, the hit point, hit info and press time are recorded first, so
        /// DataGridTextFieldMouseDown and the context menu handlers see this press. Right-button
        /// presses never reach the base handler.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs i_oArgs)
        {
            if (!this.Focused)
            {
                return;
            }

            m_oDataGridHitPoint = new Point(i_oArgs.X, i_oArgs.Y);
            m_oDataGridHitInfo = HitTest(m_oDataGridHitPoint);
            m_dtMouseDownTime = DateTime.Now;

            if (i_oArgs.Button == MouseButtons.Left)
            {
                switch (m_oDataGridHitInfo.Type)
                {
                    // Presses on a header or on the row-resize area reach the base grid only
                    // during SetNoCurrentCell; at other times they are ignored.
                    case HitTestType.ColumnHeader:
                        if (!m_bSetNoCurrentCellMouseClick)
                        {
                            return;
                        }
                        base.OnMouseDown(i_oArgs);
                        break;
                    case HitTestType.RowResize:
                        if (!m_bSetNoCurrentCellMouseClick)
                        {
                            return;
                        }
                        base.OnMouseDown(i_oArgs);
                        break;
                    // Column resizing is always passed to the base grid.
                    case HitTestType.ColumnResize:
                        base.OnMouseDown(i_oArgs);
                        break;
                    // A row header click clears other selections, moves to the hit row and
                    // highlights it even outside browse mode.
                    case HitTestType.RowHeader: //występuje na browsach
                        UnSelectRow();
                        this.CurrentCell = new DataGridCell(m_oDataGridHitInfo.Row, m_oDataGridHitInfo.Column);
                        SelectCurrentRow(true);
                        break;
                    case HitTestType.Cell:
                        {
                            DataGridColumnStyle oColumnStyle = GetColumnStyle(m_oDataGridHitInfo.Column);

                            if (oColumnStyle == null)
                            {
                                break;
                            }

                            // A bool cell toggles on a single click. Rows that the column reports
                            // as read-only are ignored. Otherwise the cell becomes current,
                            // ChangeState flips the value and EndCurrentEdit commits it, without
                            // calling the base handler.
                            CDataGridBoolColumn oBoolColumn = oColumnStyle as CDataGridBoolColumn;

                            if (oBoolColumn != null)
                            {
                                CurrencyManager cmManager = this.GetCurrencyManager();

                                if (oBoolColumn.IsCurrentRowReadOnly(cmManager, m_oDataGridHitInfo.Row))
                                {
                                    return;
                                }

                                if (this.CurrentCell.RowNumber != m_oDataGridHitInfo.Row
                                 || this.CurrentCell.ColumnNumber != m_oDataGridHitInfo.Column)
                                {
                                    this.CurrentCell = new DataGridCell(m_oDataGridHitInfo.Row, m_oDataGridHitInfo.Column);
                                }

                                oBoolColumn.ChangeState(this.CurrentCell.RowNumber);
                                cmManager.EndCurrentEdit();
                            }
                            else //przejdź tylko na to pole i sprawdź czy wygeneruje OnCurrentCellChanged
                            {
                                // A click on the current cell goes to the base grid and the row
                                // highlight is then applied again. A click on another cell only
                                // moves CurrentCell through the validating setter.
                                if (this.CurrentCell.RowNumber == m_oDataGridHitInfo.Row
                                 && this.CurrentCell.ColumnNumber == m_oDataGridHitInfo.Column)
                                {
                                    base.OnMouseDown(i_oArgs);
                                    SelectCurrentRow(false); //i tak nie wpuści w OnCurrentCellChanged
                                }
                                else
                                {
                                    if (this.CurrentCell.RowNumber != m_oDataGridHitInfo.Row
                                     || this.CurrentCell.ColumnNumber != m_oDataGridHitInfo.Column)
                                    {
                                        this.CurrentCell = new DataGridCell(m_oDataGridHitInfo.Row, m_oDataGridHitInfo.Column);
                                    }
                                }
                            }
                        }
                        break;
                    case (HitTestType.Cell | HitTestType.ColumnHeader):
                        break;
                    default:
                        break;
                }
            }
            else if (i_oArgs.Button == MouseButtons.Right)
            {
                // Right-clicking a column header installs the custom sort and search menu before
                // it is shown. Anywhere else, the saved fallback menu is restored.
                switch (m_oDataGridHitInfo.Type)
                {
                    case HitTestType.ColumnHeader:
                        if (ShouldEnableContextMenu())
                        {
                            EnableContextMenu();
                        }
                        else
                        {
                            DisableContextMenu();
                        }
                        break;
                    default:
                        DisableContextMenu();
                        break;
                }
            }
        }

        /// <summary>
        /// m_bDisableCurrentCellChanged guards against reentry, because assigning CurrentCell below
        /// raises this method again; the finally block clears the guard even if a handler throws.
        /// The cell row is pulled back to the CurrencyManager position: cell row 5 with position 3
        /// becomes row 3. Only then are the highlight, the base event and the stored row and column
        /// updated.
        /// </summary>
        protected override void OnCurrentCellChanged(System.EventArgs i_oArgs)
        {
            if (m_bDisableCurrentCellChanged)
            {
                return;
            }

            try
            {
                m_bDisableCurrentCellChanged = true;

                CurrencyManager cmManager = this.GetCurrencyManager();

                if ((cmManager.Position) != this.CurrentCell.RowNumber)
                {
                    this.CurrentCell = new DataGridCell(cmManager.Position, this.CurrentCell.ColumnNumber);
                }

                this.SelectCurrentRow(false);
                base.OnCurrentCellChanged(i_oArgs);
                m_nCurrentRow = this.CurrentCell.RowNumber;
                m_nCurrentColumn = this.CurrentCell.ColumnNumber;
            }
            finally
            {
                m_bDisableCurrentCellChanged = false;
            }
        }

        /// <summary>
        /// Columns are refitted to the new width after each resize.
        /// </summary>
        protected override void OnSizeChanged(System.EventArgs i_oArgs)
        {
            base.OnSizeChanged(i_oArgs);
            this.ResizeColumns();
        }

        /// <summary>
        /// Any exception thrown while the base grid processes a window message is logged through
        /// CExceptionSink and not rethrown, so message processing continues.
        /// </summary>
        protected override void WndProc(ref Message io_oMessage)
        {
            try
            {
                base.WndProc(ref io_oMessage);
            }
            catch (Exception exc)
            {
                CExceptionSink.LogException(exc);
            }

        }

        /// <summary>
        /// The DoubleClick event is raised only in browse mode on a read-only grid; an editable
        /// grid swallows it.
        /// </summary>
        protected override void OnDoubleClick(EventArgs i_oArgs)
        {

            if (!m_bBrowser || !this.ReadOnly)
            {
                return;
            }
            base.OnDoubleClick(i_oArgs);

        }

        #endregion


        /// <summary>
        /// Builds a new style on every call. Grid-level appearance is copied, the mapping name is
        /// the bound table's name, and one centred text field column is added for each DataColumn
        /// in table order. With no data source, the style has an empty mapping name and no columns.
        /// </summary>
        private CDataGridTableStyleEx RetrieveCurrentTableStyle()
        {
            CDataGridTableStyleEx dgStyle = new CDataGridTableStyleEx();
            this.SetTableStyleProperties(dgStyle);
            dgStyle.MappingName = GetDataSourceMappingName();
            DataColumnCollection dcColumns = GetDataSourceColumnCollection();

            if (dcColumns != null)
            {
                for (int i = 0; i < dcColumns.Count; i++)
                {
                    AddDefaultColumnStyle(dgStyle, dcColumns[i]);
                }
            }
            return dgStyle;
        }

        /// <summary>
        /// Copies the grid's appearance into the style. Sorting is forced off, and the row height
        /// and column width come from the CDataGridTableStyleEx defaults.
        /// </summary>
        private void SetTableStyleProperties(DataGridTableStyle i_dgStyle)
        {
            i_dgStyle.AllowSorting = false;
            i_dgStyle.BackColor = this.BackColor;
            i_dgStyle.ColumnHeadersVisible = this.ColumnHeadersVisible;
            i_dgStyle.GridLineStyle = this.GridLineStyle;
            i_dgStyle.HeaderBackColor = this.HeaderBackColor;
            i_dgStyle.HeaderFont = this.HeaderFont;
            i_dgStyle.HeaderForeColor = this.HeaderForeColor;
            i_dgStyle.LinkColor = this.LinkColor;
            i_dgStyle.ReadOnly = this.ReadOnly;
            i_dgStyle.RowHeadersVisible = this.RowHeadersVisible;
            i_dgStyle.RowHeaderWidth = this.RowHeaderWidth;
            i_dgStyle.SelectionBackColor = this.SelectionBackColor;
            i_dgStyle.SelectionForeColor = this.SelectionForeColor;
            // default table style properties
            i_dgStyle.PreferredRowHeight = CDataGridTableStyleEx.def_nPreferredRowHeight;
            i_dgStyle.PreferredColumnWidth = CDataGridTableStyleEx.def_nPreferredColumnWidth;
        }
        /// <summary>
        /// The currency manager's list is cast to DataView. Any failure while reading it, including
        /// a different list type, is reported through CUfxAssert.Impossible, and null is returned.
        /// </summary>
        private DataColumnCollection GetDataSourceColumnCollection()
        {
            DataColumnCollection dcCollection = null;
            try
            {
                if (DataSource != null)
                {
                    CurrencyManager cmCurrencyManager = this.GetCurrencyManager();
                    CUfxAssert.IsNotNull(cmCurrencyManager.List);
                    DataTable dtTable = ((DataView)cmCurrencyManager.List).Table;
                    CUfxAssert.IsNotNull(dtTable);
                    dcCollection = dtTable.Columns;
                }
            }
            catch
            {
                CUfxAssert.Impossible("GetDataSourceColumnCollection():: Unsupported data source type!");
            }
            return dcCollection;
        }

        /// <summary>
        /// Makes the same DataView cast as above but without the catch. Returns an empty string
        /// when no data source is set.
        /// </summary>
        private string GetDataSourceMappingName()
        {
            if (DataSource != null)
            {
                CurrencyManager cmCurrencyManager = this.GetCurrencyManager();
                CUfxAssert.IsNotNull(cmCurrencyManager.List);
                DataTable dtTable = ((DataView)cmCurrencyManager.List).Table;
                CUfxAssert.IsNotNull(dtTable);
                return dtTable.TableName;
            }
            return "";
        }

        /// <summary>
        /// The header shows the column's Caption, or the mapping name when Caption is null.
        /// </summary>
        private static void AddDefaultColumnStyle(DataGridTableStyle i_dgStyle, DataColumn i_dcColumn)
        {
            CUfxAssert.IsNotNull(i_dgStyle);
            CUfxAssert.IsNotNull(i_dcColumn);

            CDataGridTextFieldColumn dgTextFieldColumn = new CDataGridTextFieldColumn();
            dgTextFieldColumn.MappingName = i_dcColumn.ColumnName;

            // przypisanie pola Caption (ew. zamiast zwykłej nazwy 'NazwaKolumny')
            if (i_dcColumn.Caption != null)
            {
                dgTextFieldColumn.HeaderText = i_dcColumn.Caption;
            }
            else
            {
                dgTextFieldColumn.HeaderText = dgTextFieldColumn.MappingName;
            }

            dgTextFieldColumn.Width = CDataGridTableStyleEx.def_nPreferredColumnWidth;
            dgTextFieldColumn.Alignment = HorizontalAlignment.Center;
            i_dgStyle.GridColumnStyles.Add(dgTextFieldColumn);
        }

        /// <summary>
        /// Returns the underlying DataRow rather than its view. Returns null when there is no data
        /// source, no binding context or no current item.
        /// </summary>
        protected DataRow GetCurrentRow()
        {
            DataRow dr = null;

            if (DataSource != null)
            {
                if (this.BindingContext != null)
                {
                    CurrencyManager cmManager = this.GetCurrencyManager();
                    if (cmManager != null && cmManager.Position >= 0 && cmManager.Current != null)
                    {
                        DataRowView drCurrentRow = (DataRowView)cmManager.Current;
                        if (drCurrentRow != null)
                        {
                            dr = drCurrentRow.Row;
                        }
                    }
                }
            }
            return dr;
        }

        /// <summary>
        /// Clears the selection first, unless multi-row selection is on. Then it selects the
        /// current row only when asked to override or in read-only browse mode. With no current row
        /// (index below zero), nothing changes.
        /// </summary>
        private void SelectCurrentRow(bool i_bOverrideBrowser)
        {
            if (this.CurrentRowIndex < 0)
            {
                return;
            }

            UnSelectRow();

            if (i_bOverrideBrowser || (m_bBrowser && this.ReadOnly))
            {
                this.Select(this.CurrentRowIndex);
            }
        }

        /// <summary>
        /// ResetSelection runs first, then every non-detached row still reported as selected is
        /// unselected one at a time. Detached rows, such as a new row still being added, are
        /// skipped.
        /// </summary>
        private void UnSelectRow()
        {
            //bug transformacyjny konwersji C++
            if (this.m_bMultiRowSelect)
            {
                return;
            }

            ResetSelection();

            if(this.BindingContext ==  null) 
            {
                return;
            }
            CurrencyManager cmCurrencyManager = GetCurrencyManager();

            if (cmCurrencyManager == null || cmCurrencyManager.List == null)
            {
                return;
            }

            int nCount = cmCurrencyManager.List.Count;

            for (int i = 0; i < nCount; i++)
            {
                DataRowView drCurrentRow = (DataRowView)cmCurrencyManager.List[i];

                if (drCurrentRow.Row.RowState == DataRowState.Detached)
                {
                    continue;
                }

                if (this.IsSelected(i))
                {
                    this.UnSelect(i);
                }
            }
        }

        /// <summary>
        /// The custom menu is built once, and its quick search, sort and select-all items are wired
        /// to this grid's handlers.
        /// </summary>
        private void InitContextMenu()
        {
            m_mnuEmptyContextMenu = this.ContextMenu;
            m_mnuContextMenu = new CDataGridCoreContextMenu();

            CDataGridCoreContextMenu contextmenu = (CDataGridCoreContextMenu)this.m_mnuContextMenu;
            contextmenu.p_delQuickSearch += new CDataGridCoreContextMenu.DQuickSearchFormPopUpActivatedHandler(OnQuickSearchFormPopUpActivated);
            contextmenu.p_delSortOrderChanged += new CDataGridCoreContextMenu.DSortOrderChangeActivatedHandler(OnSortOrderChanged);
            contextmenu.p_delSelectAll_InsertColumn += new System.EventHandler(OnMenu_p_delSelectAll_InsertColumn);
            contextmenu.p_delUnSelectAll_InsertColumn += new System.EventHandler(OnMenu_p_delUnSelectAll_InsertColumn);
        }

        /// <summary>
        /// Restores the saved menu only if the custom one is installed, so a menu assigned
        /// elsewhere stays in place.
        /// </summary>
        private void DisableContextMenu()
        {
            if (this.ContextMenu == this.m_mnuContextMenu)
            {
                this.ContextMenu = this.m_mnuEmptyContextMenu;
            }
        }

        private void EnableContextMenu()
        {
            this.ContextMenu = this.m_mnuContextMenu;
            if (m_delContextMenuEnabled != null)
            {
                m_delContextMenuEnabled(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opens quick search for the column under the last mouse press and places the form at that
        /// point in screen coordinates. Columns without a mapping name or header text are ignored.
        /// </summary>
        protected void OnQuickSearchFormPopUpActivated(object i_oSender, EventArgs i_oArgs)
        {
            string sColumn = this.GetCurrentColumn();

            if (CStringExt.IsNullOrEmpty(sColumn))
            {
                return; //nie zdefiniowano kolumny!
            }

            string sColumnHeaderText = GetCurrentColumnHeaderText();
            if (CStringExt.IsNullOrEmpty(sColumnHeaderText))
            {
                return;
            }

            this.ShowQuickSearchForm(sColumn, sColumnHeaderText, this.PointToScreen(m_oDataGridHitPoint));
        }

        /// <summary>
        /// Handler wired to the form's search callback, and also called by SearchNext with
        /// i_bSearchNext set. The steps run in this order: clear the selection, optionally sort the
        /// column, notify Changing, search, move the position, notify Changed, highlight again. An
        /// empty list stops after Changing, so Changed is not raised.
        /// </summary>
        protected void OnQuickSearchTextChanged(object i_oSender, string i_sColumn,
                                                                             string i_sQuickSearchText, bool i_bSearchNext,
                                                                             EventArgs i_oArgs)
        {
            CUfxAssert.StringNotEmpty(i_sColumn);
            CUfxAssert.IsNotNull(m_frmQuickSearchForm);
            CUfxAssert.IsNotNull(m_oMessageChannel);

            this.UnSelectRow();

            if (CDataGridCore.sm_bSortBeforeQuickSearch)
            {
                this.ChangeSortOrder(i_sColumn, true);
            }

            if (m_delQuickSearchTextChanging != null)
            {
                m_delQuickSearchTextChanging(this, i_sColumn, i_sQuickSearchText, EventArgs.Empty);
            }

            CurrencyManager cmCurrencyManager = GetCurrencyManager();

            if (cmCurrencyManager == null || cmCurrencyManager.Count < 1)
            {
                return;
            }

            // The search starts from the position before it moves. With search-next, the current
            // row itself is skipped.
            int nCurrentPosition = cmCurrencyManager.Position;
            int nElementIndex = this.FindElement(i_sColumn, i_sQuickSearchText, nCurrentPosition,
                                                                 m_frmQuickSearchForm.p_bSearchUp, i_bSearchNext);

            bool bElementFound = (nElementIndex >= 0);

            //jesli wyszukiwania od aktualnego nie powiodlo na, zapytaj czy wyszukac wszystkie
            if (!bElementFound && i_bSearchNext)
            {
                // When a search-next finds nothing past the current row, the user is asked through
                // the message channel whether to search everything. The question text depends on
                // the search direction. A Yes repeats the search from the last or the first row.
                CControlsResourceManager controlsRM = new CControlsResourceManager();
                string sMessageResource = m_frmQuickSearchForm.p_bSearchUp ? "IDS_CDataGridCore_Msg_NoResults_SearchAll_Confirm_Up" : "IDS_CDataGridCore_Msg_NoResults_SearchAll_Confirm_Down"; 
                CMessage_Question msgConfirmSearchAll =
                    new CMessage_Question_Application(controlsRM.GetResourceString("IDS_CDataGridCore_Msg_NoResults_SearchAll_Confirm_Caption"),
                                                            controlsRM.GetResourceString(sMessageResource),
                                                            "", false);

                if (m_oMessageChannel.ShowMessage(msgConfirmSearchAll) == EMessageResponse.Yes)
                {
                    nElementIndex = this.FindElement(i_sColumn, i_sQuickSearchText, nCurrentPosition,
                                                                        m_frmQuickSearchForm.p_bSearchUp, false);
                    bElementFound = (nElementIndex >= 0);
                }
            }

            if (bElementFound)
            {
                CUfxAssert.Assert(nElementIndex >= 0, "OnQuickSearchTextChanged(): nElementIndex >= 0");
                CUfxAssert.Assert(nElementIndex <= cmCurrencyManager.Count, "OnQuickSearchTextChanged(): nElementIndex < cmCurrencyManager.Count");

                if (nElementIndex >= 0 && nElementIndex < cmCurrencyManager.Count)
                {
                    // EndCurrentEdit commits any pending edit in the row being left before the
                    // position moves.
                    cmCurrencyManager.EndCurrentEdit();
                    cmCurrencyManager.Position = nElementIndex;
                }
            }

            if (this.m_delQuickSearchTextChanged != null)
            {
                this.m_delQuickSearchTextChanged(this, i_sColumn, i_sQuickSearchText, EventArgs.Empty);
            }

            this.SelectCurrentRow(false);
        }

        /// <summary>
        /// Context menu sort path, using the column from the last mouse press on a header. Unlike
        /// the hot-key path, it also stores the sort string in m_sCurrentSortExpression.
        /// </summary>
        protected void OnSortOrderChanged(object i_oSender, bool i_bAscending, EventArgs i_oArgs)
        {
            UnSelectRow();
            string sColumn = GetCurrentColumn();

            if (CStringExt.IsNullOrEmpty(sColumn))
            {
                return;
            }

            if (m_delSortOrderChanging != null)
            {
                this.m_delSortOrderChanging(this, sColumn, i_bAscending, EventArgs.Empty);
            }

            m_sCurrentSortExpression = GetSortExpression(sColumn, i_bAscending);
            this.ChangeSortExpression(m_sCurrentSortExpression);

            if (this.m_delSortOrderChanged != null)
            {
                this.m_delSortOrderChanged(this, sColumn, i_bAscending, EventArgs.Empty);
            }
            SelectCurrentRow(false);
        }
        #region ActiveX exposed atributes
        internal string p_sCurrentSortExpression
        {
            get
            {
                return m_sCurrentSortExpression;
            }
            set
            {
                m_sCurrentSortExpression = value;
            }
        }
        #endregion

        /// <summary>
        /// Builds a DataView.Sort string: ("Name", false) gives "Name DESC". The column name is
        /// inserted exactly as given.
        /// </summary>
        private static string GetSortExpression(string i_sColumn, bool i_bAscending)
        {
            StringBuilder sbSortExpr = new StringBuilder(200);
            sbSortExpr.Append(i_sColumn);
            sbSortExpr.Append(" ");
            if (i_bAscending)
            {
                sbSortExpr.Append(def_sSortAscending);
            }
            else
            {
                sbSortExpr.Append(def_sSortDescending);
            }
            return sbSortExpr.ToString();
        }

        /// <summary>
        /// Does nothing without a data source. Assigning the sort reorders the shown view, so row
        /// indexes refer to different rows afterwards.
        /// </summary>
        internal void ChangeSortExpression(string i_sSortExpression)
        {
            DataView dvDataSource = this.GetDefaultDataSourceView();

            if (dvDataSource == null)
            {
                return;
            }
            dvDataSource.Sort = i_sSortExpression;
        }

        /// <summary>
        /// Reads the column from the last recorded mouse hit, not from CurrentCell. A hit outside
        /// every column gives null.
        /// </summary>
        internal string GetCurrentColumn()
        {
            int nColumn = this.m_oDataGridHitInfo.Column;

            if (nColumn < 0)
            {
                return null;
            }

            CUfxAssert.IsNotNull(TableStyles[0]);
            CUfxAssert.Assert(TableStyles[0].GridColumnStyles.Count > nColumn,
                              "CDataGridCore.GetCurrentColumn(): this.TableStyles[0].GridColumnStyles.Count > nColumnNumber");

            string sColumn = null;
            if (TableStyles[0] != null && TableStyles[0].GridColumnStyles.Count > nColumn)
            {
                sColumn = TableStyles[0].GridColumnStyles[nColumn].MappingName;
            }
            return sColumn;
        }

        private string GetCurrentColumnHeaderText()
        {
            int nColumn = this.m_oDataGridHitInfo.Column;
            if (nColumn < 0)
            {
                return null;
            }

            CUfxAssert.IsNotNull(this.TableStyles[0]);
            CUfxAssert.Assert(TableStyles[0].GridColumnStyles.Count > nColumn,
                              "CDataGridCore.GetCurrentColumn(): this.TableStyles[0].GridColumnStyles.Count > nColumnNumber");

            string sColumn = null;

            if (this.TableStyles[0] != null && this.TableStyles[0].GridColumnStyles.Count > nColumn)
            {
                sColumn = this.TableStyles[0].GridColumnStyles[nColumn].HeaderText;
            }
            return sColumn;
        }

        /// <summary>
        /// ShowDialog blocks until the form closes, so p_bIsQuickSearchFormOpen is true only for
        /// that time. The form is placed at the given screen point on every call.
        /// </summary>
        private void ShowQuickSearchForm(string i_sColumn, string i_sColumnHeaderText, Point i_oPosition)
        {
            if (m_frmQuickSearchForm == null)
            {
                m_frmQuickSearchForm = new CQuickSearchFrom(i_sColumn, i_sColumnHeaderText);
                m_frmQuickSearchForm.p_delQuickSearch += new CQuickSearchFrom.DQuickSearchTextChangedHandler(OnQuickSearchTextChanged);
            }
            else
            {
                m_frmQuickSearchForm.UpdateSearchColumnParams(i_sColumn, i_sColumnHeaderText);
            }
            m_frmQuickSearchForm.Location = i_oPosition;
            m_bIsQuickSearchFormOpen = true;
            m_frmQuickSearchForm.ShowDialog(this);
            m_bIsQuickSearchFormOpen = false;
        }

        /// <summary>
        /// A DataSet source needs DataMember to name a table, whose DefaultView is used. A
        /// DataTable gives its DefaultView, and a DataView is used as it is. Any other source type
        /// is reported as impossible, and null is returned.
        /// </summary>
        internal DataView GetDefaultDataSourceView()
        {
            DataView oView = null;

            if (DataSource == null)
            {
                return null;
            }

            CUfxAssert.IsNotNull(DataSource);

            if (DataSource != null)
            {
                if (DataSource is DataSet)
                {
                    CUfxAssert.StringNotEmpty(DataMember);
                    oView = ((DataSet)DataSource).Tables[DataMember].DefaultView;
                }
                else
                    if (DataSource is DataTable)
                {
                    oView = ((DataTable)DataSource).DefaultView;
                }
                else if (DataSource is DataView)
                {
                    oView = (DataView)DataSource;
                }
                else
                {
                    CUfxAssert.Impossible("CDataGridCore.GetDefaultDataSourceView()");
                }
            }
            return oView;
        }

        /// <summary>
        /// Uses the same type dispatch as GetDefaultDataSourceView but returns the table itself.
        /// For a DataView source, that is the view's table.
        /// </summary>
        internal DataTable GetDataSourceTable()
        {
            DataTable oTable = null;

            if (DataSource == null)
            {
                return null;
            }

            CUfxAssert.IsNotNull(DataSource);
            if (DataSource != null)
            {
                if (DataSource is DataSet)
                {
                    CUfxAssert.StringNotEmpty(DataMember);
                    oTable = ((DataSet)DataSource).Tables[DataMember];
                }
                else if (DataSource is DataTable)
                {
                    oTable = (DataTable)DataSource;
                }
                else
                    if (DataSource is DataView)
                {
                    oTable = ((DataView)DataSource).Table;
                }
                else
                {
                    CUfxAssert.Impossible("CDataGridCore.GetDataSourceTable()");
                }
            }
            return oTable;
        }



        /// <summary>
        /// Empty search text returns 0, which moves quick search to the first row; a missing table
        /// also returns 0. Otherwise a filter is built for the column's type and matched against
        /// the table.
        /// </summary>
        private int FindElement(string i_sColumn, string i_sSearchText, int i_nCurrentPosition,
                     bool i_bSearchUp, bool i_bSearchNext)
        {
            CUfxAssert.StringNotEmpty(i_sColumn);

            if (CStringExt.IsNullOrEmpty(i_sSearchText))
            {
                return 0;
            }

            DataTable dtDataSource = this.GetDataSourceTable();
            if (dtDataSource == null)
            {
                return 0;
            }
            CUfxAssert.Assert(dtDataSource.Columns.Contains(i_sColumn), "FindElement(): dtDataSource.Columns.Contains(i_sColumn)");
            DataColumn dcColumn = dtDataSource.Columns[i_sColumn];
            string sFilter = GetQuickSearchFilter(dcColumn, i_sSearchText);
            return GetFirstMatchingRowIndex(dtDataSource, sFilter,
                                                         i_nCurrentPosition, i_bSearchUp, i_bSearchNext);
        }

        /// <summary>
        /// String columns match by prefix, with single quotes doubled: column Name with text O'Br
        /// gives Name LIKE 'O''Br%'. DateTime columns compare for equality with the quoted text.
        /// Int16, Int32 and other types append the text unquoted after '='.
        /// </summary>
        private static string GetQuickSearchFilter(DataColumn i_dcColumn, string i_sSearchText)
        {
            CUfxAssert.IsNotNull(i_dcColumn);
            if (i_dcColumn == null)
            {
                return "";
            }

            StringBuilder sbELement = new StringBuilder(100);

            switch (i_dcColumn.DataType.ToString())
            {
                case "System.String":
                {
                    sbELement.Append(i_dcColumn.ColumnName);
                    sbELement.Append(" LIKE '");
                    sbELement.Append(i_sSearchText.Replace("'", "''"));
                    sbELement.Append("%'");
                    break;
                }
                case "System.DateTime":
                {
                    sbELement.Append(i_dcColumn.ColumnName);
                    sbELement.Append("='");
                    sbELement.Append(i_sSearchText.Replace("'", "''"));
                    sbELement.Append("'");
                    break;
                }
                // The culture's decimal separator is replaced in the search text. With ',' as the
                // separator, ',5' becomes '0.5', '12,' becomes '12' and '12,5' becomes '12.5'. If
                // reading the culture fails, ',' is assumed.
                case ("System.Decimal"):
                {
                    sbELement.Append(i_dcColumn.ColumnName);
                    sbELement.Append("=");

                    if (i_sSearchText.Length > 0)
                    {
                        string sSeparator = ",";

                        try
                        {
                            sSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        }
                        catch (System.Exception)
                        { }

                        int nPosition = i_sSearchText.IndexOf(sSeparator);

                        if (nPosition >= 0)
                        {
                            int nLength = i_sSearchText.Length;
                            string sNewSeparator = null;

                            if (nPosition == 0)
                            {
                                sNewSeparator = "0.";
                            }
                            else if (nPosition == nLength - 1)
                            {
                                sNewSeparator = "";
                            }
                            else
                            {
                                sNewSeparator = ".";
                            }
                            i_sSearchText = i_sSearchText.Replace(sSeparator, sNewSeparator);
                        }
                    }
                    sbELement.Append(i_sSearchText);
                    break;
                }
                case "System.Int16":
                {
                    sbELement.Append(i_dcColumn.ColumnName);
                    sbELement.Append("=");
                    sbELement.Append(i_sSearchText);
                    break;
                }
                case "System.Int32":
                {
                    sbELement.Append(i_dcColumn.ColumnName);
                    sbELement.Append("=");
                    sbELement.Append(i_sSearchText);
                    break;
                }
                default:
                {
                    sbELement.Append(i_dcColumn.ColumnName);
                    sbELement.Append("=");
                    sbELement.Append(i_sSearchText);
                    break;
                }
            }
            return sbELement.ToString();
        }

        /// <summary>
        /// Text that cannot be parsed or evaluated for the column, such as letters in an integer
        /// column, makes Select throw. Both exception types are caught and the result is -1.
        /// Matches are then mapped to view indexes by walking the default view, so the result
        /// follows the displayed sort order.
        /// </summary>
        private int GetFirstMatchingRowIndex(DataTable i_dtDataSource, string i_sFilter, int i_nCurrentPosition,
                                                     bool i_bSearchUp, bool i_bSearchNext)
        {
            CUfxAssert.IsNotNull(i_dtDataSource);
            CUfxAssert.StringNotEmpty(i_sFilter);

            DataRow[] matchingRows = null;
            try
            {
                matchingRows = i_dtDataSource.Select(i_sFilter);
            }
            catch (System.Data.SyntaxErrorException)
            {
                // niepoprawne wyszukianie np liczby nie __ wpisane w tekscie wyszukania
            }
            catch (System.Data.EvaluateException)
            {
            }
            int nElementIndex = -1;
            if (matchingRows != null && matchingRows.Length > 0)
            {
                DataView dvDefaultView = this.GetDefaultDataSourceView();
                CUfxAssert.IsNotNull(dvDefaultView);

                if (dvDefaultView != null)
                {
                    bool bHitFound = false;
                    int nIndex;
                    if (i_bSearchNext)
                    {
                        // Search-next starts one row past the current position in the search
                        // direction. A fresh search starts at the last row when searching up and
                        // at row 0 otherwise. For example, position 3 searching down checks 4, 5
                        // and so on; searching up from position 0 starts at -1 and finds nothing.
                        nIndex = i_bSearchUp ? i_nCurrentPosition - 1 : i_nCurrentPosition + 1;
                    }
                    else
                    {
                        nIndex = i_bSearchUp ? dvDefaultView.Count - 1 : 0;
                    }
                    // Each view row is compared by reference with every matching row, and the
                    // first view index whose DataRow is in the match set wins. The walk stops at
                    // either end of the view without wrapping.
                    while (nIndex < dvDefaultView.Count && nIndex > -1)
                    {
                        for (int nRecord = 0; nRecord < matchingRows.Length; nRecord++)
                        {
                            if (dvDefaultView[nIndex].Row == matchingRows[nRecord])
                            {
                                nElementIndex = nIndex;
                                bHitFound = true;
                                break;
                            }
                        }
                        if (bHitFound)
                        {
                            break;
                        }

                        if (i_bSearchUp)
                        {
                            nIndex--;
                        }
                        else
                        {
                            nIndex++;
                        }
                    }
                }
            }
            return nElementIndex;
        }

        /// <summary>
        /// Number of items in the bound list as the binding manager sees it. PageDown and End clamp
        /// to this count minus one.
        /// </summary>
        private int GetRowsCount()
        {
            return this.BindingContext[DataSource, DataMember].Count;
        }

        /// <summary>
        /// The checks run in order: the grid must be editable, deletion must be allowed, there must
        /// be a current position and the row state must pass the filter. Only then is the external
        /// condition consulted.
        /// </summary>
        private void DeleteCurrentRow()
        {
            if (this.ReadOnly)
            {
                return;
            }


            if (!m_bAllowDelete)
            {
                return;
            }

            CurrencyManager cmManager = this.GetCurrencyManager();
            if (cmManager == null || cmManager.Position < 0)
            {
                return;
            }

            CUfxAssert.IsNotNull(cmManager.Current);
            DataRowView drCurrentRow = (DataRowView)cmManager.Current;

            if (!IsCurrentRowDeleteFilterConditionFulfilled(drCurrentRow.Row))
            {
                return;
            }

            if (m_delExternalDeleteCondition == null
               || (m_delExternalDeleteCondition != null && m_delExternalDeleteCondition(this, drCurrentRow.Row, EventArgs.Empty)))
            {
                drCurrentRow.Delete();
            }

            if (m_delOnDeleteCurrentRow != null)
            {
                m_delOnDeleteCurrentRow(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each DataRowState is a single flag, so OR-ing it into the mask leaves the mask unchanged
        /// only if the flag is already in it. With mask Added|Modified, a Modified row passes and
        /// an Unchanged row does not. A mask of zero lets every row pass.
        /// </summary>
        private bool IsCurrentRowDeleteFilterConditionFulfilled(DataRow i_drCurrentRow)
        {
            CUfxAssert.IsNotNull(i_drCurrentRow);
            bool bCondition = false;

            if ((m_eRowDeleteFilter_RowState == 0)
           || ((i_drCurrentRow.RowState
            | m_eRowDeleteFilter_RowState) == m_eRowDeleteFilter_RowState))
            {
                bCondition = true;
            }

            return bCondition;
        }

        /// <summary>
        /// Returns the first table style as CDataGridTableStyleEx, asserting that it exists and has
        /// that type. The forwarding interface members depend on this.
        /// </summary>
        private CDataGridTableStyleEx GetDataGridTableStyleEx()
        {
            DataGridTableStyle dgGridStyle = TableStyles[0];
            CUfxAssert.IsNotNull(dgGridStyle);
            CDataGridTableStyleEx dgGridStyleEx = dgGridStyle as CDataGridTableStyleEx;
            CUfxAssert.IsNotNull(dgGridStyleEx);
            return dgGridStyleEx;
        }

        /// <summary>
        /// Returns false when there is no binding context, no list or an empty list. Otherwise it
        /// reports whether the row of CurrentCell is selected.
        /// </summary>
        private bool IsCurrentRowSelected()
        {
            if(this.BindingContext ==  null) 
            {
                return false;
            }
            CurrencyManager cmCurrencyManager = this.GetCurrencyManager();

            if (cmCurrencyManager == null)
            {
                return false;
            }

            if (cmCurrencyManager.List == null)
            {
                return false;
            }

            if (cmCurrencyManager.List.Count == 0)
            {
                return false;
            }

            CUfxAssert.IsNotNull(this.CurrentCell);
            int nCurrentRow = this.CurrentCell.RowNumber;

            return this.IsSelected(nCurrentRow);
        }

        /// <summary>
        /// Returns null when the custom menu was not created or is not a CDataGridCoreContextMenu;
        /// each caller of this method checks for null.
        /// </summary>
        private CDataGridCoreContextMenu GetContextMenu()
        {
            if (m_mnuContextMenu == null)
            {
                return null;
            }

            return this.m_mnuContextMenu as CDataGridCoreContextMenu;
        }

        /// <summary>
        /// Returns null when there are no styles or no columns. Otherwise it indexes TableStyles[0]
        /// by the current column number.
        /// </summary>
        private DataGridColumnStyle GetCurrentColumnStyle()
        {
            if (this.TableStyles.Count == 0 || TableStyles[0].GridColumnStyles.Count == 0)
            {
                return null;
            }

            CUfxAssert.Assert(TableStyles[0].GridColumnStyles.Count > CurrentCell.ColumnNumber,
                              "GetCurrentColumn() this.TableStyles[0].GridColumnStyles.Count > this.CurrentCell.ColumnNumber");

            return TableStyles[0].GridColumnStyles[CurrentCell.ColumnNumber];
        }

        /// <summary>
        /// Returns null for an index at or past the column count, so OnMouseDown ignores clicks
        /// beyond the styled columns.
        /// </summary>
        private DataGridColumnStyle GetColumnStyle(int i_nColumn)
        {
            if (TableStyles == null)
            {
                return null;
            }

            if (TableStyles.Count == 0)
            {
                return null;
            }

            if (!(TableStyles[0].GridColumnStyles.Count > i_nColumn))
            {
                return null;
            }

            CUfxAssert.Assert(TableStyles[0].GridColumnStyles.Count > i_nColumn,
                              "GetColumnStyle() this.TableStyles[0].GridColumnStyles.Count > i_nColumn");
            return TableStyles[0].GridColumnStyles[i_nColumn];

        }

        /// <summary>
        /// Always returns true, so a right-click on any column header installs the custom menu.
        /// </summary>
        private static bool ShouldEnableContextMenu()
        {
            return true;
        }

        /// <summary>
        /// Passes the menu item on as this grid's own event, with the grid as sender.
        /// </summary>
        private void OnMenu_p_delSelectAll_InsertColumn(object i_oSender, EventArgs i_oArgs)
        {
            if (m_delSelectAll_InsertColumn != null)
            {
                m_delSelectAll_InsertColumn(this, EventArgs.Empty);
            }
        }

        private void OnMenu_p_delUnSelectAll_InsertColumn(object i_oSender, EventArgs i_oArgs)
        {
            if (m_delUnSelectAll_InsertColumn != null)
            {
                m_delUnSelectAll_InsertColumn(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns true when the Tab or Shift+Tab was handled here, and false to leave the key to
        /// the base grid. Forward movement goes to the next editable column or wraps to column 0 of
        /// the next row. Backward movement goes to the previous editable column or wraps to the
        /// last column of the previous row.
        /// </summary>
        private bool HandleKeyPressed_Tab(bool i_bShift)
        {
            CUfxAssert.IsNotNull(TableStyles);
            CUfxAssert.Assert(TableStyles.Count >= 0, "HandleKeyPressed_Tab() Brak przyisanego stylu!");
            int nCurrentRow = this.CurrentCell.RowNumber;
            int nCurrentColumn = this.CurrentCell.ColumnNumber;
            int nLastTableStyleColumnIndex = TableStyles[0].GridColumnStyles.Count - 1;
            CUfxAssert.IsNotNegative(nLastTableStyleColumnIndex);

            CurrencyManager cmCurrencyManager = this.GetCurrencyManager();

            if (cmCurrencyManager == null || cmCurrencyManager.Count == 0)
            {
                return false;
            }

            // Shift+Tab in the first cell, meaning row 0 or any row while the lock is on, is left
            // to the base grid.
            if (((nCurrentRow == 0) || m_bLockPositionOnCurrentRow) && (nCurrentColumn == 0) && i_bShift == true)
            {
                return false;
            }

            int nOldColumn = nCurrentColumn;
            // Focus is taken back from any editing control. If the grid still lacks focus, the key
            // counts as handled and the cell does not move.
            this.Focus();

            if (this.Focused == false) //focus się nie zmienił
            {
                return true;
            }

            if (!i_bShift)
            {
                // With five columns (last index 4), Tab in column 1 asks
                // GetNextColumnNumber_Forward for the next column. Tab in column 4 moves to the
                // next row at column 0.
                if (nLastTableStyleColumnIndex - CurrentCell.ColumnNumber > 0)
                {
                    nCurrentRow = this.CurrentCell.RowNumber;
                    nCurrentColumn = GetNextColumnNumber_Forward(false);
                }
                else
                {
                    nCurrentRow = this.CurrentCell.RowNumber + 1;
                    nCurrentColumn = 0;
                }
            }
            else
            {
                if (CurrentCell.ColumnNumber > 0)
                {
                    nCurrentRow = CurrentCell.RowNumber;
                    nCurrentColumn = GetNextColumnNumber_Backward(false);
                }
                else
                {
                    if (nCurrentRow > 0)
                    {
                        nCurrentRow = this.CurrentCell.RowNumber - 1;
                        nCurrentColumn = nLastTableStyleColumnIndex;
                    }
                }
            }

            // Wrapping from the last column into the next row gets extra checks. If the current
            // row is a detached new row and the view allows new rows, the key is left to the base
            // grid.
            if (nCurrentColumn == 0 && nOldColumn == nLastTableStyleColumnIndex && !i_bShift) //po wciśnięciu tab przechodzimy do początku
            {
                //czy obecny wiersz
                DataRow drCurrentRow = GetCurrentRow();
                DataView dvDefaultView = GetDefaultDataSourceView();

                if (dvDefaultView == null)
                {
                    return true;    //brak źródła danych
                }

                //czy wiersz jest wiersze dodawany na podstawie nowego wiersza
                if (drCurrentRow != null && drCurrentRow.RowState == DataRowState.Detached && dvDefaultView.AllowNew)
                {
                    return false; //kursor powinien byc wewątrz przy wierszu do dodania
                }

                if ((this.ReadOnly) || !dvDefaultView.AllowNew)
                {
                    // When the grid is read-only or the view allows no new rows, some moves are
                    // refused and the key goes to the base grid. Moving past the last row is
                    // refused: with 10 rows, leaving row 9 gives row 10, which equals the count.
                    // Leaving a locked row is refused as well.
                    if (cmCurrencyManager.Count == nCurrentRow)
                    {
                        return false;
                    }

                    if (m_bLockPositionOnCurrentRow)
                    {
                        return false;
                    }
                }
            }

            this.CurrentCell = new DataGridCell(nCurrentRow, nCurrentColumn);
            return true;
        }

        /// <summary>
        /// A read-only grid simply moves one column right. Otherwise the first later column whose
        /// ReadOnly equals the argument is chosen. For example, with column 2 read-only and column
        /// 3 editable, the search from column 1 gives 3. If no column matches, the result is still
        /// the current column plus one.
        /// </summary>
        private int GetNextColumnNumber_Forward(bool i_bReadOnly)
        {
            int nCurrentColumn = CurrentCell.ColumnNumber;

            if (this.ReadOnly)
            {
                return nCurrentColumn + 1;
            }

            for (int i = nCurrentColumn + 1; i < TableStyles[0].GridColumnStyles.Count; i++)
            {
                IDataGridColumnStyleCommon dgColumn = TableStyles[0].GridColumnStyles[i] as IDataGridColumnStyleCommon;

                if (dgColumn == null)
                {
                    CUfxAssert.Impossible("TableStyles[0].GridColumnStyles[i] as IDataGridColumnStyleCommon == null");
                }
                else if (dgColumn.ReadOnly == i_bReadOnly)
                {
                    return i;
                }
            }

            return nCurrentColumn + 1;
        }

        /// <summary>
        /// Mirror of the forward search. It moves one column left on a read-only grid, otherwise to
        /// the nearest earlier matching column, and falls back to the current column minus one.
        /// </summary>
        private int GetNextColumnNumber_Backward(bool i_bReadOnly)
        {
            int nCurrentColumn = CurrentCell.ColumnNumber;

            if (this.ReadOnly)
            {
                return nCurrentColumn - 1;
            }

            for (int i = nCurrentColumn - 1; i >= 0; i--)
            {
                IDataGridColumnStyleCommon dgColumn = TableStyles[0].GridColumnStyles[i] as IDataGridColumnStyleCommon;

                if (dgColumn == null)
                {
                    CUfxAssert.Impossible("TableStyles[0].GridColumnStyles[i] as IDataGridColumnStyleCommon == null");
                }
                else if (dgColumn.ReadOnly == i_bReadOnly)
                {
                    return i;
                }
            }

            return nCurrentColumn - 1;
        }

        /// <summary>
        /// The column must have a style and a header, and must be fully in view. With first visible
        /// column 2 and four visible columns, only columns 2 to 5 open the form.
        /// </summary>
        private void ActivateQuickSearchForm(int i_nColumn)
        {
            string sColumn, sHeader;

            if (!GetColumn(i_nColumn, out sColumn, out sHeader))
            {
                return;
            }

            if (CStringExt.IsNullOrEmpty(sHeader))
            {
                return; //nie zdefiniowano kolumny!
            }

            int nFirstVisibleColumn = this.FirstVisibleColumn;

            if (nFirstVisibleColumn > i_nColumn)
            {
                return;
            }

            int nVisibleColumnCount = this.VisibleColumnCount;

            if (nFirstVisibleColumn + nVisibleColumnCount <= i_nColumn)
            {
                return;
            }

            Point oPoint = GetQuickSearchFormLocation(i_nColumn);
            this.ShowQuickSearchForm(sColumn, sHeader, oPoint);
        }

        /// <summary>
        /// F3 repeats the last search from the current position, using the column and text still
        /// held by the form. Before the first quick search, nothing happens.
        /// </summary>
        private void SearchNext()
        {
            if (m_frmQuickSearchForm == null)
            {
                return;
            }
            this.OnQuickSearchTextChanged(this, this.m_frmQuickSearchForm.p_sColumn,
                                          this.m_frmQuickSearchForm.p_sSearchText, true, EventArgs.Empty);
        }

        /// <summary>
        /// Returns false, with both outputs null, for a negative index, missing styles or an index
        /// at or past the column count.
        /// </summary>
        private bool GetColumn(int i_nColumn, out string o_sColumn, out string o_sHeader)
        {
            o_sColumn = null;
            o_sHeader = null;

            if (TableStyles == null)
            {
                return false;
            }

            if (TableStyles.Count == 0)
            {
                return false;
            }

            if (i_nColumn < 0)
            {
                return false;
            }

            if (!(TableStyles[0].GridColumnStyles.Count > i_nColumn))
            {
                return false;
            }

            o_sColumn = TableStyles[0].GridColumnStyles[i_nColumn].MappingName;
            o_sHeader = TableStyles[0].GridColumnStyles[i_nColumn].HeaderText;
            return true;
        }

        /// <summary>
        /// Starts at the grid's screen origin plus the row header width and adds the widths of the
        /// visible columns before the target. For example, a grid at (200, 300) with a 40-pixel row
        /// header and target column 2 after widths 80 and 60 gives x = 380.
        /// </summary>
        private Point GetQuickSearchFormLocation(int i_nColumn)
        {
            Point pCoords = this.PointToScreen(Point.Empty);

            int nTop = pCoords.Y;
            int nLeft = pCoords.X + this.RowHeaderWidth;

            if (i_nColumn - this.FirstVisibleColumn > 0)
            {
                for (int i = this.FirstVisibleColumn; i < i_nColumn; i++)
                {
                    nLeft += TableStyles[0].GridColumnStyles[i].Width;
                }

                // The scrollbar value minus the widths of the columns hidden to the left is the
                // part of the first visible column scrolled out of view. For example, a value of
                // 130 with 100 pixels hidden gives 30, which is subtracted from x. This step runs
                // only when the target is not the first visible column.
                int nScroll = this.HorizScrollBar.Value;

                for (int i = 0; i < this.FirstVisibleColumn; i++)
                {
                    nScroll -= TableStyles[0].GridColumnStyles[i].Width;
                }

                if (nScroll > 0)
                {
                    nLeft -= nScroll;
                }
            }
            // The form is raised by 88 pixels when the top is below that, so a top of 300 becomes
            // 212. An x that falls below zero is set to 5.
            if (nTop > 88) //wyrownanie tj postaramy sie by zawsze trafiał nad naglowek
            {
                nTop -= 88;
            }
            if (nLeft < 0)
            {
                nLeft = 5;
            }

            return new Point(nLeft, nTop);

        }

        /// <summary>
        /// Hot-key path. An index without a column style does nothing beyond clearing the
        /// selection.
        /// </summary>
        private void ChangeSortOrder(int i_nColumn, bool i_bAscending)
        {
            UnSelectRow();
            string sColumn, sHeader;
            if (!GetColumn(i_nColumn, out sColumn, out sHeader))
            {
                return;
            }
            else
            {
                this.ChangeSortOrder(sColumn, i_bAscending);
            }
        }

        /// <summary>
        /// Shared by the hot keys and by quick search's sort-before-search option. It raises the
        /// same Changing and Changed callbacks as the menu path but does not store the expression
        /// in m_sCurrentSortExpression.
        /// </summary>
        private void ChangeSortOrder(string i_sColumn, bool i_bAscending)
        {
            UnSelectRow();
            CUfxAssert.StringNotEmpty(i_sColumn);

            if (this.m_delSortOrderChanging != null)
            {
                this.m_delSortOrderChanging(this, i_sColumn, i_bAscending, EventArgs.Empty);
            }

            this.ChangeSortExpression(GetSortExpression(i_sColumn, i_bAscending));

            if (this.m_delSortOrderChanged != null)
            {
                m_delSortOrderChanged(this, i_sColumn, i_bAscending, EventArgs.Empty);
            }
            SelectCurrentRow(false);
        }

        /// <summary>
        /// Looks up the binding manager for DataSource and DataMember in the grid's binding
        /// context. The result is expected to be a CurrencyManager, which list sources such as
        /// DataView provide.
        /// </summary>
        private CurrencyManager GetCurrencyManager()
        {
            BindingManagerBase oManager = this.BindingContext[DataSource, DataMember];
            CUfxAssert.IsNotNull(oManager);
            CurrencyManager oCurrencyManager = oManager as CurrencyManager;
            CUfxAssert.IsNotNull(oCurrencyManager);
            return oCurrencyManager;
        }

        #region Inner Atributes

        internal ScrollBar p_oHorizontalScrollBar
        {
            get
            {
                return this.HorizScrollBar;
            }
        }
        internal ScrollBar p_oVerticalScrollBar
        {
            get
            {
                return this.VertScrollBar;
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// The quick search delegates are single slots set through properties. The sort delegates
        /// back multicast events. The select-all delegates keep one handler each.
        /// </summary>
        private DQuickSearchTextChangedHandler m_delQuickSearchTextChanged = null;
        private DQuickSearchTextChangingHandler m_delQuickSearchTextChanging = null;
        private DSortOrderChangedHandler m_delSortOrderChanged = null;
        private DSortOrderChangingHandler m_delSortOrderChanging = null;
        private EventHandler m_delSelectAll_InsertColumn = null;
        private EventHandler m_delUnSelectAll_InsertColumn = null;
        #endregion
        #region Inner Data Members (attributes)
        /// <summary>
        /// m_mnuContextMenu is the custom sort and search menu. m_mnuEmptyContextMenu is whatever
        /// menu the grid had at construction, and DisableContextMenu restores it.
        /// </summary>
        private ContextMenu m_mnuContextMenu;
        private ContextMenu m_mnuEmptyContextMenu;
        private bool m_bAllowDelete = false;
        /// <summary>
        /// True only while SetNoCurrentCell is sending its messages.
        /// </summary>
        private bool m_bSetNoCurrentCellMouseClick = false;
        /// <summary>
        /// Time of the last press, shared by OnMouseDown and DataGridTextFieldMouseDown to detect a
        /// double click. It keeps the default DateTime value until the first press.
        /// </summary>
        private DateTime m_dtMouseDownTime;
        private DataRow m_drCurrentRepaintedRow = null;
        /// <summary>
        /// Reentry guard for OnCurrentCellChanged.
        /// </summary>
        private bool m_bDisableCurrentCellChanged = false;
        /// <summary>
        /// Set by the context menu sort and by p_sCurrentSortExpression. The hot-key and quick
        /// search sorts leave it unchanged.
        /// </summary>
        private string m_sCurrentSortExpression = null;
        #endregion
        #region ActiveX exposed static atributes
        /// <summary>
        /// Static, so it applies to every grid instance at once. When true, each quick search first
        /// sorts its column ascending, which also raises the sort callbacks.
        /// </summary>
        public static bool sm_bSortBeforeQuickSearch;
        #endregion

        #region ActiveX exposed atributes
        private bool m_bIsQuickSearchFormOpen = false;
        /// <summary>
        /// Defaults to true, so handled Tab, Shift+Tab and Return keys are consumed.
        /// </summary>
        private bool m_bDisableExternalKeysHandling = true;
        private EventHandler m_delContextMenuEnabled = null;
        #endregion

        /// <summary>
        /// The single handler behind p_delOnDeleteCurrentRow.
        /// </summary>
        private EventHandler m_delOnDeleteCurrentRow = null;

    }
}
