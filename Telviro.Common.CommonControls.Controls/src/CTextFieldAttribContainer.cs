/*
 * Binds a CTextField to the mode-based attribute container by copying the same fourteen properties
 * between the control and the container in both directions. RetrieveControlDefaultAttribs
 * snapshots the control's current values into mode 0. SetControlAttribs reads one mode and writes
 * each value back onto the control. Reading a mode falls back to mode 0, so the snapshot should be
 * taken before applying a mode that stores only some attributes.
 */
#region Using directives

using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;
#endregion

namespace Telviro.Common.CommonControls.Controls
{	
	internal class CTextFieldAttribContainer : CControlAttribContainer
	{ 
		/// <summary>
		/// The base constructor has already created the empty modes; nothing is captured until
		/// RetrieveDefaultAttribs is called.
		/// </summary>
		public CTextFieldAttribContainer(CTextField i_ctrControl)
		{ 
			m_txtTextField = i_ctrControl;
		}
	
		/// <summary>
		/// Each value is boxed into mode 0, so these entries set the runtime type that
		/// SetControlAttribs later unboxes; for example, eLabelWidth holds an int.
		/// </summary>
		protected override void RetrieveControlDefaultAttribs()
		{
        	this[0, EControlAttribType.eDictionaryId] = m_txtTextField.p_sDictionaryId;
        	this[0, EControlAttribType.eDictionaryObligatory] = m_txtTextField.p_bDictionaryObligatory;
        	this[0, EControlAttribType.eEnabled] = m_txtTextField.Enabled;
        	this[0, EControlAttribType.eFieldCode] = m_txtTextField.p_sFieldCode;
        	this[0, EControlAttribType.eFieldType] = m_txtTextField.p_eTextFieldType;
        	this[0, EControlAttribType.eLabel] = m_txtTextField.p_sLabel;
        	this[0, EControlAttribType.eLabelAlignment] = m_txtTextField.p_eLabelAlign;
        	this[0, EControlAttribType.eLabelWidth] = m_txtTextField.p_nLabelWidth;
        	this[0, EControlAttribType.ePasswordChar] = m_txtTextField.p_cPasswordChar;
        	this[0, EControlAttribType.eReadOnly] = m_txtTextField.p_bReadOnly;
        	this[0, EControlAttribType.eRequiredValue] = m_txtTextField.p_bRequiredValue;
        	this[0, EControlAttribType.eTableCode] = m_txtTextField.p_sTableCode;
        	this[0, EControlAttribType.eTextAlignment] = m_txtTextField.p_eLabelTextAlign;
			this[0, EControlAttribType.eThreeStateCheckbox] = m_txtTextField.p_bThreeStateCheckBox;
		}
		/// <summary>
		/// Each cast must match the stored type exactly. A value written to a mode under another
		/// type, such as a long for eLabelWidth or a null for eEnabled, makes its cast throw, and
		/// any properties already assigned earlier in this method stay changed. Null passes only
		/// for the string attributes.
		/// </summary>
		protected override void SetControlAttribs(int i_nMode)
		{

        	m_txtTextField.p_sDictionaryId = (string) this[i_nMode, EControlAttribType.eDictionaryId];
        	m_txtTextField.p_bDictionaryObligatory = (bool) this[i_nMode, EControlAttribType.eDictionaryObligatory];
        	m_txtTextField.Enabled = (bool) this[i_nMode, EControlAttribType.eEnabled];
        	m_txtTextField.p_sFieldCode = (string) this[i_nMode, EControlAttribType.eFieldCode];
        	m_txtTextField.p_eTextFieldType = (ETextFieldType) this[i_nMode, EControlAttribType.eFieldType];
        	m_txtTextField.p_sLabel = (string) this[i_nMode, EControlAttribType.eLabel];
        	m_txtTextField.p_eLabelAlign = (ELabelAlignment) this[i_nMode, EControlAttribType.eLabelAlignment];
        	m_txtTextField.p_nLabelWidth = (int) this[i_nMode, EControlAttribType.eLabelWidth];
        	m_txtTextField.p_cPasswordChar = (char) this[i_nMode, EControlAttribType.ePasswordChar];
        	m_txtTextField.p_bReadOnly = (bool) this[i_nMode, EControlAttribType.eReadOnly];
        	m_txtTextField.p_bRequiredValue = (bool) this[i_nMode, EControlAttribType.eRequiredValue];
        	m_txtTextField.p_sTableCode = (string) this[i_nMode, EControlAttribType.eTableCode];
        	m_txtTextField.p_eLabelTextAlign = (System.Drawing.ContentAlignment) this[i_nMode, EControlAttribType.eTextAlignment];
			m_txtTextField.p_bThreeStateCheckBox = (bool)this[i_nMode, EControlAttribType.eThreeStateCheckbox];

		}

		/// <summary>
		/// Both methods read and write this control's properties directly, so it must be non-null
		/// by the time they run.
		/// </summary>
		private readonly CTextField m_txtTextField;
	}
}
