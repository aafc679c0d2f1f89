using System;
using System.Windows.Forms;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Internal class. Do not use it.
	/// </summary>
	class CTextBoxCore : TextBox
	{
		/// <summary>
		/// An empty colour means the system text colour, as in .NET; Mono would take the
		/// Window-coloured fore colour of the owner's panel and draw white text.
		/// </summary>
		public override System.Drawing.Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value.IsEmpty ? System.Drawing.SystemColors.WindowText : value; }
		}

		/// <summary>
		/// Lets the owning control pass a key through the normal dialog-key path, such as tab
		/// navigation.
		/// </summary>
		public void BeginEdit_ProcessDialogKey(Keys i_eKeyData)
		{
			ProcessDialogKey(i_eKeyData);
		}

		protected override bool IsInputKey(Keys i_eKeyData)
		{
			CDebugInfo.WriteLineEx("CTextBoxCore", "IsInputKey()", i_eKeyData.ToString());

			switch(i_eKeyData)
			{
				// These keys are not taken as text input, so they go to dialog-key handling
				// instead, for use in field navigation.
				case Keys.Return:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.End:
				case Keys.Home:
				case Keys.Up:
				case Keys.Down:
					return false;

				case Keys.Left:
				case Keys.Right:
					break;
			}

			return base.IsInputKey(i_eKeyData);
		}

		protected override bool IsInputChar(char i_cCode)
		{
			CDebugInfo.WriteLineEx("CTextBoxCore", "IsInputChar()", i_cCode.ToString());
			// No character counts as an input char here, so mnemonic and dialog-char handling get
			// to see each one before the text box does.
			return false;
		}

		protected override void WndProc(ref Message io_oMessage)
		{
			try
			{
				// 0x7b is WM_CONTEXTMENU; marking it handled stops the standard context menu from
				// showing.
				if (io_oMessage.Msg == 0x7b) /*wm_contextmenu*/
				{
					io_oMessage.Result = new IntPtr(0);
					return;
				}

				base.WndProc (ref io_oMessage);
			}
			catch(Exception ex)
			{
				// Any exception from message handling is logged and swallowed, so one failing
				// message does not take the application down.
				CExceptionSink.LogException(ex);
			}
		}
	}
}
