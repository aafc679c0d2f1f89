/*
 * Drives CEjPrinter's commands against the CPtyPair fixture and checks the parsed results, the
 * result and response codes, and the log. xUnit builds one CPtyPair for the whole class; each test
 * opens its own printer connection through Connect and disposes it at the end. Commands report
 * through out parameters, with the response code and description kept in shared fields. Timeout
 * tests create their own CPtyPair(false), which gives no replies until StartStandIn is called. The
 * expected strings, checksums and serial are the values the fixture's peer answers with.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Telviro.Ej.EjPrinter;
using Telviro.Ej.EjPrinter.Defs_EjPrinter;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;
using Xunit;

namespace Telviro.Tests.EjPrinter
{
    /// <summary>
    /// CEjPrinter's commands end to end: over a socat pty pair to the printer stand-in.
    /// </summary>
    public class CEjPrinterTests : IClassFixture<CPtyPair>
    {
        /// <summary>
        /// This pair is shared by every test in the class.
        /// </summary>
        private readonly CPtyPair m_oPair;
        /// <summary>
        /// It is never signalled here, so commands run until a reply or a timeout.
        /// </summary>
        private readonly ManualResetEvent m_oStop = new ManualResetEvent(false);
        /// <summary>
        /// The response code and description are out targets reused by each call; some tests assert
        /// on them.
        /// </summary>
        private CDefs_EjPrinter.EResponseCode m_eResponse;
        private string m_sDescription;

        public CEjPrinterTests(CPtyPair i_oPair)
        {
            m_oPair = i_oPair;
        }

        [Fact]
        public void PrinterDetection_GivesTheFiveFields()
        {
            using (CEjPrinter oPrinter = m_oPair.Connect())
            {
                string sCodeName, sCountry, sVersionId, sVersion, sState;
                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.PrinterDetection(m_oStop, out sCodeName, out sCountry,
                    out sVersionId, out sVersion, out sState, out m_eResponse, out m_sDescription));
                Assert.Equal(new[] { "TSTCODE", "PL", "02.10", "Test 2.1", "3" },
                    new[] { sCodeName, sCountry, sVersionId, sVersion, sState });
            }
        }

        [Fact]
        public void GetPrinterSerial_GivesTheSerialAndItsTime()
        {
            using (CEjPrinter oPrinter = m_oPair.Connect())
            {
                string sSerial;
                DateTime? tmWriteTime;
                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.GetPrinterSerial(m_oStop, out sSerial, out tmWriteTime,
                    out m_eResponse, out m_sDescription));
                Assert.Equal("XYZ0042", sSerial);
                Assert.Equal(new DateTime(2021, 2, 3, 17, 45, 0), tmWriteTime);
            }
        }

        [Fact]
        public void GetPrinterModel_GivesTheModel()
        {
            using (CEjPrinter oPrinter = m_oPair.Connect())
            {
                string sModel;
                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.GetPrinterModel(m_oStop, out sModel,
                    out m_eResponse, out m_sDescription));
                Assert.Equal("EJ-TEST 7", sModel);
            }
        }

        [Theory]
        [InlineData("AA11", true)]
        [InlineData("AA12", false)]
        public void VerifyChecksum_IsOkForAChecksumThePrinterHolds(string i_sSHA, bool i_bOK)
        {
            using (CEjPrinter oPrinter = m_oPair.Connect())
            {
                bool bOK;
                // The result code is eOK for both a held and an unheld checksum; only bOK carries
                // the outcome of the check.
                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.VerifyChecksum(CDefs_EjCommon.ESHAType.eData, "D",
                    i_sSHA, m_oStop, out bOK, out m_eResponse, out m_sDescription));
                Assert.Equal(i_bOK, bOK);
            }
        }

        [Theory]
        [InlineData(5, "DD55", true)]
        [InlineData(6, "DD55", false)]
        public void VerifyDayChecksum_IsOkForADayChecksumThePrinterHolds(int i_nDay, string i_sSHA, bool i_bOK)
        {
            using (CEjPrinter oPrinter = m_oPair.Connect())
            {
                bool bOK;
                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.VerifyDayChecksum(i_nDay, i_sSHA, m_oStop, out bOK,
                    out m_eResponse, out m_sDescription));
                Assert.Equal(i_bOK, bOK);
            }
        }

        /// <summary>
        /// The same held sign must verify both as a day report and not as one.
        /// </summary>
        [Theory]
        [InlineData(false, "SIGN1", true)]
        [InlineData(true, "SIGN1", true)]
        [InlineData(true, "SIGN2", false)]
        public void VerifyPrintout_Start_IsOkForASignThePrinterHolds(bool i_bDayReport, string i_sSign, bool i_bOK)
        {
            using (CEjPrinter oPrinter = m_oPair.Connect())
            {
                bool bOK;
                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.VerifyPrintout_Start(i_bDayReport, i_sSign, m_oStop,
                    out bOK, out m_eResponse, out m_sDescription));
                Assert.Equal(i_bOK, bOK);
            }
        }

        [Fact]
        public void InitConnection_IsRefusedWhileConnected_AndWorksAgainAfterClosingTwice()
        {
            using (CEjPrinter oPrinter = m_oPair.Connect())
            {
                // A second InitConnection on an open port fails with eConnectionExists instead of
                // reopening it.
                Assert.Equal(CDefs_EjPrinter.EResultCode.eError,
                    m_oPair.InitConnection(oPrinter, 5000, 2000, out m_eResponse, out m_sDescription));
                Assert.Equal(CDefs_EjPrinter.EResponseCode.eConnectionExists, m_eResponse);
                Assert.Equal("There is an active connection (serial port is already open)", m_sDescription);

                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.CloseConnection(out m_eResponse, out m_sDescription));
                Assert.False(oPrinter.p_bIsOpen);
                // Closing an already closed connection still returns eOK.
                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.CloseConnection(out m_eResponse, out m_sDescription));

                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK,
                    m_oPair.InitConnection(oPrinter, 5000, 2000, out m_eResponse, out m_sDescription));
                string sModel;
                // The model read shows the reopened port is usable.
                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.GetPrinterModel(m_oStop, out sModel,
                    out m_eResponse, out m_sDescription));
            }
        }

        [Fact]
        public void Log_HoldsALinePerCommandAndThePortTraffic_AlsoAfterReconnecting()
        {
            string sModel, sSerial;
            DateTime? tmWriteTime;
            // The "log" argument picks the subfolder under p_sDir where the log file is written.
            using (CEjPrinter oPrinter = m_oPair.Connect("log"))
            {
                oPrinter.GetPrinterModel(m_oStop, out sModel, out m_eResponse, out m_sDescription);
                oPrinter.CloseConnection(out m_eResponse, out m_sDescription);
                m_oPair.InitConnection(oPrinter, 5000, 2000, out m_eResponse, out m_sDescription);
                oPrinter.GetPrinterSerial(m_oStop, out sSerial, out tmWriteTime, out m_eResponse, out m_sDescription);
            }

            string[] arrLines = File.ReadAllLines(Path.Combine(m_oPair.p_sDir, "log", "Log", "EjPrinterLog.log"));
            // The test calls InitConnection only once directly, so the second logged line comes
            // from connecting.
            Assert.Equal(2, Array.FindAll(arrLines, s => s.Contains("PrinterCmd->InitConnection")).Length);
            Assert.Contains(arrLines, s => s.Contains("PrinterCmd->ReadModel") && s.Contains("o_sModel=EJ-TEST 7"));
            Assert.Contains(arrLines, s => s.Contains("PrinterCmd->CloseConnection"));
            Assert.Contains(arrLines, s => s.Contains("PrinterCmd->ReadSerial") && s.Contains("XYZ0042"));
            // Lines ending in ">" hex bytes record traffic written to the port, and lines with "<"
            // record bytes read back.
            Assert.Contains(arrLines, s => s.EndsWith(">  1B 80 4C 50 1B 83 "));
            Assert.Contains(arrLines, s => s.Contains("<  1B 72 00 18 58 59 5A"));
        }

        [Fact]
        public void NoReply_WithinTheReadTimeout_GivesExecutionTimeout_AndTheNextCommandIsAnswered()
        {
            // This pair does not answer until StartStandIn, so the first command can only time
            // out.
            using (CPtyPair oSilentPair = new CPtyPair(false))
            using (CEjPrinter oPrinter = oSilentPair.Connect("", 5000, 300))
            {
                string sModel;
                // With a 300 ms read timeout, the missing reply gives eExecutionTimeout with
                // response eTimeout, well before the 5000 ms execution timeout.
                Assert.Equal(CDefs_EjPrinter.EResultCode.eExecutionTimeout, oPrinter.GetPrinterModel(m_oStop, out sModel,
                    out m_eResponse, out m_sDescription));
                Assert.Equal(CDefs_EjPrinter.EResponseCode.eTimeout, m_eResponse);

                oSilentPair.StartStandIn();
                // Once the peer answers, the next command succeeds on the same connection, so the
                // timeout left the port usable.
                Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, oPrinter.GetPrinterModel(m_oStop, out sModel,
                    out m_eResponse, out m_sDescription));
                Assert.Equal("EJ-TEST 7", sModel);
            }
        }

        [Theory]
        [InlineData(400, false)]
        [InlineData(30000, true)]
        public void NoReply_WithinTheExecutionTimeoutOrAfterStop_GivesExecutionTimeout(int i_nExecutionTimeout, bool i_bStop)
        {
            using (CPtyPair oSilentPair = new CPtyPair(false))
            using (CEjPrinter oPrinter = oSilentPair.Connect("", i_nExecutionTimeout, -1))
            {
                bool bOK;
                Stopwatch oWatch = Stopwatch.StartNew();
                // The stop event is created already signalled in the 30000 ms case.
                Assert.Equal(CDefs_EjPrinter.EResultCode.eExecutionTimeout, oPrinter.VerifyChecksum(
                    CDefs_EjCommon.ESHAType.eData, "D", "AA11", new ManualResetEvent(i_bStop), out bOK,
                    out m_eResponse, out m_sDescription));
                Assert.False(bOK);
                // The 3000 ms bound allows the 400 ms execution timeout but is far below 30000 ms,
                // so that case passes only if the signalled stop event ends the wait early.
                Assert.InRange(oWatch.ElapsedMilliseconds, 0, 3000);
            }
        }
    }
}
