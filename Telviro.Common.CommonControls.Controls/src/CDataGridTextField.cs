/*
 * Text field edited inside a data grid column. Key presses and dialog keys go to the inner text
 * box unless the field is disabled or read-only. Values for dictionary elements are read from and
 * written to the owning column rather than to the control. Type validation of the data source
 * checks a stored data type when the parent control drives validation, and otherwise the type of
 * the property bound under def_sBoundProperty. Dictionary clean-up and reload notifications are
 * raised again with this control and its mapping name in place of the original sender and element
 * id. p_oDataGridColumn must be set before GetValue or DependencyCleanup is called.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Telviro.Common.CommonControls.Config;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.BasicTypes;

namespace Telviro.Common.CommonControls.Controls
{
	internal class CDataGridTextField : CTextFieldCore
	{
		private System.ComponentModel.Container components;
		private string m_sMappingName;
		private CDataGridTextFieldColumn m_oDataGridColumn;

		internal bool p_bParentControlEditTypeValidation
		{
			get{return m_bParentControlEditTypeValidation;}
			set{m_bParentControlEditTypeValidation = value;}
		}

		/// <summary>
		/// Runs the type validation and, on failure, passes the invalid value to
		/// HandleInvalidDataSourceTypeValue. o_bRollback becomes true only when validation fails
		/// and m_eDataTypeValidationResult is then anything other than DialogResult.Yes.
		/// </summary>
		internal bool DataSourceTypeValid(out bool o_bRollback)
		{
			o_bRollback = false;
			bool fRetVal = DataSourceTypeValidation();
			if(fRetVal)
				return true;
			
			HandleInvalidDataSourceTypeValue();

			if(m_eDataTypeValidationResult != DialogResult.Yes)
				o_bRollback = true;

			return false;
		}

		internal string p_sMappingName
		{
			get {return m_sMappingName;}
			set{m_sMappingName = value;}
		}

		internal CDataGridTextFieldColumn p_oDataGridColumn
		{
			get {return m_oDataGridColumn;}
			set{m_oDataGridColumn = value;}
		}

		#region ICommonDictionaryClientControl Members


		public override void DependencyCleanup(string i_sElementId)
		{
			CUfxAssert.IsNotNull(m_oDataGridColumn);
			// The text is cleared first so that the empty string is what the column stores for the
			// element before listeners are notified.
			this.Text = "";
			m_oDataGridColumn.SetCurrentValue(i_sElementId, Text);
			CUfxAssert.IsNotNull(m_delDepCleanChangeNotification);
			m_delDepCleanChangeNotification(this, m_sMappingName, System.EventArgs.Empty);
		}

		public override void RegisterDictionaryParamsMapping(IDictionaryParamsMappingRegistrator io_oDictionaryParamsMapping)
		{
			CUfxAssert.IsNotNull(io_oDictionaryParamsMapping);
			string sDictionaryParamId = GetDictionaryParam();

			if (CStringExt.IsNullOrEmpty(sDictionaryParamId))
				return;

			io_oDictionaryParamsMapping.RegisterDictionaryParamMapping(sDictionaryParamId, this, m_sMappingName);
		}

		public override void RegisterDictionaryMapping(IDictionaryMappingRegistrator io_oDictionaryMapping)
		{
			CUfxAssert.IsNotNull(io_oDictionaryMapping);

			if (!p_bIsDictionary)
				return;

			io_oDictionaryMapping.RegisterDictionaryMapping(p_sDictionaryId, this, m_sMappingName);
		}
		#endregion

		/// <summary>
		/// Yields true when no check is needed or nothing is bound under def_sBoundProperty. With
		/// parent-driven validation, m_oDataSourceDataType is checked instead of the binding.
		/// </summary>
		protected override bool DataSourceTypeValidation()
		{
			bool fDataSourceTypeValid = true;
			if(IsDataSourceTypeValidationNeeded())
			{
				if(m_bParentControlEditTypeValidation)
				{
					fDataSourceTypeValid = IsTextFieldType(m_oDataSourceDataType);
				}
				else if(this.DataBindings[def_sBoundProperty] != null)
				{
					fDataSourceTypeValid = IsTextFieldType(GetDataSourceDataType(def_sBoundProperty));
				}
			}
			return fDataSourceTypeValid;
		}

		internal bool BeginEdit ( char i_cCharCode )
		{
			return ProcessKey(i_cCharCode);
		}

		/// <summary>
		/// A disabled or read-only field reports true without touching the inner control. An inner
		/// control that is not IInnerTextBoxCore also yields true.
		/// </summary>
		public bool BeginEdit_DialogKey(Keys i_eKey)
		{
			CUfxAssert.IsNotNull(m_ctrInnerControl);
			if(!Enabled || p_bReadOnly)
				return true;

			IInnerTextBoxCore oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if(oInnerControl != null)
				return oInnerControl.BeginEdit_DialogKey(i_eKey);
			else
				return true;
		}

		public bool BeginEdit_DialogChar(Char i_cKey)
		{
			CUfxAssert.IsNotNull(m_ctrInnerControl);
			if(!Enabled || p_bReadOnly)
				return true;

			IInnerTextBoxCore oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if(oInnerControl != null)
				return oInnerControl.BeginEdit_DialogChar(i_cKey);
			else
				return true;
		}

		internal void SetInitValue(string i_sValue)
		{
			IInnerTextBoxCore oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if (oInnerControl != null)
			{
				oInnerControl.SetText(i_sValue);
			}
		}

		internal void SetColors(DataGridTableStyle i_oStyle)
		{
			CUfxAssert.IsNotNull(i_oStyle);
			CUfxAssert.IsNotNull(i_oStyle.DataGrid);
			ChangeInnerControlColors(true);
		}

		protected override void Dispose( bool i_bDisposing ) 
		{
			if( i_bDisposing ) 
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( i_bDisposing );
		}

		/// <summary>
		/// Checks only when the parent does not drive type validation; a failure is passed to
		/// HandleInvalidDataSourceTypeValue and not reported to the caller.
		/// </summary>
		internal override void EndEdit()
		{
			if(!m_bParentControlEditTypeValidation)
			{
				if(!DataSourceTypeValidation())
				{
					HandleInvalidDataSourceTypeValue();
				}
			}
		}

		#region ICommonDictionaryClientControl Members


		public override object GetValue(string i_sElementId)
		{
			CUfxAssert.IsNotNull(m_oDataGridColumn);
			return m_oDataGridColumn.GetCurrentValue(i_sElementId);
		}
		#endregion

		protected override void OnDepCleanChangeNotification(object i_oSender, string i_sElementId, System.EventArgs i_oEventArgs)
		{
			if (m_delDepCleanChangeNotification != null)
			{
				m_delDepCleanChangeNotification(this, m_sMappingName, System.EventArgs.Empty);
			}
		}

		protected override void OnDictionaryReloadNotification(object i_oSender, string i_sElementId, System.EventArgs i_oEventArgs)
		{
			if (m_delDictionaryReloadNotification != null)
			{
				m_delDictionaryReloadNotification(this, m_sMappingName, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns true on every path, including when the key is dropped because the field is
		/// disabled or read-only, or because its inner control is not IInnerTextBoxCore.
		/// </summary>
		private bool ProcessKey(char i_cCharCode)
		{
			CUfxAssert.IsNotNull(m_ctrInnerControl);
			if(!Enabled || p_bReadOnly)
				return true;

			IInnerTextBoxCore oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if(oInnerControl != null)
			{
				oInnerControl.ProcessKey(i_cCharCode);
			}

			return true;
		}
	}
}
