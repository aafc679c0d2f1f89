namespace Telviro.Common.AppFramework.WinFormApplications
{
	using Telviro.Common.AppFramework.Applications;
	using Telviro.Common.Base.Utils;
	using Telviro.Common.Base.CoreUtils;
	using Telviro.Common.Components.Messages;
	using Telviro.Common.Components.ProgramSecurity;

	using System;
	using System.Windows.Forms;
	using System.Resources;
	using System.Reflection;
	using System.Threading;

	/// <summary>
	/// Base class for all applications.
	/// </summary>
	public abstract class CWinFormApplicationBase : CApplicationCore
	{
		#region Fields

		/// <summary>
		/// Application log.
		/// </summary>
		private readonly CApplicationLog m_oLog;

		/// <summary>
		/// The main application form. It can be null.
		/// </summary>
		private Form m_oMainForm;

		/// <summary>
		/// Application context
		/// </summary>
		private ApplicationContext m_oAppContext;

		/// <summary>
		/// Test mode (true = application work in test mode).
		/// </summary>
		private bool m_bTestMode = false;

		/// <summary>
		/// Database version (true = version is correct).
		/// </summary>
		private bool m_bValidVersion = true;

		#endregion Fields


		#region Abstract method

		/// <summary>
		/// Creates the main window.
		/// </summary>
		/// <param name="i_bFirstStart">True if application is running for the first time.</param>
		/// <returns>The main window</returns>
		protected abstract Form CreateMainForm( bool i_bFirstStart );

		#endregion Abstract method


		#region Properies

		/// <summary>
		/// Test mode (true = application work in test mode).
		/// </summary>
		protected bool p_bTestMode
		{
			get { return m_bTestMode; }
			set { m_bTestMode = value; }
		}

		/// <summary>
		/// Database version (true = version is correct).
		/// </summary>
		protected bool p_bVersionValid
		{
			get { return m_bValidVersion; }
			set { m_bValidVersion = value; }
		}

		#endregion Properties


		#region Protected method

		/// <summary>
		/// Returns the result of the application.
		/// </summary>
		/// <returns>The result of the application.</returns>
		protected virtual CAppResult ApplicationResult()
		{
			return null;
		}

		#endregion Protected method


		#region CApplicationCore

		protected CWinFormApplicationBase( string i_sApplicationName,
											CApplicationCoreConfig.CConfigDefault i_oDefaultConfig, 
											CMessageChannel i_oMessageChannel,
											string i_sConfigType,
											string i_sConfigVersion,
											CProgramSecurityData i_oProgSecurityData ) :
			base( i_sApplicationName,
					i_oDefaultConfig,
					i_oMessageChannel,
					i_sConfigType,
					i_sConfigVersion,
					i_oProgSecurityData, false
				) 
		{
			// The log uses this assembly's resource set, so the IDS_ keys passed to LogError must
			// exist in it.
			m_oLog = new CApplicationLog( new ResourceManager( "Telviro.Common.AppFramework.WinFormApplications.WinFormApplications", Assembly.GetExecutingAssembly() ), m_oAppLogCore, "App", "Base" );
		}

		/// <summary>
		/// Execution of code before application running.
		/// </summary>
		/// <param name="i_bFirstStart">True if application is running for the first time.</param>
		/// <returns>Application result.</returns>
		protected override CAppResult BeforeApplicationStart( bool i_bFirstStart )
		{
			// A non-null result from the base stops startup before any form is created.
			CAppResult oResult = base.BeforeApplicationStart( i_bFirstStart );

			if ( oResult != null )
				return oResult;

			// The form is always created, even in test mode, but it is registered only outside
			// test mode; in test mode it is disposed at once.
			Form frmMain = CreateMainForm( i_bFirstStart );

			// In test mode m_oMainForm stays null, so Main's not-null assertion would fail if Main
			// ran.
			if ( !p_bTestMode )
			{
				RegisterMainForm( frmMain, i_bFirstStart );
			}
			else if ( frmMain != null )
			{
				frmMain.Dispose();
			}
			
			return null;
		}

		/// <summary>
		/// Main method for application running.
		/// </summary>
		/// <param name="o_bRestartApp">Restart flag (if returned TRUE, application will be restarted).</param>
		/// <returns></returns>
		protected override CAppResult Main( out bool o_bRestartApp )
		{
			o_bRestartApp = false;

			// Main relies on RegisterMainForm having run in BeforeApplicationStart.
			CUfxAssert.IsNotNull( m_oMainForm );

			try
			{
				// Application.Run returns when the context's MainForm closes, and its exceptions
				// map to eMain_Exception (-2000).
				Application.Run( m_oAppContext );
			}
			catch ( Exception ex )
			{
				m_oLog.LogError( "IDS_Error_CWinFormApplicationBase_Main_Exc", ex.GetType().Name, ex.Message );
				return new CWinFormApplicationResult( CWinFormApplicationResult.EResultCode.eMain_Exception );
			}

			// The derived result is read only after a normal exit from the message loop.
			return ApplicationResultPrv();
		}
		
		/// <summary>
		/// Disposes the object.
		/// </summary>
		/// <param name="i_bDisposing"></param>
		protected override void Dispose( bool i_bDisposing )
		{
			if ( i_bDisposing )
			{
				DisposeForm();
			}

			base.Dispose( i_bDisposing );
		}

		/// <summary>
		/// Execution of configuration methods.
		/// </summary>
		/// <returns>Application result.</returns>
		protected override CAppResult Configuration()
		{
			// A non-null base result skips the culture change.
			CAppResult oResult = base.Configuration();

			if ( oResult != null )
				return oResult;

			// Both cultures follow the UI culture, so number and date formatting match the display
			// language.
			Application.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;

			return null;
		}

		#endregion CApplicationCore

	
		#region Helpers

		/// <summary>
		/// Registers the main window.
		/// </summary>
		/// <param name="i_oMainForm">The main window.</param>
		/// <param name="i_bFirstStart">True if application is running for the first time.</param>
		private void RegisterMainForm( Form i_oMainForm, bool i_bFirstStart )
		{
			CUfxAssert.IsNotNull( i_oMainForm );

			// On first start no form may exist yet, and on a restart one must already be
			// registered.
			if ( i_bFirstStart )
			{
				CUfxAssert.IsNull( m_oMainForm );
			}
			else
			{
				CUfxAssert.IsNotNull( m_oMainForm );
			}

			// The earlier form is replaced without being disposed here; a fresh ApplicationContext
			// is created for each registration.
			m_oMainForm = i_oMainForm;

			// create Application Context
			m_oAppContext = new ApplicationContext();
			m_oAppContext.MainForm = m_oMainForm;
		}

		/// <summary>
		/// Execution of the ApplicationResult() method of derived class.
		/// </summary>
		/// <returns>The application result.</returns>
		private CAppResult ApplicationResultPrv()
		{
			try
			{
				// A null return from ApplicationResult is passed on as is; an exception becomes
				// -2001.
				return ApplicationResult();
			}
			catch ( Exception ex )
			{
				m_oLog.LogError( "IDS_Error_CWinFormApplicationBase_ApplicationResultPrv_Exc", ex.GetType().Name, ex.Message );
				return new CWinFormApplicationResult( CWinFormApplicationResult.EResultCode.eApplicationResultPrv_Exception );
			}
		}

		/// <summary>
		/// Disposes the main window.
		/// </summary>
		private void DisposeForm()
		{
			// Failures while disposing are only logged, so base.Dispose still runs.
			try
			{
				if ( m_oMainForm != null )
				{
					m_oMainForm.Dispose();
				}
			}
			catch ( Exception ex )
			{
				CExceptionSink.LogException( ex );
			}
		}

		#endregion Helpers
	}
}
