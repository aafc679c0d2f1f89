using System;
using System.Globalization;
using System.Windows.Forms;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Inner date and time editor of CTextFieldCore. The check box of the picker tells an empty
	/// value (unchecked, Text "") from a date. Text is written and parsed with p_sDateTimeFormat,
	/// or with the current UI culture when no format is set.
	/// </summary>
	internal class CDateTimePickerCore : DateTimePicker, IInnerDateTimePickerCore
	{
		private bool m_bReadOnly;
		private string m_sDateTimeFormat;
		private string m_sReportedText = "";

		public CDateTimePickerCore()
		{
			ShowCheckBox = true;
			Checked = false;
			Format = DateTimePickerFormat.Short;
		}

		public string p_sDateTimeFormat
		{
			get { return m_sDateTimeFormat; }
			set
			{
				m_sDateTimeFormat = value;
				if (string.IsNullOrEmpty(value))
				{
					Format = DateTimePickerFormat.Short;
				}
				else
				{
					CustomFormat = value;
					Format = DateTimePickerFormat.Custom;
				}
			}
		}

		/// <summary>
		/// A read-only picker is disabled, so neither the date nor the check box can be changed.
		/// </summary>
		public bool p_bReadOnly
		{
			get { return m_bReadOnly; }
			set
			{
				m_bReadOnly = value;
				Enabled = !value;
			}
		}

		/// <summary>
		/// Hides DateTimePicker.Text: "" for an empty value, otherwise the formatted date. Text
		/// that cannot be parsed leaves the value as it is.
		/// </summary>
		public new string Text
		{
			get
			{
				if (!Checked)
					return "";
				return string.IsNullOrEmpty(m_sDateTimeFormat)
					? Value.ToString(CultureInfo.CurrentUICulture)
					: Value.ToString(m_sDateTimeFormat, CultureInfo.CurrentUICulture);
			}
			set
			{
				DateTime tmValue;
				if (string.IsNullOrEmpty(value))
				{
					Checked = false;
				}
				else if (string.IsNullOrEmpty(m_sDateTimeFormat)
					? DateTime.TryParse(value, CultureInfo.CurrentUICulture, DateTimeStyles.None, out tmValue)
					: DateTime.TryParseExact(value, m_sDateTimeFormat, CultureInfo.CurrentUICulture, DateTimeStyles.None, out tmValue))
				{
					Value = tmValue < MinDate ? MinDate : (tmValue > MaxDate ? MaxDate : tmValue);
					Checked = true;
				}
				ReportTextChange();
			}
		}

		public object p_oDisplayValue
		{
			get { return Text; }
		}

		/// <summary>
		/// The date, or null for an empty value.
		/// </summary>
		public object p_oSelectedValue
		{
			get
			{
				if (!Checked)
					return null;
				return Value;
			}
		}

		protected override void OnValueChanged(EventArgs i_oArgs)
		{
			base.OnValueChanged(i_oArgs);
			ReportTextChange();
		}

		/// <summary>
		/// Raises TextChanged when Text differs from the last text reported; the base picker does
		/// not raise it for the hidden Text.
		/// </summary>
		private void ReportTextChange()
		{
			string sText = Text;
			if (sText != m_sReportedText)
			{
				m_sReportedText = sText;
				OnTextChanged(EventArgs.Empty);
			}
		}
	}
}
