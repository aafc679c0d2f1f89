/*
 * Lets a WinForms CheckBox read and write its check state as strings. Text passes through SetValue
 * and GetValue, which map the true, false and indeterminate strings onto Checked, Unchecked and
 * Indeterminate, and the display and selected values return that same string. While the read-only
 * flag is set, mouse-down and key-down events are held back from the base class. Errors from
 * message processing are logged instead of thrown, and a dotted focus frame is drawn with a pen
 * that the control owns and disposes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Klasa implementuje rdzeń kontrolki CheckBoxEx. Jest ona odzielona od samej
	/// kontrolki, aby nie było zależności cyklicznych tzn. CCheckBoxEx jest
	/// TypeDescriptorem dla Inner.
	/// </summary>
	internal class CCheckBoxCore : CheckBox, IInnerCheckBoxCore
	{
		/// <summary>
		/// Default strings for the checked and unchecked states; the indeterminate state uses the
		/// DBNull text.
		/// </summary>
		public const string def_sDefaultTrueValue = "1";
		public const string def_sDefaultFalseValue = "0";

		bool m_bReadOnly;
		readonly Pen m_oPen;

		/// <summary>
		/// These three strings are what Text returns and accepts; derived classes may change them,
		/// and SetValue tests them in the order true, false, indeterminate, so if two were equal
		/// the earlier one wins.
		/// </summary>
		protected string m_sTrueValue = def_sDefaultTrueValue;
		protected string m_sFalseValue = def_sDefaultFalseValue;
		protected string m_sIndeterminateValue = DBNull.Value.ToString();

		public CCheckBoxCore():base()
		{
			m_oPen = new Pen(Brushes.Black,1);
			m_oPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
		}

		protected override void Dispose(bool i_bDisposing)
		{
			if(i_bDisposing)
			{
				// The dotted focus pen is created in the constructor and released only on explicit
				// disposal.
				m_oPen.Dispose();
			}
			base.Dispose(i_bDisposing);
		}

		public bool p_bThreeStateCheckBox
		{
			get { return ThreeState; }
			set { ThreeState = value; }
		}

		public ContentAlignment p_eCheckBoxAlign
		{
			get{ return CheckAlign; }
			set{ CheckAlign = value; }
		}

		public bool p_bReadOnly
		{
			set { m_bReadOnly = value; }
			get{ return m_bReadOnly; }
		}


		/// <summary>
		/// Hides CheckBox.Text, so callers typed as this class read and write the check state,
		/// while callers typed as the base class still reach the caption; the setter raises
		/// TextChanged on every assignment, even when the state did not change.
		/// </summary>
		public new string Text 
		{
			set 
			{
				SetValue(value);
				OnTextChanged(EventArgs.Empty);
			}
			get
			{
				return GetValue();
			}
		}

		//IDisplayControl
		public object p_oDisplayValue
		{
			get { return Text; }
		}

		public object p_oSelectedValue
		{
			get { return Text; }
		}

		#region Wewnetrzne

		/// <summary>
		/// null is treated like the indeterminate string; any other unmatched string leaves
		/// CheckState as it was.
		/// </summary>
		protected void	SetValue(string i_sNewValue)
		{
			if	(i_sNewValue == m_sTrueValue) 
			{
				CheckState = CheckState.Checked;
			}
			else if (i_sNewValue == m_sFalseValue) 
			{
				CheckState = CheckState.Unchecked;
			}
			else if ((i_sNewValue == null)||
					i_sNewValue == m_sIndeterminateValue)
			{
                CheckState = CheckState.Indeterminate;
			}
		}

		protected string	GetValue()
		{
			if(CheckState==CheckState.Checked)
				return	m_sTrueValue;			
			else if(CheckState==CheckState.Unchecked) 
				return m_sFalseValue;
			else if(CheckState==CheckState.Indeterminate)
				return	m_sIndeterminateValue;
			else
			{
				// Reached only if CheckState holds a value outside the three enum members; after
				// the assertion the DBNull text is returned.
				CUfxAssert.Impossible("Nierozpoznana wartosc w kontrolce!");
				return DBNull.Value.ToString();
			}
		}

		#region Eventy i WndProc

		protected override void OnMouseDown(MouseEventArgs i_oArgs) 
		{
			// While read-only, these events are not passed to the base CheckBox, so its handling
			// of them is skipped.
			if (m_bReadOnly) {
				// maskuje przez ReadOnly
			} else base.OnMouseDown(i_oArgs);
		}

		protected override void OnKeyDown(KeyEventArgs i_oArgs) 
		{
			if (m_bReadOnly) {
				// maskuje przez ReadOnly
			} else base.OnKeyDown(i_oArgs);
		}

		protected override void WndProc(ref Message io_oMessage)
		{
			try 
			{
				// Exceptions from base message handling are logged and swallowed, so they do not
				// leave WndProc.
				base.WndProc(ref io_oMessage);
			}
			catch(Exception e)
			{
				CExceptionSink.LogException(e);
			}
		}

		protected override void OnPaint(PaintEventArgs i_oArgs)
		{
			base.OnPaint(i_oArgs);
			if(Focused)
			{
				Rectangle oRect = ClientRectangle;
				// DrawRectangle with a pen covers Width+1 by Height+1 pixels, so shrinking by one
				// keeps the frame inside; for a 100x20 client area the 99x19 rectangle spans
				// pixels 0 to 99 and 0 to 19.
				oRect.Height = oRect.Height - 1;
				oRect.Width = oRect.Width-1;
				i_oArgs.Graphics.DrawRectangle(m_oPen,oRect);
			}
		}
		#endregion
		#endregion
	}
}
