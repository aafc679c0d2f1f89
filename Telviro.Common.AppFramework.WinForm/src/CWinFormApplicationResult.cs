namespace Telviro.Common.AppFramework.WinFormApplications
{
	using Telviro.Common.AppFramework.Applications;

	/// <summary>
	/// Class which represents an application's result.
	/// </summary>
	public class CWinFormApplicationResult : CAppResult
	{
		#region Fields and enums

		/// <summary>
		/// Result code.
		/// </summary>
		public enum EResultCode
		{
			/// <summary>
			/// Test-mode codes are zero or positive, while failures are negative, starting at
			/// -2000.
			/// </summary>
			eMain_TestMode_Success	= 0,
			eMain_TestMode_Error	= 1,

			/// <summary>
			/// Values are passed to the base as int, so every code must stay unique across the
			/// enum.
			/// </summary>
			eMain_Exception					= -2000,
			eApplicationResultPrv_Exception	= -2001,

			/// <summary>
			/// These database codes are declared here but not produced by the framework
			/// classes.
			/// </summary>
			eDBInitialization		= -2002,
			eDBConfiguration		= -2003,
		}

		#endregion Fields and enums


		#region Creator

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="i_eResultCode">Result code.</param>
		public CWinFormApplicationResult( EResultCode i_eResultCode ) : 
			base( (int)i_eResultCode )
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="i_eResultCode">Result code.</param>
		/// <param name="i_bDisplayed">True if a result was displayed</param>
		public CWinFormApplicationResult( EResultCode i_eResultCode, bool i_bDisplayed ) : 
			base( (int)i_eResultCode, i_bDisplayed )
		{
		}

		#endregion Creator
	}
}
