/*
 * Wraps a CDataGridCore grid in a user control that binds it to a DataTable or DataView taken from
 * an IControlDataSource. The control keeps one table style of column styles and a validator with
 * per-column rules, and it changes its behaviour with a numeric mode. Binding subscribes to the
 * backing table's ColumnChanged, RowChanging and RowChanged events and to a CurrencyManager. Each
 * column change runs insert-column upkeep, a before-validation event, the validator and an
 * after-validation event, guarded against re-entry. In the insert mode a short-typed column is
 * added to the table and acts as a row checkbox. In view-only sort mode, the edit modes freeze the
 * row order through an extra ordinal column, and mode 0 restores the order. Set p_sDataMember
 * before Bind, because binding returns at once while it is empty.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;
using Telviro.Interfaces.Common.CommonControls.Base;
using _INTERFACES_Common = Telviro.Interfaces.Common;

namespace Telviro.Common.CommonControls.Controls {
	/// <summary>
	/// Most interface members forward to m_oStyle, m_dgrGrid, m_oAttribs or m_oValidator. The class
	/// itself holds the binding, mode, sorting and insert-column state that ties these together.
	/// </summary>
	public class CDataGrid: CUserControlBase, IConfigurableControl, IFieldsConfigurableControl, IDictionaryControl, IDependencyCleanableControl, ICommonControl, IValidableControl, IBindableControl, IAtrribConfigurableControl {
        public delegate void DContextMenuPopup(object i_oSender, CDataGridContextMenuPopupEventArgs i_oArgs);
        public delegate void DCurrentPositionChanged(object i_oSender, EventArgs i_oEventArgs);
		/// <summary>
		/// Called with the current column's mapping name when the inner grid asks whether its
		/// context menu is enabled. The returned list goes to the grid's
		/// p_oAdditionalContextMenuItems; with no delegate set, the grid gets null.
		/// </summary>
		public delegate System.Collections.ArrayList DGetAdditionalContextMenuItems(string i_sColumnName);

		/// <summary>
		/// With eSingle, checking a row clears the insert column in every other live row, so at
		/// most one row stays checked. With eUnspecified, several rows may be checked, and it is
		/// the only setting in which select-all acts.
		/// </summary>
		public enum EInsertMode {
			eSingle = 0,
			eUnspecified = 1,
		}

		/// <summary>
		/// These statics are shared by every instance. The constructor reads the selection colours
		/// and the alternate back colour once, so changing them later affects only grids created
		/// afterwards.
		/// </summary>
		public static Color sm_oDefaultSelectionBackColor = SystemColors.ControlLightLight;
		public static Color sm_oDefaultSelectionForeColor = SystemColors.ControlText;
		public static Color sm_oDefaultDataGridBackColor = SystemColors.ControlLightLight;
		public static Color sm_oDefaultDataGridAlternateBackColor = SystemColors.ControlLightLight;
		public static Color sm_oDefaultDataGridGridColor = SystemColors.ControlDark;

		/// <summary>
		/// A header text that starts with this prefix is taken as a resource id, and
		/// ResourceConfiguration_Prv replaces it with the resource string.
		/// </summary>
		public const string def_sDefaultColumnHeaderResourceId = "IDS_LABEL_";

        /// <summary>
        /// Current mode id, starting at 0 and changed through ChangeMode. OnModeChanged handles the
        /// values 0 to 3, and p_bInsertMode compares this field with sm_nInsertMode.
        /// </summary>
        protected int m_nMode;

		/// <summary>
		/// This is the mode id that p_bInsertMode treats as insert mode. It is static, so changing
		/// it moves the insert mode for every grid.
		/// </summary>
		public static int sm_nInsertMode = 3;
		/// <summary>
		/// Name of the short column added in insert mode. The DataColumnChanged events skip changes
		/// to this column, and GetSelectedRows_InsertMode filters on it.
		/// </summary>
		public static string sm_sInsertColumn = "DataGrid_InsertColumn";
		private EInsertMode m_eInsertMode = EInsertMode.eSingle;

		#region Data members added to Columns

		#region InsertMode

		/// <summary>
		/// Static column position passed to SetColumnIndex when the insert column is added. As a
		/// static int it starts at 0 unless something assigns it.
		/// </summary>
		public static int sm_nInsertColumnIndex;
		private bool m_bAllowInsertMode = false;
		private bool m_bInsertColumnAdded = false;
		/// <summary>
		/// Rows that were checked when the insert column was last removed. They are matched by
		/// reference when the column comes back, so rows replaced by a reload are not checked
		/// again.
		/// </summary>
		private DataRow[] m_oSelectedRowsArray;
		/// <summary>
		/// Set while saved checks are written back, so that UpdateInsertColumn does not clear the
		/// other rows in eSingle mode during the restore.
		/// </summary>
		private bool m_bDisableInsertColumnValidation = false;
		private string m_sInsertColumn_HeaderText;

		#endregion InsertMode

        #region SortingInViewOnlyMode

        /// <summary>
        /// Name of the ordinal column that freezes the row order. It also serves as the sort
        /// expression while the order is frozen.
        /// </summary>
        private const string def_sAdditionalSortOrderColumn = "_AdditionalSortColumn_";

        /// <summary>
        /// Sort expression saved when an edit mode freezes the order in view-only sort mode. It is
        /// null again after RestoreSortOrderInfo, and while it is non-empty SetSortingExpression
        /// sorts by the ordinal column.
        /// </summary>
        private string m_sSortOrderStorage;

        #endregion SortingInViewOnlyMode

		#endregion Data members added to Columns

        private Container components;
        private Panel m_pnlTools;
        private CDataGridCore m_dgrGrid;
        private Panel m_pnlGrid;

        /// <summary>
        /// The only table style of this control. Methods that change column styles remove it from
        /// TableStyles and add it again around the change.
        /// </summary>
        private readonly CDataGridTableStyleEx m_oStyle;
        /// <summary>
        /// Column-style snapshot taken on the first ApplyColumnStyles and never rebuilt.
        /// GetConfiguartion, the config form and Configure_Columns use it, so styles added later
        /// are not in it.
        /// </summary>
        private System.Collections.ArrayList m_alStyleList;
        /// <summary>
        /// Obtained from the grid's BindingContext on bind and null while unbound. Row count,
        /// position and current row are read through it.
        /// </summary>
        private CurrencyManager m_cmCurrencyManager;
        private string m_sDataMember;
		private readonly CDataGridAttribContainer m_oAttribs;
		private readonly CDataGridValueValidator m_oValidator;
		/// <summary>
		/// Table behind the grid's source, which may be the table itself or the table of the bound
		/// view. It is null while unbound, and validation, the insert column and the read-only row
		/// handlers depend on it.
		/// </summary>
		private DataTable m_dtValidableDataSource;

		private event DCurrentPositionChanged m_delCurrentPositionChanged = null;

		private CControlsExEnum.EBindingType m_eBindingType = CControlsExEnum.EBindingType.eFramework;
		private CControlsExEnum.EBindingDataSourceType m_eBindingDataSourceType = CControlsExEnum.EBindingDataSourceType.eView;

		private bool m_bDisableDataSourceValidation = false;

		private event DataColumnChangeEventHandler m_delDataColumnChanged = null;
		private event DataColumnChangeEventHandler m_delDataColumnChanged_AfterValidation = null;

		private bool m_bValidateOnColumnChanged = true;

		private DExternalReadOnlyCondition m_delExternalReadOnlyCondition = null;
		private DExternalReadOnlyCondition_New m_delExternalReadOnlyCondition_New = null;

		private event DDataGridButtonTextFieldClicked m_delDataGridButtonTextFieldClickHandler = null;

        private event DContextMenuPopup m_delContextMenuPopup = null;

        private DGetAdditionalContextMenuItems m_delGetAdditionalContextMenuItems = null;

		private CControlsExEnum.EDataGridSortMode m_eSortMode = CControlsExEnum.EDataGridSortMode.eDisabled;

        private Button m_btnControlConfig;

		/// <summary>
		/// These fields hold the logical Visible and Enabled values. While form configuration is
		/// active, the base control keeps its own values and only the config button shows these.
		/// </summary>
		private bool m_bVisible = true;
		private bool m_bEnabled = true;

		/// <summary>
		/// True between setting p_bExternalDisableSourceValidation to true and back to false. The
		/// grid's source is parked in m_oTemporaryDataSource meanwhile.
		/// </summary>
		private bool m_bExternalDisableSourceValidation;
		private object m_oTemporaryDataSource;

		/// <summary>
		/// Set when the first row is added to an empty table while the grid is read-only.
		/// RowChanged uses it to turn ReadOnly back on.
		/// </summary>
		private bool m_bReadOnlyTempDisabled = false;

		private bool m_bSetPositionOnFirstError = true;

        /// <summary>
		/// Constructor.
		/// </summary>
		public CDataGrid() {
			// InitializeComponent creates m_dgrGrid and the panels, so it must run first. The
			// config button and the attribute container both use what it builds.
			InitializeComponent();

			// Creates a button only when form configuration is active; otherwise nothing is added.
			AddConfigControlButton();

			m_oAttribs = new CDataGridAttribContainer(m_dgrGrid);
			m_oStyle = new CDataGridTableStyleEx();
			m_oValidator = new CDataGridValueValidator();

            // Grid-level sorting starts off. Later, sorting is switched through the grid's
            // p_bEnableSorting by p_bEnableSorting and OnModeChanged.
            m_dgrGrid.AllowSorting = false;
			m_dgrGrid.SelectionBackColor = sm_oDefaultSelectionBackColor;
			m_dgrGrid.SelectionForeColor = sm_oDefaultSelectionForeColor;
			m_dgrGrid.AlternatingBackColor = sm_oDefaultDataGridAlternateBackColor;

			// Select-all, unselect-all, context-menu and delete-row notifications from the inner
			// grid are routed to the handlers in the event-handler regions below.
			m_dgrGrid.p_delSelectAll_InsertColumn += OnGrid_p_delSelectAll_InsertColumn;
			m_dgrGrid.p_delUnSelectAll_InsertColumn += OnGrid_p_delUnSelectAll_InsertColumn;
			m_dgrGrid.p_delContextMenuEnabled += OnGrid_p_delContextMenuEnabled;
			m_dgrGrid.p_delContextMenuPopup += OnGrid_p_delContextMenuPopup;

			m_dgrGrid.p_delOnDeleteCurrentRow += OnGrid_p_delOnDeleteCurrentRow;
		}

		#region IConfigurableControl

		/// <summary>
		/// Hides the base Visible. When form configuration is active, the control stays shown and
		/// the value only colours the config button, so designers can still reach hidden grids.
		/// </summary>
		public bool Visible {
			get {
				return m_bVisible;
			} set {
				m_bVisible = value;

				if (CControlCfg_Common.sp_bFormConfigActive == false) {
					base.Visible = value;
				} else {
					if (m_btnControlConfig != null) {
						if (value) {
							m_btnControlConfig.BackColor = CControlCfg_Common.sm_colControlVisible;
						} else {
							m_btnControlConfig.BackColor = CControlCfg_Common.sm_colControlHidden;
						}
					}
				}
			}
		}
		/// <summary>
		/// Works like Visible: outside form configuration it sets base.Enabled, otherwise it only
		/// sets the config button's fore colour.
		/// </summary>
		public bool Enabled {
			get {
				return m_bEnabled;
			} set {
				m_bEnabled = value;
				if (CControlCfg_Common.sp_bFormConfigActive == false) {
					base.Enabled = value;
				} else {
					if (m_btnControlConfig != null) {
						if (value) {
							m_btnControlConfig.ForeColor = CControlCfg_Common.sm_colControlEnabled;
						} else {
							m_btnControlConfig.ForeColor = CControlCfg_Common.sm_colControlDisabled;
						}
					}
				}
			}
		}

		internal bool p_bDisableKeysHandling {
            get {
				return m_dgrGrid.p_bDisableKeysHandling;
			} set {
				m_dgrGrid.p_bDisableKeysHandling = value;
			}
		}

		/// <summary>
		/// Setting this to true detaches the grid from its source and stores the source; while it
		/// is set, the ColumnChanged handler returns at once. Setting it to false reattaches the
		/// stored source. Calls must come in true-then-false pairs, because false expects a stored
		/// source.
		/// </summary>
		public bool p_bExternalDisableSourceValidation {
			set {
				m_bExternalDisableSourceValidation = value;
				if (value) {
					m_oTemporaryDataSource = m_dgrGrid.DataSource;
					m_dgrGrid.DataSource = null;
				} else {
					CUfxAssert.IsNotNull(m_oTemporaryDataSource);
					m_dgrGrid.DataSource = m_oTemporaryDataSource;
					m_oTemporaryDataSource = null;
				}
			}
		}
        public CurrencyManager p_cmCurrencyManager {
			get {
				return m_cmCurrencyManager;
			}
		}
		#region IConfigurableControl Members

		public void PreConfiguration(object i_oParams) {}
		public bool IsPreConfigurationNeeded() {
			return false;
		}

		/// <summary>
		/// Applies position, size, state, per-column settings and the sort expression from XML
		/// through Configure_Prv.
		/// </summary>
		public void Configure(CXMLConfigEx i_oConfig) {
			Configure_Prv(i_oConfig);
		}
	
		public void ResourceConfiguration(CResourceManagerEx i_oResourceManager) {
			CUfxAssert.IsNotNull(i_oResourceManager);
			ResourceConfiguration_Prv(i_oResourceManager);
		}
		public bool IsResourceConfigurationNeeded() {
			return true;
		}
		/// <summary>
		/// Builds XML from the name, state, location, size and the grid's current sort expression.
		/// It adds one column entry for each entry in m_alStyleList that implements
		/// IConfigurableControl, with its list index as the order. It returns null before
		/// ApplyColumnStyles has built the list or when the list is empty.
		/// </summary>
		public System.Xml.XmlDocument GetConfiguartion() {
			CControlCfg_DataGrid oConfig = new CControlCfg_DataGrid(Name, Enabled, Visible,
				Location.X, Location.Y, Size.Width, Size.Height, null, m_dgrGrid.p_sCurrentSortExpression);

			if (m_alStyleList == null || m_alStyleList.Count == 0) {
				return null;
			}

			for (int i = 0; i < m_alStyleList.Count; ++i) {
				IConfigurableControl oConfigControl = m_alStyleList[i] as IConfigurableControl;
				if (oConfigControl == null) {
					continue;
				}
				System.Windows.Forms.DataGridColumnStyle oStyle = m_alStyleList[i] as System.Windows.Forms.DataGridColumnStyle;
				IDataGridColumnStyleCommon oColumnStyle = (IDataGridColumnStyleCommon) m_alStyleList[i];
				CUfxAssert.IsNotNull(oColumnStyle);

				if (oStyle == null) {
					CUfxAssert.IsNotNull("m_alStyleList[i] as DataGridColumnStyle == null");
					continue;
				}

				// The column entry records mapping name, visibility, width, null text, list
				// position, alignment and header text.
				CControlCfg_DataGridColumn oColumnConfig = new CControlCfg_DataGridColumn(oStyle.MappingName,
					true, oColumnStyle.Visible, oStyle.Width, null, oStyle.NullText, i,
					oStyle.Alignment, oStyle.HeaderText, false);

				oConfig.AddColumn(oColumnConfig);
			}

			return oConfig.DumpConfigToXml();
		}

		public string p_sControlName {
			get {return null;}
		}
		#endregion

		#endregion

        #region IDependentControl

		public void DependencyCleanup(string i_sElementId) {}

		#endregion

        #region ICommonControl

		public void AddChangeNotification(DEventNotification i_delEventNotification) {
			CUfxAssert.IsNotNull(i_delEventNotification);
			CUfxAssert.IsNotNull(m_oStyle);
			m_oStyle.AddChangeNotification(i_delEventNotification);
		}

		public object GetValue(string i_sElementId) {
			CUfxAssert.IsNotNull(m_oStyle);
			return m_oStyle.GetValue(i_sElementId);
		}

		public void RegisterMessgageChannel(Telviro.Interfaces.Common.Components.Messages.IMessageChannel i_oMessageChannel) {
			CUfxAssert.IsNotNull(m_dgrGrid);
			CUfxAssert.IsNotNull(m_oStyle);
			m_dgrGrid.RegisterMessgageChannel(i_oMessageChannel);
			m_oStyle.RegisterMessageChannel(i_oMessageChannel);
		}

		public string p_sName {
			get {
				return Name;
			}
		}

		public string Name {
			get {
				return base.Name;
			} set {
				base.Name = value;
				m_dgrGrid.Name = value;
			}
		}

		/// <summary>
		/// Does nothing when the mode is unchanged. Attributes for the new mode are applied first,
		/// then m_nMode is stored, and only then OnModeChanged runs, so p_bInsertMode already sees
		/// the new mode. Example: going from 0 to 3 runs SetAttribs(3), sets m_nMode to 3 and then
		/// adds the insert column.
		/// </summary>
		public void ChangeMode(int i_nModeId) {
			if (m_nMode == i_nModeId) {
				return;
			}

			SetAttribs(i_nModeId);
			m_nMode = i_nModeId;
			OnModeChanged();
		}
		#endregion

		#region IFieldsConfigurableControl

		public void FieldsConfiguration(_INTERFACES_Common.CommonControls.Base.IFieldConfigurationContainer i_oConfig, string i_sConfigGroupId) {
			FieldsConfiguration_Prv(i_oConfig, i_sConfigGroupId);
		}

		#endregion IFieldsConfigurableControl

		#region IDictionaryControl

		public void LoadDefaultDictionaryValue() {}

		public bool p_bLoadDefaultDictionaryValue {
			get {
				return false;
			} set {}
		}

		public void SetDictionaryData(string i_sElementId, IDictionaryData i_oDictionary) {
			CUfxAssert.IsNotNull(m_oStyle);
			m_oStyle.SetDictionaryData(i_sElementId, i_oDictionary);
		}

		public void RegisterDictionaryParamsMapping(IDictionaryParamsMappingRegistrator io_oDictionaryParamsMapping) {
			CUfxAssert.IsNotNull(m_oStyle);
			m_oStyle.RegisterDictionaryParamsMapping(io_oDictionaryParamsMapping);
		}

		public void RegisterDictionaryMapping(IDictionaryMappingRegistrator io_oDictionaryMapping) {
			CUfxAssert.IsNotNull(m_oStyle);
			m_oStyle.RegisterDictionaryMapping(io_oDictionaryMapping);
		}

		public void AddDictionaryReloadNotification(DEventNotification i_delEventNotification) {
			CUfxAssert.IsNotNull(m_oStyle);
			m_oStyle.AddDictionaryReloadNotification(i_delEventNotification);
		}

		public void AddDictionaryLoadDefaultNotification(DEventNotification i_delEventNotification) {
			CUfxAssert.IsNotNull(m_oStyle);
			m_oStyle.AddDictionaryLoadDefaultNotification(i_delEventNotification);
		}

		public void AddDictionaryDescriptionLoader(DEventNotification i_oDictionaryDescriptionLoader) {
			CUfxAssert.IsNotNull(i_oDictionaryDescriptionLoader);
			m_oStyle.AddDictionaryDescriptionLoader(i_oDictionaryDescriptionLoader);
		}

		public void RefreshDictionaryDescription() {
			Invalidate();
		}

		#endregion IDictionaryControl

		#region IValidableControl

		/// <summary>
		/// Returns the validator's message for the whole bound table, or null while the grid is
		/// unbound.
		/// </summary>
		public string Validation() {
			string sRetVal = null;
			if (m_dtValidableDataSource != null) {
				sRetVal = m_oValidator.Validate(m_dtValidableDataSource);
			}
			return sRetVal;
		}

		public void SetErrorProvider(CErrorProviderBase i_oErrorProvider) {}

		#endregion IValidableControl

		#region IBindableControl

		/// <summary>
		/// The grid's ReadOnly value is lifted for BindDataSource and then restored to its earlier
		/// value. Reapplying the current sort afterwards also adds the ordinal column to the newly
		/// bound table.
		/// </summary>
		public void Bind(IControlDataSource i_oDataSource) {
			CUfxAssert.IsNotNull(i_oDataSource);
			bool bReadOnly = m_dgrGrid.ReadOnly;
			m_dgrGrid.ReadOnly = false;
			BindDataSource(i_oDataSource);
			m_dgrGrid.ReadOnly = bReadOnly;
			SetSortingExpression(m_dgrGrid.p_sCurrentSortExpression);
		}

		public void Unbind() {
			UnBindDataSource();
		}

		#endregion IBindableControl

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool i_bDisposing) {
			// Only the designer container is disposed here. Subscriptions to the data table and
			// currency manager are released by UnBindDataSource, not by Dispose.
			if (i_bDisposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(i_bDisposing);
		}

		/// <summary>
		/// Reassigning Visible and Enabled after the button exists makes its colours match the
		/// current logical state.
		/// </summary>
		private void AddConfigControlButton() {
			if (CControlCfg_Common.sp_bFormConfigActive) {
				m_btnControlConfig = new Button();
				m_btnControlConfig.Location = new System.Drawing.Point(14, 7);
				m_btnControlConfig.Size = new System.Drawing.Size(CControlCfg_Common.sp_nButtonConfigWidth, CControlCfg_Common.sp_nButtonConfigHeight);
				m_btnControlConfig.FlatStyle = FlatStyle.Flat;
				m_btnControlConfig.Name = "m_btnControlConfig";
				m_btnControlConfig.TabIndex = 1;
				m_btnControlConfig.Click += OnButtonControlConfig_Click;
                Controls.Add(m_btnControlConfig);
				m_btnControlConfig.BringToFront();

				Visible = m_bVisible;
				Enabled = m_bEnabled;
			}
		}

		/// <summary>
		/// The config form edits the same style objects and list that this control holds. It is
		/// shown modally and disposed once it closes.
		/// </summary>
		private void OnButtonControlConfig_Click(object i_oSender, EventArgs i_oArgs) {
			CDataGridConfigForm oCDataGridConfigForm = new CDataGridConfigForm();
			oCDataGridConfigForm.SetColumnStyles(this, m_oStyle, m_alStyleList);
			oCDataGridConfigForm.ShowDialog();
			oCDataGridConfigForm.Dispose();
		}

		#region Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			m_pnlTools = new Panel();
			m_pnlGrid = new Panel();
			m_dgrGrid = new CDataGridCore();
			m_pnlGrid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (m_dgrGrid)).BeginInit();
			SuspendLayout();
			// 
			// m_pnlTools
			// 
			m_pnlTools.Dock = DockStyle.Right;
			m_pnlTools.Location = new System.Drawing.Point(100, 0);
			m_pnlTools.Name = "m_pnlTools";
			m_pnlTools.Size = new System.Drawing.Size(0, 100);
			m_pnlTools.TabIndex = 0;
			// 
			// m_pnlGrid
			// 
			m_pnlGrid.Controls.Add(m_dgrGrid);
			m_pnlGrid.Dock = DockStyle.Fill;
			m_pnlGrid.Location = new System.Drawing.Point(0, 0);
			m_pnlGrid.Name = "m_pnlGrid";
			m_pnlGrid.Size = new System.Drawing.Size(100, 100);
			m_pnlGrid.TabIndex = 1;
			// 
			// m_dgrGrid
			// 
			m_dgrGrid.DataMember = "";
			m_dgrGrid.Dock = DockStyle.Fill;
			m_dgrGrid.HeaderForeColor = SystemColors.ControlText;
			m_dgrGrid.Location = new System.Drawing.Point(0, 0);
			m_dgrGrid.Name = "m_dgrGrid";
			m_dgrGrid.Size = new System.Drawing.Size(100, 100);
			m_dgrGrid.TabIndex = 0;
			// 
			// CDataGrid
			// 
			Controls.Add(m_pnlGrid);
			Controls.Add(m_pnlTools);
			Name = "CDataGrid";
			Size = new System.Drawing.Size(100, 100);
			m_pnlGrid.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (m_dgrGrid)).EndInit();
			ResumeLayout(false);

		}
		#endregion

		#region Data member related methods

		/// <summary>
		/// Returns the table or view that BindDataSource assigned, or null while unbound.
		/// </summary>
		public object p_oDataSource {
			get {
				CUfxAssert.IsNotNull(m_dgrGrid);
				return m_dgrGrid.DataSource;
			}
		}

		/// <summary>
		/// Name of the table passed to GetDataTable or GetDataView and used as the style's
		/// MappingName. While bound, only the same value is accepted; a different value asserts and
		/// is ignored.
		/// </summary>
		public string p_sDataMember {
			get {
				return m_sDataMember;
			} set {
				CUfxAssert.Assert(m_dgrGrid.DataSource == null || m_sDataMember == value, "Datagrid is already bounded!");
				if (m_dgrGrid.DataSource == null || m_sDataMember == value) {
					m_sDataMember = value;
				}
				OnDataMemberChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns 0 while unbound; otherwise it is the currency manager's row count.
		/// </summary>
		[Browsable(false)]
		public int p_nRowsCount {
			get {
				if (m_cmCurrencyManager != null) {
					return m_cmCurrencyManager.Count;
				}
				return 0;
			}
		}

		[Browsable(false)]
		[DefaultValue(-1)]
		public int p_nCurrentPosition {
			get {
				if (m_cmCurrencyManager != null) {
					return m_cmCurrencyManager.Position;
				}
				return -1;
			} set {
				if (m_cmCurrencyManager != null && m_cmCurrencyManager.Position != value) {
					m_cmCurrencyManager.Position = value;
				}
			}
		}

		[Browsable(false)]
		public DataRowView p_drCurrentRow {
			get {
				if (m_cmCurrencyManager != null && m_cmCurrencyManager.Count > 0) {
					return (DataRowView) m_cmCurrencyManager.Current;
				}
				return null;
			}
		}

		/// <summary>
		/// AddNewRow, EndCurrentEdit and CancelCurrentEdit assert that the grid is bound and do
		/// nothing otherwise. AssureEndCurrentEdit does the same as EndCurrentEdit without the
		/// assert.
		/// </summary>
		public void AddNewRow() {
			CUfxAssert.IsNotNull(m_cmCurrencyManager, "Datagrid is not bounded!");
			if (m_cmCurrencyManager != null) {
				m_cmCurrencyManager.AddNew();
			}
		}

		public void EndCurrentEdit() {
			CUfxAssert.IsNotNull(m_cmCurrencyManager, "Datagrid is not bounded!");
			if (m_cmCurrencyManager != null) {
				m_cmCurrencyManager.EndCurrentEdit();
			}
		}

		public void AssureEndCurrentEdit() {
			if (m_cmCurrencyManager != null) {
				m_cmCurrencyManager.EndCurrentEdit();
			}
		}

		public void CancelCurrentEdit() {
			CUfxAssert.IsNotNull(m_cmCurrencyManager, "Datagrid is not bounded!");
			if (m_cmCurrencyManager != null) {
				m_cmCurrencyManager.CancelCurrentEdit();
			}
		}

		/// <summary>
		/// A column passed as invisible gets no style and no validator at all. A visible one is
		/// registered as visible with max length 0 and trimming on. A required-value rule is always
		/// registered with the given flag, and a unique-value rule whenever a description is given.
		/// </summary>
		public void SetColumnStyle(string i_sMappingName, string i_sHeaderText, string i_sNullText, int i_nWidth, bool i_bReadOnly, bool i_bWidthAutoResize,
			bool i_bVisible, HorizontalAlignment i_eAlign, CDataGridTableStyleEx.EDataGridColumnType i_eColumnType,
			string i_sTableCode, string i_sFieldCode, bool i_bRequiredValue, string i_sDictionaryId, bool i_bDictionaryObligatory, string i_sFormat, string i_sDescription) {

			CUfxAssert.IsNotNull(m_oStyle);
                    	
			if (i_bVisible == false) {
				return;
			}

			m_oStyle.SetColumnStyle(i_sMappingName, i_sHeaderText, i_sNullText, i_nWidth, i_bReadOnly, i_bWidthAutoResize, true,
				i_eAlign, i_eColumnType, i_sTableCode, i_sFieldCode, i_bRequiredValue, 
				i_sDictionaryId, i_bDictionaryObligatory, i_sFormat, i_sDescription, 0, true);

			CUfxAssert.IsNotNull(m_oValidator);
			m_oValidator.AddValidator(i_sMappingName, CControlValueValidatorBase.EValidationType.eRequiredValueValidation, i_bRequiredValue, null);

			if (!CStringExt.IsNullOrEmpty(i_sDescription)) {
				m_oValidator.AddValidator(i_sMappingName, CControlValueValidatorBase.EValidationType.eUniqueValueValidation, true, null);
			}
		}

		/// <summary>
		/// Same as the shorter overload, but it carries the messages, the max length and trimming.
		/// The unique rule depends on i_bUniqueValue instead of the description, and a regex rule
		/// is added only for a non-empty pattern.
		/// </summary>
		public void SetColumnStyle(string i_sMappingName, string i_sHeaderText, string i_sNullText, int i_nWidth, bool i_bReadOnly, bool i_bWidthAutoResize,
			bool i_bVisible, HorizontalAlignment i_eAlign, CDataGridTableStyleEx.EDataGridColumnType i_eColumnType,
			string i_sTableCode, string i_sFieldCode, bool i_bRequiredValue, string i_sDictionaryId, bool i_bDictionaryObligatory,
			string i_sFormat, string i_sDescription, 
			string i_sRequiredValueMsg, bool i_bUniqueValue, string i_sUniqueValueMsg, string i_sRegExValue, string i_sRegExValueMsg, int i_nMaxLength, bool i_bTrimWhiteSpaces) {

			CUfxAssert.IsNotNull(m_oStyle);

			if (i_bVisible == false) {
				return;
			}
			m_oStyle.SetColumnStyle(i_sMappingName, i_sHeaderText, i_sNullText, i_nWidth, i_bReadOnly, i_bWidthAutoResize, true,
				i_eAlign, i_eColumnType, i_sTableCode, i_sFieldCode, i_bRequiredValue, 
				i_sDictionaryId, i_bDictionaryObligatory, i_sFormat, i_sDescription, i_nMaxLength, i_bTrimWhiteSpaces);


			CUfxAssert.IsNotNull(m_oValidator);
			m_oValidator.AddValidator(i_sMappingName, 
				CControlValueValidatorBase.EValidationType.eRequiredValueValidation, i_bRequiredValue, i_sRequiredValueMsg);

			if (i_bUniqueValue) {
				m_oValidator.AddValidator(i_sMappingName, 
					CControlValueValidatorBase.EValidationType.eUniqueValueValidation, i_bUniqueValue, i_sUniqueValueMsg);
			}
			if (!CStringExt.IsNullOrEmpty(i_sRegExValue)) {
				m_oValidator.AddValidator(i_sMappingName, 
					CControlValueValidatorBase.EValidationType.eRegularExpressionValidation, i_sRegExValue, i_sRegExValueMsg);

			}
		}

		public void SetColumnStyle(string i_sMappingName, string i_sHeaderText, string i_sNullText, int i_nWidth, bool i_bReadOnly, bool i_bWidthAutoResize,
			bool i_bVisible, HorizontalAlignment i_eAlign, CDataGridTableStyleEx.EDataGridColumnType i_eColumnType,
			string i_sTableCode, string i_sFieldCode, bool i_bRequiredValue, string i_sDictionaryId, bool i_bDictionaryObligatory,
			string i_sFormat, string i_sDescription, 
			string i_sRequiredValueMsg, bool i_bUniqueValue, string i_sUniqueValueMsg, string i_sRegExValue, string i_sRegExValueMsg, int i_nMaxLength) 
		{
			// Forwards to the full overload with trimming of white space turned on.
			SetColumnStyle(i_sMappingName, i_sHeaderText, i_sNullText,
				i_nWidth, i_bReadOnly, i_bWidthAutoResize, i_bVisible, i_eAlign,
				i_eColumnType, i_sTableCode, i_sFieldCode, i_bRequiredValue,
				i_sDictionaryId, i_bDictionaryObligatory, i_sFormat, i_sDescription, 
				i_sRequiredValueMsg, i_bUniqueValue, i_sUniqueValueMsg, i_sRegExValue, i_sRegExValueMsg, i_nMaxLength, true);
		}

		/// <summary>
		/// Removing and re-adding the style makes the grid use its current column styles, and the
		/// columns are resized. The snapshot list is built only on the first call. Example: apply
		/// four columns, then add a fifth and apply again; the list still holds four.
		/// </summary>
		public void ApplyColumnStyles() {
			CUfxAssert.IsNotNull(m_oStyle);
			if (m_dgrGrid.TableStyles.Contains(m_oStyle)) {
				m_dgrGrid.TableStyles.Remove(m_oStyle);
			}

			m_dgrGrid.TableStyles.Add(m_oStyle);
			m_dgrGrid.ResizeColumns();

			if (m_alStyleList != null) {
				return;
			}

			m_alStyleList = new System.Collections.ArrayList();

			foreach (DataGridColumnStyle oStyle in m_oStyle.GridColumnStyles) {
				m_alStyleList.Add(oStyle);
			}
		}

		/// <summary>
		/// Unlike SetColumnStyle, this passes i_bVisible through, so it can hide an existing
		/// column. The style is off the grid while it changes, and the validators for the column
		/// are registered again.
		/// </summary>
		public void UpdateColumnStyle(string i_sMappingName, string i_sHeaderText, string i_sNullText, int i_nWidth, bool i_bReadOnly, bool i_bWidthAutoResize,
			bool i_bVisible, HorizontalAlignment i_eAlign, CDataGridTableStyleEx.EDataGridColumnType i_eColumnType,
			string i_sTableCode, string i_sFieldCode, bool i_bRequiredValue, string i_sDictionaryId, bool i_bDictionaryObligatory,
			string i_sFormat, string i_sDescription) {

			CUfxAssert.IsNotNull(m_oStyle);
			if (m_dgrGrid.TableStyles.Contains(m_oStyle)) {
				m_dgrGrid.TableStyles.Remove(m_oStyle);
			}
			m_oStyle.SetColumnStyle(i_sMappingName, i_sHeaderText, i_sNullText, i_nWidth, i_bReadOnly, i_bWidthAutoResize, i_bVisible,
				i_eAlign, i_eColumnType, i_sTableCode, i_sFieldCode, i_bRequiredValue, i_sDictionaryId, i_bDictionaryObligatory, i_sFormat, i_sDescription, 0, true);

			m_dgrGrid.TableStyles.Add(m_oStyle);

			CUfxAssert.IsNotNull(m_oValidator);
			m_oValidator.AddValidator(i_sMappingName, CControlValueValidatorBase.EValidationType.eRequiredValueValidation, i_bRequiredValue, null);
			if (!CStringExt.IsNullOrEmpty(i_sDescription)) {
				m_oValidator.AddValidator(i_sMappingName, CControlValueValidatorBase.EValidationType.eUniqueValueValidation, true, null);
			}
			m_dgrGrid.ResizeColumns();
		}

		/// <summary>
		/// Full form of UpdateColumnStyle with messages, unique and regex rules, max length and
		/// trimming. The rule selection follows the matching SetColumnStyle overload.
		/// </summary>
		public void UpdateColumnStyle(string i_sMappingName, string i_sHeaderText, string i_sNullText, int i_nWidth, bool i_bReadOnly, bool i_bWidthAutoResize,
			bool i_bVisible, HorizontalAlignment i_eAlign, CDataGridTableStyleEx.EDataGridColumnType i_eColumnType,
			string i_sTableCode, string i_sFieldCode, bool i_bRequiredValue, string i_sDictionaryId, bool i_bDictionaryObligatory, string i_sFormat, string i_sDescription, 
			string i_sRequiredValueMsg, bool i_bUniqueValue, string i_sUniqueValueMsg, string i_sRegExValue, string i_sRegExValueMsg, int i_nMaxLength, bool i_bTrimWhiteSpaces) {

			CUfxAssert.IsNotNull(m_oStyle);
			if (m_dgrGrid.TableStyles.Contains(m_oStyle)) {
				m_dgrGrid.TableStyles.Remove(m_oStyle);
			}

			m_oStyle.SetColumnStyle(i_sMappingName, i_sHeaderText, i_sNullText, i_nWidth, i_bReadOnly, i_bWidthAutoResize, i_bVisible,
				i_eAlign, i_eColumnType, i_sTableCode, i_sFieldCode, i_bRequiredValue, i_sDictionaryId, i_bDictionaryObligatory, i_sFormat, i_sDescription, 
				i_nMaxLength, i_bTrimWhiteSpaces);

			m_dgrGrid.TableStyles.Add(m_oStyle);

			m_oValidator.AddValidator(i_sMappingName,  CControlValueValidatorBase.EValidationType.eRequiredValueValidation, i_bRequiredValue, i_sRequiredValueMsg);

			if (i_bUniqueValue) {
				m_oValidator.AddValidator(i_sMappingName, CControlValueValidatorBase.EValidationType.eUniqueValueValidation, i_bUniqueValue, i_sUniqueValueMsg);
			}
			if (!CStringExt.IsNullOrEmpty(i_sRegExValue)) {
				m_oValidator.AddValidator(i_sMappingName, CControlValueValidatorBase.EValidationType.eRegularExpressionValidation, i_sRegExValue, i_sRegExValueMsg);

			}

			m_dgrGrid.ResizeColumns();
		}
	
		public void UpdateColumnStyle(string i_sMappingName, string i_sHeaderText, string i_sNullText, int i_nWidth, bool i_bReadOnly, bool i_bWidthAutoResize,
			bool i_bVisible, HorizontalAlignment i_eAlign, CDataGridTableStyleEx.EDataGridColumnType i_eColumnType,
			string i_sTableCode, string i_sFieldCode, bool i_bRequiredValue, string i_sDictionaryId, bool i_bDictionaryObligatory, string i_sFormat, string i_sDescription, 
			string i_sRequiredValueMsg, bool i_bUniqueValue, string i_sUniqueValueMsg, string i_sRegExValue, string i_sRegExValueMsg, int i_nMaxLength) 
		{
			// Forwards to the full overload with trimming of white space turned on.
			UpdateColumnStyle(i_sMappingName, i_sHeaderText, i_sNullText, i_nWidth, i_bReadOnly, i_bWidthAutoResize, i_bVisible,
				i_eAlign, i_eColumnType, i_sTableCode, i_sFieldCode, i_bRequiredValue, i_sDictionaryId,
				i_bDictionaryObligatory, i_sFormat, i_sDescription, i_sRequiredValueMsg, i_bUniqueValue, i_sUniqueValueMsg, i_sRegExValue, i_sRegExValueMsg, i_nMaxLength, true);
		}

		#region Events / Delegates

        [Browsable(false)]
		public DCurrentPositionChanged p_delCurrentPositionChanged {
			get {
				return null;
			}
			set {
				m_delCurrentPositionChanged = value;
			}
		}

        [Browsable(false)]
		public event DataColumnChangeEventHandler p_delDataColumnChanged {
			add {
				m_delDataColumnChanged += value;
			}
			remove {
				m_delDataColumnChanged -= value;
			}
		}

        [Browsable(false)]
		public event DataColumnChangeEventHandler p_delDataColumnChanged_AfterValidation {
			add {
				m_delDataColumnChanged_AfterValidation += value;
			}
			remove {
				m_delDataColumnChanged_AfterValidation -= value;
			}
		}

		#endregion Events / Delegates

		/// <summary>
		/// Maps the current cell's column number to its style's mapping name. It assumes the cell
		/// index lies inside GridColumnStyles, and it returns null only when there is no style.
		/// </summary>
		public string GetCurrentColumn() {
			string sRetVal = null;
			if (m_oStyle != null) {
				int nColumn = m_dgrGrid.CurrentCell.ColumnNumber;
				CUfxAssert.Assert(m_oStyle.GridColumnStyles.Count > nColumn && nColumn >= 0, "GetCurrentColumn(): m_oStyle.GridColumnStyles.Count > nColumn && nColumn >= 0");
				sRetVal = m_oStyle.GridColumnStyles[nColumn].MappingName;
			}

			return sRetVal;
		}

		#region Properties that Designer can access
        [Browsable(false)]
		public CControlsExEnum.EBindingType p_eBindingType {
			get {
				return m_eBindingType;
			} set {
				m_eBindingType = value;
			}
		}

        [Browsable(false)]
		public CControlsExEnum.EBindingDataSourceType p_eBindingDataSourceType {
			get {
				return m_eBindingDataSourceType;
			} set {
				m_eBindingDataSourceType = value;
			}
		}

        [Browsable(false)]
		public CDataGridCore.DQuickSearchTextChangedHandler p_delQuickSearchTextChanged {
			get {
				return m_dgrGrid.p_delQuickSearchTextChanged;
			} set {
				m_dgrGrid.p_delQuickSearchTextChanged = value;
			}
		}

        [Browsable(false)]
        public event CDataGridCore.DSortOrderChangedHandler p_delSortOrderChanged {
            add { m_dgrGrid.p_delSortOrderChanged += value; }
            remove { m_dgrGrid.p_delSortOrderChanged -= value; }
        }

		[Browsable(false)]
		[DefaultValue(true)]
		public bool p_bRowHeaderVisible {
			get {
				return m_dgrGrid.RowHeadersVisible;
			} set {
				m_dgrGrid.RowHeadersVisible = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(25)]
		public int p_nRowHeaderWidth {
			get {
				return m_dgrGrid.RowHeaderWidth;
			} set {
				m_dgrGrid.RowHeaderWidth = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(false)]
		public bool p_bCaptionVisible {
			get {
				return m_dgrGrid.CaptionVisible;
			} set {
				m_dgrGrid.CaptionVisible = value;
			}
		}

		[Browsable(false)]
		[DefaultValue("")]
		public string p_sCaptionText {
			get {
				return m_dgrGrid.CaptionText;
			} set {
				m_dgrGrid.CaptionText = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(true)]
		public bool p_bValidateOnColumnChanged {
			get {
				return m_bValidateOnColumnChanged;
			} set {
				m_bValidateOnColumnChanged = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(null)]
		public CDataGridCore.DExternalDeleteConditionFulfilled p_delExternalDeleteConditionFulfilled {
			get {
				return m_dgrGrid.p_delExternalDeleteConditionFulfilled;
			} set {
				m_dgrGrid.p_delExternalDeleteConditionFulfilled = value;
			}
		}

		/// <summary>
		/// When false, SetPositionOnFirstError does nothing.
		/// </summary>
		public bool p_bSetPositionOnFirstError {
			get {
				return m_bSetPositionOnFirstError;
			} set {
				m_bSetPositionOnFirstError = value;
			}
		}

        public bool p_bAllowDelete {
			get {
				return m_dgrGrid.p_bAllowDelete;
			} set {
				m_dgrGrid.p_bAllowDelete = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(DataRowState.Unchanged | DataRowState.Added | DataRowState.Modified | DataRowState.Detached | DataRowState.Deleted)]
		public DataRowState p_eRowDeleteFilter_RowState {
			get {
				return m_dgrGrid.p_eRowDeleteFilter_RowState;
			} set {
				m_dgrGrid.p_eRowDeleteFilter_RowState = value;
			}
		}

		/// <summary>
		/// An unknown column is ignored silently. Both elements need a style that implements
		/// ITempChangeableColumnStyleElement. DictionaryObligatory is written through the
		/// IDataGridColumnStyleCommon view of the same style. i_oValue must be a boxed bool, or the
		/// cast throws.
		/// </summary>
		public void SetColumnStyleElement(string i_sColumn, CControlsExEnum.EColumnStyleElementTempChangeable i_eElement, object i_oValue) {
			CUfxAssert.IsNotNull(m_oStyle);
			if (m_oStyle.GridColumnStyles.Contains(i_sColumn) == false) {
				return;
			}
			CUfxAssert.Assert(m_oStyle.GridColumnStyles.Contains(i_sColumn), "SetColumnStyleElement(): m_oStyle.GridColumnStyles.Contains(i_sColumn)");
			ITempChangeableColumnStyleElement oControl = m_oStyle.GridColumnStyles[i_sColumn] as ITempChangeableColumnStyleElement;
			IDataGridColumnStyleCommon oDataGridColumnStyleCommon = m_oStyle.GridColumnStyles[i_sColumn] as IDataGridColumnStyleCommon;
			if (oControl!=null) {
				switch (i_eElement) {
					case  CControlsExEnum.EColumnStyleElementTempChangeable.eReadOnly:
						oControl.ReadOnly = ((bool)i_oValue);
						break;
					case  CControlsExEnum.EColumnStyleElementTempChangeable.eDictionaryObligatory:
						oDataGridColumnStyleCommon.p_bDictionaryObligatory = ((bool)i_oValue);
						break;
					default:
						CUfxAssert.Impossible("Podany Element nie jest obsługiwany: {0} ", i_eElement.ToString());
						break;
				}
			} else {
				CUfxAssert.Impossible("Podany typ kolumny nie jest obsługiwany!");
			}
		}

		/// <summary>
		/// Only ReadOnly can be read. An unknown column returns null, and other elements assert and
		/// return null.
		/// </summary>
		public object GetColumnStyleElement(string i_sColumn, CControlsExEnum.EColumnStyleElementTempChangeable i_eElement) {
            object oRetVal = null;
			CUfxAssert.IsNotNull(m_oStyle);
			if (m_oStyle.GridColumnStyles.Contains(i_sColumn) == false) {
				return null;
			}
			CUfxAssert.Assert(m_oStyle.GridColumnStyles.Contains(i_sColumn), "SetColumnStyleElement(): m_oStyle.GridColumnStyles.Contains(i_sColumn)");
			ITempChangeableColumnStyleElement oControl = m_oStyle.GridColumnStyles[i_sColumn] as ITempChangeableColumnStyleElement;
			if (oControl!=null) {
				switch (i_eElement) {
					case  CControlsExEnum.EColumnStyleElementTempChangeable.eReadOnly:
						oRetVal = oControl.ReadOnly;
						break;
					default:
						CUfxAssert.Impossible("Podany Element nie jest obsługiwany: {0} ", i_eElement.ToString());
						break;
				}
			} else {
				CUfxAssert.Impossible("Podany typ kolumny nie jest obsługiwany!");
			}
			return oRetVal;
		}
		#endregion Properties that Designer can access

		#region Methods

		/// <summary>
		/// Does nothing when no data member is set or the grid is already bound. The grid's
		/// DataMember is cleared because the source assigned is the named table or view itself, not
		/// a container that needs a member.
		/// </summary>
		public void BindDataSource(IControlDataSource i_oDataSource) {    	
			if (CStringExt.IsNullOrEmpty(m_sDataMember)) {
				return;
			}

			CUfxAssert.StringNotEmpty(m_sDataMember);
			CUfxAssert.IsNull(m_dgrGrid.DataSource, "BindDataSource(): DataGrid is already bounded");
			if (m_dgrGrid.DataSource != null) {
				return;
			}

			switch (m_eBindingDataSourceType) {
				case CControlsExEnum.EBindingDataSourceType.eTable:
					m_dgrGrid.DataMember = null;
					m_dgrGrid.DataSource = i_oDataSource.GetDataTable(m_sDataMember);
					break;
				case CControlsExEnum.EBindingDataSourceType.eView:
					m_dgrGrid.DataMember = null;
					m_dgrGrid.DataSource = i_oDataSource.GetDataView(m_sDataMember);
					break;
				default:
					CUfxAssert.Impossible("Niemożliwy warunek switch(m_eBindingDataSourceType) z wartością({0})", m_eBindingDataSourceType.ToString());
					break;
			}

			// This table backs validation and the insert column; UnBindDataSource unsubscribes
			// these handlers.
			m_dtValidableDataSource = GetDataSourceToValidation();
			m_dtValidableDataSource.ColumnChanged += OnValidableDataSource_ColumnChanged;

			m_dtValidableDataSource.RowChanging += OnValidableDataSource_RowChanging;
			m_dtValidableDataSource.RowChanged += OnValidableDataSource_RowChanged;

			// Must follow the DataSource assignment, because the BindingContext lookup uses the
			// grid's source and member.
			CreateCurrencyManager();
			// Sets the style's MappingName to the data member, or reattaches the style when the
			// name already matches.
			AppendTableStyle();

			// In insert mode the checkbox column is added to the freshly bound table, unless it is
			// already there.
			if (!p_bInsertMode || m_bInsertColumnAdded) {
				return;
			}
            
			AddInsertColumn();
		}

		/// <summary>
		/// The insert column is removed first, while the grid is still bound, because removal reads
		/// the grid's source and saves the checked rows from the table. After that the handlers are
		/// detached and the currency manager is dropped before the grid is cleared.
		/// </summary>
		public void UnBindDataSource() {
			if (p_bInsertMode && m_bInsertColumnAdded) {
				RemoveInsertColumn();
			}

			if (m_dtValidableDataSource != null) {
				m_dtValidableDataSource.ColumnChanged -= OnValidableDataSource_ColumnChanged;
				m_dtValidableDataSource.RowChanging -= OnValidableDataSource_RowChanging;
				m_dtValidableDataSource.RowChanged -= OnValidableDataSource_RowChanged;
				m_dtValidableDataSource = null;
			}
            
			DeleteCurrencyManager();

			m_dgrGrid.DataBindings.Clear();
			m_dgrGrid.DataSource = null;
			m_dgrGrid.DataMember = null;
		}

		/// <summary>
		/// The single-key indexer addresses mode 0. The other indexers pass the mode, and
		/// optionally an inner control name, straight to the attribute container.
		/// </summary>
		public object this[AtrribConfigurableControl.CControlAttribContainer.EControlAttribType i_eAttribType] {
			get {
				return m_oAttribs[0, i_eAttribType];
			} set {
				m_oAttribs[0, i_eAttribType] = value;
			}
		}

		public object this[int i_nMode, AtrribConfigurableControl.CControlAttribContainer.EControlAttribType i_eAttribType] {
			get {
				return m_oAttribs[i_nMode, i_eAttribType];
			} set {
				m_oAttribs[i_nMode, i_eAttribType] = value;
			}
		}

		public object this[string i_sInnerControl, int i_nMode, AtrribConfigurableControl.CControlAttribContainer.EControlAttribType i_eAttribType] {
			get {
				return m_oAttribs[i_sInnerControl, i_nMode, i_eAttribType];
			} set {
				m_oAttribs[i_sInnerControl, i_nMode, i_eAttribType] = value;
			}
		}

		/// <summary>
		/// Applies mode 0 attributes without resizing. The overload that takes a mode also resizes
		/// the columns afterwards.
		/// </summary>
		public void SetAttribs() {
			CUfxAssert.IsNotNull(m_oAttribs);
			m_oAttribs.SetAttribs(0);
		}

		public void SetAttribs(int i_nMode) {
			CUfxAssert.IsNotNull(m_oAttribs);
			m_oAttribs.SetAttribs(i_nMode);
			m_dgrGrid.ResizeColumns();
		}

		/// <summary>
		/// Puts the style on the grid when it is missing and resizes before the container reads the
		/// default attributes, so the defaults reflect attached columns.
		/// </summary>
		public void RetrieveDefaultAttribs() {
			CUfxAssert.IsNotNull(m_oStyle);
			if (!m_dgrGrid.TableStyles.Contains(m_oStyle)) {
				m_dgrGrid.TableStyles.Add(m_oStyle);
			}
			m_dgrGrid.ResizeColumns();
			m_oAttribs.RetrieveDefaultAttribs();
		}
		#endregion Methods

		#region Other, Not necessary 'CONST' key code

		public bool p_bMultiRowSelect {
			get {
				return m_dgrGrid.p_bMultiRowSelect;
			} set {
				m_dgrGrid.p_bMultiRowSelect = value;
			}
		}

		public bool p_bBrowser {
			get {
				return m_dgrGrid.p_bBrowser;
			} set {
				m_dgrGrid.p_bBrowser = value;
			}
		}

		public bool p_bReadOnly {
			get {
				return m_dgrGrid.ReadOnly;
			} set {
				m_dgrGrid.ReadOnly = value;
			}
		}

		public event EventHandler p_delDoubleClick {
			add {
				m_dgrGrid.DoubleClick += value;
			}
			remove {
				m_dgrGrid.DoubleClick -= value;
			}
		}
		
		#region Events

		public event DContextMenuPopup p_delContextMenuPopup {
            add {
				m_delContextMenuPopup += value;
            } remove {
	           m_delContextMenuPopup -= value;
            }
        }

		[Browsable(false)]
		[DefaultValue(null)]
		public DExternalReadOnlyCondition p_delExternalReadOnlyCondition {
			get {
				return m_delExternalReadOnlyCondition;
			} set {
				m_delExternalReadOnlyCondition = value;
				OnExternalReadOnlyConditionChanged();
			}
		}

		[Browsable(false)]
		[DefaultValue(null)]
		public event DExternalReadOnlyCondition_New p_delExternalReadOnlyCondition_New {
			add {
				m_delExternalReadOnlyCondition_New = value;
				OnExternalReadOnlyCondition_NewChanged();
			}
			remove {
				m_delExternalReadOnlyCondition_New = null;
				OnExternalReadOnlyCondition_NewChanged();
			}
		}

		[Browsable(false)]
		[DefaultValue(null)]
		public event DDataGridButtonTextFieldClicked p_delDataGridButtonTextFieldClickHandler {
			add {
				m_delDataGridButtonTextFieldClickHandler = value;
				OnDataGridButtonTextFieldClickHandlerChanged();
			}
			remove {
				m_delDataGridButtonTextFieldClickHandler = null;
				OnDataGridButtonTextFieldClickHandlerChanged();
			}
		}

		private void OnExternalReadOnlyConditionChanged() {
			if (m_oStyle != null) {
				m_oStyle.p_delExternalReadOnlyCondition = m_delExternalReadOnlyCondition;
			}
		}

		private void OnExternalReadOnlyCondition_NewChanged() {
			if (m_oStyle != null) {
				m_oStyle.p_delExternalReadOnlyCondition_New = m_delExternalReadOnlyCondition_New;
			}
		}

		#endregion Events

		private void OnDataGridButtonTextFieldClickHandlerChanged() {
			if (m_oStyle != null) {
				m_oStyle.p_delDataGridButtonTextFieldClickedHandler = m_delDataGridButtonTextFieldClickHandler;
			}
		}
		#endregion

		#region Mode handling
		/// <summary>
		/// True exactly when m_nMode equals the static sm_nInsertMode, which is 3 unless
		/// reassigned. It is virtual, so subclasses can redefine insert mode.
		/// </summary>
		protected virtual bool p_bInsertMode {
            get {
				if (m_nMode == sm_nInsertMode) {
					return true;
				} 
				return false;
            }
        }

		internal bool p_bDisableExternalKeysHandling {
            get {
				CUfxAssert.IsNotNull(m_dgrGrid);
				return m_dgrGrid.p_bDisableExternalKeysHandling;
			} set {
				CUfxAssert.IsNotNull(m_dgrGrid);
				m_dgrGrid.p_bDisableExternalKeysHandling = value;
			}
		}
		#endregion Mode handling

		public void LockPositionOnCurrentRow() {
			m_dgrGrid.LockPositionOnCurrentRow();
		}

		public void UnLockPositionOnCurrentRow() {
			m_dgrGrid.UnLockPositionOnCurrentRow();
		}

		/// <summary>
		/// The getter reads the grid, while the setter also sets m_eSortMode to enabled or
		/// disabled. View-only mode can only be chosen through p_eSortMode.
		/// </summary>
		public bool p_bEnableSorting {
            get {
				return m_dgrGrid.p_bEnableSorting;
			} set {
                m_dgrGrid.p_bEnableSorting = value;
                if (value == true) {
					m_eSortMode = CControlsExEnum.EDataGridSortMode.eEnabled;
                } else {
					m_eSortMode = CControlsExEnum.EDataGridSortMode.eDisabled;
                }
			}
		}

		/// <summary>
		/// Setting this reruns OnModeChanged for the current mode, which also adds or removes the
		/// insert column as the mode requires.
		/// </summary>
		public CControlsExEnum.EDataGridSortMode p_eSortMode {
			get {
				return m_eSortMode;
			} set {
				m_eSortMode = value;
				OnModeChanged();
			}
		}

        #region Mode handling

		/// <summary>
		/// Adds or removes the insert column first, then sets sorting for the mode, so the sort can
		/// see the table's current set of columns. A column already added is not added again.
		/// </summary>
		protected virtual void OnModeChanged() {
			if (p_bInsertMode) {
               if (!m_bInsertColumnAdded) {
                  AddInsertColumn();
               }
			   m_dgrGrid.p_bEnableSelects_InsertColumn = true;
			} else {
               RemoveInsertColumn();
				m_dgrGrid.p_bEnableSelects_InsertColumn = false;
			}
			// Mode 0 allows sorting unless sorting is disabled, so view-only sorts there. Modes 1
			// to 3 sort only when sorting is enabled. In view-only mode, modes 1 and 2 freeze the
			// order, and mode 0 restores it. Example: view-only sorted by a column, 0 to 1 stores
			// the expression and sorts by the ordinal column; 1 to 0 re-sorts by the grid's
			// current expression.
			switch (m_nMode) {
				case 0:
					if (m_eSortMode == CControlsExEnum.EDataGridSortMode.eDisabled) {
						m_dgrGrid.p_bEnableSorting = false;
					} else {
						m_dgrGrid.p_bEnableSorting = true;
					}
					// Restore is skipped when nothing was saved or when the saved text is the
					// ordinal column's name itself, which would re-sort by the frozen order.
					if (m_eSortMode == CControlsExEnum.EDataGridSortMode.eViewOnly && !CStringExt.IsNullOrEmpty(m_sSortOrderStorage) && m_sSortOrderStorage != def_sAdditionalSortOrderColumn) {
						RestoreSortOrderInfo();
					}
					break;
				case 1:
					if (m_eSortMode == CControlsExEnum.EDataGridSortMode.eEnabled) {
						m_dgrGrid.p_bEnableSorting = true;
					} else {
						m_dgrGrid.p_bEnableSorting = false;
					}
					if (m_eSortMode == CControlsExEnum.EDataGridSortMode.eViewOnly) {
						StoreSortOrderInfo();
					}
					break;
				case 2:
					if (m_eSortMode == CControlsExEnum.EDataGridSortMode.eEnabled) {
						m_dgrGrid.p_bEnableSorting = true;
					} else {
						m_dgrGrid.p_bEnableSorting = false;
					}
					if (m_eSortMode == CControlsExEnum.EDataGridSortMode.eViewOnly) {
						StoreSortOrderInfo();
					}
					break;
				case 3:
                    if (m_eSortMode == CControlsExEnum.EDataGridSortMode.eEnabled) {
                        m_dgrGrid.p_bEnableSorting = true;
                    } else {
                        m_dgrGrid.p_bEnableSorting = false;
                    }
					break;
				default:
					// After the assert, an unknown mode falls back to sorting off.
					CUfxAssert.Impossible("CDataGrid.Nieznany tryb!");
					m_dgrGrid.p_bEnableSorting = false;
					break;
			}
		}

		/// <summary>
		/// Moves focus on to the inner grid so that keys go to the cells.
		/// </summary>
		protected override void OnGotFocus(EventArgs i_oArgs) {
			base.OnGotFocus(i_oArgs);
			m_dgrGrid.Focus();
		}
		#endregion Mode handling

        /// <summary>
        /// Both statics forward to static fields of other classes, so they change quick-search
        /// behaviour for every grid in the process.
        /// </summary>
        public static bool sp_bQuickSearchOnKey {
			get {
				return CQuickSearchFrom.sm_bQuickSearchOnKey;
			} set {
				CQuickSearchFrom.sm_bQuickSearchOnKey = value;
			}
		}
		
		public static bool sp_bSortBeforeQuickSearch {
			get {
				return CDataGridCore.sm_bSortBeforeQuickSearch;
			} set {
				CDataGridCore.sm_bSortBeforeQuickSearch = value;
			}
		}

		#region InsertMode
		[Browsable(false)]
		[DefaultValue(EInsertMode.eSingle)]
		public EInsertMode p_eInsertMode {
			get {
				return m_eInsertMode;
			} set {
				m_eInsertMode = value;
			}
		}

		/// <summary>
		/// Returns the rows whose insert column holds 1, selected with the expression
		/// "DataGrid_InsertColumn=1" under the default column name. The table must be bound and
		/// hold the column, since DataTable.Select throws on an unknown column.
		/// </summary>
		public DataRow[] GetSelectedRows_InsertMode() {
			CUfxAssert.IsNotNull(m_dtValidableDataSource);

			System.Text.StringBuilder oExpression = new System.Text.StringBuilder();
			oExpression.Append(sm_sInsertColumn);
			oExpression.Append("=");
			oExpression.Append(1);

			return m_dtValidableDataSource.Select(oExpression.ToString());
		}
        [Browsable(false)]
        [DefaultValue(false)]
        public bool p_bAllowInsertMode {
            get {
				return m_bAllowInsertMode;
			} set {
				m_bAllowInsertMode = value;
			}
		}
		/// <summary>
		/// When null, the header comes from the resource string when the column is added.
		/// </summary>
		public string p_sInsertColumn_HeaderText {
            get {
				return m_sInsertColumn_HeaderText;
			} set {
				m_sInsertColumn_HeaderText = value;
			}
		}
		#endregion InsertMode

        #region ContextMenu

		public CDataGrid.DGetAdditionalContextMenuItems p_delGetAdditionalContextMenuItems {
			get {
				return m_delGetAdditionalContextMenuItems;
			} set {
				m_delGetAdditionalContextMenuItems = value;
			}
		}

        #endregion ContextMenu

        public void RegisterImageList(string i_sColumn, System.Windows.Forms.ImageList i_oList, CControlsExEnum.EDataGridImageColumnDrawOption i_eDrawOption) {
			CUfxAssert.StringNotEmpty(i_sColumn);
			CUfxAssert.IsNotNull(m_oStyle);

			m_oStyle.RegisterImageList(i_sColumn, i_oList, i_eDrawOption);
		}

		public void SetColumnIndex(string i_sColumnName, int i_nColumnIndex) {
			CUfxAssert.IsNotNull(m_oStyle);
			m_oStyle.SetColumnIndex(i_sColumnName, i_nColumnIndex);
		}

		/// <summary>
		/// Turns both scroll bars on or off together.
		/// </summary>
		public void EnableScrollBars(bool i_bEnable) {
			m_dgrGrid.p_oHorizontalScrollBar.Enabled = i_bEnable;
			m_dgrGrid.p_oVerticalScrollBar.Enabled = i_bEnable;
		}

		public bool p_bAllowNavigation {
			get {
				return m_dgrGrid.AllowNavigation;
			} set {
				m_dgrGrid.AllowNavigation = value;
			}
		}
        #endregion Other, Not necessary 'CONST' key code


		/// <summary>
		/// Walks the view in its current order and makes the first row with errors current, bounded
		/// by both the view and currency counts. Example: rows 0 to 4 with an error on row 3 give
		/// Position 3. With no errors, the position is unchanged.
		/// </summary>
		public void SetPositionOnFirstError() {
			if(p_bSetPositionOnFirstError == false)
				return;
			if(p_cmCurrencyManager == null)
				return;
			DataView oDataView = GetDataView_From_DataSource();
			if(oDataView == null)
				return;
			for(int i = 0; i < oDataView.Count && i < p_cmCurrencyManager.Count; i++) {
				if(oDataView[i].Row.HasErrors == true) {
					p_cmCurrencyManager.Position = i;
					break;
				}
			}
		}

		/// <summary>
		/// Tab and Shift+Tab move to the next or previous control through CTabIndexManager instead
		/// of between cells; returning true marks the key as handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message io_oMessage, Keys i_eKeyData) {
			switch(i_eKeyData) {
				case Keys.Tab :
					CTabIndexManager.SelectNextControl(this, true);
					return true;
				case Keys.Tab | Keys.Shift :
					CTabIndexManager.SelectPrevControl(this, true);
					return true;
				default:
					return base.ProcessCmdKey(ref io_oMessage, i_eKeyData);
			}
		}

		#region Event handlers

		/// <summary>
		/// On first bind or a new data member, only the MappingName changes. When the name already
		/// matches, the style is removed and re-added under suspended layout so the grid re-reads
		/// it.
		/// </summary>
		private void AppendTableStyle() {
			if (m_oStyle == null || m_oStyle.MappingName != m_sDataMember) {
				m_oStyle.MappingName = m_sDataMember;
			} else {
				m_dgrGrid.SuspendLayout();
				if (m_dgrGrid.TableStyles.Contains(m_oStyle)) {
					m_dgrGrid.TableStyles.Remove(m_oStyle);
				}
				m_dgrGrid.TableStyles.Add(m_oStyle);
				m_dgrGrid.ResizeColumns();
				m_dgrGrid.ResumeLayout();
			}
		}

		private void CreateCurrencyManager() {
			CUfxAssert.IsNotNull(m_dgrGrid.DataSource);
			// The cast holds because the sources bound here are lists, for which BindingContext
			// returns a CurrencyManager.
			m_cmCurrencyManager = (CurrencyManager) m_dgrGrid.BindingContext[m_dgrGrid.DataSource, m_dgrGrid.DataMember];
			m_cmCurrencyManager.PositionChanged += OnCurrencyManager_PositionChanged;
			m_cmCurrencyManager.CurrentChanged += OnCurrencyManager_CurrentChanged;
		}

		/// <summary>
		/// Drops the manager and its PositionChanged subscription; a later bind creates a new
		/// manager.
		/// </summary>
		private void DeleteCurrencyManager() {
			if (m_cmCurrencyManager != null) {
				m_cmCurrencyManager.PositionChanged -= OnCurrencyManager_PositionChanged;
				m_cmCurrencyManager = null;
			}
		}

		private static void OnDataMemberChanged(EventArgs i_oArgs) {}

		/// <summary>
		/// Passes the currency manager as sender to the single position-changed delegate, when one
		/// is set.
		/// </summary>
		private void OnCurrencyManager_PositionChanged(object i_oSender, EventArgs i_oArgs) {
			CUfxAssert.IsNotNull(m_cmCurrencyManager);
			if (m_delCurrentPositionChanged != null) {
				m_delCurrentPositionChanged(i_oSender, i_oArgs);
			}
		}
		private static void OnCurrencyManager_CurrentChanged(object i_oSender, EventArgs i_oArgs) {}

		#region Validation

		/// <summary>
		/// Resolves the table behind a DataView, DataTable or DataSet source. For any other source
		/// type, or when unbound, it returns null.
		/// </summary>
		private DataTable GetDataSourceToValidation() {
			DataTable dtRetVal = null;
			if (m_dgrGrid.DataSource != null) {
				if (m_dgrGrid.DataSource is DataView) {
					dtRetVal = ((DataView) m_dgrGrid.DataSource).Table;
				} else if (m_dgrGrid.DataSource is DataTable) {
					dtRetVal = (DataTable) m_dgrGrid.DataSource;
				} else if (m_dgrGrid.DataSource is DataSet) {
					dtRetVal = ((DataSet) m_dgrGrid.DataSource).Tables[m_dgrGrid.DataMember];
				}
			}

			return dtRetVal;
		}

		/// <summary>
		/// Handlers can write to the table, for example UpdateInsertColumn clearing other rows, and
		/// those writes raise ColumnChanged again. The flag makes such nested events return at
		/// once, so they are neither validated nor forwarded. The finally block clears the flag
		/// even when a handler throws.
		/// </summary>
		private void OnValidableDataSource_ColumnChanged(object i_oSender, DataColumnChangeEventArgs i_oArgs) {
			if (m_bExternalDisableSourceValidation) {
				return;
			}

			if (m_bDisableDataSourceValidation) {
				return;
			}
			m_bDisableDataSourceValidation = true;

			#region InsertMode

			try {
				// Insert-column upkeep runs before the user handlers and even when validation on
				// column change is off.
				if (p_bInsertMode) {
					UpdateInsertColumn(i_oArgs);
				}
                
				#region Original

				DataColumnChanged_BeforeValidation(i_oSender, i_oArgs);

				// Without a bound table, or with validation on column change off, the change stops
				// here and after-validation subscribers are not called.
				if (m_dtValidableDataSource == null) {
					return;
				}

				if (!m_bValidateOnColumnChanged) {
					return;
				}

				// Validates only the changed row and column, not the whole table.
				m_oValidator.Validate(m_dtValidableDataSource, i_oArgs.Row, i_oArgs.Column.ColumnName);

				DataColumnChanged_AfterValidation(i_oSender, i_oArgs);

				#endregion Original

			} finally {
				m_bDisableDataSourceValidation = false;
			}

			#endregion InsertMode
		}

		/// <summary>
		/// Shared by both column-change events. Changes to the insert column are filtered out, so
		/// subscribers see only data columns.
		/// </summary>
		private static void RaiseEvent_DataColumnChanged(object i_oSender, DataColumnChangeEventArgs i_oArgs, DataColumnChangeEventHandler i_delDataColumnChanged) {
			CUfxAssert.IsNotNull(i_oSender);
			CUfxAssert.IsNotNull(i_oArgs);

			if (i_delDataColumnChanged == null) {
				return;
			}

			if (i_oArgs.Column.ColumnName == sm_sInsertColumn) {
				return;
			}

			i_delDataColumnChanged(i_oSender, i_oArgs);
		}
		#endregion Validation

		private void DataColumnChanged_BeforeValidation(object i_oSender, DataColumnChangeEventArgs i_oArgs) {
			CUfxAssert.IsNotNull(i_oSender);
			CUfxAssert.IsNotNull(i_oArgs);

			RaiseEvent_DataColumnChanged(i_oSender, i_oArgs, m_delDataColumnChanged);
		}

		private void DataColumnChanged_AfterValidation(object i_oSender, DataColumnChangeEventArgs i_oArgs) {
			RaiseEvent_DataColumnChanged(i_oSender, i_oArgs, m_delDataColumnChanged_AfterValidation);
		}

		/// <summary>
		/// Replaces each header that starts with the resource prefix with its resource string,
		/// formatted for the column. Other headers stay as they are. Every column style must
		/// implement IDataGridColumnStyleCommon, or the cast throws.
		/// </summary>
		private void ResourceConfiguration_Prv(_INTERFACES_Common.Base.Utils.IResourceManagerEx i_oResourceManager) {
			CUfxAssert.IsNotNull(i_oResourceManager);
			if (m_oStyle != null) {
				for (int i = 0; i < m_oStyle.GridColumnStyles.Count; ++i) {
					IDataGridColumnStyleCommon oColumn = (IDataGridColumnStyleCommon) m_oStyle.GridColumnStyles[i];
					if (oColumn.HeaderText.IndexOf(def_sDefaultColumnHeaderResourceId) == 0) {
						oColumn.HeaderText = CDataGridTextFieldColumn.FormatHeaderText(m_oStyle.GridColumnStyles[i], i_oResourceManager.GetResourceString(oColumn.HeaderText));
					}
				}
			}
		}

		private void Configure_Prv(CXMLConfigEx i_oConfig) {
			// Current state, position and size serve as defaults for values the XML leaves out.
			// The columns and then the sort expression are applied afterwards.
			CControlCfg_DataGrid  oConfig = new CControlCfg_DataGrid(i_oConfig, Enabled, Visible,
				Location.X, Location.Y, Size.Width, Size.Height, "", null);

			Enabled = oConfig.p_bEnabled;
			Visible = oConfig.p_bVisible;
			Location = new System.Drawing.Point(oConfig.p_nLocationX, oConfig.p_nLocationY);
			Size = new System.Drawing.Size(oConfig.p_nSizeW, oConfig.p_nSizeH);

			Configure_Columns(i_oConfig);
			SetSortingExpression(oConfig.p_sSortExpression);
		}

		/// <summary>
		/// The ordinal column is added to the bound table before anything else, even when the
		/// expression is empty.
		/// </summary>
		private void SetSortingExpression(string i_sSortingExpression) {
			AddAdditionalSortColumn_OnBind();

			if (CStringExt.IsNullOrEmpty(i_sSortingExpression)) {
				return;
			}

			// The grid remembers the requested expression even when the view is sorted differently
			// below.
			m_dgrGrid.p_sCurrentSortExpression = i_sSortingExpression;

			string sExpression = i_sSortingExpression;

			// While the order is frozen, the view keeps sorting by the ordinal column. Example:
			// with a saved expression and a new request for another column, the grid records the
			// new expression but the view stays in frozen order.
			if (m_eSortMode == CControlsExEnum.EDataGridSortMode.eViewOnly) {
				if (!CStringExt.IsNullOrEmpty(m_sSortOrderStorage)) {
					sExpression = def_sAdditionalSortOrderColumn;
				}
			}

			if (m_dgrGrid == null) {
				return;
			}

			if (m_dgrGrid.DataSource == null) {
				return;
			}

			DataView oDataView = GetDataView_From_DataSource();
			oDataView.Sort = sExpression;
		}

		/// <summary>
		/// A table source yields its DefaultView. Any other source type asserts and returns null.
		/// </summary>
		private DataView GetDataView_From_DataSource() {
			CUfxAssert.IsNotNull(m_dgrGrid);
			CUfxAssert.IsNotNull(m_dgrGrid.DataSource);

			object oDataSource = m_dgrGrid.DataSource;
			if (oDataSource is DataView) {
				return (DataView) oDataSource;
			} else if (oDataSource is DataTable) {
				return ((DataTable) oDataSource).DefaultView;
			}

			CUfxAssert.Impossible("Możliwe rodzaje żródeł danych do DataTable i DataView)");
			return null;
		}

		/// <summary>
		/// Column nodes without a name attribute, or naming a column with no style, are skipped.
		/// </summary>
		private void Configure_Columns(CXMLConfigEx i_oConfig) {
			CUfxAssert.IsNotNull(i_oConfig);
			
			foreach (CXMLConfigEx oConfig in i_oConfig.GetNodes("column")) {
				string sColumnName = null;
				sColumnName = oConfig.GetString_Optional("@name", sColumnName);
				if (sColumnName == null) {
					continue;
				}


				IDataGridColumnStyleCommon oStyle = m_oStyle.GridColumnStyles[sColumnName] as IDataGridColumnStyleCommon;
				if (oStyle == null) {
					continue;
				}

				m_oStyle.ConfigureColumnFromXML(oConfig, sColumnName, m_alStyleList);
			}

			m_dgrGrid.ResizeColumns();
		}

		#region IFieldConfigurableControl
		/// <summary>
		/// For each text column with a field configuration, a Required value of 1 makes the column
		/// required. Any other value goes through AddRequiredValueValidator, which keeps an
		/// existing required rule.
		/// </summary>
		private void FieldsConfiguration_Prv(_INTERFACES_Common.CommonControls.Base.IFieldConfigurationContainer i_oConfig, string i_sConfigGroupId) {
			CUfxAssert.IsNotNull(m_oStyle);

			m_oStyle.FieldsConfiguration(i_oConfig, i_sConfigGroupId);

			//Uwaga! Po wywolaniu metody FieldConfiguration na kolumnach obusgujacych pole wymagane nalezy uzupelnic odpowiednie CControlValueValidator
			for (int i = 0; i < m_oStyle.GridColumnStyles.Count; ++i) {
				CDataGridTextFieldColumn oTextColumn = m_oStyle.GridColumnStyles[i] as CDataGridTextFieldColumn;

				if (oTextColumn != null) {
					string sControlId = oTextColumn.GetElementId();
					IFieldConfiguration oColumnConfig = i_oConfig.GetConfig(sControlId, i_sConfigGroupId);
					if (oColumnConfig != null) {
						short nRequired;
						oColumnConfig.GetShort("Required", out nRequired);
						AddRequiredValueValidator(oTextColumn.MappingName, nRequired == 1, null);
					}
				}
			}
		}

		/// <summary>
		/// False never downgrades a column that is already required. Example: SetColumnStyle
		/// registered the column as required and the field configuration says 0, so the rule stays
		/// as it was. True always registers the rule.
		/// </summary>
		private void AddRequiredValueValidator(string i_sColumn, bool i_bRequired, string i_sErrorMsg) {
			CUfxAssert.IsNotNull(m_oValidator);
			CUfxAssert.StringNotEmpty(i_sColumn);

			if (i_bRequired == false) {
				object oIsRequired;
				if (m_oValidator.GetValidatorValue(i_sColumn, CControlValueValidatorBase.EValidationType.eRequiredValueValidation, out oIsRequired)) {
					if (oIsRequired != null && (bool) oIsRequired) {
						return;
					}
				}
			}
			m_oValidator.AddValidator(i_sColumn, CControlValueValidatorBase.EValidationType.eRequiredValueValidation, i_bRequired, i_sErrorMsg);
		}
		#endregion IFieldConfigurableControl

		#region InsertMode

		/// <summary>
		/// Needs p_bAllowInsertMode and a bound source; otherwise it returns without changes.
		/// </summary>
		private void AddInsertColumn() {
			if (!p_bAllowInsertMode) {
				return;
			}

			CUfxAssert.Assert(p_bInsertMode, "AddInsertColumn() Nieprawidlowy tryb wywolania metody !");

			object oDataSource = m_dgrGrid.DataSource;
			if (oDataSource == null) {
				return;
			}

			DataTable dtDataSource = GetDataSource(oDataSource);
			CUfxAssert.IsNotNull(dtDataSource);
			AddInsertColumnToDataSource(dtDataSource, sm_sInsertColumn);
		}

		private void RemoveInsertColumn() {
			if (!p_bAllowInsertMode) {
				return;
			}

			object oDataSource = m_dgrGrid.DataSource;
			if (oDataSource == null) {
				return;
			}

			DataTable dtDataSource = GetDataSource(oDataSource);
			CUfxAssert.IsNotNull(dtDataSource);
			RemoveInsertColumnFromDataSource(dtDataSource, sm_sInsertColumn);
		}

		/// <summary>
		/// Picks the table from the source according to the binding type: a DataTable directly, or
		/// the table of a DataView.
		/// </summary>
		private DataTable GetDataSource(object i_oDataSource) {
			CUfxAssert.IsNotNull(i_oDataSource);

			DataTable dtDataSource = null;
			switch (m_eBindingDataSourceType) {
				case CControlsExEnum.EBindingDataSourceType.eTable:
					dtDataSource = i_oDataSource as DataTable;
					CUfxAssert.IsNotNull(dtDataSource);
					break;
				case CControlsExEnum.EBindingDataSourceType.eView:
					DataView oDataView = i_oDataSource as DataView;
					if (oDataView != null) {
						dtDataSource = oDataView.Table;
					} else {
						CUfxAssert.Impossible("i_oDataSource as DataView");
					}
					break;
				default:
					CUfxAssert.Impossible("AddInsertColumn() Nieznany sposob bindowania zrodla danych!");
					break;
			}
			return dtDataSource;
		}

		/// <summary>
		/// The new short column defaults to 0, so every row starts unchecked. The header comes from
		/// p_sInsertColumn_HeaderText or from the resource string. The style is a centred bool
		/// column, 100 wide, placed at sm_nInsertColumnIndex, and default attributes are registered
		/// for it.
		/// </summary>
		private void AddInsertColumnToDataSource(DataTable i_dtDataSource, string i_sColumn) {
			CUfxAssert.IsNotNull(i_dtDataSource);
			CUfxAssert.Assert(!i_dtDataSource.Columns.Contains(i_sColumn), "AddInsertColumnToDataSource() !i_dtDataSource.Columns.Contains(i_sColumn)");
			DataColumn oColumn = new DataColumn(i_sColumn, typeof(short));
			oColumn.DefaultValue = 0;
			i_dtDataSource.Columns.Add(oColumn);
			m_bInsertColumnAdded = true;
			CControlsResourceManager oResourceManager = new CControlsResourceManager();

			// styl kolumny insertu
			CUfxAssert.IsNotNull(m_oStyle);
			string sHeaderText = m_sInsertColumn_HeaderText;
			if (sHeaderText == null) {
				sHeaderText = oResourceManager.GetResourceString("IDS_CDataGrid_InsertColumn_HeaderText");
			}
			m_oStyle.SetColumnStyle(i_sColumn, sHeaderText, "", 100, false, false, true,
				HorizontalAlignment.Center, CDataGridTableStyleEx.EDataGridColumnType.eBool,
				"", "", false, "", false, "", "", 0, true);
			m_oStyle.SetColumnIndex(i_sColumn, sm_nInsertColumnIndex);

			m_oAttribs.AddDefaultColumnAttribs(i_sColumn, m_oStyle.GetDefaultColumnAttribs(i_sColumn));

			// The style is added again so the grid binds the new column (Mono's grid shows no column
			// the table gets after binding).
			ApplyColumnStyles();
			// Checks again the rows that were checked when the column was last removed.
			RestoreSelectedRows_InsertColumn(i_dtDataSource);
		}

		/// <summary>
		/// Rows are matched by reference against the saved array. Detached and deleted rows are
		/// skipped, and each matching row gets 1.
		/// </summary>
		private void RestoreSelectedRows_InsertColumn(DataTable i_dtDataSource) {
			// odczytywanie zaznaczonych wierszy przed rebinidowaniem siatki do innego modelu danych
			CUfxAssert.IsNotNull(i_dtDataSource);
			if (m_oSelectedRowsArray == null) {
				return;
			}
			if (m_oSelectedRowsArray.Length == 0) {
				return;
			}
			m_bDisableInsertColumnValidation = true;
			foreach (DataRow oRow in i_dtDataSource.Rows) {
				if (oRow.RowState != DataRowState.Detached && oRow.RowState != DataRowState.Deleted) {
					for (int nSelectedRows_InsertMode_Item = 0; nSelectedRows_InsertMode_Item < m_oSelectedRowsArray.Length; nSelectedRows_InsertMode_Item++) {
						if (m_oSelectedRowsArray[nSelectedRows_InsertMode_Item] == oRow) {
							oRow[sm_sInsertColumn] = 1;
							break;
						}
					}
				}
			}
			// AcceptChanges commits every pending change in the table, not only the restored
			// checks, so afterwards all remaining rows read as Unchanged.
			i_dtDataSource.AcceptChanges();
			m_bDisableInsertColumnValidation = false;
		}

		/// <summary>
		/// Does nothing when the table lacks the column. The style is hidden first, and the checked
		/// rows are saved before the column disappears.
		/// </summary>
		private void RemoveInsertColumnFromDataSource(DataTable i_dtDataSource, string i_sColumn) {
			CUfxAssert.IsNotNull(i_dtDataSource);
			if (!i_dtDataSource.Columns.Contains(i_sColumn)) {
				return;
			}

			// ukrywanie insertu
			CUfxAssert.IsNotNull(m_oStyle);
			m_oStyle.SetColumnStyle(i_sColumn, "CDataGrid_InsertColumn", "", 100, false, false, false,
				HorizontalAlignment.Left, CDataGridTableStyleEx.EDataGridColumnType.eBool,
				"", "", false, "", false, "", "", 0, true);

			m_oSelectedRowsArray = GetSelectedRows_InsertMode();

			// A sort that still names the column has to be reset before the column is removed from
			// the table.
			ResetSortingOnInsertColumn(i_sColumn);

			// RejectChanges discards all pending edits in the table, and rows added since the last
			// AcceptChanges are removed, before the column is dropped.
			i_dtDataSource.RejectChanges();
			i_dtDataSource.Columns.Remove(i_sColumn);
			m_bInsertColumnAdded = false;
			m_oAttribs.RemoveColumnAttribs(i_sColumn);

			m_dgrGrid.ResizeColumns();
		}
		/// <summary>
		/// The check is a substring test, so an expression such as "DataGrid_InsertColumn DESC,
		/// Name" also resets sorting.
		/// </summary>
		private void ResetSortingOnInsertColumn(string i_sColumn) {
			string sSort = m_dgrGrid.GetCurrentSortExpression();
			if (!CStringExt.IsNullOrEmpty(sSort)) {
				if (sSort.IndexOf(i_sColumn) >= 0) {
					m_dgrGrid.ResetSorting();
				}
			}
		}
		/// <summary>
		/// In eSingle mode, a change to the insert column on one row sets it to 0 on every other
		/// live row, so at most one row stays checked. Example: row A is checked and the user
		/// checks B; B keeps 1 and A becomes 0. The nested ColumnChanged events from these writes
		/// return early because of the re-entry flag.
		/// </summary>
		private void UpdateInsertColumn(DataColumnChangeEventArgs i_oArgs) {	
			if (m_bDisableInsertColumnValidation) {
				return;
			}
			CUfxAssert.IsNotNull(i_oArgs);
			CUfxAssert.Assert(p_bInsertMode, "UpdateInsertColumn() Nieprawidlowy tryb !");
			CUfxAssert.IsNotNull(m_dtValidableDataSource);
			CUfxAssert.Assert(m_dtValidableDataSource.Columns.Contains(sm_sInsertColumn), "UpdateInsertColumn() Brak kolumny InsertColumn!");
			CUfxAssert.IsNotNull(m_cmCurrencyManager);
			CUfxAssert.IsNotNull(m_cmCurrencyManager.Current);

			if (i_oArgs.Column.ColumnName != sm_sInsertColumn) {
				return;
			}

			if (m_eInsertMode == EInsertMode.eUnspecified) {
				return;
			}

			DataRowView oCurrentDataRowView  = (DataRowView) m_cmCurrencyManager.Current;
			CUfxAssert.IsNotNull(oCurrentDataRowView.Row);

			foreach (DataRow oRow in m_dtValidableDataSource.Rows) {
				if (oRow.RowState == DataRowState.Detached || oRow.RowState == DataRowState.Deleted) {
					continue;
				}

				if (oRow == i_oArgs.Row) {
					continue;
				}
				oRow[sm_sInsertColumn] = (short) 0;
			}
		}
		#endregion InsertMode

		#region Event handling
		/// <summary>
		/// Select-all acts only in eUnspecified mode. With the source detached, the ColumnChanged
		/// handler returns at once for each row, so nothing is validated or cleared. The finally
		/// block reattaches the source even when a write throws.
		/// </summary>
		private void OnGrid_p_delSelectAll_InsertColumn(object i_oSender, EventArgs i_oArgs) {
			CUfxAssert.IsNotNull(m_nMode = sm_nInsertMode, "Niepoprawny tryb formatki. Oczekiwany tryb Insert!");
			if (m_eInsertMode != EInsertMode.eUnspecified) {
				return;
			}
			p_bExternalDisableSourceValidation = true;
			try {
				SetValue_InsertColumn(1);
			} finally {
				p_bExternalDisableSourceValidation = false;
			}
		}

		/// <summary>
		/// Unselect-all works in both insert-mode settings and uses the same detach and reattach
		/// pattern.
		/// </summary>
		private void OnGrid_p_delUnSelectAll_InsertColumn(object i_oSender, EventArgs i_oArgs) {
			CUfxAssert.IsNotNull(m_nMode = sm_nInsertMode, "Niepoprawny tryb formatki. Oczekiwany tryb Insert!");
			p_bExternalDisableSourceValidation = true;
			try {
				SetValue_InsertColumn(0);
			} finally {
				p_bExternalDisableSourceValidation = false;
			}
		}

		/// <summary>
		/// Writes the value to every row except detached and deleted ones.
		/// </summary>
		private void SetValue_InsertColumn(short i_nValue) {
			CUfxAssert.IsNotNull(m_dtValidableDataSource);
			CUfxAssert.Assert(m_dtValidableDataSource.Columns.Contains(sm_sInsertColumn), "UpdateInsertColumn() Brak kolumny InsertColumn!");

			foreach (DataRow oRow in m_dtValidableDataSource.Rows) {
				if (oRow.RowState == DataRowState.Detached) {
					continue;
				}

				if (oRow.RowState == DataRowState.Deleted) {
					continue;
				}

				oRow[sm_sInsertColumn] = i_nValue;
			}
		}

		#region Sorting
		/// <summary>
		/// Saves the current expression. When bound, it numbers the rows in their current order and
		/// sorts by that numbering, so edits to sorted columns do not move rows.
		/// </summary>
		private void StoreSortOrderInfo() {
			m_sSortOrderStorage = m_dgrGrid.p_sCurrentSortExpression;

			if (m_cmCurrencyManager == null) {
				return;
			}

			AddAdditionalSortColumn();

			m_dgrGrid.ChangeSortExpression(def_sAdditionalSortOrderColumn);
		}
        
		/// <summary>
		/// Clears the saved expression and re-sorts by the grid's current expression. It then
		/// searches the view by row reference so the same row stays current. Example: the current
		/// row is at position 2 in frozen order and lands at 5, so Position becomes 5.
		/// </summary>
		private void RestoreSortOrderInfo() {
			m_sSortOrderStorage = null;

			if (m_cmCurrencyManager == null) {
				return;
			}

			DataRowView oCurrentRow = p_drCurrentRow;
			m_dgrGrid.ChangeSortExpression(m_dgrGrid.p_sCurrentSortExpression);

			if (oCurrentRow == null) {
				return;
			}
			
			DataView oView = m_dgrGrid.GetDefaultDataSourceView();
			if (oView == null) {
				return;
			}

			DataRowView oActualRow = p_drCurrentRow;
			if (oActualRow == null) {
				return;
			}

			if (oActualRow == oCurrentRow) {
				return;					
			}

			for (int i = 0; i < oView.Count; ++i) {
				oActualRow = oView[i];
				if (oActualRow.Row.RowState == DataRowState.Deleted) {
					continue;
				}
				if (oActualRow.Row.RowState == DataRowState.Detached) {
					continue;
				}
				if (oActualRow.Row == oCurrentRow.Row) {
					CUfxAssert.IsNotNull(p_cmCurrencyManager);
					p_cmCurrencyManager.Position = i;
					return;
				}
			}
		}

		/// <summary>
		/// Only ensures the ordinal column exists on bind; the rows are not numbered here.
		/// </summary>
		private void AddAdditionalSortColumn_OnBind() {
			DataTable dtSource = m_dgrGrid.GetDataSourceTable();
			if (dtSource == null) {
				return;
			}

			CUfxAssert.IsNotNull(dtSource);
			if (dtSource.Columns.Contains(def_sAdditionalSortOrderColumn)) {
				return;
			}

			DataColumn dcColumn = new DataColumn(def_sAdditionalSortOrderColumn, typeof(short));
            dtSource.Columns.Add(dcColumn);
		}

		/// <summary>
		/// Numbers the live view rows 0 to Count-1 in their current view order. Auto-increment then
		/// starts at Count+1, so rows added later sort after them. Example: four rows get 0 to 3,
		/// and the next new row gets 5. The short column cannot hold values beyond 32767.
		/// </summary>
		private void AddAdditionalSortColumn() {
			DataTable dtSource = m_dgrGrid.GetDataSourceTable();
			if (dtSource == null) {
				return;
			}

			CUfxAssert.IsNotNull(dtSource);
			DataColumn dcColumn;

			if (!dtSource.Columns.Contains(def_sAdditionalSortOrderColumn)) {
				dcColumn = new DataColumn(def_sAdditionalSortOrderColumn, typeof(short));
                dtSource.Columns.Add(dcColumn);
			} else {
				dcColumn = dtSource.Columns[def_sAdditionalSortOrderColumn];
			}

			DataView oView = m_dgrGrid.GetDefaultDataSourceView();
			if (oView == null) {
				return;
			}

			DataRowView oRow;
			DataRow oDRow;
			for (int i = 0; i < oView.Count; ++i) {
				oRow = oView[i];
				oDRow = oRow.Row;
				if (oDRow.RowState == DataRowState.Deleted) {
					continue;
				}

				if (oDRow.RowState == DataRowState.Detached) {
					continue;
				}
				oDRow[def_sAdditionalSortOrderColumn] = i;
			}

			dcColumn.AutoIncrementSeed = oView.Count + 1;
			dcColumn.AutoIncrementStep = 1;
			dcColumn.AutoIncrement = true;

			// AcceptChanges commits every pending change in the table, not only the ordinals.
			dtSource.AcceptChanges();
		}
        #endregion Sorting

		#region ContextMenu
		/// <summary>
		/// With no current column, the previous menu state stays. Otherwise the additional items
		/// are replaced, and the select-all options are enabled only while the current column is
		/// the insert column.
		/// </summary>
		private void OnGrid_p_delContextMenuEnabled(object i_oSender, EventArgs i_oArgs) {
			CUfxAssert.IsNotNull(m_dgrGrid);
			string sColumnName = m_dgrGrid.GetCurrentColumn();
			if (CStringExt.IsNullOrEmpty(sColumnName)) {
				return;
			}

			System.Collections.ArrayList oMenuItems = null;
			if (m_delGetAdditionalContextMenuItems != null) {
				oMenuItems = m_delGetAdditionalContextMenuItems(sColumnName);
			}

			m_dgrGrid.p_oAdditionalContextMenuItems = oMenuItems;
			m_dgrGrid.p_bEnableSelects_InsertColumn = sColumnName == sm_sInsertColumn;
		}

		/// <summary>
		/// Raised only when subscribers exist and a current column is known. The args carry that
		/// column's name.
		/// </summary>
		private void OnGrid_p_delContextMenuPopup(object i_oSender, EventArgs i_oArgs) {
			if (m_delContextMenuPopup != null) {
				CUfxAssert.IsNotNull(m_dgrGrid);
				string sColumnName = m_dgrGrid.GetCurrentColumn();
				if (CStringExt.IsNullOrEmpty(sColumnName)) {
					return;
				}
				CDataGridContextMenuPopupEventArgs oPopupArgs = new CDataGridContextMenuPopupEventArgs(sColumnName);
				m_delContextMenuPopup(i_oSender, oPopupArgs);
			}
		}

		#endregion ContextMenu

		/// <summary>
		/// Deleting the current row is reported through the same single position-changed delegate,
		/// with the grid's sender and args.
		/// </summary>
		private void OnGrid_p_delOnDeleteCurrentRow(object i_oSender, EventArgs i_oArgs) {
			if (m_delCurrentPositionChanged != null) {
				m_delCurrentPositionChanged(i_oSender, i_oArgs);
			}
		}
        #endregion Event handlers

		/// <summary>
		/// Rows.Count is checked while the add is pending, so it is 0 only for the first row of an
		/// empty table. A read-only grid is made writable for that add.
		/// </summary>
		private void OnValidableDataSource_RowChanging(object i_oSender, DataRowChangeEventArgs i_oArgs) {
			if (m_dtValidableDataSource == null) {
				return;
			}

			if (m_dgrGrid.ReadOnly && i_oArgs.Action == DataRowAction.Add && m_dtValidableDataSource.Rows.Count == 0) {
				m_bReadOnlyTempDisabled = true;
				m_dgrGrid.ReadOnly = false;
			}
		}

		/// <summary>
		/// Restores ReadOnly after the row change that the RowChanging handler allowed.
		/// </summary>
		private void OnValidableDataSource_RowChanged(object i_oSender, DataRowChangeEventArgs i_oArgs) {
			if (m_bReadOnlyTempDisabled) {
				m_bReadOnlyTempDisabled = false;
				m_dgrGrid.ReadOnly = true;
			}
		}

        #endregion Order of presentation
	}
}
