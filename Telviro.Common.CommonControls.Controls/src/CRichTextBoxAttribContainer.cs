/*
 * Attribute container for CRichTextBox: RetrieveControlDefaultAttribs copies Enabled, ReadOnly and
 * the table and field codes into mode 0, and SetControlAttribs writes the four values stored for a
 * mode back to the control.
 */
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Kontener atrybut?w pola tekstowego.
	/// </summary>
	internal class CRichTextBoxAttribContainer : CControlAttribContainer
	{
		private readonly CRichTextBox m_txtTextField;

		public CRichTextBoxAttribContainer(CRichTextBox i_ctrControl) : base()
		{
			m_txtTextField=i_ctrControl;
		}

		protected override void RetrieveControlDefaultAttribs()
		{
			this[0,EControlAttribType.eEnabled]=m_txtTextField.Enabled;
			this[0,EControlAttribType.eFieldCode]=m_txtTextField.p_sFieldCode;
			this[0,EControlAttribType.eReadOnly]=m_txtTextField.ReadOnly;
			this[0,EControlAttribType.eTableCode]=m_txtTextField.p_sTableCode;
		}

		protected override void SetControlAttribs(int i_nMode)
		{
			// The casts require the mode's Enabled and ReadOnly entries to hold booleans and the
			// code entries to hold strings or null.
			m_txtTextField.Enabled=(bool)this[i_nMode,EControlAttribType.eEnabled];
			m_txtTextField.p_sFieldCode=((string)this[i_nMode,EControlAttribType.eFieldCode]);
			m_txtTextField.ReadOnly=(bool)this[i_nMode,EControlAttribType.eReadOnly];
			m_txtTextField.p_sTableCode=((string)this[i_nMode,EControlAttribType.eTableCode]);
		}

	}
}
