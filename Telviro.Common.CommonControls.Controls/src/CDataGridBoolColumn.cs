/*
 * A check-box column for a Windows Forms DataGrid that stores each row's value as written (DBNull,
 * a short 0 or 1, or the bool that a toggle writes) and decides row by row whether the cell may be
 * edited. Many of its interface members are empty or return fixed defaults. ChangeState reads a
 * row through the grid's CurrencyManager, writes the flipped value through SetColumnValueAtRow and
 * ends the edit with Abort. BeginEdit_DialogKey and IsCurrentRowReadOnly combine the grid and
 * column read-only flags, a row-state mask and two optional callbacks. The table and field codes
 * build the keys used by FieldsConfiguration and RegisterDictionaryParamsMapping, and the
 * attribute indexers forward to a per-mode container.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Xml;

using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;
using Telviro.Common.Base.Utils;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.BasicTypes;
using IDictionaryData = Telviro.Interfaces.Common.CommonControls.Base.IDictionaryData;


namespace Telviro.Common.CommonControls.Controls
{
///Check box column for DataGridCore.
public class CDataGridBoolColumn
   : DataGridBoolColumn
   , IDataGridColumnStyleCommon
   , IDataGridAutoResizableColumnStyle
   , IDictionaryControl, IDependencyCleanableControl, ICommonControl
   , IDictionaryCoreControl, ITextField, IConfigurableControl
   , IFieldsConfigurableControl, IValidableControl, IBindableControl
   , IVSFieldControl
   , IAtrribConfigurableControl
   , ITempChangeableColumnStyleElement
{
	private	string m_sTableCode;
   private	string m_sFieldCode;

   private bool m_bVisible = true;

	private int	m_nOriginalWidth;
   private bool m_bWidthAutoResize;

	/// <summary>
	/// Per-mode attribute store; mode 0 holds the normal attributes. It is created in the
	/// constructor with this column as owner and can be replaced by SetAttribContainer.
	/// </summary>
	private CDataGridColumnAttribContainer	m_oAttribs;
   
	private bool m_bReadOnly;
   

   //service callbacks
	private DExternalReadOnlyCondition	m_delExternalReadOnlyCondition;
   private DExternalReadOnlyCondition_New	m_delExternalReadOnlyCondition_New;
   
	/// <summary>
	/// Bit mask of DataRowState flags; 0 turns the row-state read-only filter off entirely.
	/// </summary>
	private DataRowState m_eReadOnlyFilter_RowState    = 0;
   //by default empty - should be set by users of the data grid


	public CDataGridBoolColumn()
      : base()
   {
      m_oAttribs = new CDataGridColumnAttribContainer(this);
   }

	/// <summary>
	/// Declared without override, so it hides DataGridColumnStyle.ReadOnly; a value set through a
	/// base-typed reference goes to the base property, not to m_bReadOnly.
	/// </summary>
	public bool	ReadOnly
	{
		get	
      {
			return m_bReadOnly;
		}
		set
		{
         m_bReadOnly = value;
      }
   }

	public int p_nOriginalWidth
	{
		get
		{
			return m_nOriginalWidth;
		}
		set
		{
			m_nOriginalWidth = value;
		}
	}

	public bool p_bWidthAutoResize
	{
		get
		{
			return m_bWidthAutoResize;
		}
		set
		{
			m_bWidthAutoResize = value;
		}
	}

	public DataRowState p_eReadOnlyFilter_RowState
	{
		get
		{
			return m_eReadOnlyFilter_RowState;
		}
		set
		{
			m_eReadOnlyFilter_RowState = value;
		}
   }

   // IDataGridColumnStyleCommon _ BEGIN
   string IDataGridColumnStyleCommon.p_sButtonLabel
	{
		// This column has no button or text box, so these members report fixed values and their
		// setters discard the value.
		get
      {
         return null;
      }
		set
		{
         ;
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
         ;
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
         ;
      }
	}

	/// <summary>
	/// Passes straight through to the base column style's MappingName, which also names the row
	/// field read and written below.
	/// </summary>
	string IDataGridColumnStyleCommon.MappingName
	{
		get { return MappingName; }
		set { MappingName = value; }
	}
   // IDataGridColumnStyleCommon _ END

	//
	// IDictionaryControl members
	//
	// dependency on dictionary:
   //
	public void	SetDictionaryData(string i_sElementId, IDictionaryData	i_oDictionary)
	{
	}
	public void	RegisterDictionaryParamsMapping(IDictionaryParamsMappingRegistrator	io_oDictionaryParamsMapping)
	{
		CUfxAssert.IsNotNull(io_oDictionaryParamsMapping);
      // GetDictionaryParam returns "" when either code is null, so an unconfigured column
      // registers nothing.
      string sKey = GetDictionaryParam();
      
		if (sKey.IsNullOrEmpty())
		{
			return;
		}
		io_oDictionaryParamsMapping.RegisterDictionaryParamMapping
         (
            sKey
         ,  this
         ,  MappingName
         );
	}
	public void	RegisterDictionaryMapping(IDictionaryMappingRegistrator	io_oDictionaryMapping)
	{
		return;
	}
	// dependency on dictionary - reload by the dictionary is requested:
	public void	AddDictionaryReloadNotification(DEventNotification	i_delEventNotification)
	{
	}

	public void	AddDictionaryLoadDefaultNotification(DEventNotification	i_delEventNotification)
	{
	}
	// dictionary dependency - dictionary data are changed, description should be refreshed:
	public void	AddDictionaryDescriptionLoader(DEventNotification	i_delDictionaryDescriptionLoader)
	{
	}
	public void	RefreshDictionaryDescription()
	{
		return;
	}
	public void	LoadDefaultDictionaryValue()
	{
		return;
	}

	public bool	p_bLoadDefaultDictionaryValue
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

/////////////////////////////////////////////////////////////////////

	//
	// IControl members
	//
	public	string	p_sControlName
	{
		get
		{
			return MappingName;
		}
	}

   public void DependencyCleanup(string i_sElementId)
   {}

	public	void	AddChangeNotification(DEventNotification	i_delEventNotification)
	{
	}

	/// <summary>
	/// The element id is ignored; the value comes from the grid's current row or from the row being
	/// repainted.
	/// </summary>
	public	object	GetValue(string	i_sElementId)
	{
		return GetCurrentValue();
	}

	public	void	ChangeMode(int	i_nModeId)
	{
	}


	public	void	RegisterMessgageChannel(IMessageChannel	i_oMessageChannel)
	{
	}


	//
	// ITextField members
	//
	public	string	p_sName
	{
		get
		{
			return MappingName;
		}
	}

	public	ETextFieldType	p_eTextFieldType
	{
		get
		{
			return ETextFieldType.eCheck;
		}
		set
		{
		}
	}

	public	bool	p_bTrimWhiteSpaces
	{
		get
		{
			return false;
		}
		set
		{
			;
		}
	}


	//
	// IConfigurableControl members
	//
	public	void	PreConfiguration(object	i_oParams)
	{
		return;
	}

	public	bool	IsPreConfigurationNeeded()
	{
		return	false;
	}

	public	void	Configure(CXMLConfigEx i_oConfig)
	{
		return;
	}
	
	public	void	ResourceConfiguration(CResourceManagerEx	i_oResourceManager)
	{
	}

	public	bool	IsResourceConfigurationNeeded()
	{
		return	false;
	}

	public	XmlDocument	GetConfiguartion()
	{
		return null;
	}

   // IFieldsConfigurableControl members
   public void FieldsConfiguration(IFieldConfigurationContainer i_oConfig,
                                   string i_sConfigGroupId)
   {
		CUfxAssert.IsNotNull(i_oConfig);
      
      // For table "ORD" and field "PAID" the id is "ORD.PAID"; with both codes null it is just
      // ".", which matches no real field.
      string sElementId = GetElementId();

      IFieldConfiguration oFieldConfig =
                        i_oConfig.GetConfig(sElementId, i_sConfigGroupId);

      if (oFieldConfig == null)
         {return;}

      string sLabel;
      oFieldConfig.GetString("FieldLabel", out sLabel);

      short nRequired;
      oFieldConfig.GetShort("Required", out nRequired);

      if (sLabel != null)
      {
         // The header is replaced only when a label is configured; formatting is shared with the
         // text column through its static helper.
         HeaderText = CDataGridTextFieldColumn.FormatHeaderText(this, sLabel);
      }
   }
	// IValidableControl members
	public	string	Validation()
	{
		return null;
	}

	public	void	SetErrorProvider(CErrorProviderBase i_oErrorProvider)
	{
	}

	// IDataBoundControl members
	public	void	Bind(IControlDataSource	i_oDataSource)
	{
	}

	public	void	Unbind()
	{
	}

   public string p_sTableCode
   {
      get
      {
         return m_sTableCode;
      }
      set
      {
         m_sTableCode = value;
      }
   }

   public string p_sFieldCode
   {
      get
      {
         return m_sFieldCode;
      }
      set
      {
         m_sFieldCode = value;
      }
   }

   public bool Visible
   {
      get
      { return m_bVisible; }
      set
      {
         m_bVisible = value;
      }
   }



	//
	// ClassSpecific
	//

   public string p_sDictionaryId
   {
      get
      {
         return null;
      }
      set
      {

      }
   }

   public bool p_bDictionaryObligatory
   {
      get
      {
         return false;
      }
      set
      {
      }
   }

   public IDictionaryData p_oDictionaryData
   {
      get
      {
         return null;
      }
      set
      {

      }
   }

   // property p_sEmptyRow_Text, required by IDictionaryCoreControl
   // but not needed for this class
   public string p_sEmptyRow_Text
   {
      set
      {
      }
   }

   // property p_bRequiredValue, optionality while there is no need to control it
   public bool p_bRequiredValue
   {
      get
      {
         return false;
      }
      set
      {
      }
   }

	public object this[CControlAttribContainer.EControlAttribType i_eAttribType]
	{
		get
		{
			// The single-argument indexer always addresses mode 0, the normal attributes.
			return m_oAttribs[0, i_eAttribType];
		}
		set
		{
			m_oAttribs[0, i_eAttribType] = value;
		}		
	}

	public object this[int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType]
	{
		get
		{
			return m_oAttribs[i_nMode, i_eAttribType];
		}
		set
		{
			m_oAttribs[i_nMode, i_eAttribType] = value;
		}		
	}

	public object this[string i_sInnerControl, int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType]
	{
		get
		{
 			// This column has no inner controls, so both accessors assert; the getter then yields
 			// null and the setter drops the value.
 			CUfxAssert.Impossible
            (" this[string i_sInnerControl, CControlAttribContainer.EControlAttribMode i_eMode, CControlAttribContainer.EControlAttribType i_eAttribType]");
			return	null;
		}
		set
		{
 			CUfxAssert.Impossible
            (" this[string i_sInnerControl, CControlAttribContainer.EControlAttribMode i_eMode, CControlAttribContainer.EControlAttribType i_eAttribType]");
		}		
	}

   ///Sets "normal" controls attributes.
	public void SetAttribs()
	{
		// The null check after the assertion keeps a missing container from being dereferenced if
		// the assertion returns.
		CUfxAssert.IsNotNull(m_oAttribs);
		if (m_oAttribs != null)
			m_oAttribs.SetAttribs(0);
	}

   ///Sets attributes for specific control mode.
   ///
   ///@param i_nMode Row mode, one of row modes recognized by DatagridCore.
	public void SetAttribs(int i_nMode)
	{
		CUfxAssert.IsNotNull(m_oAttribs);
		if (m_oAttribs != null)
			m_oAttribs.SetAttribs(i_nMode);
	}

   ///Retrieves container with attributes to serialize.
	public CControlAttribContainer GetAttribContainer()
	{
		CUfxAssert.IsNotNull(m_oAttribs);
		if (m_oAttribs != null)
		{
  			// Defaults are refreshed before the container is handed out, so the caller serializes
  			// current values.
  			m_oAttribs.RetrieveDefaultAttribs();
			return	m_oAttribs;
		}
		else	return	null;
   }

   ///Sets attributes container - mainly to current form or control styles.
   public void SetAttribContainer(CDataGridColumnAttribContainer i_oAttribContainer)
   {
		CUfxAssert.IsNotNull(i_oAttribContainer);
      m_oAttribs = i_oAttribContainer;
   }


	internal string GetElementId()
	{
		StringBuilder	oId = new StringBuilder(100);
		oId.Append(p_sTableCode);
		oId.Append(".");
		oId.Append(p_sFieldCode);

		return	oId.ToString();
	}


public DExternalReadOnlyCondition p_delExternalReadOnlyCondition
   {
      get
      {
         return m_delExternalReadOnlyCondition;
      }
      set
      {
         m_delExternalReadOnlyCondition = value;
      }
   }

   ///@see IDataGridColumnStyleCommon.p_delExternalReadOnlyCondition_New
	public	DExternalReadOnlyCondition_New
	p_delExternalReadOnlyCondition_New
	{
		get
		{
			return m_delExternalReadOnlyCondition_New;
		}
		set
		{
         m_delExternalReadOnlyCondition_New = value;
		}
	}


   void IDataGridColumnStyleCommon.OnDataGridLostFocus()
   {
      return;
   }


	///internal use only (DataGrid)
	public bool BeginEdit_DialogKey(Keys i_eKey)
   {
      // Returns true when there is no binding context, no current row (Position is -1 on an empty
      // list) or the current row is read-only; false only for an editable current row.
      CurrencyManager oCM = GetCurrencyManager();

      if (oCM == null)
         {return true;}

		if (oCM.Position < 0)
         {return true;}

		if (IsCurrentRowReadOnly(oCM, oCM.Position))
         {return true;}

      return false;
   }

	///internal use only (DataGrid)
	public	bool	BeginEdit_DialogChar(char	i_cKey)
   {
		// The answer is true for every character, whatever its value.
		return	true;
   }


   ///IDataGridColumnStyleCommon
   public void ChangeState(int i_nRow)
   {
      CurrencyManager oCM = GetCurrencyManager();
		CUfxAssert.IsNotNull(oCM);//ECN_5044

      // A row index at or past the end of the list is ignored, so a stale index does nothing.
      if (oCM.Count <= i_nRow)
         return;

      DataRowView oRowView = (DataRowView)oCM.List[i_nRow];

      CUfxAssert.IsNotNull(oRowView);

      DataRow rwRow = oRowView.Row;

      // DBNull and 0 become true, and 1 becomes false; any other short is left alone, and a
      // non-short value would make the unboxing casts below throw InvalidCastException.
      object oValue = rwRow[MappingName];

      // Each branch ends the cell's edit with Abort, not Commit: the value is already written, and
      // Mono's Commit writes back the state the cell had when it became current.
      if (oValue == DBNull.Value)
      {
         // SetColumnValueAtRow first moves Position to i_nRow, so Abort(oCM.Position) ends the
         // edit on the toggled row.
         SetColumnValueAtRow(oCM, i_nRow, true);
         Abort(oCM.Position);
      }
      else
      if ((short)oValue == 0)
      {
         SetColumnValueAtRow(oCM, i_nRow, true);
         Abort(oCM.Position);
      }
      else
      if ((short)oValue == 1)
      {
         SetColumnValueAtRow(oCM, i_nRow, false);
         Abort(oCM.Position);
      }
   }


   // protected methods

	protected override void	Edit
      (
         CurrencyManager	i_cmSource
		,	int					i_nRowNum
		,	Rectangle			i_oBounds
		,	bool					i_bReadOnly
		,	string				i_sInstantText
		,	bool					i_bCellIsVisible
      )
   {
      // The read-only argument is replaced by false, so the base edit always starts editable; the
      // read-only rules are applied through BeginEdit_DialogKey and IsCurrentRowReadOnly.
      base.Edit
      (
         i_cmSource
      ,  i_nRowNum
      ,  i_oBounds
      ,  false
      ,  i_sInstantText      //field hosting text editor
      ,  i_bCellIsVisible    //probably painted a stuff
      );
   }

	protected override void	SetColumnValueAtRow
      (
         CurrencyManager	i_cmSource
      ,	int					i_nRowNum
      ,	object				i_oValue
      )
   {
      CUfxAssert.IsNotNull(i_cmSource);

      // Moving the currency position makes the written row the current one; it is set only when it
      // differs, to avoid a needless position change.
      if (i_cmSource.Position != i_nRowNum)
      {
         i_cmSource.Position = i_nRowNum;
      }

      // The value is written as it is: Mono's bool column would write only TrueValue or FalseValue,
      // as a bool, and null for anything else (ChangeState passes a bool).
      ((DataRowView)i_cmSource.List[i_nRowNum])[MappingName] = i_oValue;

	}

	/// <summary>
	/// The stored value as it is, which the check box compares with TrueValue and FalseValue
	/// (Mono's bool column maps only bool data to them).
	/// </summary>
	protected override object GetColumnValueAtRow(CurrencyManager i_cmSource, int i_nRowNum)
	{
		// A row index past the list end yields DBNull, so such a cell is drawn in the null state
		// instead of throwing.
		return i_nRowNum < i_cmSource.Count ? ((DataRowView)i_cmSource.List[i_nRowNum])[MappingName] : DBNull.Value;
	}

   //internal method - used for local ErrorProvider
	private bool IsCurrentRowReadOnlyFilterConditionFulfilled
      (
         CurrencyManager	i_cmSource
      ,	int					i_nRow
      )
   {
      CUfxAssert.IsNotNull(i_cmSource);

		// A missing row counts as Detached, so it is read-only only when the mask includes
		// Detached.
		DataRow rwRow     = GetCurrentRow(i_cmSource, i_nRow);
		DataRowState eRowState = DataRowState.Detached;

		if (rwRow != null)
		{
			eRowState = rwRow.RowState;
		}

		// The row's state must be a subset of the mask: with mask Added|Modified (4|16 = 20), an
		// Added row gives 4|20 = 20, so it is read-only, while an Unchanged row gives 2|20 = 22
		// and stays editable.
		if	(
				(m_eReadOnlyFilter_RowState != 0)
			&&	((eRowState | m_eReadOnlyFilter_RowState) == m_eReadOnlyFilter_RowState)
			)
			return true;

		return false;
	}

   internal bool
   IsCurrentRowReadOnly
      (
         CurrencyManager	i_cmSource
      ,	int					i_nRow
      )
   {
      return IsCurrentRowReadOnly_Prv(i_cmSource, i_nRow);
   }

   private bool
   IsCurrentRowReadOnly_Prv
      (
         CurrencyManager	i_cmSource
      ,	int					i_nRow
      )
   {
      CUfxAssert.IsNotNull(i_cmSource);

		// Checks run from the broadest to the narrowest: grid and column flags, then the row-state
		// mask, then the callbacks. ReadOnly and m_bReadOnly are the same field. The grid must be
		// attached to the table style here, or DataGridTableStyle.DataGrid is null.
		if	(DataGridTableStyle.DataGrid.ReadOnly || ReadOnly || m_bReadOnly)
         {return true;}

		if (IsCurrentRowReadOnlyFilterConditionFulfilled(i_cmSource, i_nRow))
         {return true;}

      // Rows past the list end get no callback and stay editable.
      if (i_cmSource.Count <= i_nRow)
         {return false;}

      DataRowView oRowView = (DataRowView)i_cmSource.List[i_nRow];

      CUfxAssert.IsNotNull(oRowView);

      // The older callback can only force read-only; a false answer falls through to the newer
      // one.
      if (m_delExternalReadOnlyCondition != null
         && m_delExternalReadOnlyCondition(this, this.MappingName, oRowView.Row, EventArgs.Empty))
      {return true;}

      if (m_delExternalReadOnlyCondition_New != null)
      {
         // Framed as a change request for this column's field, so the handler can judge the
         // specific row and column.
         CDataRowChangeRequestEventArgs  oArgs = new
            CDataRowChangeRequestEventArgs
            (
               oRowView.Row
            ,  DataRowAction.Change
            ,  this.MappingName
            );
            // When set, the newer callback's answer is final, whether true or false.
            return	m_delExternalReadOnlyCondition_New(this, oArgs);
      }

      return	false;
   }

   private static DataRow
   GetCurrentRow
      (
         CurrencyManager	i_cmSource
      ,	int					i_nRow
      )
   {
      CUfxAssert.IsNotNull(i_cmSource);

      // A row index past the end yields null, which the row-state filter treats as Detached.
      if (i_cmSource.Count <= i_nRow)
         {return null;}

      DataRowView oRowView = (DataRowView)i_cmSource.List[i_nRow];

      CUfxAssert.IsNotNull(oRowView);

      return oRowView.Row;
   }

	protected CurrencyManager GetCurrencyManager()
	{
		// The CurrencyManager comes from the grid's BindingContext, keyed by its DataSource and
		// DataMember; the cast is needed because the indexer returns BindingManagerBase. When
		// there is no binding context the result is null, which BeginEdit_DialogKey treats as not
		// editable.
		DataGrid    dgrGrid = DataGridTableStyle.DataGrid;

		CUfxAssert.IsNotNull(dgrGrid);

		if	(dgrGrid.BindingContext == null)
		{
         return null;
      }
		else
      {
         return
         (CurrencyManager)dgrGrid.BindingContext[dgrGrid.DataSource, dgrGrid.DataMember];
		}
	}

	protected DataRowView GetCurrentRow()
	{
		CurrencyManager	oCM = GetCurrencyManager();

		if (oCM == null)
		{
			return	null;
		}

		// Current may be null on an empty binding; that case is asserted and then returned as
		// null.
		CUfxAssert.IsNotNull(oCM.Current);

		if (oCM.Current == null)
		{
			return null;
		}

		return	(DataRowView)oCM.Current;
	}

	protected object	GetCurrentValue()
	{
		CUfxAssert.IsNotNull(DataGridTableStyle.DataGrid);

		// Reading the value needs the project's own grid type, which tracks the repainted row; any
		// other grid asserts and gives null.
		CDataGridCore	dgrGrid
         =     DataGridTableStyle.DataGrid
                  as
               CDataGridCore;

		if (dgrGrid == null)
		{
			CUfxAssert.Impossible("DataGridTableStyle.DataGrid as CDataGridCore == null");
			return null;
		}

		//ECN_3394: while grid repaint is in progress and the cursor is on the column marked as ReadOnly due to filter, the current row
		//is taken differently and there is risk that it's moved to next/previous row, so that the column gets read filter that was applied
		//for another row.
		if (dgrGrid.p_drCurrentRepaintedRow == null)
			return	dgrGrid.GetCurrentValue(MappingName);
		return	dgrGrid.p_drCurrentRepaintedRow[MappingName];
	}

   protected string GetDictionaryParam()
	{
		// Table "ORD" and field "PAID" give "@ORD.PAID"; if either code is null the result is "",
		// which RegisterDictionaryParamsMapping uses to skip registration.
		if ((m_sFieldCode == null) ||
			 (m_sTableCode == null))
		{
			return "";
		}
		else
		{
			StringBuilder		oSBuf = new StringBuilder();

			oSBuf.Append("@");
			oSBuf.Append(m_sTableCode);
			oSBuf.Append(".");
			oSBuf.Append(m_sFieldCode);

			return oSBuf.ToString();
		}
	}
   
}//class CDataGridBoolColumn
}//namespace Telviro.Common.CommonControls.Controls
