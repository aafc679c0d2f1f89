using System.Configuration;
using System.Windows.Forms;
using Telviro.Common.AppFramework.Applications;
using Telviro.Common.AppFramework.WinFormApplications;
using Telviro.Common.Components.Messages;
using Telviro.Common.Components.ProgramSecurity;
using Telviro.Common.Layers.UserInterface.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// The viewer application: its main window is the CUI_EjViewerMain window.
    /// </summary>
    public class CEjViewerApplication : CWinFormApplicationBase
    {
        public const string def_sApplicationName = "EjViewer";

        /// <summary>
        /// Id of the main window.
        /// </summary>
        private const int def_nMainWindowId = 1;

        /// <summary>
        /// False until CreateMainForm has run. True when the main window's BeforeRun refused.
        /// </summary>
        private bool m_bRunRefused;

        public CEjViewerApplication(CMessageChannel i_oMessageChannel)
            : base(def_sApplicationName, new CApplicationCoreConfig.CConfigDefault(), i_oMessageChannel,
                    def_sApplicationName, "1.0", new CProgramSecurityData())
        {
        }

        protected override Form CreateMainForm(bool i_bFirstStart)
        {
            CParentFormContext oContext = new CParentFormContext(new CCommonFormParams_BaseForm(def_nMainWindowId), false, null);
            CUI_EjViewerMain oMainUI = new CUI_EjViewerMain(oContext, p_oMessageChannel,
                CEjViewerSettings.Load(ConfigurationManager.AppSettings));
            // The refusal is only recorded here. The form is still returned, and
            // BeforeApplicationStart turns the refusal into a failure result.
            m_bRunRefused = !oMainUI.BeforeRun();
            return oMainUI.p_oForm;
        }

        /// <summary>
        /// A main window whose BeforeRun refused is not run.
        /// </summary>
        protected override CAppResult BeforeApplicationStart(bool i_bFirstStart)
        {
            CAppResult oResult = base.BeforeApplicationStart(i_bFirstStart);
            // A result from the base takes precedence. The refusal counts only when the base
            // returned null.
            if (oResult == null && m_bRunRefused)
            {
                return new CAppResult(CEntryPoint.def_nStartFailure);
            }
            return oResult;
        }
    }
}
