using System;
using System.Data;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Telviro.Common.Layers.UserInterface.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Ej.EjPrinter;
using Telviro.Ej.EjPrinter.Defs_EjPrinter;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using ECommand = Telviro.Ej.EjViewer.CUIG_EjViewerMain.ECommand;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// The viewer's main window: runs the menu's commands through CEjPrinter with a stop event and
    /// lists each result in the form's grid. Connect edits the settings in a child window first;
    /// the verify commands ask for their input in a dialog.
    /// </summary>
    public class CUI_EjViewerMain : CUI_MainBase
    {
        #region Pola
        /// <summary>
        /// Id of the connection settings window.
        /// </summary>
        private const int def_nConnectionWindowId = 2;

        private readonly CUIG_EjViewerMain m_oForm;
        private readonly IMessageChannel m_oMessageChannel;
        private readonly CResourceManager_EjViewer m_oResourceManager = new CResourceManager_EjViewer();
        /// <summary>
        /// One printer serves the window's whole life. It is disposed when the window closes.
        /// </summary>
        private readonly CEjPrinter m_oPrinter = new CEjPrinter();

        /// <summary>
        /// Set when the window closes, so a command still waiting for the printer stops.
        /// </summary>
        private readonly ManualResetEvent m_oStopEvent = new ManualResetEvent(false);

        /// <summary>
        /// Replaced by the edited table each time the Connect settings window returns OK.
        /// </summary>
        private DataTable m_dtSettings;
        #endregion Pola

        #region Konstruktor
        /// <summary>
        /// i_dtSettings: the connection settings (CEjViewerSettings) that Connect offers first.
        /// </summary>
        public CUI_EjViewerMain(IParentFormContextBase i_oParentContext, IMessageChannel i_oMessageChannel, DataTable i_dtSettings)
            : base(i_oParentContext, CEjViewerApplication.def_sApplicationName)
        {
            m_oMessageChannel = i_oMessageChannel;
            m_dtSettings = i_dtSettings;
            m_oForm = new CUIG_EjViewerMain(i_oMessageChannel);
            m_oForm.p_delCommandSelected += RunCommand;
            // Set once and never reset. After the window starts closing, every printer call that
            // gets this event is told to stop.
            m_oForm.FormClosing += delegate { m_oStopEvent.Set(); };
            Ctor_RegisterForm(m_oForm);
        }
        #endregion Konstruktor

        #region Właściwości
        /// <summary>
        /// The current connection settings.
        /// </summary>
        public DataTable p_dtSettings
        {
            get { return m_dtSettings; }
        }
        #endregion Właściwości

        #region Metody
        /// <summary>
        /// Runs one menu command and lists its result; a command whose input dialog was cancelled
        /// lists nothing. Every command but Connect needs an open connection.
        /// </summary>
        private void RunCommand(ECommand i_eCommand)
        {
            // Exit closes the window and lists no result.
            if (i_eCommand == ECommand.eExit)
            {
                m_oForm.Close();
                return;
            }

            CDefs_EjPrinter.EResultCode eResult;
            CDefs_EjPrinter.EResponseCode eResponse;
            string sDescription;
            string sValues = "";
            bool bOK;

            // The cursor is not restored in this method.
            Cursor.Current = Cursors.WaitCursor;
            // Connect skips the open-connection check so that it can open the port. Every other
            // command lists the no-connection result without calling the printer.
            if (i_eCommand != ECommand.eConnect && !m_oPrinter.p_bIsOpen)
            {
                eResult = CDefs_EjPrinter.EResultCode.eNoConnection;
                eResponse = CDefs_EjPrinter.EResponseCode.eNoSerialPortInit;
                sDescription = m_oResourceManager.GetResourceString("IDS_Msg_NoConnection");
            }
            else
            {
                switch (i_eCommand)
                {
                    case ECommand.eConnect:
                        // A cancelled settings window lists nothing and keeps the old settings.
                        if (!EditSettings())
                        {
                            return;
                        }
                        eResult = Connect(out eResponse, out sDescription, out sValues);
                        break;

                    case ECommand.eCloseConnection:
                        eResult = m_oPrinter.CloseConnection(out eResponse, out sDescription);
                        break;

                    case ECommand.ePrinterDetection:
                        // Locals in case sections share the switch's scope, so their names must
                        // differ between cases.
                        string sCodeName, sCountry, sVersionId, sVersion, sInternalState;
                        eResult = m_oPrinter.PrinterDetection(m_oStopEvent, out sCodeName, out sCountry, out sVersionId,
                            out sVersion, out sInternalState, out eResponse, out sDescription);
                        sValues = FormatValues("IDS_Value_CodeName", sCodeName, "IDS_Value_Country", sCountry,
                            "IDS_Value_VersionId", sVersionId, "IDS_Value_Version", sVersion, "IDS_Value_InternalState", sInternalState);
                        break;

                    case ECommand.eReadSerial:
                        string sSerial;
                        DateTime? tmWriteTime;
                        eResult = m_oPrinter.GetPrinterSerial(m_oStopEvent, out sSerial, out tmWriteTime, out eResponse, out sDescription);
                        // A null write time adds nothing after its label.
                        sValues = FormatValues("IDS_Value_Serial", sSerial, "IDS_Value_WriteTime", tmWriteTime);
                        break;

                    case ECommand.eReadModel:
                        string sModel;
                        eResult = m_oPrinter.GetPrinterModel(m_oStopEvent, out sModel, out eResponse, out sDescription);
                        sValues = FormatValues("IDS_Value_Model", sModel);
                        break;

                    case ECommand.eVerifyChecksum:
                        DataRow drChecksum = AskInput(i_eCommand, CreateInput_VerifyChecksum());
                        if (drChecksum == null)
                        {
                            return;
                        }
                        // The column names here must match those in CreateInput_VerifyChecksum.
                        // The casts need the dialog to leave both text cells filled.
                        eResult = m_oPrinter.VerifyChecksum(CEjFields.GetEnum<CDefs_EjCommon.ESHAType>(drChecksum, "SHAType"),
                            (string)drChecksum["DES_SHA"], (string)drChecksum["SHA"], m_oStopEvent, out bOK, out eResponse, out sDescription);
                        sValues = FormatValues("IDS_Value_Checksum", bOK);
                        break;

                    case ECommand.eVerifyDayChecksum:
                        DataRow drDay = AskInput(i_eCommand, CreateInput_VerifyDayChecksum());
                        if (drDay == null)
                        {
                            return;
                        }
                        // The casts need the day number and the checksum to be filled in the
                        // dialog.
                        eResult = m_oPrinter.VerifyDayChecksum((int)drDay["DayNumber"], (string)drDay["SHA"], m_oStopEvent,
                            out bOK, out eResponse, out sDescription);
                        sValues = FormatValues("IDS_Value_Checksum", bOK);
                        break;

                    case ECommand.eVerifyPrintoutStart:
                        DataRow drStart = AskInput(i_eCommand, CreateInput_VerifyPrintoutStart());
                        if (drStart == null)
                        {
                            return;
                        }
                        // Only a DayReport value of 1 counts as a day report. Any other value
                        // means it is not one.
                        eResult = m_oPrinter.VerifyPrintout_Start((int)drStart["DayReport"] == 1, (string)drStart["Sign"], m_oStopEvent,
                            out bOK, out eResponse, out sDescription);
                        sValues = FormatValues("IDS_Value_Sign", bOK);
                        break;

                    // A command not handled above lists nothing.
                    default:
                        return;
                }
            }
            // The result row is titled with the command's menu name, the same text used as the
            // input dialog's caption.
            m_oForm.AddResult(m_oResourceManager.GetCommandName(CUIG_EjViewerMain.GetMenuResourceId(i_eCommand)),
                eResult, eResponse, sDescription, sValues);
        }
        #endregion Metody

        #region Funkcje do przeimplementowania
        /// <summary>
        /// The connection is closed with the window.
        /// </summary>
        protected override void OnFormClosedNotification()
        {
            // The base handles the close first, and then the printer is released.
            base.OnFormClosedNotification();
            m_oPrinter.Dispose();
        }
        #endregion Funkcje do przeimplementowania

        #region Funkcje pomocnicze
        /// <summary>
        /// Shows the connection settings window; its OK makes the edited settings the current ones.
        /// </summary>
        private bool EditSettings()
        {
            // This window is passed as the parent of the settings window.
            CParentFormContext oContext = new CParentFormContext(new CCommonFormParams_BaseForm(def_nConnectionWindowId), false, this);
            CUI_EjConnectionSettings oSettingsUI = new CUI_EjConnectionSettings(oContext, m_oMessageChannel);
            oSettingsUI.SetInputData(m_dtSettings);
            if (oSettingsUI.ShowDialog() != EMessageResponse.OK)
            {
                return false;
            }
            // Only OK replaces the settings. The previous table stays in place on cancel.
            m_dtSettings = (DataTable)oSettingsUI.GetOutputData();
            return true;
        }

        private CDefs_EjPrinter.EResultCode Connect(out CDefs_EjPrinter.EResponseCode o_eResponse, out string o_sDescription, out string o_sValues)
        {
            // Reads the single row from CEjViewerSettings.Load or from the settings window. A
            // DBNull cell makes its cast throw.
            DataRow drSettings = m_dtSettings.Rows[0];
            string sPortName = (string)drSettings[CEjViewerSettings.def_sPortName];
            int nBaudRate = (int)drSettings[CEjViewerSettings.def_sBaudRate];
            Parity eParity = CEjFields.GetEnum<Parity>(drSettings, CEjViewerSettings.def_sParity);
            int nDataBits = (int)drSettings[CEjViewerSettings.def_sDataBits];
            StopBits eStopBits = CEjFields.GetEnum<StopBits>(drSettings, CEjViewerSettings.def_sStopBits);
            Handshake eHandshake = CEjFields.GetEnum<Handshake>(drSettings, CEjViewerSettings.def_sHandshake);
            int nWriteTimeout = (int)drSettings[CEjViewerSettings.def_sWriteTimeout];
            int nReadTimeout = (int)drSettings[CEjViewerSettings.def_sReadTimeout];

            // The port description is built before connecting, so it is listed even when
            // InitConnection fails.
            o_sValues = FormatValues("IDS_Value_PortConfig", CDefs_EjCommon.GetPortConfig(sPortName, nBaudRate, eParity,
                nDataBits, eStopBits, eHandshake, nWriteTimeout, nReadTimeout));
            return m_oPrinter.InitConnection((int)drSettings[CEjViewerSettings.def_sExecutionTimeout],
                (int)drSettings[CEjViewerSettings.def_sLogLevel], sPortName, nBaudRate, eParity, nDataBits, eStopBits,
                eHandshake, nWriteTimeout, nReadTimeout, m_oStopEvent, out o_eResponse, out o_sDescription);
        }

        /// <summary>
        /// Shows the command's input dialog over i_dtInput; null when it was cancelled.
        /// </summary>
        private DataRow AskInput(ECommand i_eCommand, DataTable i_dtInput)
        {
            string sCaption = m_oResourceManager.GetCommandName(CUIG_EjViewerMain.GetMenuResourceId(i_eCommand));
            // The form is disposed when this block ends. The row is read afterwards from
            // i_dtInput, which the caller owns.
            using (CEjCommandInputForm frmInput = new CEjCommandInputForm(sCaption, i_dtInput, m_oMessageChannel))
            {
                if (frmInput.ShowDialog(m_oForm) != DialogResult.OK)
                {
                    return null;
                }
            }
            // The single row the dialog edited in place.
            return i_dtInput.Rows[0];
        }

        public static DataTable CreateInput_VerifyChecksum()
        {
            DataTable dtInput = new DataTable("VerifyChecksum");
            CEjFields.AddDictionaryColumn(dtInput, "SHAType", new CEjDictionaryData(typeof(CDefs_EjCommon.ESHAType), null));
            dtInput.Columns.Add("DES_SHA", typeof(string));
            dtInput.Columns.Add("SHA", typeof(string));
            // Rows.Add with one value fills only the first column, so SHAType must stay the first
            // column. eData is stored by its enum name, and the other cells stay DBNull.
            dtInput.Rows.Add(CDefs_EjCommon.ESHAType.eData.ToString());
            return dtInput;
        }

        public static DataTable CreateInput_VerifyDayChecksum()
        {
            DataTable dtInput = new DataTable("VerifyDayChecksum");
            dtInput.Columns.Add("DayNumber", typeof(int));
            dtInput.Columns.Add("SHA", typeof(string));
            // One empty row for the dialog to edit. Its cells start as DBNull.
            dtInput.Rows.Add(dtInput.NewRow());
            return dtInput;
        }

        public static DataTable CreateInput_VerifyPrintoutStart()
        {
            DataTable dtInput = new DataTable("VerifyPrintoutStart");
            CEjFields.AddCheckColumn(dtInput, "DayReport");
            dtInput.Columns.Add("Sign", typeof(string));
            dtInput.Rows.Add(dtInput.NewRow());
            return dtInput;
        }

        /// <summary>
        /// "Label: value" pairs joined by "; " from resource id / value pairs; a flag reads OK or
        /// not OK.
        /// </summary>
        private string FormatValues(params object[] i_arrIdsAndValues)
        {
            StringBuilder oValues = new StringBuilder();
            // Steps through the arguments two at a time. A trailing id with no value is ignored.
            // For example, ("IDS_Value_Model", "X") gives the model label, ": " and "X".
            for (int i = 0; i + 1 < i_arrIdsAndValues.Length; i += 2)
            {
                object oValue = i_arrIdsAndValues[i + 1];
                // A flag is shown as the OK or not-OK resource text instead of True or False.
                if (oValue is bool)
                {
                    oValue = m_oResourceManager.GetResourceString((bool)oValue ? "IDS_Value_OK" : "IDS_Value_NotOK");
                }
                if (oValues.Length > 0)
                {
                    oValues.Append("; ");
                }
                // Every even-position argument must be a string resource id, or the cast throws.
                oValues.Append(m_oResourceManager.GetResourceString((string)i_arrIdsAndValues[i])).Append(": ").Append(oValue);
            }
            return oValues.ToString();
        }
        #endregion Funkcje pomocnicze
    }
}
