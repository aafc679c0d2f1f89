/*
 * Application life cycle driven by Run over virtual hooks. Configuration runs once.
 * BeforeApplicationStart and Main then run in a loop that repeats only while Main sets its restart
 * flag. Dispose runs in a finally block, so the log core created in the constructor is released
 * even when a hook throws.
 */
namespace Telviro.Common.AppFramework.Applications
{
    using System;

    using Telviro.Common.Base.Utils;
    using Telviro.Common.Components.Messages;
    using Telviro.Common.Components.ProgramSecurity;

    /// <summary>
    /// Life cycle of an application: Configuration, BeforeApplicationStart and Main (repeated
    /// while Main asks for a restart), then Dispose. The first non-null result ends the run.
    /// </summary>
    public abstract class CApplicationCore : IDisposable
    {
        #region Pola

        /// <summary>
        /// Application log core: the log file named after the application.
        /// </summary>
        protected readonly CDevelopTrace m_oAppLogCore;

        private readonly string m_sApplicationName;

        private readonly CApplicationCoreConfig.CConfigDefault m_oDefaultConfig;

        private readonly CMessageChannel m_oMessageChannel;

        private readonly string m_sConfigType;

        private readonly string m_sConfigVersion;

        private readonly CProgramSecurityData m_oProgSecurityData;

        #endregion Pola

        #region Konstruktor

        protected CApplicationCore(string i_sApplicationName,
                                    CApplicationCoreConfig.CConfigDefault i_oDefaultConfig,
                                    CMessageChannel i_oMessageChannel,
                                    string i_sConfigType,
                                    string i_sConfigVersion,
                                    CProgramSecurityData i_oProgSecurityData,
                                    bool i_bAppendLog)
        {
            m_sApplicationName = i_sApplicationName;
            m_oDefaultConfig = i_oDefaultConfig;
            m_oMessageChannel = i_oMessageChannel;
            m_sConfigType = i_sConfigType;
            m_sConfigVersion = i_sConfigVersion;
            m_oProgSecurityData = i_oProgSecurityData;
            // The log core is created here and owned by this instance. Dispose(true) releases it.
            m_oAppLogCore = new CDevelopTrace(i_sApplicationName, i_bAppendLog, 0, 0);
        }

        #endregion Konstruktor

        #region Właściwości

        public string p_sApplicationName
        {
            get { return m_sApplicationName; }
        }

        public CMessageChannel p_oMessageChannel
        {
            get { return m_oMessageChannel; }
        }

        #endregion Właściwości

        #region Metody

        /// <summary>
        /// Runs the life cycle and returns the result code (0 when no result was given).
        /// </summary>
        public int Run()
        {
            CAppResult oResult = null;
            try
            {
                oResult = Configuration();
                bool bFirstStart = true;
                // A non-null result from Configuration skips the loop. For example, if
                // Configuration returns code 3, Run disposes and returns 3.
                bool bRestartApp = oResult == null;
                while (bRestartApp)
                {
                    // The flag is cleared first, so a pass ends the loop unless Main sets it
                    // again. When BeforeApplicationStart returns a result, Main is skipped.
                    bRestartApp = false;
                    oResult = BeforeApplicationStart(bFirstStart);
                    if (oResult == null)
                    {
                        // On a restart, this result is replaced by the next pass's result.
                        oResult = Main(out bRestartApp);
                    }
                    // Passes after the first see i_bFirstStart as false.
                    bFirstStart = false;
                }
            }
            finally
            {
                // Dispose also runs when a hook throws. The exception then propagates and no code
                // is returned.
                Dispose();
            }
            // A null result gives 0.
            return oResult == null ? 0 : oResult.p_nResultCode;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Metody

        #region Metody wirtualne

        protected virtual CAppResult Configuration()
        {
            return null;
        }

        protected virtual CAppResult BeforeApplicationStart(bool i_bFirstStart)
        {
            return null;
        }

        /// <summary>
        /// Setting o_bRestartApp to true runs BeforeApplicationStart and Main again.
        /// </summary>
        protected abstract CAppResult Main(out bool o_bRestartApp);

        /// <summary>
        /// An override that does not call the base method leaves the log core undisposed.
        /// </summary>
        protected virtual void Dispose(bool i_bDisposing)
        {
            if (i_bDisposing)
            {
                m_oAppLogCore.Dispose();
            }
        }

        #endregion Metody wirtualne
    }
}
