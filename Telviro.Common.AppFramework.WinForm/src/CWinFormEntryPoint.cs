/*
 * Adapts the generic entry point to Windows Forms: it supplies a Windows message channel, a
 * message-box fallback for when no channel exists, and, before handing the run to the base entry
 * point, subscribes a handler that logs unhandled UI-thread exceptions.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Telviro.Common.AppFramework.Applications;
using Telviro.Common.Base.Utils;
using Telviro.Common.Components.Messages;
using Telviro.Common.Components.WinFormsCore;
using Telviro.Common.Base.CoreUtils;


namespace Telviro.Common.AppFramework.WinFormApplications
{
	/// <summary>
	/// Base class for every application entry point class.
	/// </summary>
	public abstract class CWinFormEntryPoint : CEntryPoint
	{
		#region Helpers overriden

		/// <summary>
		/// Show critical message with MessageBox if Message Channel is not available.
		/// </summary>
		/// <param name="i_sMessage">Text message</param>
		protected override void ShowMessageIfNoMsgChannel( string i_sMessage )
		{
			MessageBox.Show( i_sMessage, "Błąd krytyczny", MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}

		protected override CMessageChannel CreateMessageChannel()
		{
			return new CMessageChannel_Win();
		}

		protected override int Run( string[] i_sarrArgs )
		{
			try
			{
				// Subscribing before base.Run keeps the handler in place for the whole run; a
				// failed subscription is only logged and the run still goes ahead.
				Application.ThreadException += new ThreadExceptionEventHandler( Application_ThreadException );
			}
			catch (Exception ex )
			{
				CExceptionSink.LogException(ex);
			}


			return base.Run( i_sarrArgs );

		}

		private static void Application_ThreadException(object i_oSender, ThreadExceptionEventArgs i_oArgs)
		{
			// Null arguments are skipped; otherwise the exception is logged and goes no further.
			if ( i_oArgs != null )
			{
				CExceptionSink.LogException( i_oArgs.Exception );
			}
		}

		#endregion Helpers overriden
	}
}
