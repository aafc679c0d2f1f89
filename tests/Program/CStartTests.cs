/*
 * Exercises the application framework's start-up and window base classes through small subclasses
 * that record what is called. CTestApplication logs its overridden life-cycle steps and can be set
 * to break a run, either by disposing the created form before Main or by throwing from
 * ApplicationResult. That lets each failure's return code be checked. CTestMain, CTestForm and
 * CTestChild connect a main window to a child whose form copies its input to its output when shown
 * and reports its closing to the main window. A timer on the UI thread closes forms shown by a run
 * so that Run returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telviro.Common.AppFramework.Applications;
using Telviro.Common.AppFramework.WinFormApplications;
using Telviro.Common.Components.Messages;
using Telviro.Common.Components.ProgramSecurity;
using Telviro.Common.Layers.UserInterface.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Ej.EjViewer;
using Telviro.Ej.EjViewerCommon.Forms;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterface.BaseForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Xunit;

namespace Telviro.Tests.Program
{
    /// <summary>
    /// The program's start and the window framework it runs on.
    /// </summary>
    public class CStartTests
    {
        #region Helpers

        /// <summary>
        /// Closes the first form of the given type as soon as the message loop shows it.
        /// </summary>
        private static List<Form> CloseWhenShown<T>() where T : Form
        {
            // The list comes back empty and the timer fills it when the form appears, so read it
            // only after the run that shows the form has ended.
            List<Form> lstSeen = new List<Form>();
            Timer oTimer = new Timer { Interval = 50 };
            oTimer.Tick += (s, e) =>
            {
                foreach (Form frm in Application.OpenForms)
                {
                    // There is no Modal check here, so any visible form of type T counts; with T
                    // as Form, that means the first visible open form.
                    if (frm is T && frm.Visible)
                    {
                        // The timer is disposed first, so each call closes one form only.
                        oTimer.Dispose();
                        lstSeen.Add(frm);
                        frm.Close();
                        return;
                    }
                }
            };
            oTimer.Start();
            return lstSeen;
        }

        private class CTestApplication : CWinFormApplicationBase
        {
            public readonly List<string> m_lstSteps = new List<string>();
            public Form m_frmCreated;
            public bool m_bDisposeBeforeMain;
            public bool m_bResultThrows;

            public CTestApplication()
                : base("EjViewerTest", new CApplicationCoreConfig.CConfigDefault(), new CMessageChannel(), "T", "1", new CProgramSecurityData())
            {
            }

            protected override Form CreateMainForm(bool i_bFirstStart)
            {
                m_lstSteps.Add("CreateMainForm");
                m_frmCreated = new Form();
                return m_frmCreated;
            }

            protected override CAppResult Configuration()
            {
                m_lstSteps.Add("Configuration");
                return base.Configuration();
            }

            protected override CAppResult BeforeApplicationStart(bool i_bFirstStart)
            {
                CAppResult oResult = base.BeforeApplicationStart(i_bFirstStart);
                // Disposing the form CreateMainForm made before Main runs makes the main loop fail
                // on a disposed form. The test expects -2000 and an ObjectDisposedException entry
                // in the log.
                if (m_bDisposeBeforeMain)
                {
                    m_frmCreated.Dispose();
                }
                return oResult;
            }

            protected override CAppResult Main(out bool o_bRestartApp)
            {
                m_lstSteps.Add("Main");
                return base.Main(out o_bRestartApp);
            }

            protected override CAppResult ApplicationResult()
            {
                if (m_bResultThrows)
                {
                    throw new InvalidOperationException("result");
                }
                // Returning null still lets a normal run end with 0, as the life-cycle test
                // asserts.
                return null;
            }

            protected override void Dispose(bool i_bDisposing)
            {
                m_lstSteps.Add("Dispose");
                base.Dispose(i_bDisposing);
            }
        }

        private class CTestMain : CUI_MainBase
        {
            public bool m_bAllowShow = true;
            public EMessageResponse? m_eFailureResponse;
            public readonly List<IUI_Form> m_lstClosedChildren = new List<IUI_Form>();

            public CTestMain(bool i_bMdi)
                : base(new CParentFormContext(new CCommonFormParams_BaseForm(1), false, null), "T")
            {
                CTestForm frm = new CTestForm { IsMdiContainer = i_bMdi };
                // Each closed child the form reports is added to this list, which the child-window
                // test compares with the child itself.
                frm.m_delChildClosed = m_lstClosedChildren.Add;
                Ctor_RegisterForm(frm);
            }

            protected override bool BeforeShow(out EMessageResponse o_eResponse)
            {
                // The base call fills o_eResponse, which is replaced with No only when showing is
                // refused.
                base.BeforeShow(out o_eResponse);
                if (!m_bAllowShow)
                {
                    o_eResponse = EMessageResponse.No;
                }
                return m_bAllowShow;
            }

            protected override bool AfterBeforeRunFailure(EMessageResponse i_eResponse)
            {
                // The response is recorded so the test can see that the failure path ran and what
                // it was given.
                m_eFailureResponse = i_eResponse;
                return true;
            }
        }

        private class CTestForm : CUIG_BaseForm
        {
            public Action<IUI_Form> m_delChildClosed;
            public bool m_bAnswerAndClose;

            public override void ChildFormClosed(IUI_Form i_oClosedChild)
            {
                m_delChildClosed(i_oClosedChild);
            }

            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                // A non-MDI child answers at once: its output becomes "out:" plus its input, and
                // setting DialogResult ends ShowDialog with OK.
                if (m_bAnswerAndClose)
                {
                    p_oOutputData = "out:" + p_oInputData;
                    DialogResult = DialogResult.OK;
                }
            }
        }

        private class CTestChild : CUI_FormBase
        {
            public CTestChild(CTestMain i_oParent, bool i_bMdi)
                : base(new CParentFormContext(new CCommonFormParams_BaseForm(2), i_bMdi, i_oParent), "T")
            {
                Ctor_DisposeAfterShowDialogEnds(false);
                // Only a non-MDI child answers and closes itself; an MDI child stays open for the
                // position test.
                Ctor_RegisterForm(new CTestForm { m_bAnswerAndClose = !i_bMdi });
            }

            public Form p_frm
            {
                get { return GetForm(); }
            }
        }

        private class CEscapeForm : CCommonEJForm
        {
            public CEscapeForm()
                : base(null, new CMessageChannel())
            {
            }

            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                // Escape goes straight to the key handler once the form is shown. CCommonEJForm
                // has to turn it into Cancel, or ShowDialog would not return.
                OnKeyDown(new KeyEventArgs(Keys.Escape));
            }
        }

        #endregion Helpers

        [Fact]
        public void ProgramStartShowsTheRegisteredMainFormAndEndsWhenItCloses()
        {
            List<Form> lstSeen = CloseWhenShown<CUIG_EjViewerMain>();
            // The real application's main window is closed as soon as it shows. Run must then
            // return 0, and the window must have its title and an icon.
            int nResult = new CEjViewerApplication(new CMessageChannel()).Run();
            Assert.Equal(0, nResult);
            Assert.Single(lstSeen);
            Assert.Equal("EjViewer - electronic journal viewer", lstSeen[0].Text);
            Assert.NotNull(lstSeen[0].Icon);
        }

        [Fact]
        public void LifeCycleRunsInOrderAndMainRunsTheCreatedForm()
        {
            CTestApplication oApp = new CTestApplication();
            List<Form> lstSeen = CloseWhenShown<Form>();
            Assert.Equal(0, oApp.Run());
            // Only the overridden steps are recorded, so this pins their order: configuration,
            // form creation, the loop, then disposal.
            Assert.Equal(new[] { "Configuration", "CreateMainForm", "Main", "Dispose" }, oApp.m_lstSteps);
            Assert.Same(oApp.m_frmCreated, lstSeen[0]);
        }

        [Fact]
        public void FailuresInMainAndInTheResultGiveTheirCodes()
        {
            CTestApplication oApp = new CTestApplication { m_bDisposeBeforeMain = true };
            // No closing timer is needed, because the loop fails on the disposed form. The log is
            // read from a path relative to the current directory and named after the application.
            Assert.Equal(-2000, oApp.Run());
            Assert.Contains("main loop failed with ObjectDisposedException", System.IO.File.ReadAllText("Log/EjViewerTest.log"));

            oApp = new CTestApplication { m_bResultThrows = true };
            CloseWhenShown<Form>();
            // An exception while producing the result gives -2001 after an otherwise normal run.
            Assert.Equal(-2001, oApp.Run());
        }

        [Fact]
        public void RefusedBeforeRunCallsAfterBeforeRunFailure()
        {
            CTestMain oMain = new CTestMain(false);
            // When showing is allowed, BeforeRun succeeds and the failure hook is not called.
            Assert.True(oMain.BeforeRun());
            Assert.Null(oMain.m_eFailureResponse);

            oMain.m_bAllowShow = false;
            // When showing is refused, BeforeRun still returns true, and the hook has received the
            // No that BeforeShow set.
            Assert.True(oMain.BeforeRun());
            Assert.Equal(EMessageResponse.No, oMain.m_eFailureResponse);
        }

        [Fact]
        public void ChildWindowTakesInputGivesOutputAndNotifiesItsParent()
        {
            CTestMain oMain = new CTestMain(false);
            CTestChild oChild = new CTestChild(oMain, false);
            oChild.SetInputData("settings");

            // The form's OK dialog result comes back as EMessageResponse.OK, and the output holds
            // the copied input.
            Assert.Equal(EMessageResponse.OK, oChild.ShowDialog());
            Assert.Equal("out:settings", oChild.GetOutputData());
            Assert.Equal(new IUI_Form[] { oChild }, oMain.m_lstClosedChildren);
        }

        [Fact]
        public void MdiStartPositionCascadesPastTakenCorners()
        {
            CTestMain oMain = new CTestMain(true);
            oMain.p_oForm.Show();
            // The cascade step is the caption height plus 5 pixels. With forms already at 1 and 1
            // plus a step, the new child must skip both. For a caption height of 23 the step is
            // 28, giving 1, 29 and then 57.
            int nDelta = SystemInformation.CaptionHeight + 5;
            foreach (int nPos in new[] { 1, 1 + nDelta })
            {
                Form frm = new Form { MdiParent = oMain.p_oForm, StartPosition = FormStartPosition.Manual, Location = new Point(nPos, nPos) };
                frm.Show();
            }

            CTestChild oChild = new CTestChild(oMain, true);
            Assert.True(oChild.Show());
            Assert.Equal(new Point(1 + 2 * nDelta, 1 + 2 * nDelta), oChild.p_frm.Location);
            // Closing the MDI parent also closes the child forms opened above.
            oMain.p_oForm.Close();
        }

        [Fact]
        public void CommonEJFormClosesWithCancelOnEscape()
        {
            using (CEscapeForm frm = new CEscapeForm())
            {
                Assert.Equal(DialogResult.Cancel, frm.ShowDialog());
            }
        }
    }
}
