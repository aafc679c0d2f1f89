/*
 * Provides a Windows Forms DataGrid text column that, while a cell is being edited, hides the
 * column's own TextBox and lays a CDataGridTextField over the cell. That field is created in the
 * constructor, and most configuration, dictionary, binding and validation members pass straight
 * through to it. Edit records the row, the currency manager and the cell's formatted starting
 * text, works out the read-only state and shows the field. Commit and ConcedeFocus write the
 * field's text back through SetColumnValueAtRow and then hide it, while Abort, CancelEdit and
 * Rollback hide it without writing. Paint publishes the row being drawn on the CDataGridCore grid
 * so that GetCurrentValue reads that row during painting.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Xml;

using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.Utils;
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.CommonControls.Base;


using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Several interface members below have empty bodies or return fixed values such as null, false
    /// or -1. The behaviour lives in the members that forward to m_txtTextField and in the
    /// DataGridColumnStyle overrides, which need the column to be attached to a grid first.
    /// </summary>
    public class CDataGridTextFieldColumn
            : DataGridTextBoxColumn
            , IDataGridColumnStyleCommon
            , IDataGridAutoResizableColumnStyle
            , IDictionaryControl
            , IDependencyCleanableControl
            , ICommonControl
            , IDictionaryCoreControl
            , ITextField
            , IConfigurableControl
            , IFieldsConfigurableControl
            , IValidableControl
            , IBindableControl
            , IVSFieldControl
            , IAtrribConfigurableControl
            , ITempChangeableColumnStyleElement
    {
        #region fields
        private const int def_nCellMarginX = 1;
        private const int def_nCellMarginY = 1;
        public const string def_sHeaderTextSpace = "  ";


        /// <summary>
        /// Row index of the cell being edited. It stays -1 until Edit stores it, and Rollback moves
        /// the currency manager back to this row.
        /// </summary>
        private int m_nRowNum = -1;

        // we access the current row via this CurrencyManager
        private CurrencyManager m_cmSource; 
        /// <summary>
        /// After Edit this holds the overlay's formatted text, not the raw column value, and
        /// SetColumnValueAtRow compares proposed strings against its ToString to skip unchanged
        /// writes.
        /// </summary>
        private object m_oOldValue;

        protected ETextFieldType m_eTextFieldType = ETextFieldType.eText;
        /// <summary>
        /// The overlay editor: created once in the constructor, never replaced, and dereferenced by
        /// every forwarding member.
        /// </summary>
        private readonly CDataGridTextField m_txtTextField;
        /// <summary>
        /// Only assigned by Rollback, which sets it to the text restored there.
        /// </summary>
        private object m_oProposedValue;
        /// <summary>
        /// Width settings that are only stored here for callers; nothing in this class resizes the
        /// column from them.
        /// </summary>
        private int m_nOriginalWidth;
        private bool m_bWidthAutoResize;
        /// <summary>
        /// Backs both p_bVisible and Visible, so setting either one changes the value read from the
        /// other.
        /// </summary>
        private bool m_bVisible = true;
        private CDataGridColumnAttribContainer m_oAttribs;
        /// <summary>
        /// Bit mask of DataRowState values; 0 turns the row-state read-only filter off (see
        /// IsCurrentRowReadOnlyFilterConditionFulfilled).
        /// </summary>
        private DataRowState m_eReadOnlyFilter_RowState = 0;
        /// <summary>
        /// Copied to the overlay in the constructor and whenever p_eBorderStyle is set.
        /// </summary>
        private BorderStyle m_eBorderStyle = BorderStyle.FixedSingle;

        /// <summary>
        /// Delegát externí funkce eState=ze jen ctve
        /// </summary>
        private DExternalReadOnlyCondition m_delExternalReadOnlyCondition;

        /// <summary>
        /// Second read-only delegate. It is consulted only when the first delegate is absent or
        /// returns false, and its answer is returned as the final result.
        /// </summary>
        private DExternalReadOnlyCondition_New m_delExternalReadOnlyCondition_New;

        /// <summary>
        /// Set by ColumnStartedEditing and cleared by HideTextField, so base.ColumnStartedEditing
        /// runs once per visible editing session even though StartColumnEditing can call it on
        /// every write.
        /// </summary>
        private bool m_bColumnStartedEditing;

        #endregion


        #region constructors

        /// <summary>
        /// Consructor
        /// </summary>
        public CDataGridTextFieldColumn()
        {
            // MappingName still holds whatever the base has at construction time, so this debug
            // line and p_sElementId below use that value. The MappingName setter later refreshes
            // Name and p_sMappingName, but not p_sElementId.
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "CDataGridTextFieldColumn()");

            m_txtTextField = CControlsGen.GetDataGridTextField();
            m_txtTextField.p_eBorderStyle = m_eBorderStyle;
            // Stays hidden until Edit shows it over a visible cell.
            m_txtTextField.Visible = false;
            m_txtTextField.p_eTextAlign = Alignment;
            // Mouse clicks in the overlay are reported to a CDataGridCore grid through
            // OnTxtTextField_MouseDown.
            m_txtTextField.MouseDown += new MouseEventHandler(OnTxtTextField_MouseDown);

            // Turning on data source type validation
            m_txtTextField.p_bDataSourceTypeValidation = true; 
            m_txtTextField.p_bParentControlEditTypeValidation = true;
            // Back-reference so the overlay can reach this column.
            m_txtTextField.p_oDataGridColumn = this;
            m_oAttribs = new CDataGridColumnAttribContainer(this); 
            m_txtTextField.p_sElementId = MappingName;
        }

        #endregion

        #region Označkování atributů pro zpřístupnění (attributes only)
        /// <summary>
        /// Column mapping name.
        /// </summary>
        public string MappingName
        {
            get
            {
                return base.MappingName;
            }
            set
            {
                base.MappingName = value;
                if (m_txtTextField != null)
                {
                    // Keeps the overlay's Name and p_sMappingName in step with the mapping name.
                    // The dictionary methods below later overwrite Name with the grid's name.
                    m_txtTextField.Name = value;//mj zajisti, ze se potomek zaktualizuje na label
                    m_txtTextField.p_sMappingName = value;
                }
            }
        }

        /// <summary>
        /// Available only from CFieldMetaControl. Identifier of binded dictionary.
        /// </summary>
        public string p_sDictionaryId
        {
            get
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                return m_txtTextField.p_sDictionaryId;
            }
            set
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                // A non-empty id on a text-type column makes Paint show dictionary display values;
                // OnDictionaryIdChanged only writes a debug line.
                m_txtTextField.p_sDictionaryId = value;
                OnDictionaryIdChanged();
            }
        }

        /// <summary>
        /// Available only from CFieldMetaControl. Determines whether associated dictionary value must be validated while saving.
        /// </summary>
        public bool p_bDictionaryObligatory
        {
            get
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                return m_txtTextField.p_bDictionaryObligatory;
            }
            set
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                m_txtTextField.p_bDictionaryObligatory = value;
            }
        }

        public IDictionaryData p_oDictionaryData
        {
            // Always returns null, and assignments are ignored.
            get { return null; }
            set {}
        }


        /// <summary>
        /// Write-only; the value is kept by the overlay.
        /// </summary>
        public string p_sEmptyRow_Text
        {
            set
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                m_txtTextField.p_sEmptyRow_Text = value;
            }
        }

        public bool p_bRequiredValue
        {
            get
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                return m_txtTextField.p_bRequiredValue;
            }
            set
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                m_txtTextField.p_bRequiredValue = value;
            }
        }
        #endregion

        public void RefreshDictionaryDescription()
        {
        }

        #region LoadDefaultDictionaryValue
        public void LoadDefaultDictionaryValue()
        {
        }

        public bool p_bLoadDefaultDictionaryValue
        {
            get
            {
                // Always reports false, and assignments are ignored; LoadDefaultDictionaryValue
                // and RefreshDictionaryDescription have empty bodies.
                return false;
            }
            set
            {
            }
        }
        #endregion

        #region Div>Specific properties
        /// <summary>
        /// Gets or sets the alignment of text in a column.
        /// </summary>
        public HorizontalAlignment Alignment
        {
            get { return base.Alignment; }
            set
            {
                // Mirrors the alignment to the overlay so that edited text lines up with the
                // painted cell text.
                base.Alignment = value;

                CUfxAssert.IsNotNull(m_txtTextField);
                m_txtTextField.p_eTextAlign = base.Alignment;
            }
        }

        /// <summary>
        /// Interni promena
        /// </summary>
        public int p_nOriginalWidth
        {
            get { return m_nOriginalWidth; }
            set
            { m_nOriginalWidth = value; }
        }


        public bool p_bWidthAutoResize
        {
            get { return m_bWidthAutoResize; }
            set
            { m_bWidthAutoResize = value; }
        }

        /// <summary>
        /// Pokud je aktualni radek RowState v tomto stavu, je aktualni prvek DataGridu nastaven na read only. (DataGrid musi byt zapisovatelny)
        /// </summary>
        public DataRowState p_eReadOnlyFilter_RowState
        {
            get { return m_eReadOnlyFilter_RowState; }
            set { m_eReadOnlyFilter_RowState = value; }
        }

        #region p_eTextFieldType
        public ETextFieldType p_eTextFieldType
        {
            get { return m_eTextFieldType; }
            set
            {
                // The type is stored locally and also pushed to the overlay; Paint and
                // FieldsConfiguration branch on the locally stored value.
                m_eTextFieldType = value;
                m_txtTextField.p_eTextFieldType = value;
            }
        }
        #endregion

        public bool p_bTrimWhiteSpaces
        {
            get { return m_txtTextField.p_bTrimWhiteSpaces; }
            set { m_txtTextField.p_bTrimWhiteSpaces = value; }
        }
        #endregion

        #region IConfigurableControl

        public void PreConfiguration(object i_oParams)
        {
        }

        public bool IsPreConfigurationNeeded()
        {
            return false;
        }

        public void Configure(CXMLConfigEx i_oConfig)
        {
        }

        public void ResourceConfiguration(CResourceManagerEx i_oResourceManager)
        {
            // Nothing to do - titulek sloupce jsou konfigurovany z FieldsConfiguration
        }

        public bool IsResourceConfigurationNeeded()
        {
            return false; // false = Nebude se VYVOLAVAT metoda ResourceConfiguration
        }

        /// <summary>
        /// Always returns null, and the other configuration members here have empty bodies.
        /// </summary>
        public XmlDocument GetConfiguartion()
        {
            return null;
        }


        #endregion

        #region IDependencyCleanableControl Members

        public string p_sControlName
        {
            get
            {
                return MappingName;
            }
        }

        /// <summary>
        /// Empty body: there is nothing to clean up for the given element.
        /// </summary>
        public void DependencyCleanup(string i_sElementId)
        {

        }
        #endregion

        #region ICommonControl Members

        public void AddChangeNotification(DEventNotification i_delEventNotification)
        {
            CUfxAssert.IsNotNull(i_delEventNotification);
            m_txtTextField.AddChangeNotification(i_delEventNotification);
        }
        /// <summary>
        /// Always returns null for any element id.
        /// </summary>
        public object GetValue(string i_sElementId)
        {
            return null;
        }


        /// <summary>
        /// Ensures that notifying messages will be delivered to system message channel.
        /// </summary>
        public void RegisterMessgageChannel(IMessageChannel i_oMessageChannel)
        {
            m_txtTextField.RegisterMessgageChannel(i_oMessageChannel);
        }

        #endregion

        public string p_sName
        {
            get { return MappingName; }
        }

        public void ChangeMode(int i_nModeId)
        {
        }

        #region IFieldsConfigurableControl Members
        public void FieldsConfiguration(IFieldConfigurationContainer i_oConfig, string i_sConfigGroupId)
        {
            // Configuration is looked up under the "TableCode.FieldCode" key from GetElementId, so
            // p_sTableCode and p_sFieldCode must be set first. When no configuration matches,
            // nothing changes.
            CUfxAssert.IsNotNull(i_oConfig);
            string sElementId = GetElementId();
            IFieldConfiguration oConfig = i_oConfig.GetConfig(sElementId, i_sConfigGroupId);

            if (oConfig != null)
            {
                string sFieldLabel;   // Popisek pole
                oConfig.GetString("FieldLabel", out sFieldLabel); // Je povinne
                if (sFieldLabel != null)
                {
                    // The label goes through FormatHeaderText, so a right-aligned column gets a
                    // trailing dot.
                    HeaderText = FormatHeaderText(this, sFieldLabel);

                }
                // Date columns skip the dictionary and required settings entirely and keep the
                // values they already have.
                if (p_eTextFieldType != ETextFieldType.eDate)   // 7.11.2006 Pro datum nenacitat DictId
                {
                    short nDictObligatory;  // Priznak povinnosti (1 == povinne)
                    oConfig.GetShort("DictObligatory", out nDictObligatory); // Je nepovinne
                    string sDictId;			// Id ciselniku
                    oConfig.GetString("DictId", out sDictId); // Je povinne
                    short nRequired;
                    oConfig.GetShort("Required", out nRequired); // Je nepovinne

                    // A flag that is already true stays true. Otherwise it becomes true only when
                    // the configured value is exactly 1; for example, 0 leaves it false.
                    if (!p_bDictionaryObligatory)
                    {
                        if (nDictObligatory == 1) p_bDictionaryObligatory = true;
                        else p_bDictionaryObligatory = false;
                    }
                    // Flag znacici ze edit control musi repository value
                    if (!p_bRequiredValue)
                    {
                        if (nRequired == 1) p_bRequiredValue = true;
                        else p_bRequiredValue = false;
                    }

                    // Assigned on every pass for non-date columns, so a configuration without
                    // DictId replaces any earlier id with whatever GetString returned.
                    p_sDictionaryId = sDictId;
                }
            }
        }
        #endregion

        #region IDictionaryControl Members

        public void SetDictionaryData(string i_sElementId, IDictionaryData i_oDictionary)
        {
            CUfxAssert.IsNotNull(i_oDictionary);
            // Each dictionary member first renames the overlay to the grid's name, replacing the
            // mapping name the MappingName setter gave it. This requires the column to be attached
            // to a grid. MappingName is passed on as the element id; i_sElementId is not used.
            m_txtTextField.Name = DataGridTableStyle.DataGrid.Name;
            m_txtTextField.SetDictionaryData(MappingName, i_oDictionary);
        }

        public void RegisterDictionaryParamsMapping(IDictionaryParamsMappingRegistrator io_oDictionaryParamsMapping)
        {
            CUfxAssert.IsNotNull(io_oDictionaryParamsMapping);

            m_txtTextField.Name = DataGridTableStyle.DataGrid.Name;
            m_txtTextField.RegisterDictionaryParamsMapping(io_oDictionaryParamsMapping);
        }

        public void RegisterDictionaryMapping(IDictionaryMappingRegistrator io_oDictionaryMapping)
        {
            CUfxAssert.IsNotNull(io_oDictionaryMapping);
            m_txtTextField.Name = DataGridTableStyle.DataGrid.Name;
            m_txtTextField.RegisterDictionaryMapping(io_oDictionaryMapping);
        }

        public void AddDictionaryReloadNotification(DEventNotification i_delEventNotification)
        {
            CUfxAssert.IsNotNull(i_delEventNotification);

            m_txtTextField.Name = DataGridTableStyle.DataGrid.Name;
            m_txtTextField.AddDictionaryReloadNotification(i_delEventNotification);
        }

        public void AddDictionaryLoadDefaultNotification(DEventNotification i_delEventNotification)
        {
            CUfxAssert.IsNotNull(i_delEventNotification);

            m_txtTextField.Name = DataGridTableStyle.DataGrid.Name;
            m_txtTextField.AddDictionaryLoadDefaultNotification(i_delEventNotification);
        }

        public void AddDictionaryDescriptionLoader(DEventNotification i_delDictionaryDescriptionLoader)
        {
            CUfxAssert.IsNotNull(i_delDictionaryDescriptionLoader);
            m_txtTextField.Name = DataGridTableStyle.DataGrid.Name;
            m_txtTextField.AddDictionaryDescriptionLoader(i_delDictionaryDescriptionLoader);
        }
        #endregion

        #region IValidableControl Members

        /// <summary>
        /// Always returns null; Bind and Unbind below have empty bodies.
        /// </summary>
        public string Validation()
        {
            return null;
        }

        #endregion

        #region IBindableControlPublisher Members

        public void SetErrorProvider(CErrorProviderBase i_oErrorProvider)
        {
            m_txtTextField.SetErrorProvider(i_oErrorProvider);
        }

        #endregion

        #region IBindableControl Members

        public void Bind(IControlDataSource i_oDataSource)
        {
        }

        public void Unbind()
        {

        }

        public string p_sTableCode
        {
            get 
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                return m_txtTextField.p_sTableCode;
            }
            set
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                m_txtTextField.p_sTableCode = value;
            }
        }

        public string p_sFieldCode
        {
            get
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                return m_txtTextField.p_sFieldCode;
            }
            set
            {
                CUfxAssert.IsNotNull(m_txtTextField);
                m_txtTextField.p_sFieldCode = value;
            }
        }

        // Vrati datum kliko se pouziti uvnitr bind. funkci
        internal object GetCurrentValue(string i_sColumn)
        {
            // Meant for binding callbacks. It needs a CDataGridCore grid and returns null with any
            // other grid.
            CUfxAssert.IsNotNull(DataGridTableStyle.DataGrid);
            CDataGridCore oCurrentGrid = DataGridTableStyle.DataGrid as CDataGridCore;
            if (oCurrentGrid == null)
            {
                CUfxAssert.IsNotNull("DataGridTableStyle.DataGrid as CDataGridCore == null");
                return null;
            }

            // Outside Paint no row is published, so the grid's current value is returned. During
            // Paint the value comes from the row being drawn, which may differ from the current
            // row.
            if (oCurrentGrid.p_drCurrentRepaintedRow == null)
            {
                return oCurrentGrid.GetCurrentValue(i_sColumn);
            }

            // FH32916: Abychom udrzeli konzistentni stav, posilat ten radek, ktery se prave maluje, 
            // aby se nevytvoril obcas ChangeRequest, ktery z datagridu vs update datasource odebere current record.
            return oCurrentGrid.p_drCurrentRepaintedRow[i_sColumn];
        }

        internal void SetCurrentValue(string i_sColumn, object i_oValue)
        {
            // The cast is unchecked, so a grid that is not a CDataGridCore throws
            // InvalidCastException.
            CUfxAssert.IsNotNull(DataGridTableStyle.DataGrid);
            ((CDataGridCore)DataGridTableStyle.DataGrid).SetCurrentValue(i_sColumn, i_oValue);
        }
        #endregion

        #region IAtrribConfigurableControl Members

        #region attributes
        #region property item

        public object this[CControlAttribContainer.EControlAttribType i_eAttribType]
        {
            // The single-key indexer reads and writes mode 0, the same mode that SetAttribs()
            // without arguments applies.
            get { return m_oAttribs[0, i_eAttribType]; }
            set { m_oAttribs[0, i_eAttribType] = value; }
        }

        public object this[int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType]
        {
            get { return m_oAttribs[i_nMode, i_eAttribType]; }
            set { m_oAttribs[i_nMode, i_eAttribType] = value; }
        }

        public object this[string i_sInnerControl, int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType]
        {
            get
            {
                // A column has no inner controls: both accessors raise an Impossible assertion,
                // and the getter returns null.
                CUfxAssert.Impossible(" this[string i_sInnerControl, CControlAttribContainer.EControlAttribMode i_eMode, CControlAttribContainer.EControlAttribType i_eAttribType]");
                return null;
            }
            set
            {
                CUfxAssert.Impossible(" this[string i_sInnerControl, CControlAttribContainer.EControlAttribMode i_eMode, CControlAttribContainer.EControlAttribType i_eAttribType]");
            }
        }
        #endregion

        public void SetAttribs()
        {
            if (m_oAttribs != null)
                m_oAttribs.SetAttribs(0);
        }

        public void SetAttribs(int i_nMode)
        {
            if (m_oAttribs != null)
                m_oAttribs.SetAttribs(i_nMode);
        }

        public CControlAttribContainer GetAttribContainer()
        {
            if (m_oAttribs != null)
            {
                // Default attributes are retrieved into the container on every call, before it is
                // returned.
                m_oAttribs.RetrieveDefaultAttribs();
                return m_oAttribs;
            }
            return null;
        }

        public void SetAttribContainer(CDataGridColumnAttribContainer i_oAttribContainer)
        {
            // Replaces the container created in the constructor. After null is passed, SetAttribs
            // does nothing and GetAttribContainer returns null.
            m_oAttribs = i_oAttribContainer;
        }
        #endregion
        #endregion

        #region IDataGridColumnStyleCommon Members
        string IDataGridColumnStyleCommon.p_sButtonLabel
        {
            get
            {
                // These explicit members return fixed values (null label, width -1, text field not
                // read-only) and ignore assignments.
                return null;
            }
            set
            {
            }
        }

        int IDataGridColumnStyleCommon.p_nButtonWidth
        {
            get
            {
                return -1;
            }
            set
            {
            }
        }

        bool IDataGridColumnStyleCommon.p_bTextFieldReadOnly
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public bool p_bVisible
        {
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

        #endregion

        #region virtualni i internal

        /// <summary>
        /// Zpresnuje readonly stav posflednich datech i pres BindingContext. Pouziva externi delegat, pokud takovej existuje.
        /// </summary>
        /// <returns>Vratit, zda je aktualni radek v readonly modu.</returns>
        internal virtual bool IsCurrentRowReadOnly(object i_rvRow)
        {
            // Checks run in order and the first true result wins: column or grid ReadOnly, then
            // the row-state filter, then the first delegate, then the second. The filter reads
            // m_cmSource.Current, not i_rvRow. i_rvRow must be a DataRowView or null; with null,
            // both delegates are skipped and the result is false.
            if (ReadOnly || DataGridTableStyle.DataGrid.ReadOnly)
            {
                return true;
            }
            else if (IsCurrentRowReadOnlyFilterConditionFulfilled())
            {
                return true;
            }
            else
            {
                DataRowView rvRow = null;
                if (i_rvRow != null)
                {
                    rvRow = (DataRowView)i_rvRow;
                }
                if (m_delExternalReadOnlyCondition != null
                    && rvRow != null
                    && m_delExternalReadOnlyCondition(this, MappingName, rvRow.Row, EventArgs.Empty))
                {
                    // Pokud je v readonly, nezkusit druhej readonly.
                    return true;
                }
                else if (m_delExternalReadOnlyCondition_New != null
                    && rvRow != null)
                {
                    // The second delegate receives the row as a Change request for this column,
                    // and its result is returned unchanged.
                    CDataRowChangeRequestEventArgs oArgs = new CDataRowChangeRequestEventArgs(rvRow.Row, DataRowAction.Change, MappingName);
                    return m_delExternalReadOnlyCondition_New(this, oArgs);
                }
                else
                {
                    return false;
                }
            }
        }

        internal bool p_bTextFieldIsFocused
        {
            get { return m_txtTextField.Focused; }
        }

        internal void Rollback()
        {
            // Needs m_cmSource from an earlier Edit, because this debug line already dereferences
            // its current row.
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "Rollback()", ((DataRowView)m_cmSource.Current).Row.RowState.ToString());
            // Restores the text captured in Edit; when that value is null or DBNull, NullText is
            // used instead.
            if (m_oOldValue != null
                && m_oOldValue != DBNull.Value)
            {
                m_txtTextField.Text = m_oOldValue.ToString();
            }
            else
            {
                m_txtTextField.Text = NullText;
            }
            m_oProposedValue = m_txtTextField.Text;

            // Moves the currency manager back to the edited row before Abort, which hides the
            // overlay and clears its text through HideTextField.
            m_cmSource.Position = m_nRowNum;
            Abort(m_nRowNum);
        }

        public int p_nMaxLength
        {
            get
            {
                return m_txtTextField.p_nMaxLength;
            }
            set
            {
                m_txtTextField.p_nMaxLength = value;
            }
        }

        internal string GetElementId()
        {
            // Example: table code ORD and field code QTY give "ORD.QTY". A null part appends
            // nothing, so two null codes give ".".
            StringBuilder sbAccumulator = new StringBuilder(50);

            sbAccumulator.Append(p_sTableCode);
            sbAccumulator.Append(".");
            sbAccumulator.Append(p_sFieldCode);
            return sbAccumulator.ToString();
        }


        #endregion


        #region column properties

        public bool Visible
        {
            // Same backing field as p_bVisible.
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

        public bool BeginEdit(char i_cCharCode)
        {
            CUfxAssert.IsNotNull(m_txtTextField);
            // The BeginEdit variants all forward to the overlay, which decides whether the key
            // starts editing.
            return m_txtTextField.BeginEdit(i_cCharCode);
        }

        public bool BeginEdit_DialogKey(Keys i_eKey)
        {
            return m_txtTextField.BeginEdit_DialogKey(i_eKey);
        }

        public bool BeginEdit_DialogChar(char i_cKey)
        {
            return m_txtTextField.BeginEdit_DialogChar(i_cKey);
        }

        public void CancelEdit()
        {
            CUfxAssert.IsNotNull(m_txtTextField);

            // CancelEdit can run before any Edit, so the currency manager is fetched from the
            // grid's binding context when needed and cached for later calls.
            if (m_cmSource == null)
            {
                DataGrid dg = DataGridTableStyle.DataGrid;
                m_cmSource = (CurrencyManager)dg.BindingContext[dg.DataSource, dg.DataMember];
            }
            // Aborts at the current position, not at m_nRowNum.
            Abort(m_cmSource.Position);
        }

        public BorderStyle p_eBorderStyle
        {
            get { return m_eBorderStyle; }
            set
            {
                m_eBorderStyle = value;
                CUfxAssert.IsNotNull(m_txtTextField);
                m_txtTextField.p_eBorderStyle = m_eBorderStyle;
            }
        }

        public string Format
        {
            get { return base.Format; }
            set
            {
                base.Format = value;
                // Pushes the new format to the overlay through the virtual OnFormatChanged.
                OnFormatChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Delegát akce účtovaní se new ReadOnly v závislosti na tom, co vrátí externí delegát.
        /// </summary>
        public DExternalReadOnlyCondition p_delExternalReadOnlyCondition
        {
            get { return m_delExternalReadOnlyCondition; }
            set { m_delExternalReadOnlyCondition = value; }
        }


        public DExternalReadOnlyCondition_New p_delExternalReadOnlyCondition_New
        {
            get { return m_delExternalReadOnlyCondition_New; }
            set { m_delExternalReadOnlyCondition_New = value; }
        }


        #endregion



        #region IDataGridColumnStyleCommon Members


        void IDataGridColumnStyleCommon.OnDataGridLostFocus()
        {
            // A hidden overlay needs nothing. Otherwise the overlay is hidden without its text
            // being written to the row; HideTextField clears that text.
            if (!m_txtTextField.Visible)
            {
                return;
            }

            if (m_txtTextField.Focused) return; // HACK: textfield itself handles this

            HideTextField();
        }

        #endregion

        #region static

        public static string FormatHeaderText(DataGridColumnStyle i_oColumnStyle, string i_sHeaderText)
        {
            // Labels containing "IDS_" are returned unchanged. Otherwise a right-aligned column
            // gets "." appended: "Amount" becomes "Amount.", while a left-aligned column keeps
            // "Amount".
            if (i_sHeaderText.IndexOf("IDS_") >= 0)
            {
                return i_sHeaderText;
            }
            StringBuilder oStringBuilder = new StringBuilder();
            oStringBuilder.Append(i_sHeaderText);
            if (i_oColumnStyle.Alignment == HorizontalAlignment.Right)
            {
                oStringBuilder.Append("."); // Trik
            }
            return oStringBuilder.ToString();
        }
        #endregion

        #region override

        internal bool IsCurrentValueValid()
        {
            
            bool bRollback;

            bool bSourceValid = m_txtTextField.DataSourceTypeValid(out bRollback);
            // An invalid value to be rolled back (the user did not choose to keep editing it)
            // cancels the edit and counts as valid; an invalid value kept for editing returns false.
            if (!bSourceValid && bRollback)
            {
                 CancelEdit();
                 return true;
            }
            return bSourceValid;
        }

        internal void StartColumnEditing()
        {
            // Only non-empty text marks the column as being edited; empty text leaves the grid's
            // editing state as it is.
            string sValue = m_txtTextField.Text;
            if (!sValue.IsNullOrEmpty())
            {
                // abtohove, popletením ColumnStartedEditing se ztracela hodnota...
                ColumnStartedEditing(m_txtTextField);
                // ...proto její zresetování
                m_txtTextField.Text = sValue;
            }
        }

        /// <summary>
        /// Called by the grid when a cell enters edit mode. The overlay replaces the base TextBox
        /// for the whole session.
        /// </summary>
        protected override void Edit(CurrencyManager i_cmSource, int i_nRowNum, Rectangle i_oBounds, bool i_bReadOnly, string i_sInstantText, bool i_bCellIsVisible)
        {
            // Hide the column's normal textbox in favour of the custom text field
            TextBox.Visible = false;
            // Colours come from the table style. The column's data type is handed to the overlay
            // for the data source type validation switched on in the constructor.
            m_txtTextField.SetColors(DataGridTableStyle);
            m_txtTextField.p_oDataSourceDataType = GetColumnDataType();

            Rectangle oParentBounds = i_oBounds;

            // When the grid passes a row other than the current position, the current position
            // wins, and that is the row stored in m_nRowNum.
            if (i_cmSource.Position != i_nRowNum)
            {
                i_nRowNum = i_cmSource.Position;  // Nemelo by se stat. podle me jde jen o navigaci.
                // uklada se do pole m_nRowNum, to by nemelo byt problem
            }
            CUfxAssert.Assert(i_cmSource.Count > i_nRowNum, "Edit() i_cmSource.Count > i_nRowNum !");
            m_oOldValue = GetColumnValueAtRow(i_cmSource, i_nRowNum);

            CDebugInfo.WriteLineEx("CDataGridTextFieldColumn - " + MappingName, "Edit()", i_cmSource.Position.ToString(), i_nRowNum.ToString(), TextBox.Text, m_oOldValue.ToString());

            m_nRowNum = i_nRowNum;
            m_cmSource = i_cmSource;
            // m_cmSource is stored before this call because the row-state filter in
            // IsCurrentRowReadOnly reads it. The overlay's own read-only flag comes from that
            // check and is separate from the grid's i_bReadOnly.
            m_txtTextField.p_bReadOnly = IsCurrentRowReadOnly(i_cmSource.Current);
            m_txtTextField.Parent = TextBox.Parent;
            m_txtTextField.Location = TextBox.Location; // x, y konstrolky je treba prepisovat.

            // SetInitValue formats the raw value, and the formatted text then replaces
            // m_oOldValue. SetColumnValueAtRow compares against this text, so, for example, a date
            // whose formatted text is unchanged is not written back.
            m_txtTextField.SetInitValue(m_oOldValue.ToString());
            m_oOldValue = m_txtTextField.Text; // m_txtTextField.SetInitValue ovlivnil naformatovani text

            // Visible cells get bounds from GetTextFieldBounds and are shown; cells out of view
            // get the raw bounds and stay hidden.
            if (i_bCellIsVisible)
            {
                m_txtTextField.Bounds = GetTextFieldBounds(i_cmSource, i_nRowNum, i_oBounds);
                ShowTextField();
            }
            else
            {
                m_txtTextField.Bounds = oParentBounds;
                m_txtTextField.Visible = false;
            }

            // The grid's i_bReadOnly has the last word on visibility, so a read-only cell never
            // shows the overlay, even after ShowTextField has run.
            m_txtTextField.Visible = i_bReadOnly ? false : i_bCellIsVisible; // Nasledujici bindy jinak provedou 
            // ColumnStartedEditing a textBox je zobrazen az od dalsiho kliknuti
        }

        /// <summary>
        /// Returns the cell rectangle unchanged; it is virtual so that derived columns can move or
        /// resize the overlay.
        /// </summary>
        protected virtual Rectangle GetTextFieldBounds(CurrencyManager i_cmSource, int i_nRowNum, Rectangle i_oBounds)
        {
            int nWidth = i_oBounds.Width;
            int nHeight = i_oBounds.Height;
            int nLeft = i_oBounds.X;
            int nTop = i_oBounds.Y;

            return new Rectangle(nLeft, nTop, nWidth, nHeight);
        }

        protected override bool Commit(CurrencyManager i_cmDataSource, int i_nRowNum)
        {
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "Commit()", (string)null);

            // First the overlay's text is written into the row (nothing happens when the overlay
            // is hidden). Then the overlay is hidden, and the base Commit result is returned.
            CommitValueChange();

            HideTextField();

            return base.Commit(i_cmDataSource, i_nRowNum);
        }

        protected override void ColumnStartedEditing(Control i_oEditingControl)
        {
            // Repeated calls within one session return here; HideTextField clears the flag for the
            // next session.
            if (m_bColumnStartedEditing)
            {
                return;
            }
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "ColumnStartedEditing()", m_cmSource.ToString(),
                                 m_nRowNum.ToString());

            m_bColumnStartedEditing = true; // ChangeRequest v CDataGridBase::OnColumnStartedEditing slouží jistým moudrým účelům, ale tohle ho stejně na oslabeni gridu nahradí.
            base.ColumnStartedEditing(i_oEditingControl);
        }

        protected override void SetDataGridInColumn(DataGrid i_oDataGrid)
        {
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "SetDataGridInColumn()");

            // The overlay joins the grid's controls once the column is attached; Edit later sets
            // its Parent to the base TextBox's parent.
            base.SetDataGridInColumn(i_oDataGrid);
            if (i_oDataGrid != null)
            {
                i_oDataGrid.Controls.Add(m_txtTextField);
            }
        }

        protected override void Abort(int i_nRowNum)
        {
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "Abort()");
            // The overlay is hidden and its text cleared before the base abort; nothing is written
            // to the row.
            HideTextField();
            base.Abort(i_nRowNum);
        }
        protected override void SetColumnValueAtRow(CurrencyManager i_cmSource, int i_nRowNum, Object i_oValue)
        {
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "SetColumnValueAtRow()");

            CUfxAssert.IsNotNull(i_cmSource);

            // StartColumnEditing runs before the comparison below, so non-empty overlay text
            // signals the start of editing to the grid even when nothing ends up being written.
            StartColumnEditing();
            if (i_cmSource.Position != i_nRowNum)
            {
                i_nRowNum = i_cmSource.Position;  // Nemelo by se stat
                // uklada se do pole m_nRowNum, to by nemelo byt problem
            }
            CUfxAssert.Assert(i_cmSource.Position == i_nRowNum, "SetColumnValueAtRow(): i_cmSource.Position == i_nRowNum");

            // Cases: when both values are null, nothing is written. A string equal to
            // m_oOldValue's text returns early. An empty string is stored as DBNull, and any other
            // string is stored as is. A null value with a non-null old value writes DBNull. A
            // non-null i_oValue must be a string.
            if (i_oValue == null && m_oOldValue == null)
            {
                // Oba nulove
            }
            else
            {
                object oValueToSet = DBNull.Value;
                if (i_oValue != null)
                {
                    string sValue = (string)i_oValue;
                    if (sValue == m_oOldValue.ToString())
                    { // Oba stejne, neni co ukladat
                        return;
                    }

                    if (sValue.IsNullOrEmpty())
                    {
                        oValueToSet = DBNull.Value;
                    }
                    else
                    {
                        oValueToSet = sValue;
                    }
                }
                base.SetColumnValueAtRow(i_cmSource, i_nRowNum, oValueToSet);
            }
        }

        protected override void ConcedeFocus()
        {
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "ConcedeFocus()", MappingName);
            // Unlike OnDataGridLostFocus, this path commits the overlay's text before hiding it,
            // because HideTextField clears the text.
            CommitValueChange();
            HideTextField(); // pokud se neudela commit masky hodnota se vymaže a nezůstane null
            // Prave hodnota ktera byla editovaná.
            base.ConcedeFocus();
        }

        protected override void UpdateUI(CurrencyManager i_cmSource, int i_nRowNum, string i_sInstantText)
        {
            // Only logs and defers to the base; the overlay is not repositioned here.
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "UpdateUI()");
            // Stejny neni vubec nutny - mozna je to pro 
            //  potomka, kdyby bylo treba menit pozici podle textu v celle
            base.UpdateUI(i_cmSource, i_nRowNum, i_sInstantText);
        }

        /// <summary>
        /// The row being drawn is published on the grid while painting so that GetCurrentValue,
        /// called from binding code, reads this row; it is reset to null afterwards. The grid must
        /// be a CDataGridCore.
        /// </summary>
        protected override void Paint(Graphics i_oGraphics, Rectangle i_oBounds, CurrencyManager i_cmSource, int i_nRowNum, Brush i_oBackBrush, Brush i_oForeBrush, bool i_bAlignToRight)
        {
            //Oba formaty nize asi stejne nejsou tak uplne spravne. Ale necham to tak, preci jenom u CDataGridSearchableTextFieldColumn se to musi pouzit, protoze v bind funkci je tam odkazovany datagridrow, ktery v te dobe existuje (je ready for repaint).

            DataRowView dvCurrentRow = ((DataRowView)i_cmSource.List[i_nRowNum]);
            CDataGridCore oCurrentGrid = ((CDataGridCore)DataGridTableStyle.DataGrid);
            oCurrentGrid.p_drCurrentRepaintedRow = dvCurrentRow.Row;

            // Text columns with a dictionary id paint the overlay's display value for the raw cell
            // value, and NullText for null or DBNull. All other columns use the base painting.
            if (p_eTextFieldType == ETextFieldType.eText
                && !p_sDictionaryId.IsNullOrEmpty())
            {
                // Pokud ves text patri do ciselniku, prehlednost lze zvysit schovanim 
                // ciselnikovych cisel. Toto se vztahuje jen na ciselniky, ktere majiz
                // ciselnik v samotne tabulce - v dekdeni zprava prohlizence nepomuze 
                // cokoliv.
                // Toto resi ukol [15811]
                object oValue = dvCurrentRow[MappingName];
                string sValue;
                if (oValue != null && oValue != DBNull.Value)
                {
                    sValue = m_txtTextField.GetDisplayValue(MappingName,
                        oValue.ToString());
                }
                else
                {
                    sValue = NullText;
                }
                PaintText(i_oGraphics, i_oBounds, sValue, i_oBackBrush, i_oForeBrush, i_bAlignToRight);
            }
            else
            {
                base.Paint(i_oGraphics, i_oBounds, i_cmSource, i_nRowNum, i_oBackBrush, i_oForeBrush, i_bAlignToRight);
            }
            oCurrentGrid.p_drCurrentRepaintedRow = null;
        }

        protected virtual void OnFormatChanged(EventArgs i_oArgs)
        {
            // Virtual hook that copies the column format to the overlay whenever Format is set.
            m_txtTextField.p_sFormat = Format;
        }
        #endregion

        #region Support methods

        protected DataRowView GetCurrentRow()
        {
            // Returns null when there is no binding context, the position is negative or there is
            // no current item; otherwise the current item must be a DataRowView.
            CurrencyManager cmManager = GetCurrencyManager();
            if (cmManager == null)
            {
                return null;
            }

            if (cmManager.Position < 0)
            {
                return null;
            }

            if (cmManager.Current == null)
            {
                return null;
            }

            return (DataRowView)cmManager.Current;
        }

        protected CurrencyManager GetCurrencyManager()
        {
            DataGrid dgGrid = DataGridTableStyle.DataGrid;
            CUfxAssert.IsNotNull(dgGrid);
            if (dgGrid.BindingContext == null)
            {
                return null;
            }
            // Uses the same DataSource and DataMember pair as CancelEdit, so both resolve the same
            // currency manager.
            return (CurrencyManager)dgGrid.BindingContext[dgGrid.DataSource, dgGrid.DataMember];
        }

        /// <summary>
        /// Pokud je aktualni radek RowState v tomto stavu, je aktualni prvek DataGridu nastaven na read only. (DataGrid musi byt zapisovatelny).
        /// </summary>
        private bool IsCurrentRowReadOnlyFilterConditionFulfilled()
        {
            // A row counts as read-only when all its RowState bits lie inside the filter mask.
            // With a filter of Added|Modified (4|16=20), an Added row gives 4|20=20, so true; an
            // Unchanged row gives 2|20=22, so false. A zero filter never matches.
            if (m_cmSource != null && m_cmSource.Current != null)
            {
                DataRowView drv = (DataRowView)m_cmSource.Current;
                if ((m_eReadOnlyFilter_RowState != 0) && ((drv.Row.RowState | m_eReadOnlyFilter_RowState) == m_eReadOnlyFilter_RowState))
                {
                    return true;
                }
            }
            return false;
        }

        private void OnDictionaryIdChanged()
        {
            // Only writes a debug line.
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "OnDictionaryIdChanged()");
        }

        private void ShowTextField()
        {
            CDebugInfo.WriteLine("CDataGridTextFieldColumn - " + MappingName, "ShowTextField()");
            // Brought to the front so the overlay covers the painted cell.
            m_txtTextField.BringToFront();
            m_txtTextField.Show();
        }

        private void HideTextField()
        {
            // Hiding resets the editing flag, sends the overlay behind the grid's other controls
            // and clears its text, so any text that should be kept must be committed before this
            // call.
            if (!m_txtTextField.Visible)
            {
                return;
            }
            m_bColumnStartedEditing = false;
            m_txtTextField.Hide();
            m_txtTextField.SendToBack();

            m_txtTextField.Text = null;
        }

        private void CommitValueChange()
        {
            // Nothing is written when the overlay is hidden, Edit has not yet stored a currency
            // manager, or the position is negative, as after the edited row has been removed.
            if (!m_txtTextField.Visible)
            {
                return;
            }

            if (m_cmSource == null)
            {
                return;
            }

            if (m_cmSource.Position < 0)
            {
                // asio jeden z nacitanych zaznamu byl smazan z datasourcu a posunul se index procuraro kurzoru na -1 a jeste sem dosel control change handler...
                return;
            }
            try
            {
                // The text is aimed at m_nRowNum, which SetColumnValueAtRow swaps for the current
                // position if they differ. Any exception from the write is discarded.
                string sProposedValue = m_txtTextField.Text;
                SetColumnValueAtRow(m_cmSource, m_nRowNum, sProposedValue);
            }
            catch (Exception) // Odchyceni vyhozeni vyjimky z  SetColumnValueAtRow 
            // a ZustaniVe buňce CCommonControlTexFieldColumn - volani funkce SetColumnValueAtRow v 
            // blokovych eventech datagridu z nejakeho duvodu a nemuseji skoncit v Try blocich a vysledkem
            // je crash applikace
            {
            }
        }

        /// <summary>
        /// Current CustomTextBoxColumn supporting data grid datasource types DataTable, DataSet, DataView.
        /// </summary>
        private Type GetColumnDataType()
        {
            // A DataSet source uses the table named by DataMember, a DataTable is used as is, and
            // a DataView uses its Table. Any other source raises an Impossible assertion and
            // yields typeof(object), as does a DataSet that lacks the named table.
            CUfxAssert.IsNotNull(DataGridTableStyle);
            CUfxAssert.IsNotNull(DataGridTableStyle.DataGrid);
            CUfxAssert.IsNotNull(DataGridTableStyle.DataGrid.DataSource);

            DataTable dtDataSource = null;

            if (DataGridTableStyle.DataGrid.DataSource is DataSet)
            {
                dtDataSource = ((DataSet)DataGridTableStyle.DataGrid.DataSource).Tables[DataGridTableStyle.DataGrid.DataMember];
            }
            else if (DataGridTableStyle.DataGrid.DataSource is DataTable)
            {
                dtDataSource = (DataTable)DataGridTableStyle.DataGrid.DataSource;
            }
            else if (DataGridTableStyle.DataGrid.DataSource is DataView)
            {
                dtDataSource = ((DataView)DataGridTableStyle.DataGrid.DataSource).Table;
            }
            else
            {
                CUfxAssert.Impossible("Unsupported datasource type!");
            }

            if (dtDataSource == null)
                return typeof(object);

            // The column named by MappingName must exist in that table; its DataType drives the
            // overlay's type validation.
            CUfxAssert.Assert(dtDataSource.Columns.Contains(MappingName), "DataSourceTypeValidation() dtDataSource.Columns.Contains(sColumn)");
            return dtDataSource.Columns[MappingName].DataType;
        }

        #endregion

        #region handlers

        private void OnTxtTextField_MouseDown(object i_oSender, MouseEventArgs i_oArgs)
        {
            CUfxAssert.IsNotNull(DataGridTableStyle);
            CUfxAssert.IsNotNull(DataGridTableStyle.DataGrid);
            // Only a CDataGridCore grid is told about the click; with other grids the handler does
            // nothing.
            if (DataGridTableStyle.DataGrid is CDataGridCore)
            {
                ((CDataGridCore)DataGridTableStyle.DataGrid).DataGridTextFieldMouseDown();
            }
        }

        #endregion

   }
}
