/*
 * Front end a caller uses to talk to the printer over a serial port. InitConnection creates a
 * CProtocolRS for the port and has to come first, because every command reaches the printer
 * through that object's delegates. Each public command calls a private worker and then writes its
 * parameters, result and response to the printer log at level 1, whatever the outcome. Each worker
 * starts the protocol delegate asynchronously and waits for either the caller's stop event or the
 * command's completion, up to the protocol's execution timeout. A stop or timeout before the
 * command finishes yields eExecutionTimeout, a failed wait yields eException, and otherwise the
 * delegate's own result is returned.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Telviro.Common.Base.CoreUtils;
using Telviro.Ej.EjPrinter.Defs_EjPrinter;
using Telviro.Ej.EjPrinter.Protocol;
using Telviro.Ej.EjViewerCommon;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Common.Base.Utils;
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg;

#endregion

namespace Telviro.Ej.EjPrinter
{
    //-------------------------------------------------------------------------
    //  class: CEjPrinter
    //-------------------------------------------------------------------------
    public class CEjPrinter : IDisposable
    {
        /// <summary>
        /// Supplies the text of the description returned when a connection is already open.
        /// </summary>
        private readonly CResourceManager_EjPrinter m_oResourceManager = new CResourceManager_EjPrinter();

        //-----------------------------------------------------------------
        //  variable: m_oProtocolRS
        //-----------------------------------------------------------------
        private CProtocolRS m_oProtocolRS;


        //-----------------------------------------------------------------
        //  variable: m_oPrinterLog
        //-----------------------------------------------------------------
        private CDevLog m_oPrinterLog;

        //-----------------------------------------------------------------
        //  method: CTor
        //-----------------------------------------------------------------
        public CEjPrinter()
        {
            // The log folder sits under the process's current directory, so where it ends up
            // depends on where the program was started.
            string sLogPath = Path.Combine(Directory.GetCurrentDirectory(), "Log");
            if (!Directory.Exists(sLogPath))
            {
                try
                {
                    Directory.CreateDirectory(sLogPath);
                }
                catch (Exception ex)
                {
                    // A folder that cannot be created is only reported; the constructor still goes
                    // on and creates the log.
                    CExceptionSink.LogException(ex);
                }
            }

            // The log exists from construction on, so the public commands can log even if no
            // connection was ever opened, and it is handed to each protocol object that
            // InitConnection creates.
            m_oPrinterLog = new CDevLog("EjPrinterLog", true, 0, 10,  new CResourceManager_EjPrinter());
        }

        //-----------------------------------------------------------------
        //  method: InitConnection
        //-----------------------------------------------------------------
        public CDefs_EjPrinter.EResultCode InitConnection(
            int i_nExecutionTimeout,
            int i_nLogLevel,
            string i_sPortName,
            int i_nBaudRate,
            Parity i_eParity,
            int i_nDataBits,
            StopBits i_eStopBits,
            Handshake i_eHandShake,
            int i_nWriteTimeout,
            int i_nReadTimeout,
            WaitHandle i_oStopEvent,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode,
            out string o_sDescription
            )
        {
            // The outcome is computed before logging, so the log line records the final result
            // code, response code and description of this attempt.
            CDefs_EjPrinter.EResultCode eResult = InitConnectionPrv(
                i_nExecutionTimeout,
                i_nLogLevel,
                i_sPortName,
                i_nBaudRate,
                i_eParity,
                i_nDataBits,
                i_eStopBits,
                i_eHandShake,
                i_nWriteTimeout,
                i_nReadTimeout,
                i_oStopEvent,
                out o_eResponseCode,
                out o_sDescription
                );

            // The port settings are formatted into one text for the log line, whether or not the
            // connection was opened.
            String sPortConfig = CDefs_EjCommon.GetPortConfig(i_sPortName, i_nBaudRate,
                i_eParity, i_nDataBits, i_eStopBits, i_eHandShake, i_nWriteTimeout, i_nReadTimeout);

            // Allways log the result
            m_oPrinterLog.Log(1 /*log_level*/, "IDS_PrinterCmd_InitConnectionLog", sPortConfig,
                eResult, o_eResponseCode, o_sDescription);

            return eResult;
        }

        //-----------------------------------------------------------------
        //  method: CloseConnection
        //-----------------------------------------------------------------
        public CDefs_EjPrinter.EResultCode CloseConnection(
            out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription)
        {
            // With no protocol object created yet, closing counts as success; see
            // CloseConnectionPrv.
            CDefs_EjPrinter.EResultCode eResult = CloseConnectionPrv(out o_eResponseCode, out o_sDescription);

            // Allways log the result
            m_oPrinterLog.Log(1 /*log_level*/, "IDS_PrinterCmd_CloseConnectionLog",
                eResult, o_eResponseCode, o_sDescription);

            return eResult;
        }

        //-----------------------------------------------------------------
        //  method: VerifyChecksum
        //-----------------------------------------------------------------
        public CDefs_EjPrinter.EResultCode VerifyChecksum
            (
            CDefs_EjCommon.ESHAType i_eSHAType,
            string i_sDES_SHA,
            string i_sSHA,
            WaitHandle i_oStopEvent,
            out bool o_bChecksumOK,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode,
            out string o_sDescription
            )
        {
            // o_bChecksumOK, like the other out values, is only taken from the command when it
            // completed; the timeout and exception paths return before EndInvoke.
            CDefs_EjPrinter.EResultCode eResult =
                VerifyChecksumPrv(i_eSHAType, i_sDES_SHA, i_sSHA, i_oStopEvent, out o_bChecksumOK, out o_eResponseCode, out o_sDescription);


            // Allways log the result
            m_oPrinterLog.Log(1 /*log_level*/, "IDS_PrinterCmd_VerifyCheksumLog", i_eSHAType, i_sSHA, i_sDES_SHA,
                o_bChecksumOK, eResult, o_eResponseCode, o_sDescription);

            return eResult;
        }

        //-----------------------------------------------------------------
        //  method: VerifyPrintout_Start
        //-----------------------------------------------------------------
        public CDefs_EjPrinter.EResultCode VerifyPrintout_Start(bool i_bIsDayReport,
            string i_sSign, WaitHandle i_oStopEvent, out bool o_bSignOK,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription)
        {
            // The day report flag is passed to the protocol and also selects which log text is
            // written, one for a day report and one for a receipt or invoice start.
            CDefs_EjPrinter.EResultCode eResult = VerifyPrintout_StartPrv(i_bIsDayReport, i_sSign,
                i_oStopEvent, out o_bSignOK, out o_eResponseCode, out o_sDescription);

            // Allways log the result
            m_oPrinterLog.Log(1 /*log_level*/,
                i_bIsDayReport ? "IDS_PrinterCmd_VerifyStart_DayReportLog" : "IDS_PrinterCmd_VerifyStart_RcptInvLog",
                i_sSign, o_bSignOK, eResult, o_eResponseCode, o_sDescription);

            return eResult;
        }

        //-----------------------------------------------------------------
        //  method: VerifyDayChecksum
        //-----------------------------------------------------------------
        public CDefs_EjPrinter.EResultCode VerifyDayChecksum(int i_nDayNumber, string i_sSHA,
            WaitHandle i_oStopEvent, out bool o_bChecksumOK, out CDefs_EjPrinter.EResponseCode o_eResponseCode,
            out string o_sDescription)
        {
            // The day number and SHA text are passed through unchanged and both appear in the log
            // line.
            CDefs_EjPrinter.EResultCode eResult = VerifyDayChecksumPrv(i_nDayNumber, i_sSHA, i_oStopEvent,
                out o_bChecksumOK, out o_eResponseCode, out o_sDescription);


            // Allways log the result
            m_oPrinterLog.Log(1 /*log_level*/, "IDS_PrinterCmd_VerifyDayCheksumLog", i_nDayNumber, i_sSHA,
                o_bChecksumOK, eResult, o_eResponseCode, o_sDescription);

            return eResult;
        }

        //-----------------------------------------------------------------
        //  method: PrinterDetection
        //-----------------------------------------------------------------
        public CDefs_EjPrinter.EResultCode PrinterDetection(WaitHandle i_oStopEvent,
            out string o_sCodeName,
            out string o_sCountry,
            out string o_sVersionId,
            out string o_sVersion,
            out string o_sInternalState,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode,
            out string o_sDescription)
        {
            // Only the result, response code and description are logged; the five identity values
            // are not written to the log.
            CDefs_EjPrinter.EResultCode eResult = PrinterDetectionPrv(i_oStopEvent, out o_sCodeName, out o_sCountry, out o_sVersionId, out o_sVersion,
                out o_sInternalState, out o_eResponseCode, out o_sDescription);

            // Allways log the result
            m_oPrinterLog.Log(1 /*log_level*/, "IDS_PrinterCmd_PrinterDetectionLog",
                eResult, o_eResponseCode, o_sDescription);

            return eResult;
        }

        //-----------------------------------------------------------------
        // method: GetPrinterSerial
        //-----------------------------------------------------------------
        public CDefs_EjPrinter.EResultCode GetPrinterSerial(WaitHandle i_oStopEvent,
            out string o_sSerial, out DateTime? o_tmWriteTime,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription)
        {
            // The serial number is logged, but the write time returned with it is not.
            CDefs_EjPrinter.EResultCode eResult = GetPrinterSerialPrv(i_oStopEvent,
                    out o_sSerial, out o_tmWriteTime, out o_eResponseCode, out o_sDescription);

            // Allways log the result
            m_oPrinterLog.Log(1 /*log_level*/, "IDS_PrinterCmd_ReadSerialLog",
                o_sSerial, eResult, o_eResponseCode, o_sDescription);

            return eResult;
        }

        //-----------------------------------------------------------------
        // method: GetPrinterModel
        //-----------------------------------------------------------------
        public CDefs_EjPrinter.EResultCode GetPrinterModel(
            WaitHandle i_oStopEvent, 
            out string o_sModel,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription)
        {
            CDefs_EjPrinter.EResultCode eResult = GetPrinterModelPrv(i_oStopEvent, out o_sModel, out o_eResponseCode, out o_sDescription);

            // Allways log the result
            m_oPrinterLog.Log(1 /*log_level*/, "IDS_PrinterCmd_ReadModelLog",
                o_sModel, eResult, o_eResponseCode, o_sDescription);

            return eResult;
        }

        //-----------------------------------------------------------------
        // property: p_bIsOpen
        //-----------------------------------------------------------------
        public bool p_bIsOpen
        {
            get
            {
                // Before the first InitConnection there is no protocol object, and that reads as
                // closed.
                if (m_oProtocolRS == null) return false;

                return m_oProtocolRS.p_bIsOpen;
            }
        }

        //-----------------------------------------------------------------
        // method: Dispose
        //-----------------------------------------------------------------
        public void Dispose()
        {
            // Dispose releases the protocol object and clears the field, so calling it twice does
            // nothing more and p_bIsOpen then reports false. The log is closed with it.
            if (m_oProtocolRS != null)
            {
                m_oProtocolRS.Dispose();
                m_oProtocolRS = null;
            }
            m_oPrinterLog.Dispose();
        }

        private CDefs_EjPrinter.EResultCode GetPrinterModelPrv(WaitHandle i_oStopEvent, out string o_sModel,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription)
        {
            // Requires a prior InitConnection, because the delegate is read from m_oProtocolRS,
            // which is null before it. The command runs on a thread-pool thread while this thread
            // waits below.
            IAsyncResult oAsyncResult = m_oProtocolRS.p_delReadModel.BeginInvoke(out o_sModel,
                out o_eResponseCode, out o_sDescription, null, null);

            int nResult;
            // False means the wait itself failed; see WaitAnyPrv.
            bool bOk = WaitAnyPrv(i_oStopEvent, oAsyncResult, out nResult);
            if (!bOk)
                return CDefs_EjPrinter.EResultCode.eException;

            // WaitAny returns 0 when the stop event fires and 1 when the command ends. A stop
            // before completion leaves IsCompleted false and is reported as a timeout, while a
            // stop that arrives after the command finished still returns the command's result.
            if (nResult == WaitHandle.WaitTimeout || !oAsyncResult.IsCompleted)
                return CDefs_EjPrinter.EResultCode.eExecutionTimeout;

            // EndInvoke collects the out values and the result, and raises again any exception the
            // command threw.
            return m_oProtocolRS.p_delReadModel.EndInvoke(out o_sModel,
                out o_eResponseCode, out o_sDescription, oAsyncResult);
        }

        private CDefs_EjPrinter.EResultCode GetPrinterSerialPrv(WaitHandle i_oStopEvent, out string o_sSerial,
            out DateTime? o_tmWriteTime, out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription)
        {
            // Mono's EndInvoke loses a DateTime? out value, so the command runs in a closure that
            // writes its out values into these locals.
            string sSerial = null, sDescription = null;
            DateTime? tmWriteTime = null;
            // Initial values of the locals the closure writes; eOK is also what the caller gets as
            // response code on an early return.
            CDefs_EjPrinter.EResponseCode eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
            Func<CDefs_EjPrinter.EResultCode> delGetPrinterSerial = () => m_oProtocolRS.p_delGetPrinterSerial(
                out sSerial, out tmWriteTime, out eResponseCode, out sDescription);
            // The closure runs on a thread-pool thread and fills the locals when the protocol call
            // returns.
            IAsyncResult oAsyncResult = delGetPrinterSerial.BeginInvoke(null, null);
            // The out values are set before the wait so every early return below leaves them
            // defined: null serial, time and description, and the eOK response code.
            o_sSerial = null;
            o_tmWriteTime = null;
            o_eResponseCode = eResponseCode;
            o_sDescription = null;

            int nResult;
            bool bOk = WaitAnyPrv(i_oStopEvent, oAsyncResult, out nResult);
            if (!bOk)
                return CDefs_EjPrinter.EResultCode.eException;

            if (nResult == WaitHandle.WaitTimeout || !oAsyncResult.IsCompleted)
                return CDefs_EjPrinter.EResultCode.eExecutionTimeout;

            // EndInvoke waits for the closure to finish, so the locals hold the protocol's values
            // by the time they are copied out.
            CDefs_EjPrinter.EResultCode eResult = delGetPrinterSerial.EndInvoke(oAsyncResult);
            o_sSerial = sSerial;
            o_tmWriteTime = tmWriteTime;
            o_eResponseCode = eResponseCode;
            o_sDescription = sDescription;
            return eResult;
        }

        //-----------------------------------------------------------------
        //  method: VerifyChecksumPrv
        //-----------------------------------------------------------------
        private CDefs_EjPrinter.EResultCode VerifyChecksumPrv
            (
            CDefs_EjCommon.ESHAType i_eSHAType,
            string i_sDES_SHA,
            string i_sSHA,
            WaitHandle i_oStopEvent,
            out bool o_bChecksumOK,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode,
            out string o_sDescription
            )
        {
            // Same start, wait and collect sequence as GetPrinterModelPrv; the SHA type and both
            // checksum texts are passed through unchanged.
            IAsyncResult oAsyncResult = m_oProtocolRS.p_delVerifyChecksum.BeginInvoke(
                i_eSHAType, i_sDES_SHA, i_sSHA, out o_bChecksumOK, out o_eResponseCode, out o_sDescription,
                null, null);

            int nResult;
            bool bOk = WaitAnyPrv(i_oStopEvent, oAsyncResult, out nResult);
            if (!bOk)
                return CDefs_EjPrinter.EResultCode.eException;

            if (nResult == WaitHandle.WaitTimeout || !oAsyncResult.IsCompleted)
                return CDefs_EjPrinter.EResultCode.eExecutionTimeout;

            return m_oProtocolRS.p_delVerifyChecksum.EndInvoke(
                out o_bChecksumOK, out o_eResponseCode, out o_sDescription, oAsyncResult);
        }

        //-----------------------------------------------------------------
        //   method: VerifyPrintout_StartPrv
        //-----------------------------------------------------------------
        private CDefs_EjPrinter.EResultCode VerifyPrintout_StartPrv(bool i_bIsDayReport,
            string i_sSign, WaitHandle i_oStopEvent, out bool o_bSignOK,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription)
        {
            // The day report flag and sign text go to the protocol unchanged; o_bSignOK comes only
            // from EndInvoke.
            IAsyncResult oAsyncResult = m_oProtocolRS.p_delVerifyPrintoutStart.BeginInvoke(
                i_bIsDayReport, i_sSign, out o_bSignOK, out o_eResponseCode, out o_sDescription, null, null);

            int nResult;
            bool bOk = WaitAnyPrv(i_oStopEvent, oAsyncResult, out nResult);
            if (!bOk)
                return CDefs_EjPrinter.EResultCode.eException;

            if (nResult == WaitHandle.WaitTimeout || !oAsyncResult.IsCompleted)
                return CDefs_EjPrinter.EResultCode.eExecutionTimeout;

            return m_oProtocolRS.p_delVerifyPrintoutStart.EndInvoke(
                out o_bSignOK, out o_eResponseCode, out o_sDescription, oAsyncResult);
        }

        //-----------------------------------------------------------------
        //   method: VerifyDayChecksumPrv
        //-----------------------------------------------------------------
        private CDefs_EjPrinter.EResultCode VerifyDayChecksumPrv(int i_nDayNumber, string i_sSHA,
            WaitHandle i_oStopEvent,
            out bool o_bChecksumOK,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode,
            out string o_sDescription)
        {
            // Same start, wait and collect sequence as the other workers, with the day number and
            // SHA text as inputs.
            IAsyncResult oAsyncResult = m_oProtocolRS.p_delVerifyDayChecksum.BeginInvoke(
                i_nDayNumber, i_sSHA, out o_bChecksumOK, out o_eResponseCode, out o_sDescription, null, null);

            int nResult;
            bool bOk = WaitAnyPrv(i_oStopEvent, oAsyncResult, out nResult);
            if (!bOk)
                return CDefs_EjPrinter.EResultCode.eException;

            if (nResult == WaitHandle.WaitTimeout || !oAsyncResult.IsCompleted)
                return CDefs_EjPrinter.EResultCode.eExecutionTimeout;

            return m_oProtocolRS.p_delVerifyDayChecksum.EndInvoke(
                out o_bChecksumOK, out o_eResponseCode, out o_sDescription, oAsyncResult);
        }

        //-----------------------------------------------------------------
        //  method: PrinterDetectionPrv
        //-----------------------------------------------------------------
        private CDefs_EjPrinter.EResultCode PrinterDetectionPrv(
            WaitHandle i_oStopEvent,
            out string o_sCodeName,
            out string o_sCountry,
            out string o_sVersionId,
            out string o_sVersion,
            out string o_sInternalState,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode,
            out string o_sDescription)
        {
            // All seven out values are filled only by EndInvoke, after the command has completed.
            IAsyncResult oAsyncResult = m_oProtocolRS.p_delPrinterDetect.BeginInvoke(
                out o_sCodeName, out o_sCountry, out o_sVersionId, out o_sVersion,
                out o_sInternalState, out  o_eResponseCode, out o_sDescription, null, null);

            int nResult;
            bool bOk = WaitAnyPrv(i_oStopEvent, oAsyncResult, out nResult);
            if (!bOk)
                return CDefs_EjPrinter.EResultCode.eException;

            if (nResult == WaitHandle.WaitTimeout || !oAsyncResult.IsCompleted)
                return CDefs_EjPrinter.EResultCode.eExecutionTimeout;

            return m_oProtocolRS.p_delPrinterDetect.EndInvoke(
                out o_sCodeName, out o_sCountry, out o_sVersionId, out o_sVersion,
                out o_sInternalState, out o_eResponseCode, out o_sDescription, oAsyncResult);
        }

        //-----------------------------------------------------------------
        //   method: InitConnectionPrv
        //-----------------------------------------------------------------
        private CDefs_EjPrinter.EResultCode InitConnectionPrv(
            int i_nExecutionTimeout,
            int i_nLogLevel,
            string i_sPortName,
            int i_nBaudRate,
            Parity i_eParity,
            int i_nDataBits,
            StopBits i_eStopBits,
            Handshake i_eHandShake,
            int i_nWriteTimeout,
            int i_nReadTimeout,
            WaitHandle i_oStopEvent,
            out CDefs_EjPrinter.EResponseCode o_eResponseCode,
            out string o_sDescription
            )
        {
            // A second InitConnection while the port is open is refused with eConnectionExists and
            // leaves the open connection untouched; the description names the port that is open.
            if (m_oProtocolRS != null && m_oProtocolRS.p_bIsOpen)
            {
                o_sDescription = String.Format(m_oResourceManager.GetResourceString("IDS_ProtocolInit_ConnectionExists"),
                    m_oProtocolRS.p_sPortName);

                o_eResponseCode = CDefs_EjPrinter.EResponseCode.eConnectionExists;
                return CDefs_EjPrinter.EResultCode.eError;
            }

            // create protocol object
            m_oProtocolRS = new CProtocolRS(i_nExecutionTimeout, i_nLogLevel, m_oPrinterLog);

            // The new object has already replaced any earlier one that is no longer open, and its
            // execution timeout becomes the wait limit of every later command; opening the port
            // itself is left to its InitConnection.
            return m_oProtocolRS.InitConnection
                (
                i_sPortName,
                i_nBaudRate,
                i_eParity,
                i_nDataBits,
                i_eStopBits,
                i_eHandShake,
                i_nWriteTimeout,
                i_nReadTimeout,
                out o_eResponseCode, out o_sDescription
                );
        }


        //-----------------------------------------------------------------
        //   method: CloseConnectionPrv
        //-----------------------------------------------------------------
        private CDefs_EjPrinter.EResultCode CloseConnectionPrv(out CDefs_EjPrinter.EResponseCode o_eResponseCode,
            out string o_sDescription)
        {
            // Before any InitConnection there is nothing to close, which is reported as eOK with
            // an empty description.
            if (m_oProtocolRS == null)
            {
                o_eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
                o_sDescription = "";
                return CDefs_EjPrinter.EResultCode.eOK;
            }

            // The protocol object is kept after closing, so p_bIsOpen keeps asking it, and
            // InitConnection accepts a new connection once it reports false.
            return m_oProtocolRS.Close(out o_eResponseCode, out o_sDescription);
        }

        //-----------------------------------------------------------------
        //  method: WaitAnyPrv
        //-----------------------------------------------------------------
        private bool WaitAnyPrv(WaitHandle i_oStopEvent, IAsyncResult i_oAsyncResult, out int o_nResult)
        {
            try
            {
                // The stop event comes first, so its index is 0 and the command's completion
                // handle is 1; when both are signalled, WaitAny reports the lower index.
                var oList = new List<WaitHandle>();
                oList.Add(i_oStopEvent);
                oList.Add(i_oAsyncResult.AsyncWaitHandle);

                // Waits at most the protocol's execution timeout in milliseconds and returns
                // WaitHandle.WaitTimeout if neither handle is signalled in that time.
                o_nResult = WaitHandle.WaitAny(oList.ToArray(), m_oProtocolRS.p_nExecutionTimeout);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure of the wait, such as a null stop event, is logged and turned into
                // false, which the callers report as eException; o_nResult is then set to 0 only
                // to satisfy the out parameter.
                CExceptionSink.LogException(ex);
                o_nResult = 0;
                return false;
            }
        }
    }
}
