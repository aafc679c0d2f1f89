/*
 * Copies a fixed set of attributes between a data-grid column style and the attribute table kept
 * by the base container. RetrieveControlDefaultAttribs reads the column's current values into mode
 * slot 0. SetControlAttribs writes the values of a chosen mode slot back onto the column. Both
 * methods cast the stored DataGridColumnStyle to IDataGridColumnStyleCommon, so the column given
 * to the constructor must implement that interface or the cast throws InvalidCastException.
 */
using System.Windows.Forms;
using System.Data;
using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;

using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
  public class CDataGridColumnAttribContainer : CControlAttribContainer
  {
    // ____________________________________________________________________________________________

    protected DataGridColumnStyle m_ctrControl;

    public CDataGridColumnAttribContainer( DataGridColumnStyle i_ctrControl )
    {
      m_ctrControl = null;

      CUfxAssert.IsNotNull( i_ctrControl );

      m_ctrControl = i_ctrControl;
    }

    /// <summary>
    /// Captures the column's current settings as the defaults in mode 0, one entry per attribute
    /// type, so a later SetControlAttribs( 0 ) restores exactly these values.
    /// </summary>
    protected override void RetrieveControlDefaultAttribs()
    {
      IDataGridColumnStyleCommon ctrControl = ( IDataGridColumnStyleCommon ) m_ctrControl;

      this [ 0, EControlAttribType.eDictionaryId        ] = ctrControl.p_sDictionaryId;
      this [ 0, EControlAttribType.eDictionaryObligatory] = ctrControl.p_bDictionaryObligatory;
      this [ 0, EControlAttribType.eFieldCode           ] = ctrControl.p_sFieldCode;
      this [ 0, EControlAttribType.eFieldType           ] = ctrControl.p_eTextFieldType;
      this [ 0, EControlAttribType.eFieldWidth          ] = ctrControl.Width;
      this [ 0, EControlAttribType.eLabel               ] = ctrControl.HeaderText;
      this [ 0, EControlAttribType.eNullText            ] = ctrControl.NullText;
      this [ 0, EControlAttribType.eReadOnly            ] = ctrControl.ReadOnly;
      this [ 0, EControlAttribType.eTableCode           ] = ctrControl.p_sTableCode;
      this [ 0, EControlAttribType.eTextAlignment       ] = ctrControl.Alignment;
      this [ 0, EControlAttribType.eReadOnlyFilter_RowState ] = ctrControl.p_eReadOnlyFilter_RowState;
      this [ 0, EControlAttribType.eButtonLabel         ] = ctrControl.p_sButtonLabel;
      this [ 0, EControlAttribType.eButtonWidth         ] = ctrControl.p_nButtonWidth;
      this [ 0, EControlAttribType.eButtonTextField_ReadOnly ] = ctrControl.p_bTextFieldReadOnly;
    }

    /// <summary>
    /// Each entry is cast to its property type, so every attribute for i_nMode must hold a value of
    /// the matching type. For example, eFieldWidth must hold an int. A null entry for a bool, int
    /// or enum property throws NullReferenceException, a wrongly typed one throws
    /// InvalidCastException, and a null string passes through unchanged.
    /// </summary>
    protected override void SetControlAttribs ( int i_nMode )
    {
      IDataGridColumnStyleCommon ctrControl = ( IDataGridColumnStyleCommon ) m_ctrControl;

      ctrControl.p_sDictionaryId           = ( string )this [i_nMode, EControlAttribType.eDictionaryId];
      ctrControl.p_bDictionaryObligatory   = ( bool   )this [i_nMode, EControlAttribType.eDictionaryObligatory];
      ctrControl.p_sFieldCode              = ( string )this [i_nMode, EControlAttribType.eFieldCode];
      ctrControl.p_eTextFieldType          = (ETextFieldType     )this [i_nMode, EControlAttribType.eFieldType];
      ctrControl.Width                     = ( int    )this [i_nMode, EControlAttribType.eFieldWidth];
      ctrControl.HeaderText                = ( string )this [i_nMode, EControlAttribType.eLabel];
      ctrControl.NullText                  = ( string )this [i_nMode, EControlAttribType.eNullText];
      ctrControl.ReadOnly                  = ( bool   )this [i_nMode, EControlAttribType.eReadOnly];
      ctrControl.p_sTableCode              = ( string )this [i_nMode, EControlAttribType.eTableCode];
      ctrControl.Alignment                 = (HorizontalAlignment) this[i_nMode, EControlAttribType.eTextAlignment];
      ctrControl.p_eReadOnlyFilter_RowState = ( DataRowState )this [i_nMode, EControlAttribType.eReadOnlyFilter_RowState];
      ctrControl.p_sButtonLabel            = ( string )this [ i_nMode, EControlAttribType.eButtonLabel ];
      ctrControl.p_nButtonWidth            = ( int    )this [ i_nMode, EControlAttribType.eButtonWidth ];
      ctrControl.p_bTextFieldReadOnly      = ( bool   )this [ i_nMode, EControlAttribType.eButtonTextField_ReadOnly ];
    }

  }
}
