using System;
using System.Text;
using System.Windows.Forms;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Internal class. Text box with a digit mask such as "00/00/0000": each '0' of the mask is a
	/// place for one digit, every other mask character is shown as it is. Empty places show '_'.
	/// Whatever text is set, its digits fill the places in order; typing overwrites the place at
	/// the caret.
	/// </summary>
	internal class CMaskedTextBox : CTextBoxCore
	{
		private const char def_cDigitPlace = '0';
		private const char def_cBlank = '_';

		private string m_sMask;

		/// <summary>
		/// Setting the mask keeps the digits entered so far.
		/// </summary>
		public string p_sMask
		{
			set
			{
				string sInput = p_sInputValue;
				m_sMask = value;
				Text = sInput;
			}
		}

		/// <summary>
		/// The text as shown, with the blanks of the empty places.
		/// </summary>
		public string p_sDisplayValue
		{
			get { return base.Text; }
		}

		/// <summary>
		/// The shown text up to the first empty place.
		/// </summary>
		public string p_sDisplayValueWithoutBlanks
		{
			get
			{
				string sText = base.Text;
				int nBlank = sText.IndexOf(def_cBlank);
				return nBlank < 0 ? sText : sText.Substring(0, nBlank);
			}
		}

		/// <summary>
		/// The digits entered, without the mask characters and blanks ("" when none).
		/// </summary>
		public string p_sInputValue
		{
			get { return p_bHasMask ? GetDigits(base.Text) : base.Text; }
		}

		public override string Text
		{
			get { return base.Text; }
			set { base.Text = p_bHasMask ? ApplyMask(GetDigits(value)) : value; }
		}

		/// <summary>
		/// A digit key that starts the edit replaces the whole entry; other keys are left to the
		/// caller.
		/// </summary>
		public bool BeginEdit_DialogKey(Keys i_eKey)
		{
			char cDigit;
			if (ReadOnly || !TryGetDigit(i_eKey, out cDigit))
				return false;

			Text = cDigit.ToString();
			SelectionStart = NextPlace(0) + 1;
			SelectionLength = 0;
			return true;
		}

		protected override bool IsInputKey(Keys i_eKeyData)
		{
			// Digits, Back and Delete are edited here, so the owner's dialog-key handling never
			// gets them.
			char cDigit;
			if (p_bHasMask && (TryGetDigit(i_eKeyData, out cDigit) || i_eKeyData == Keys.Back || i_eKeyData == Keys.Delete))
				return true;
			return base.IsInputKey(i_eKeyData);
		}

		protected override void OnKeyDown(KeyEventArgs i_oArgs)
		{
			if (p_bHasMask && !ReadOnly && i_oArgs.KeyData == Keys.Delete)
			{
				ClearPlaces(SelectionStart, Math.Max(SelectionLength, 1), SelectionStart);
				i_oArgs.Handled = true;
			}
			base.OnKeyDown(i_oArgs);
		}

		protected override void OnKeyPress(KeyPressEventArgs i_oArgs)
		{
			if (!p_bHasMask || ReadOnly)
			{
				base.OnKeyPress(i_oArgs);
				return;
			}

			// Every character is taken here: a digit fills a place, Back empties the place before
			// the caret, anything else is dropped.
			i_oArgs.Handled = true;
			if (i_oArgs.KeyChar == '\b')
			{
				if (SelectionLength > 0)
				{
					ClearPlaces(SelectionStart, SelectionLength, SelectionStart);
				}
				else
				{
					int nPlace = PreviousPlace(SelectionStart - 1);
					if (nPlace >= 0)
						ClearPlaces(nPlace, 1, nPlace);
				}
			}
			else if (char.IsDigit(i_oArgs.KeyChar))
			{
				if (SelectionLength > 0)
					ClearPlaces(SelectionStart, SelectionLength, SelectionStart);

				int nPlace = NextPlace(SelectionStart);
				if (nPlace >= 0)
				{
					char[] acText = base.Text.ToCharArray();
					acText[nPlace] = i_oArgs.KeyChar;
					base.Text = new string(acText);
					SelectionStart = nPlace + 1;
				}
			}
			base.OnKeyPress(i_oArgs);
		}

		private bool p_bHasMask
		{
			get { return !string.IsNullOrEmpty(m_sMask); }
		}

		private static bool TryGetDigit(Keys i_eKey, out char o_cDigit)
		{
			o_cDigit = '\0';
			if (i_eKey >= Keys.D0 && i_eKey <= Keys.D9)
				o_cDigit = (char)('0' + (i_eKey - Keys.D0));
			else if (i_eKey >= Keys.NumPad0 && i_eKey <= Keys.NumPad9)
				o_cDigit = (char)('0' + (i_eKey - Keys.NumPad0));
			return o_cDigit != '\0';
		}

		private static string GetDigits(string i_sValue)
		{
			StringBuilder sbDigits = new StringBuilder();
			if (i_sValue != null)
			{
				foreach (char cChar in i_sValue)
				{
					if (char.IsDigit(cChar))
						sbDigits.Append(cChar);
				}
			}
			return sbDigits.ToString();
		}

		/// <summary>
		/// The mask with its places filled by the digits in order; places left over stay blank and
		/// digits left over are dropped.
		/// </summary>
		private string ApplyMask(string i_sDigits)
		{
			StringBuilder sbText = new StringBuilder(m_sMask.Length);
			int nDigit = 0;
			foreach (char cMask in m_sMask)
			{
				if (cMask != def_cDigitPlace)
					sbText.Append(cMask);
				else if (nDigit < i_sDigits.Length)
					sbText.Append(i_sDigits[nDigit++]);
				else
					sbText.Append(def_cBlank);
			}
			return sbText.ToString();
		}

		/// <summary>
		/// The first place at or after the position, -1 when none.
		/// </summary>
		private int NextPlace(int i_nPosition)
		{
			for (int n = Math.Max(i_nPosition, 0); n < m_sMask.Length; n++)
			{
				if (m_sMask[n] == def_cDigitPlace)
					return n;
			}
			return -1;
		}

		/// <summary>
		/// The last place at or before the position, -1 when none.
		/// </summary>
		private int PreviousPlace(int i_nPosition)
		{
			for (int n = Math.Min(i_nPosition, m_sMask.Length - 1); n >= 0; n--)
			{
				if (m_sMask[n] == def_cDigitPlace)
					return n;
			}
			return -1;
		}

		private void ClearPlaces(int i_nStart, int i_nLength, int i_nCaret)
		{
			char[] acText = base.Text.ToCharArray();
			for (int n = i_nStart; n < i_nStart + i_nLength && n < acText.Length; n++)
			{
				if (m_sMask[n] == def_cDigitPlace)
					acText[n] = def_cBlank;
			}
			base.Text = new string(acText);
			SelectionStart = i_nCaret;
		}
	}
}
