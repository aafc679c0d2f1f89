/*
 * Builds and manages the column styles of a Windows Forms DataGrid table from a column type plus a
 * set of per-column settings. SetColumnStyle creates the matching column class, fills it with the
 * common settings, and puts it in place of any column with the same mapping name, keeping its
 * position, or appends it. Every insertion goes through AddGridColumnToStylesCollection, which
 * drops invisible columns and hands each column the stored message channel. The stored delegates,
 * border style and image lists are read when a column is created, and the delegate setters also
 * push new values to existing columns. Other members forward dictionary, configuration, attribute
 * and focus calls to every column that implements the matching interface.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Messages = Telviro.Interfaces.Common.Components.Messages;
using CommonControlsBase = Telviro.Common.CommonControls.Base;
using CommonControlsConfig = Telviro.Common.CommonControls.Config;
using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;
using Telviro.Interfaces.Common.CommonControls.Base;

namespace Telviro.Common.CommonControls.Controls
{
  /// <summary>
  /// Table style whose columns are built from an EDataGridColumnType; it also fans out calls to the
  /// columns that implement the common control interfaces.
  /// </summary>
  public class CDataGridTableStyleEx : DataGridTableStyle, ICloneable
  {
    /// <summary>
    /// Read-only condition handed to each new column and pushed to existing ones whenever the
    /// property is set.
    /// </summary>
    private DExternalReadOnlyCondition m_delExternalReadOnlyCondition = null;
    private DExternalReadOnlyCondition_New m_delExternalReadOnlyCondition_New = null;
    /// <summary>
    /// Click handler given only to button-text columns, both at creation and when the property is
    /// set.
    /// </summary>
    private DDataGridButtonTextFieldClicked m_delDataGridButtonTextFieldClickedHandler = null;
    /// <summary>
    /// Starts at -1 and is only stored and returned through p_nCurrentRow; nothing in this class
    /// reads it.
    /// </summary>
    int m_nCurrentRow = -1;
    /// <summary>
    /// Kept so that columns added later by AddGridColumnToStylesCollection receive the same channel
    /// as the existing ones.
    /// </summary>
    private Messages.IMessageChannel m_oMessageChannel = null;
    /// <summary>
    /// Read by GetNewTextFieldColumn and GetNewTextButtonFieldColumn, so a change reaches only
    /// columns created afterwards.
    /// </summary>
    private BorderStyle m_eDefaultTextColumnBorderStyle = BorderStyle.Fixed3D; // preselected value for CDataGridTextFieldColumn style
    /// <summary>
    /// Maps a column mapping name to a CDataGridImageListContainerElement; it is consulted only
    /// when an image column with that name is created.
    /// </summary>
    private readonly Hashtable m_htImageListContainer = new Hashtable();

    /// <summary>
    /// These colors are public static fields, so a change affects every table style built
    /// afterwards; the constructor applies only the alternate back color and the grid line color.
    /// </summary>
    public static Color def_nDefaultTextFieldBackColor = SystemColors.ControlLightLight;
    public static Color def_nDefaultTextFieldForeColor = SystemColors.ControlText;
    public static Color def_nDefaultDataGridBackColor = SystemColors.ControlLightLight;
    public static Color def_nDefaultDataGridAlternateBackColor = SystemColors.ControlLight;
    public static Color def_nDefaultDataGridGridColor = SystemColors.ControlDark;
    public const int def_nPreferredColumnHeaderHeight = 19;
    public const int def_nPreferredRowHeight = 20;
    public const int def_nPreferredColumnWidth = 100;
    public const HorizontalAlignment def_eDefaultColumnAligment = HorizontalAlignment.Center;

    /// <summary>
    /// The numeric values leave gaps between groups; CreateDataGridColumnStyle maps each value to a
    /// column class.
    /// </summary>
    public enum EDataGridColumnType : byte
    {
      eText = 0,

      eDateTime = 10,

      /// <summary>
      /// Rozszerzone do formatu Date w ActiveX, typu CmpDate.
      /// </summary>
      eDateTimeEx = 15,

      eButtonText = 30,

      eBool = 100,

      eImage = 200,
    }

    #region Constructors
    /// <summary>
    /// Applies the class defaults for column width, row height and colors; the header height
    /// constant is not applied here.
    /// </summary>
    public CDataGridTableStyleEx()
    {
      PreferredColumnWidth = def_nPreferredColumnWidth;
      PreferredRowHeight = def_nPreferredRowHeight;
      AlternatingBackColor = def_nDefaultDataGridAlternateBackColor;
      GridLineColor = def_nDefaultDataGridGridColor;
    }
    #endregion Constructors

    #region Properties
    /// <summary>
    /// Only stores and returns the value; the table style does not act on it.
    /// </summary>
    public int p_nCurrentRow
    {
      get { return m_nCurrentRow; }
      set { m_nCurrentRow = value; }
    }
    #endregion Properties

    #region Methods
    /// <summary>
    /// The clone starts from the constructor defaults and receives the same column style instances
    /// rather than new ones; delegates, the message channel, image lists and border style are not
    /// carried over.
    /// </summary>
    public object Clone()
    {
      CDataGridTableStyleEx dgtsClone = new CDataGridTableStyleEx();
      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        dgtsClone.GridColumnStyles.Add(this.GridColumnStyles[nColumnIndex]);
      }
      return dgtsClone;
    }

    /// <summary>
    /// Creates a column of the given type and puts it in the grid; an existing column with the same
    /// mapping name is replaced in its position, otherwise the new one is appended, and an
    /// invisible column is not added at all.
    /// </summary>
    public void SetColumnStyle
  (
    string i_sMappingName,
    string i_sHeaderText,
    string i_sNullText,
    int i_nWidth,
    bool i_bReadOnly,
    bool i_bWidthAutoResize,
    bool i_bVisible,
    HorizontalAlignment i_eAlign,
    EDataGridColumnType i_eColumnType,
    string i_sTableCode,
    string i_sFieldCode,
    bool i_bRequiredValue,
    string i_sDictionaryId,
    bool i_bDictionaryObligatory,
    string i_sFormat,
    string i_sDescription,
    int i_nMaxLength,
    bool i_bTrimWhiteSpaces
  )
    {
      DataGridColumnStyle dcNewColumnStyle =
        CreateDataGridColumnStyle(
          i_sMappingName, i_sHeaderText, i_sNullText, i_nWidth, i_bReadOnly,
          i_bWidthAutoResize, i_bVisible, i_eAlign, i_eColumnType,
          i_sTableCode, i_sFieldCode, i_bRequiredValue,
          i_sDictionaryId, i_bDictionaryObligatory, i_sFormat, i_sDescription,
          i_nMaxLength, i_bTrimWhiteSpaces
        );

      ReplaceDataGridColumnStyle(dcNewColumnStyle);
    }

    /// <summary>
    /// Spreads the gap between the target width and the current total evenly over the columns
    /// flagged for auto-resize. The total includes every column plus the row header and four border
    /// widths when row headers are shown. Example: target 500, total 430, three resizable columns
    /// gives 70 / 3 = 23 pixels each, truncated, so one pixel stays unused.
    /// </summary>
    internal void ResizeColumns(int i_nTargetWidth)
    {
      ArrayList arrayListResizableColumns;
      int nColumnsCount = GridColumnStyles.Count; 
      int nTotalWidth = 0;
      IDataGridAutoResizableColumnStyle dgcsAutoResizable;

      if (RowHeadersVisible)
      {
        // Row header plus border allowance, so the result is comparable with the grid's client
        // width.
        nTotalWidth += this.RowHeaderWidth + 4 * SystemInformation.BorderSize.Width;
      }

      arrayListResizableColumns = new ArrayList(nColumnsCount);
      for (int nColumnIndex = 0; nColumnIndex < nColumnsCount; nColumnIndex++)
      {
        // All columns count toward the total, resizable or not, since the fixed ones also take up
        // space.
        nTotalWidth += GridColumnStyles[nColumnIndex].Width;
        dgcsAutoResizable = GridColumnStyles[nColumnIndex] as IDataGridAutoResizableColumnStyle;
        if (dgcsAutoResizable == null)
        {
          continue;
        }

        if (dgcsAutoResizable.p_bWidthAutoResize == false)
        {
          continue;
        }

        arrayListResizableColumns.Add(dgcsAutoResizable);
      }

      // Without a resizable column there is nothing to spread the difference over, and the
      // division below would divide by zero.
      if (arrayListResizableColumns.Count == 0)
      {
        // No resizable columns, so return
        return;
      }

      {
        int nWidthDifference = i_nTargetWidth - nTotalWidth;
        // The cast truncates toward zero, so a gap smaller in magnitude than the number of
        // resizable columns gives 0 and nothing changes.
        int nDiffPerColumn = (int)((decimal)(nWidthDifference) / arrayListResizableColumns.Count);

        if (nDiffPerColumn == 0)
        {
          return;
        }

        for (int nColumnIndex = 0; nColumnIndex < arrayListResizableColumns.Count; nColumnIndex++)
        {
          dgcsAutoResizable = (IDataGridAutoResizableColumnStyle)arrayListResizableColumns[nColumnIndex];
          dgcsAutoResizable.Width += nDiffPerColumn;
          // On shrinking, a column never goes below the width it was configured with; e.g. two
          // columns at 110 and 120 with original width 100 and a step of -15 end at 100 and 105,
          // so the grid can stay wider than the target.
          if (nDiffPerColumn < 0)
          {
            if (dgcsAutoResizable.Width < dgcsAutoResizable.p_nOriginalWidth)
            {
              dgcsAutoResizable.Width = dgcsAutoResizable.p_nOriginalWidth;
            }
          }
        }
      }
    }

    /// <summary>
    /// Registers the change callback on each column that implements IDependencyCleanableControl;
    /// the callback must not be null.
    /// </summary>
    internal void AddChangeNotification(CommonControlsBase.DEventNotification i_delEventNotification)
    {
      CUfxAssert.IsNotNull(i_delEventNotification);
      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        IDependencyCleanableControl ccCommonControl = GridColumnStyles[nColumnIndex] as IDependencyCleanableControl;
        if (ccCommonControl != null)
        {
          ccCommonControl.AddChangeNotification(i_delEventNotification);
        }
      }
    }

    /// <summary>
    /// Looks the column up by mapping name; null comes back when no column matches or the column is
    /// not an ICommonControl.
    /// </summary>
    internal object GetValue(string i_sElementId)
    {
      ICommonControl ccCommonControl = GridColumnStyles[i_sElementId] as ICommonControl;
      if (ccCommonControl != null)
      {
        return ccCommonControl.GetValue(i_sElementId);
      }
      return null;
    }

    /// <summary>
    /// Passes the dictionary data to the column with that mapping name, and does nothing if none
    /// exists or it is not a dictionary control.
    /// </summary>
    internal void SetDictionaryData(string i_sElementId, IDictionaryData i_oDictionary)
    {
      IDictionaryControl dcCommonControl = GridColumnStyles[i_sElementId] as IDictionaryControl;
      if (dcCommonControl != null)
      {
        dcCommonControl.SetDictionaryData(i_sElementId, i_oDictionary);
      }
    }

    /// <summary>
    /// The registrator is shared: each dictionary column adds its own parameter mappings to it in
    /// column order.
    /// </summary>
    internal void RegisterDictionaryParamsMapping(IDictionaryParamsMappingRegistrator io_oDictionaryParamsMapping)
    {
      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        IDictionaryControl dcCommonControl = GridColumnStyles[nColumnIndex] as IDictionaryControl;
        if (dcCommonControl != null)
        {
          dcCommonControl.RegisterDictionaryParamsMapping(io_oDictionaryParamsMapping);
        }
      }
    }

    /// <summary>
    /// Each dictionary column adds its own mappings to the shared registrator in column order.
    /// </summary>
    internal void RegisterDictionaryMapping(IDictionaryMappingRegistrator io_oDictionaryMapping)
    {
      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        IDictionaryControl dcCommonControl = GridColumnStyles[nColumnIndex] as IDictionaryControl;
        if (dcCommonControl != null)
        {
          dcCommonControl.RegisterDictionaryMapping(io_oDictionaryMapping);
        }
      }
    }

    /// <summary>
    /// Registers the same callback on every dictionary column, so it can be called once per column.
    /// </summary>
    internal void AddDictionaryLoadDefaultNotification(CommonControlsBase.DEventNotification i_delEventNotification)
    {
      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        IDictionaryControl dcCommonControl = GridColumnStyles[nColumnIndex] as IDictionaryControl;
        if (dcCommonControl != null)
        {
          dcCommonControl.AddDictionaryLoadDefaultNotification(i_delEventNotification);
        }
      }
    }

    internal void AddDictionaryReloadNotification(CommonControlsBase.DEventNotification i_delEventNotification)
    {
      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        IDictionaryControl dcCommonControl = GridColumnStyles[nColumnIndex] as IDictionaryControl;
        if (dcCommonControl != null)
        {
          dcCommonControl.AddDictionaryReloadNotification(i_delEventNotification);
        }
      }
    }

    /// <summary>
    /// Unlike its neighbours this one is public; each dictionary column receives the same loader
    /// delegate.
    /// </summary>
    public void AddDictionaryDescriptionLoader(CommonControlsBase.DEventNotification i_oDictionaryDescriptionLoader)
    {
      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        IDictionaryControl dcCommonControl = GridColumnStyles[nColumnIndex] as IDictionaryControl;
        if (dcCommonControl != null)
        {
          dcCommonControl.AddDictionaryDescriptionLoader(i_oDictionaryDescriptionLoader);
        }
      }
    }

    /// <summary>
    /// Collects each common column's attribute container keyed by mapping name; returns null, not
    /// an empty table, when the grid has no columns. Hashtable.Add throws if two columns share a
    /// mapping name.
    /// </summary>
    internal Hashtable RetrieveDefaultColumnAttribContainer()
    {
      if (GridColumnStyles.Count <= 0)
      {
        return null;
      }

      {
        Hashtable htColumnAttribContainersContainer = new Hashtable(GridColumnStyles.Count);
        for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
        {
          CUfxAssert.IsNotNull(GridColumnStyles[nColumnIndex]);

          IDataGridColumnStyleCommon dcscCommonControl = GridColumnStyles[nColumnIndex] as IDataGridColumnStyleCommon;
          if (dcscCommonControl != null)
          {
            htColumnAttribContainersContainer.Add(
              dcscCommonControl.MappingName, dcscCommonControl.GetAttribContainer()
            );
          }
        }
        return htColumnAttribContainersContainer;
      }
    }

    /// <summary>
    /// Returns null for an unknown mapping name before the assertion below is reached, so a caller
    /// must handle null.
    /// </summary>
    internal CControlAttribContainer GetDefaultColumnAttribs(string i_sColumn)
    {
      CUfxAssert.StringNotEmpty(i_sColumn);

      CUfxAssert.IsNotNull(GridColumnStyles);

      if (!GridColumnStyles.Contains(i_sColumn))
      {
        return null;
      }

      CUfxAssert.Assert(GridColumnStyles.Contains(i_sColumn), "GetDefaultColumnAttribs() Niznana kolumna !");

      IDataGridColumnStyleCommon dcscCommonControl = GridColumnStyles[i_sColumn] as IDataGridColumnStyleCommon;

      if (dcscCommonControl == null)
      {
        CUfxAssert.Impossible("GridColumnStyles[\"{0}\"] as IDataGridColumnStyleCommon == null", i_sColumn);
        return null;
      }

      CUfxAssert.Assert(GridColumnStyles.Contains(i_sColumn), "GetDefaultColumnAttribs() Niznany typ kolumny !");

      return dcscCommonControl.GetAttribContainer();
    }

    /// <summary>
    /// Each column is given the container stored under its mapping name, or null when the table has
    /// no entry for it. The mode is then applied through the column's IAtrribConfigurableControl part.
    /// </summary>
    internal void SetColumnAttribs(int i_nMode, Hashtable i_oColumnAttribContainersContainer)
    {
      // A null table leaves every column as it is.
      if (i_oColumnAttribContainersContainer == null)
      {
        return;
      }

      if (GridColumnStyles.Count > 0)
      {
        for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
        {
          CUfxAssert.IsNotNull(GridColumnStyles[nColumnIndex]);

          IDataGridColumnStyleCommon dcscCommonControl = GridColumnStyles[nColumnIndex] as IDataGridColumnStyleCommon;
          if (dcscCommonControl != null)
          {
            // A mapping name missing from the table yields null, and the column gets a null
            // container; an entry of another type makes the cast throw.
            CDataGridColumnAttribContainer attribContainer = (CDataGridColumnAttribContainer)i_oColumnAttribContainersContainer[dcscCommonControl.MappingName];
            // The container is set before SetAttribs so that the mode is applied to the new
            // container.
            dcscCommonControl.SetAttribContainer(attribContainer);
            dcscCommonControl.SetAttribs(i_nMode);
          }
        }
      }
    }

    /// <summary>
    /// Stores the channel first so columns added later get it as well, then registers it on the
    /// columns already present.
    /// </summary>
    internal void RegisterMessageChannel(Messages.IMessageChannel i_oMessageChannel)
    {
      m_oMessageChannel = i_oMessageChannel;

      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        ICommonControl ccCommonControl = GridColumnStyles[nColumnIndex] as ICommonControl;
        if (ccCommonControl != null)
        {
          ccCommonControl.RegisterMessgageChannel(m_oMessageChannel);
        }
      }
    }

    /// <summary>
    /// Forwards the configuration container and group id to every column that supports field
    /// configuration.
    /// </summary>
    internal void FieldsConfiguration(IFieldConfigurationContainer i_oConfig, string i_sConfigGroupId)
    {
      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        IFieldsConfigurableControl ccCommonControl = GridColumnStyles[nColumnIndex] as IFieldsConfigurableControl;
        if (ccCommonControl != null)
        {
          ccCommonControl.FieldsConfiguration(i_oConfig, i_sConfigGroupId);
        }
      }
    }

    /// <summary>
    /// Changing it affects only text and button-text columns created afterwards.
    /// </summary>
    internal BorderStyle p_eDefaultTextColumnBorderStyle
    {
      get { return m_eDefaultTextColumnBorderStyle; }
      set { m_eDefaultTextColumnBorderStyle = value; }
    }

    /// <summary>
    /// Setting it also pushes the delegate to all existing common columns; new columns copy it in
    /// ConfigureColumnStyleCommon, so the order of setting and column creation does not matter.
    /// </summary>
    public DExternalReadOnlyCondition p_delExternalReadOnlyCondition
    {
      get { return m_delExternalReadOnlyCondition; }
      set
      {
        m_delExternalReadOnlyCondition = value;
        OnExternalReadOnlyConditionChanged();
      }
    }
    /// <summary>
    /// Same propagation as p_delExternalReadOnlyCondition, for the second delegate type.
    /// </summary>
    public DExternalReadOnlyCondition_New p_delExternalReadOnlyCondition_New
    {
      get { return m_delExternalReadOnlyCondition_New; }
      set
      {
        m_delExternalReadOnlyCondition_New = value;
        OnExternalReadOnlyCondition_NewChanged();
      }
    }
    /// <summary>
    /// Pushed to existing button-text columns on set and copied into new ones in
    /// GetNewTextButtonFieldColumn.
    /// </summary>
    public DDataGridButtonTextFieldClicked p_delDataGridButtonTextFieldClickedHandler
    {
      get { return m_delDataGridButtonTextFieldClickedHandler; }
      set
      {
        m_delDataGridButtonTextFieldClickedHandler = value;
        OnDataGridButtonTextFieldClickedChanged();
      }
    }

    public int GetColumnIndex(string i_sColumn)
    {
      CUfxAssert.StringNotEmpty(i_sColumn);

      CUfxAssert.Impossible("GetColumnIndex() ToDO!");
      return -1;
    }

    /// <summary>
    /// The index must not be negative; an unknown column name leaves the grid unchanged.
    /// </summary>
    public void SetColumnIndex(string i_sColumn, int i_nIndex)
    {
      CUfxAssert.StringNotEmpty(i_sColumn);
      CUfxAssert.IsNotNegative(i_nIndex);

      SetColumnIndex_Prv(i_sColumn, i_nIndex);
    }

    /// <summary>
    /// Reads one column's settings from the XML configuration, passing the column's current values
    /// and -1 for the index, then writes the results back to the column. When the configuration
    /// gives an index, the column is moved in the grid and its entry in io_oStyleList is swapped
    /// with the entry at that index.
    /// </summary>
    public void ConfigureColumnFromXML(CXMLConfigEx i_oConfig, string i_sMappingName, ArrayList io_oStyleList)
    {
      CUfxAssert.IsNotNull(i_oConfig);
      CUfxAssert.IsNotNull(io_oStyleList);
      CUfxAssert.StringNotEmpty(i_sMappingName);

      DataGridColumnStyle dgColumn = GridColumnStyles[i_sMappingName];
      IDataGridColumnStyleCommon columnCommon = dgColumn as IDataGridColumnStyleCommon;
      if (columnCommon == null)
      {
        return;
      }

      // parametry z Konfigura
      CommonControlsConfig.CControlCfg_DataGridColumn cfgColumn =
        new CommonControlsConfig.CControlCfg_DataGridColumn(
          i_oConfig,
          !columnCommon.ReadOnly,
          columnCommon.Visible,
          columnCommon.p_nOriginalWidth,
          "",
          columnCommon.NullText,
          -1,
          columnCommon.Alignment,
          columnCommon.HeaderText,
          columnCommon.p_bDictionaryObligatory
        );

      // aktualizacja parametrów
      columnCommon.Width = cfgColumn.p_nSizeW;
      // The configured width also becomes the original width, which ResizeColumns uses as the
      // floor when shrinking.
      columnCommon.p_nOriginalWidth = cfgColumn.p_nSizeW;
      columnCommon.NullText = cfgColumn.p_sNullText;
      // The configuration holds an enabled flag, so read-only is its inverse.
      columnCommon.ReadOnly = !cfgColumn.p_bEnabled;
      columnCommon.Alignment = cfgColumn.p_eColumnAlign;
      columnCommon.HeaderText =
        CDataGridTextFieldColumn.FormatHeaderText(
          dgColumn, cfgColumn.p_sLabel
        );
      // Visibility is set before the move; the move rebuilds the collection through
      // AddGridColumnToStylesCollection, which leaves out a column that is now invisible.
      columnCommon.Visible = cfgColumn.p_bVisible;

      int nNewIndex = cfgColumn.p_nIndex;
      // -1 means the configuration gave no index.
      if (nNewIndex != -1)
      {
        SetColumnIndex(i_sMappingName, nNewIndex);
        // The entry whose p_sName equals the mapping name is found in io_oStyleList.
        for (int nStyleIndex = 0; nStyleIndex < io_oStyleList.Count; nStyleIndex++)
        { 
          IDataGridColumnStyleCommon columnCommonHelper = io_oStyleList[nStyleIndex] as IDataGridColumnStyleCommon;
          if (columnCommonHelper == null)
          {
            CUfxAssert.Impossible("io_oStyleList[{0}] as IDataGridColumnStyleCommon == null", nStyleIndex);
          }
          else if (columnCommonHelper.p_sName == i_sMappingName)
          {
            // An index past the end is clamped to the last entry; e.g. with five entries an index
            // of 7 becomes 4.
            if (nNewIndex >= io_oStyleList.Count)
            {
              nNewIndex = io_oStyleList.Count-1;
            }
            IDataGridColumnStyleCommon columnHelper = io_oStyleList[nNewIndex] as IDataGridColumnStyleCommon;
            // This is a swap of two entries, unlike the grid move, which shifts the columns in
            // between.
            io_oStyleList[nStyleIndex] = columnHelper;
            io_oStyleList[nNewIndex] = columnCommonHelper;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Forwards the grid's focus loss to every common column.
    /// </summary>
    public void OnDataGridLostFocus()
    {
      for (int nColumnIndex = 0; nColumnIndex < GridColumnStyles.Count; nColumnIndex++)
      {
        IDataGridColumnStyleCommon columnCommon = GridColumnStyles[nColumnIndex] as IDataGridColumnStyleCommon;
        if (columnCommon != null)
        {
          columnCommon.OnDataGridLostFocus();
        }
      }
    }

    /// <summary>
    /// Any earlier list for the same column is replaced; the list is read only when the image
    /// column is created, so it must be registered before SetColumnStyle builds that column.
    /// </summary>
    public void RegisterImageList(string i_sColumn, ImageList i_oList, 
                                  CControlsExEnum.EDataGridImageColumnDrawOption i_eDrawOption)
    {
      CUfxAssert.StringNotEmpty(i_sColumn);
      CUfxAssert.IsNotNull(m_htImageListContainer);

      if (m_htImageListContainer.ContainsKey(i_sColumn))
      {
        m_htImageListContainer.Remove(i_sColumn);
      }

      CDataGridImageListContainerElement oElement = 
        new CDataGridImageListContainerElement(i_oList, i_eDrawOption);
      m_htImageListContainer.Add(i_sColumn, oElement);
    }
    #endregion Methods

    #region private methods
    /// <summary>
    /// Picks the column class for the type, applies the common settings, formats the header and,
    /// for date types, sets the calendar dictionary; an unknown type asserts and returns null,
    /// which ReplaceDataGridColumnStyle then ignores.
    /// </summary>
    private DataGridColumnStyle CreateDataGridColumnStyle
  (
    string i_sMappingName,
    string i_sHeaderText,
    string i_sNullText,
    int i_nWidth,
    bool i_bReadOnly,
    bool i_bWidthAutoResize,
    bool i_bVisible,
    HorizontalAlignment i_eAlign,
    EDataGridColumnType i_eColumnType,
    string i_sTableCode,
    string i_sFieldCode,
    bool i_bRequiredValue,
    string i_sDictionaryId,
    bool i_bDictionaryObligatory,
    string i_sFormat,
    string i_sDescription,
    int i_nMaxLength,
    bool i_bTrimWhiteSpaces
  )
    {
      DataGridColumnStyle dcNewColumnStyle = null;
      switch (i_eColumnType)
      {
      case EDataGridColumnType.eText:
      case EDataGridColumnType.eDateTime:
      case EDataGridColumnType.eDateTimeEx:
        // Plain text and both date types share the text field column and differ only in
        // p_eTextFieldType.
        dcNewColumnStyle = this.GetNewTextFieldColumn(i_eColumnType, i_sFormat, i_nMaxLength);
        break;
      case EDataGridColumnType.eButtonText:
        dcNewColumnStyle = this.GetNewTextButtonFieldColumn(i_sFormat, i_nMaxLength);
        break;
      case EDataGridColumnType.eBool:
        dcNewColumnStyle = GetNewBoolColumn();
        break;
      case EDataGridColumnType.eImage:
        dcNewColumnStyle = this.GetNewImageColumn(i_sMappingName);
        break;
      default:
        CUfxAssert.Impossible("Niemożliwy warunek switch(i_eColumnType) z wartością({0})", i_eColumnType.ToString());
        break;
      }

      if (dcNewColumnStyle == null)
      {
        CUfxAssert.Impossible("dcNewColumnStyle == null");
        return null;
      }

      // The common settings go in first, so the header formatting and the date dictionary id below
      // overwrite the values set there.
      ConfigureColumnStyleCommon(
        dcNewColumnStyle as IDataGridColumnStyleCommon, i_sMappingName, i_sHeaderText, i_sNullText,
        i_nWidth, i_bReadOnly, i_bWidthAutoResize, i_bVisible, i_eAlign,
        i_sTableCode, i_sFieldCode, i_bRequiredValue, i_sDictionaryId, i_bDictionaryObligatory,
        i_sFormat,i_sDescription, i_nMaxLength, i_bTrimWhiteSpaces
      );

      // The raw header was stored by ConfigureColumnStyleCommon; this replaces it with the
      // formatted text for this column.
      dcNewColumnStyle.HeaderText =
        CDataGridTextFieldColumn.FormatHeaderText(dcNewColumnStyle, i_sHeaderText);

      // Date columns always get the "MonthCalendar" dictionary id, whatever i_sDictionaryId was
      // passed.
      if (i_eColumnType == EDataGridColumnType.eDateTime || i_eColumnType == EDataGridColumnType.eDateTimeEx)
      {
        CDataGridTextFieldColumn cDGColumn = dcNewColumnStyle as CDataGridTextFieldColumn;
        if (cDGColumn != null)
        {
          cDGColumn.p_sDictionaryId = "MonthCalendar";
        }
        else
        {
          CUfxAssert.Impossible("dcNewColumnStyle as CDataGridTextFieldColumn == null");
        }
      }

      return dcNewColumnStyle;
    }

    /// <summary>
    /// When a column with the same mapping name exists, the whole collection is copied out, cleared
    /// and rebuilt with the new column at the old one's position; e.g. A, B, C with a new B gives
    /// A, new B, C. Otherwise the column is appended.
    /// </summary>
    private void ReplaceDataGridColumnStyle(DataGridColumnStyle i_dcNewColumnStyle)
    {
      if (i_dcNewColumnStyle != null)
      {
        if (GridColumnStyles.Contains(i_dcNewColumnStyle.MappingName))
        {
          DataGridColumnStyle[] dgColumns = new DataGridColumnStyle[GridColumnStyles.Count];
          // The copy is needed because Clear empties the collection that the rebuild loop reads.
          GridColumnStyles.CopyTo(dgColumns, 0);

          GridColumnStyles.Clear();

          for (int nColumnIndex = 0; nColumnIndex < dgColumns.Length; nColumnIndex++)
          {            
            if (dgColumns[nColumnIndex].MappingName == i_dcNewColumnStyle.MappingName)
            {
              AddGridColumnToStylesCollection(i_dcNewColumnStyle);
              continue;
            }

            AddGridColumnToStylesCollection(dgColumns[nColumnIndex]);
          }
        }
        else
        {
          AddGridColumnToStylesCollection(i_dcNewColumnStyle);
        }
      }
    }

    /// <summary>
    /// Moves a column by copying the collection, clearing it and re-adding the columns in the new
    /// order; an index at or past the end puts the column last.
    /// </summary>
    private void SetColumnIndex_Prv(string i_sColumn, int i_nIndex)
    {
      CUfxAssert.StringNotEmpty(i_sColumn);
      CUfxAssert.IsNotNegative(i_nIndex);

      CUfxAssert.IsNotNull(GridColumnStyles);
      if (!GridColumnStyles.Contains(i_sColumn))
      {
        return;
      }

      CUfxAssert.Assert(GridColumnStyles.Contains(i_sColumn), "SetColumnIndex_Prv() Nieznana kolumna: " + i_sColumn);

      DataGridColumnStyle dcColumn = GridColumnStyles[i_sColumn];

      // A column moved to a later place no longer fills its old one, so it goes in before the
      // column one place further on.
      if (GridColumnStyles.IndexOf(dcColumn) < i_nIndex)
      {
        // Example: in A, B, C, D moving A to 2 makes the index 3; the loop adds B and C, then A
        // before D, giving B, C, A, D with A at 2. Moving D to 1 keeps 1 and gives A, D, B, C.
        i_nIndex++;
      }

      DataGridColumnStyle[] dgColumns = new DataGridColumnStyle[GridColumnStyles.Count];
      GridColumnStyles.CopyTo(dgColumns, 0);
      GridColumnStyles.Clear();

      for (int nColumnIndex = 0; nColumnIndex < dgColumns.Length; nColumnIndex++)
      {
        // The moved column is inserted just before whichever column originally sat at the adjusted
        // index.
        if (nColumnIndex == i_nIndex)
        {
          AddGridColumnToStylesCollection(dcColumn);
        }

        // The moved column's own old slot is skipped so it appears once.
        if (dgColumns[nColumnIndex].MappingName != i_sColumn)
        {
          AddGridColumnToStylesCollection(dgColumns[nColumnIndex]);
        }
      }

      // Covers indexes that the loop never reached, including the one bumped past the end.
      if (dgColumns.Length <= i_nIndex)
      {
        AddGridColumnToStylesCollection(dcColumn);
      }
    }

    /// <summary>
    /// Every insertion in this class goes through here: null or non-common columns are rejected,
    /// invisible ones are not added, and the others get the stored message channel before they join
    /// the collection.
    /// </summary>
    private void AddGridColumnToStylesCollection(DataGridColumnStyle i_dcNewColumnStyle)
    {
      CUfxAssert.IsNotNull(i_dcNewColumnStyle);
      if (i_dcNewColumnStyle == null)
      {
        return;
      }

      IDataGridColumnStyleCommon dccsColumnCommon = i_dcNewColumnStyle as IDataGridColumnStyleCommon;
      CUfxAssert.IsNotNull(dccsColumnCommon, "AddReplaceDataGridColumnStyle(): Unknown column type!");
      if (dccsColumnCommon == null)
      {
        return;
      }

      // An invisible column never enters GridColumnStyles, so it is missing from every later loop,
      // lookup and resize.
      if (dccsColumnCommon.Visible == false)
      {
        return;
      }

      // Postanowiłem przekazywać kanał komunikatów do każdego elementu zalogowanego w kolumnie DataGrida
      // Dla ułatwienia postanowiłem kanał czytać z kolumny[i]          >>>>>>>
      {
        ICommonControl ccCommonControl = i_dcNewColumnStyle as ICommonControl;
        if (ccCommonControl == null)
        {
          CUfxAssert.Impossible("i_dcNewColumnStyle as ICommonControl == null");
        }
        else
        {
          ccCommonControl.RegisterMessgageChannel(m_oMessageChannel);
        }
      }
      // Postanowiłem przekazywać kanał komunikatów do każdego elementu zalogowanego w kolumnie DataGrida
      // Dla ułatwienia postanowiłem kanał czytać z kolumny[i]          <<<<<<<

      GridColumnStyles.Add(i_dcNewColumnStyle);
    }

    /// <summary>
    /// Copies the shared settings onto the new column; width is stored both as the current and as
    /// the original width, and the table's current read-only delegates are copied in.
    /// </summary>
    private void ConfigureColumnStyleCommon
      (
        IDataGridColumnStyleCommon i_oColumnStyle,
        string i_sMappingName,
        string i_sHeaderText,
        string i_sNullText,
        int i_nWidth,
        bool i_bReadOnly,
        bool i_bWidthAutoResize,
        bool i_bVisible,
        HorizontalAlignment i_eAlign,
        string i_sTableCode,
        string i_sFieldCode,
        bool i_bRequiredValue,
        string i_sDictionaryId,
        bool i_bDictionaryObligatory,
        string i_sFormat,
        string i_sDescription,
        int i_nMaxLength,
        bool i_bTrimWhiteSpaces
      )
    {
      CUfxAssert.IsNotNull(i_oColumnStyle);

      i_oColumnStyle.MappingName = i_sMappingName;
      i_oColumnStyle.HeaderText = i_sHeaderText;
      i_oColumnStyle.NullText = i_sNullText;
      i_oColumnStyle.Width = i_nWidth;
      i_oColumnStyle.p_nOriginalWidth = i_nWidth;
      i_oColumnStyle.ReadOnly = i_bReadOnly;
      i_oColumnStyle.p_bWidthAutoResize = i_bWidthAutoResize;
      i_oColumnStyle.Visible = i_bVisible;
      i_oColumnStyle.Alignment = i_eAlign;

      i_oColumnStyle.p_sTableCode = i_sTableCode;
      i_oColumnStyle.p_sFieldCode = i_sFieldCode;
      i_oColumnStyle.p_sDictionaryId = i_sDictionaryId;
      i_oColumnStyle.p_bDictionaryObligatory = i_bDictionaryObligatory;
      i_oColumnStyle.p_bRequiredValue = i_bRequiredValue;
      i_oColumnStyle.p_delExternalReadOnlyCondition = this.m_delExternalReadOnlyCondition;
      i_oColumnStyle.p_delExternalReadOnlyCondition_New = this.m_delExternalReadOnlyCondition_New;
      i_oColumnStyle.p_bTrimWhiteSpaces = i_bTrimWhiteSpaces;
    }

    /// <summary>
    /// The text field type follows the column type, and the border style comes from the table's
    /// current default.
    /// </summary>
    private CDataGridTextFieldColumn GetNewTextFieldColumn(EDataGridColumnType i_eColumnType, string i_sFormat, int i_nMaxLength)
    {
      CDataGridTextFieldColumn dcColumn = new CDataGridTextFieldColumn();

      switch (i_eColumnType)
      {
      case EDataGridColumnType.eText:
          dcColumn.p_eTextFieldType = ETextFieldType.eText;
        break;
      case EDataGridColumnType.eDateTime:
          dcColumn.p_eTextFieldType = ETextFieldType.eDate;
        break;
      case EDataGridColumnType.eDateTimeEx:
          dcColumn.p_eTextFieldType = ETextFieldType.eDateEx;
        break;
      }

      dcColumn.Format = i_sFormat;
      dcColumn.p_nMaxLength = i_nMaxLength;

      dcColumn.p_eBorderStyle = m_eDefaultTextColumnBorderStyle;

      return dcColumn;
    }

    /// <summary>
    /// The table's current click handler and border style are copied into the new column.
    /// </summary>
    private CDataGridButtonTextFieldColumn GetNewTextButtonFieldColumn(string i_sFormat, int i_nMaxLength)
    {
      CDataGridButtonTextFieldColumn buttonColumn = new CDataGridButtonTextFieldColumn();
      buttonColumn.p_eTextFieldType = ETextFieldType.eText;
      buttonColumn.Format = i_sFormat;
      buttonColumn.p_nMaxLength = i_nMaxLength;
      buttonColumn.p_delDataGridButtonTextFieldClickHandler = this.m_delDataGridButtonTextFieldClickedHandler;
      buttonColumn.p_eBorderStyle = m_eDefaultTextColumnBorderStyle;


      return buttonColumn;
    }

    /// <summary>
    /// Bound values are expected as Int16 0 and 1; null is not allowed, so the check box has only
    /// two states.
    /// </summary>
    private static CDataGridBoolColumn GetNewBoolColumn()
    {
      CDataGridBoolColumn dcNewColumnStyle = new CDataGridBoolColumn();
      dcNewColumnStyle.FalseValue = (Int16)0;
      dcNewColumnStyle.TrueValue = (Int16)1;
      dcNewColumnStyle.AllowNull = false;

      return dcNewColumnStyle;
    }

    /// <summary>
    /// Without a registered image list for this mapping name, the column is returned without images
    /// or draw option.
    /// </summary>
    private CDataGridImageColumn GetNewImageColumn(string i_sMappingName)
    {
      CDataGridImageColumn dcNewColumnStyle = new CDataGridImageColumn();

      if (m_htImageListContainer.ContainsKey(i_sMappingName))
      {
        CDataGridImageListContainerElement containerElement = 
          (CDataGridImageListContainerElement)m_htImageListContainer[i_sMappingName];
        dcNewColumnStyle.p_eImageDrawOption = containerElement.p_eDrawOption;
        dcNewColumnStyle.p_oImageList = containerElement.p_oList;
      }

      return dcNewColumnStyle;
    }

    /// <summary>
    /// Keeps existing common columns in step with the new read-only delegate; null is passed on as
    /// well.
    /// </summary>
    private void OnExternalReadOnlyConditionChanged()
    {
      foreach (DataGridColumnStyle dgc in GridColumnStyles)
      {
        IDataGridColumnStyleCommon common = dgc as IDataGridColumnStyleCommon;
        if (common != null)
        {
          common.p_delExternalReadOnlyCondition = this.m_delExternalReadOnlyCondition;
        }
      }
    }

    private void OnExternalReadOnlyCondition_NewChanged()
    {
      foreach (DataGridColumnStyle dgc in GridColumnStyles)
      {
        IDataGridColumnStyleCommon common = dgc as IDataGridColumnStyleCommon;
        if (common != null)
        {
          common.p_delExternalReadOnlyCondition_New = this.m_delExternalReadOnlyCondition_New;
        }
      }
    }

    /// <summary>
    /// Only button-text columns receive the handler; other column types are left out.
    /// </summary>
    private void OnDataGridButtonTextFieldClickedChanged()
    {
      foreach (DataGridColumnStyle dgc in GridColumnStyles)
      {
        CDataGridButtonTextFieldColumn oButtonCell = dgc as CDataGridButtonTextFieldColumn;
        if (oButtonCell != null)
        {
          oButtonCell.p_delDataGridButtonTextFieldClickHandler = this.m_delDataGridButtonTextFieldClickedHandler;
        }
      }
    }
    #endregion private methods
  }
}
