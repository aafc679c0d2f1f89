/*
 * Drives the viewer's WinForms windows end to end against the pty pair. The main window is built
 * with settings pointing at end A, its menu commands are clicked, and each outcome is read from
 * the row the command adds to the results table. Dialogs a command opens are answered by a
 * WinForms timer that finds the modal form once its message loop runs, fills its text fields and
 * clicks OK. Questions the windows raise go to a channel that records them and returns one fixed
 * answer. That lets tests check both the message text and how a window reacts to Yes or No.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Telviro.Common.CommonControls.Controls;
using Telviro.Common.Components.CommonMessages;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterface.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Ej.EjViewer;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Tests.EjPrinter;
using Xunit;
using ECommand = Telviro.Ej.EjViewer.CUIG_EjViewerMain.ECommand;

namespace Telviro.Tests.EjViewer
{
    /// <summary>
    /// The viewer's own windows: the main window's menu commands against the printer stand-in, the
    /// connection settings child window and the command input dialog.
    /// </summary>
    public class CEjViewerWindowsTests : IClassFixture<CPtyPair>
    {
        #region Helpers

        /// <summary>
        /// Records the questions it is asked and gives one answer to all of them.
        /// </summary>
        private class CAnsweringChannel : CMessageChannel
        {
            /// <summary>
            /// Questions are recorded in call order. xUnit makes a new class instance per test, so
            /// each test starts with an empty list.
            /// </summary>
            public readonly List<CMessage_Question> m_lstQuestions = new List<CMessage_Question>();
            /// <summary>
            /// The answer stays Yes unless a test sets another one before opening the window.
            /// </summary>
            public EMessageResponse m_eAnswer = EMessageResponse.Yes;

            public override EMessageResponse ShowMessage(CMessage_Question i_oMessage)
            {
                m_lstQuestions.Add(i_oMessage);
                return m_eAnswer;
            }
        }

        private readonly CPtyPair m_oPair;
        private readonly CAnsweringChannel m_oChannel = new CAnsweringChannel();

        public CEjViewerWindowsTests(CPtyPair i_oPair)
        {
            m_oPair = i_oPair;
        }

        /// <summary>
        /// The values pass through CEjViewerSettings.Load as text, so each must parse into its
        /// column's type. The connect row's Values text echoes them back, for example "9600; None;
        /// 8; 1; None; 1000; 2000".
        /// </summary>
        private static DataTable Settings(string i_sPortName)
        {
            return CEjViewerSettings.Load(new NameValueCollection {
                { "PortName", i_sPortName }, { "BaudRate", "9600" }, { "Parity", "None" }, { "DataBits", "8" },
                { "StopBits", "One" }, { "Handshake", "None" }, { "WriteTimeout", "1000" }, { "ReadTimeout", "2000" },
                { "ExecutionTimeout", "5000" }, { "LogLevel", "10" } });
        }

        /// <summary>
        /// Runs i_delAction on the first modal dialog of type T once the message loop shows it; the
        /// dialog is closed afterwards if the action left it open.
        /// </summary>
        private static void WhenShown<T>(Action<T> i_delAction) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so it runs while a dialog's modal loop
            // pumps messages. It must be started before the call that shows the dialog, because
            // that call blocks until the dialog closes.
            Timer oTimer = new Timer { Interval = 50 };
            oTimer.Tick += (s, e) =>
            {
                foreach (Form frm in Application.OpenForms)
                {
                    // Requiring both Visible and Modal picks a dialog that ShowDialog is running,
                    // not a hidden or modeless form of the same type.
                    if (frm is T && frm.Visible && frm.Modal)
                    {
                        // Disposing the timer stops it at once, so the action runs on one dialog
                        // only.
                        oTimer.Dispose();
                        try
                        {
                            i_delAction((T)frm);
                        }
                        finally
                        {
                            // If the action threw, or left the dialog up without a result, Abort
                            // ends ShowDialog. The test can then report the failure instead of
                            // hanging.
                            if (frm.Visible && frm.DialogResult == DialogResult.None)
                            {
                                frm.DialogResult = DialogResult.Abort;
                            }
                        }
                        return;
                    }
                }
            };
            oTimer.Start();
        }

        /// <summary>
        /// Texts fill fields by position from the first, and a null text leaves that field
        /// unchanged; Answer(null, "D", "AA11") therefore skips the first field.
        /// </summary>
        private static void Fill(List<CTextField> i_lstFields, params string[] i_arrTexts)
        {
            for (int i = 0; i < i_arrTexts.Length; i++)
            {
                if (i_arrTexts[i] != null)
                {
                    i_lstFields[i].Text = i_arrTexts[i];
                }
            }
        }

        /// <summary>
        /// DialogResult is read right after the click. A refused entry that keeps the form open
        /// shows as None, and a form closed by a No answer shows as Cancel.
        /// </summary>
        private static DialogResult ClickOK(Form i_frmDialog)
        {
            ((Button)i_frmDialog.Controls["m_btnOK"]).PerformClick();
            return i_frmDialog.DialogResult;
        }

        /// <summary>
        /// The main window (its printer logs under the pty pair's folder), shown.
        /// </summary>
        private CUI_EjViewerMain ShowMain(string i_sPortName)
        {
            // The main window is constructed with the pair's directory as the current directory,
            // so its printer log lands there. The old directory is restored even if construction
            // throws.
            string sCurrentDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(m_oPair.p_sDir);
            try
            {
                CUI_EjViewerMain oMain = new CUI_EjViewerMain(
                    new CParentFormContext(new CCommonFormParams_BaseForm(1), false, null), m_oChannel, Settings(i_sPortName));
                oMain.p_oForm.Show();
                return oMain;
            }
            finally
            {
                Directory.SetCurrentDirectory(sCurrentDir);
            }
        }

        /// <summary>
        /// Chooses the command from the main window's menu; i_delDialog answers the dialog it opens.
        /// Gives the grid's row the command added, or null.
        /// </summary>
        private static DataRow Run(CUI_EjViewerMain i_oMain, ECommand i_eCommand, Action<Form> i_delDialog = null)
        {
            CUIG_EjViewerMain frmMain = (CUIG_EjViewerMain)i_oMain.p_oForm;
            // The row count before the click marks where a new row would appear; a command that
            // adds no row gives null.
            int nRows = frmMain.p_dtResults.Rows.Count;
            if (i_delDialog != null)
            {
                WhenShown(i_delDialog);
            }
            // Rows are read as soon as PerformClick returns, so this relies on the command having
            // finished by then.
            frmMain.GetMenuItem(i_eCommand).PerformClick();
            return frmMain.p_dtResults.Rows.Count > nRows ? frmMain.p_dtResults.Rows[nRows] : null;
        }

        private static Action<Form> Answer(params string[] i_arrTexts)
        {
            // One action serves both dialog types: a CEjCommandInputForm through its p_lstFields,
            // and anything else cast to CUIG_EjConnectionSettings. The OK click must close the
            // dialog with OK.
            return frm =>
            {
                CEjCommandInputForm frmInput = frm as CEjCommandInputForm;
                Fill(frmInput != null ? frmInput.p_lstFields : ((CUIG_EjConnectionSettings)frm).p_lstFields, i_arrTexts);
                Assert.Equal(DialogResult.OK, ClickOK(frm));
            };
        }

        /// <summary>
        /// The search is depth-first: a child is checked, then its descendants, before the next
        /// sibling, and the first match wins.
        /// </summary>
        private static T Find<T>(Control i_ctrParent) where T : Control
        {
            foreach (Control ctrChild in i_ctrParent.Controls)
            {
                T ctrFound = ctrChild as T ?? Find<T>(ctrChild);
                if (ctrFound != null)
                {
                    return ctrFound;
                }
            }
            return null;
        }

        private static void AssertRow(DataRow i_drRow, string i_sCommand, string i_sResult, string i_sValues)
        {
            Assert.NotNull(i_drRow);
            // Command, Result and Values are compared as one array, so a failure shows all three.
            Assert.Equal(new object[] { i_sCommand, i_sResult, i_sValues },
                new[] { i_drRow["Command"], i_drRow["Result"], i_drRow["Values"] });
        }

        #endregion Helpers

        [Fact]
        public void MenuCommands_ReachTheStandIn_AndListWhatCameBackInTheGrid()
        {
            CUI_EjViewerMain oMain = ShowMain(m_oPair.p_sPortA);
            try
            {
                // Answer with no texts accepts the connection window unchanged, so the row echoes
                // the Settings values. Every later command needs this open connection.
                AssertRow(Run(oMain, ECommand.eConnect, Answer()), "Connect", "eOK",
                    "Port: " + m_oPair.p_sPortA + "; 9600; None; 8; 1; None; 1000; 2000");
                AssertRow(Run(oMain, ECommand.ePrinterDetection), "Printer detection", "eOK",
                    "Code name: TSTCODE; Country: PL; Version id: 02.10; Version: Test 2.1; Internal state: 3");
                AssertRow(Run(oMain, ECommand.eReadSerial), "Read serial", "eOK",
                    "Serial: XYZ0042; Write time: " + new DateTime(2021, 2, 3, 17, 45, 0));
                AssertRow(Run(oMain, ECommand.eReadModel), "Read model", "eOK", "Model: EJ-TEST 7");
                // AA11 matches the checksum in the settings file and AA12 does not. Both rows are
                // still eOK, because the command itself completed.
                AssertRow(Run(oMain, ECommand.eVerifyChecksum, Answer(null, "D", "AA11")), "Verify checksum", "eOK", "Checksum: OK");
                AssertRow(Run(oMain, ECommand.eVerifyChecksum, Answer(null, "D", "AA12")), "Verify checksum", "eOK", "Checksum: not OK");
                // Day 5 with DD55 matches the settings file's day checksum; day 6 with the same
                // value gives not OK.
                AssertRow(Run(oMain, ECommand.eVerifyDayChecksum, Answer("5", "DD55")), "Verify day checksum", "eOK", "Checksum: OK");
                AssertRow(Run(oMain, ECommand.eVerifyDayChecksum, Answer("6", "DD55")), "Verify day checksum", "eOK", "Checksum: not OK");
                // Only the entry with SIGN1, the settings file's sign, is reported as OK.
                AssertRow(Run(oMain, ECommand.eVerifyPrintoutStart, Answer("1", "SIGN1")), "Verify printout start", "eOK", "Sign: OK");
                AssertRow(Run(oMain, ECommand.eVerifyPrintoutStart, Answer("0", "SIGN2")), "Verify printout start", "eOK", "Sign: not OK");
                // The grid shows every row, and moves to the one its list is positioned on.
                CDataGrid dgrResults = ((CUIG_EjViewerMain)oMain.p_oForm).p_dgrResults;
                DataGrid dgrInner = Find<DataGrid>(dgrResults);
                // The ten commands above added ten rows, and all of them must be drawn.
                Assert.Equal(10, dgrInner.VisibleRowCount);
                // Setting the wrapper's position must move the inner DataGrid's current row to the
                // same index.
                dgrResults.p_nCurrentPosition = 7;
                Assert.Equal(7, dgrInner.CurrentRowIndex);
            }
            finally
            {
                oMain.p_oForm.Close();
            }
        }

        [Fact]
        public void SecondConnect_IsRefused_CommandsNeedAConnection_AndClosingAndConnectingAgainWorks()
        {
            CUI_EjViewerMain oMain = ShowMain(m_oPair.p_sPortA);
            try
            {
                // Before any connect, a command yields eNoConnection with empty values.
                AssertRow(Run(oMain, ECommand.eReadModel), "Read model", "eNoConnection", "");
                Assert.Equal("eOK", Run(oMain, ECommand.eConnect, Answer())["Result"]);
                // A second connect while a connection is open is refused: the row carries eError,
                // eConnectionExists and its description.
                DataRow drRefused = Run(oMain, ECommand.eConnect, Answer());
                Assert.Equal(new object[] { "eError", "eConnectionExists", "There is an active connection (serial port is already open)" },
                    new[] { drRefused["Result"], drRefused["Response"], drRefused["Description"] });
                Assert.Equal("eOK", Run(oMain, ECommand.eCloseConnection)["Result"]);
                // The second close finds no connection and reports eNoConnection.
                Assert.Equal("eNoConnection", Run(oMain, ECommand.eCloseConnection)["Result"]);
                // After the close, connecting again must work and the read model command must
                // reach the printer.
                Assert.Equal("eOK", Run(oMain, ECommand.eConnect, Answer())["Result"]);
                AssertRow(Run(oMain, ECommand.eReadModel), "Read model", "eOK", "Model: EJ-TEST 7");
            }
            finally
            {
                oMain.p_oForm.Close();
            }
        }

        [Fact]
        public void ConnectionWindow_GivesBackTheEditedSettings_ThatConnectThenUses()
        {
            CUI_EjViewerMain oMain = ShowMain(m_oPair.p_sPortA);
            // This keeps a reference to the table the window started with. The assert after
            // closing shows that the edit replaced p_dtSettings with a new table instead of
            // changing this one.
            DataTable dtBefore = oMain.p_dtSettings;
            try
            {
                // This path does not exist, so the connect fails with eError while the Values text
                // still shows what was entered.
                string sMissingPort = Path.Combine(m_oPair.p_sDir, "none");
                // Fields are filled by position: port name, baud rate, parity left unchanged, then
                // data bits.
                DataRow drConnect = Run(oMain, ECommand.eConnect, Answer(sMissingPort, "19200", null, "7"));
                Assert.Equal("eError", drConnect["Result"]);
                Assert.StartsWith("Port: " + sMissingPort + "; 19200; None; 7;", (string)drConnect["Values"]);
                DataRow drSettings = oMain.p_dtSettings.Rows[0];
                // The stored settings keep the typed values, with baud rate and data bits as ints,
                // even though connecting failed.
                Assert.Equal(new object[] { sMissingPort, 19200, 7 },
                    new[] { drSettings["PortName"], drSettings["BaudRate"], drSettings["DataBits"] });
            }
            finally
            {
                oMain.p_oForm.Close();
            }
            Assert.Equal(m_oPair.p_sPortA, dtBefore.Rows[0]["PortName"]);
        }

        /// <summary>
        /// An empty port name raises that field's "A value is required." question. A non-numeric
        /// baud rate raises a CMessage_Question_InvalidData question. In every case exactly one
        /// question is asked and the stored port stays on A.
        /// </summary>
        [Theory]
        [InlineData("", "9600", EMessageResponse.Yes, "A value is required.")]
        [InlineData("", "9600", EMessageResponse.No, "A value is required.")]
        [InlineData("/dev/x", "fast", EMessageResponse.Yes, null)]
        public void ConnectionWindow_RefusesAWrongEntryWithTheFieldsMessages(string i_sPort, string i_sBaud,
            EMessageResponse i_eAnswer, string i_sMessage)
        {
            m_oChannel.m_eAnswer = i_eAnswer;
            CUI_EjViewerMain oMain = ShowMain(m_oPair.p_sPortA);
            try
            {
                DialogResult eAfterOK = DialogResult.None;
                // A refused entry adds no grid row at all.
                Assert.Null(Run(oMain, ECommand.eConnect, frm =>
                {
                    Fill(((CUIG_EjConnectionSettings)frm).p_lstFields, i_sPort, i_sBaud);
                    // With Yes the window stays up after OK, and WhenShown's finally then closes
                    // it with Abort. eAfterOK was read before that, so it still holds None.
                    eAfterOK = ClickOK(frm);
                }));
                CMessage_Question oQuestion = Assert.Single(m_oChannel.m_lstQuestions);
                if (i_sMessage == null)
                {
                    Assert.IsType<CMessage_Question_InvalidData>(oQuestion);
                }
                else
                {
                    Assert.Contains("Field 'Port name'", oQuestion.p_sText);
                    Assert.Contains(i_sMessage, oQuestion.p_sText);
                }
                // Yes keeps the window open for the correction, No closes it without the entry.
                Assert.Equal(i_eAnswer == EMessageResponse.No ? DialogResult.Cancel : DialogResult.None, eAfterOK);
                // Whatever the answer, the wrong entry is not stored.
                Assert.Equal(m_oPair.p_sPortA, oMain.p_dtSettings.Rows[0]["PortName"]);
            }
            finally
            {
                oMain.p_oForm.Close();
            }
        }

        [Fact]
        public void InputDialog_GivesItsValues_AndEscapeCancelsIt()
        {
            // The dialog writes the entered values into the table's first row, typed by its
            // columns: the day as an int and the checksum as text.
            DataTable dtInput = CUI_EjViewerMain.CreateInput_VerifyDayChecksum();
            using (CEjCommandInputForm frmInput = new CEjCommandInputForm("Day", dtInput, m_oChannel))
            {
                WhenShown<CEjCommandInputForm>(frm =>
                {
                    // The entered text is drawn in the text colour, not in the window colour.
                    Assert.Equal(System.Drawing.SystemColors.WindowText, Find<TextBox>(frm.p_lstFields[0]).ForeColor);
                    Fill(frm.p_lstFields, "12", "ABC");
                    ClickOK(frm);
                });
                // ShowDialog returns OK only after the timer's action has filled the fields and
                // clicked OK.
                Assert.Equal(DialogResult.OK, frmInput.ShowDialog());
            }
            Assert.Equal(new object[] { 12, "ABC" }, dtInput.Rows[0].ItemArray);

            // A fresh input table keeps the cancel case apart from the first dialog's values.
            using (CEjCommandInputForm frmInput = new CEjCommandInputForm("Day", CUI_EjViewerMain.CreateInput_VerifyDayChecksum(), m_oChannel))
            {
                WhenShown<CEjCommandInputForm>(frm =>
                {
                    // Escape as the key reaches the focused field's text box.
                    Control ctrFocused = frm.ActiveControl;
                    // This walks down nested container controls to the innermost focused control,
                    // which is the one that receives keys.
                    while (ctrFocused is ContainerControl && ((ContainerControl)ctrFocused).ActiveControl != null)
                    {
                        ctrFocused = ((ContainerControl)ctrFocused).ActiveControl;
                    }
                    Message oMessage = Message.Create(ctrFocused.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
                    // PreProcessMessage must report the Escape key message as handled, after which
                    // ShowDialog returns Cancel.
                    Assert.True(ctrFocused.PreProcessMessage(ref oMessage));
                });
                Assert.Equal(DialogResult.Cancel, frmInput.ShowDialog());
            }
            // Neither dialog raised a question: valid values and a cancel both pass without
            // messages.
            Assert.Empty(m_oChannel.m_lstQuestions);
        }
    }
}
