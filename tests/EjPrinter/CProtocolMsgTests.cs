/*
 * Checks the exact bytes each protocol request composes and how the response classes accept or
 * reject raw byte lists. Requests are built by name from a table of factories, so one theory can
 * compose every frame under a chosen thread culture. Responses are fed hand-built byte strings,
 * mostly read replies made by Read with a two-byte length that can be made wrong on purpose. Bytes
 * are written as strings of one char per byte, and Bytes turns them into a CProtocolBytesList. The
 * last test drives a request's CreateResponse to show which reply it keeps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg;
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Checksum;
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout;
using Telviro.Ej.EjPrinter.Protocol.Utils;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;
using Xunit;

namespace Telviro.Tests.EjPrinter
{
    /// <summary>
    /// The frames the request classes build and what the response classes make of the bytes.
    /// Frames are written as strings of one char per byte.
    /// </summary>
    public class CProtocolMsgTests
    {
        /// <summary>
        /// Every expected frame except Detect's starts with this two-byte prefix and ends with E.
        /// </summary>
        private const string B = "\u001B\u0080";
        private const string E = "\u001B\u0083";

        /// <summary>
        /// These are factories rather than instances, so each theory case gets a fresh request and
        /// one case's composing cannot leak into another; the key is the name the InlineData rows
        /// pass.
        /// </summary>
        private static readonly Dictionary<string, Func<CProMsgBase_Req>> sm_dictRequests = new Dictionary<string, Func<CProMsgBase_Req>>
        {
            { "Detect", () => new CProMsgPrinterDetect_Req() },
            { "Serial", () => new CProMsgSerial_Req() },
            { "Model", () => new CProMsgModel_Req() },
            { "Checksum", () => new CProMsgVerifyChecksum_Req(CDefs_EjCommon.ESHAType.ePrintout, "DES", "SHA") },
            { "ChecksumNoDES", () => new CProMsgVerifyChecksum_Req(CDefs_EjCommon.ESHAType.eData, null, "SHA") },
            { "DayChecksum", () => new CProMsgVerifyDayChecksum_Req(12, "SHA") },
            { "StartRcpt", () => new CProMsgVerifyStart_Req(false, "SG") },
            { "StartDay", () => new CProMsgVerifyStart_Req(true, "SG") },
            { "End", () => new CProMsgVerifyEnd_Req() },
            { "Vat", () => new CProMsgVerifyVat_Req(12.50m) },
            { "Brutto", () => new CProMsgVerifyBrutto_Req(-3.1m) },
            { "Netto", () => new CProMsgVerifyNetto_Req(7m, CDefs_EjCommon.EVatRate.eB) },
            { "Date", () => new CProMsgVerifyDate_Req(new DateTime(2024, 3, 5, 14, 5, 0)) },
            { "Time", () => new CProMsgVerifyTime_Req(new DateTime(2024, 3, 5, 14, 5, 0)) },
            { "RcptNr", () => new CProMsgVerifyRcptNr_Req(42) },
            { "RepNr", () => new CProMsgVerifyRepNr_Req(7) },
            { "PrnoutNr", () => new CProMsgVerifyPrintoutNr_Req(1001) },
            { "SerialNr", () => new CProMsgVerifySerialNr_Req("AB12") },
        };

        /// <summary>
        /// Vat runs under en-US and fa-IR and both expect "12,50", so the amount keeps a decimal
        /// comma and Latin digits whatever the thread culture. Brutto under de-DE keeps the minus
        /// and drops trailing zeros ("-3,1"). Date under th-TH still expects a day-month-year
        /// Gregorian date with dashes, and Time expects 24-hour "14:05". Checksum sends ePrintout
        /// as 4 and eData as 1, and a null second argument leaves an empty line. Netto appends the
        /// rate letter to its label ("NettoB").
        /// </summary>
        [Theory]
        [InlineData("Detect", "en-US", "\u001B+v")]
        [InlineData("Serial", "en-US", B + "LP" + E)]
        [InlineData("Model", "en-US", B + "Lcsoftware.product" + E)]
        [InlineData("Checksum", "en-US", B + "l4\nDES\nSHA" + E)]
        [InlineData("ChecksumNoDES", "en-US", B + "l1\n\nSHA" + E)]
        [InlineData("DayChecksum", "en-US", B + "ls12\nSHA" + E)]
        [InlineData("StartRcpt", "en-US", B + "larSG" + E)]
        [InlineData("StartDay", "en-US", B + "lazSG" + E)]
        [InlineData("End", "en-US", B + "lc" + E)]
        [InlineData("Vat", "en-US", B + "lbVat\n12,50" + E)]
        [InlineData("Vat", "fa-IR", B + "lbVat\n12,50" + E)]
        [InlineData("Brutto", "de-DE", B + "lbBrutto\n-3,1" + E)]
        [InlineData("Netto", "en-US", B + "lbNettoB\n7" + E)]
        [InlineData("Date", "th-TH", B + "lbDate\n05-03-2024" + E)]
        [InlineData("Time", "en-US", B + "lbTime\n14:05" + E)]
        [InlineData("RcptNr", "en-US", B + "lbRcptNr\n42" + E)]
        [InlineData("RepNr", "en-US", B + "lbRepNr\n7" + E)]
        [InlineData("PrnoutNr", "en-US", B + "lbPrnoutNr\n1001" + E)]
        [InlineData("SerialNr", "en-US", B + "lbSerialNr\nAB12" + E)]
        public void ComposeFrame_BuildsTheFrameBytes_InAnyCulture(string i_sRequest, string i_sCulture, string i_sFrame)
        {
            // The culture is set for the whole thread and the thread can run other tests. The old
            // culture is saved here and put back in finally, even when the assert throws.
            CultureInfo oCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(i_sCulture);
            try
            {
                CProMsgBase_Req oRequest = sm_dictRequests[i_sRequest]();
                // Composing twice must still yield one frame, so ComposeFrame has to rebuild the
                // byte list rather than append to it.
                oRequest.ComposeFrame();
                oRequest.ComposeFrame();
                Assert.Equal(i_sFrame, oRequest.ToCharString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = oCulture;
            }
        }

        /// <summary>
        /// Only a single byte with one of the two known values makes a valid status reply. An empty
        /// buffer, a doubled byte or any other byte leaves p_bResponseOK false.
        /// </summary>
        [Theory]
        [InlineData("\u0006", true, "success")]
        [InlineData("\u0015", true, "failure")]
        [InlineData("", false, null)]
        [InlineData("\u0006\u0006", false, null)]
        [InlineData("A", false, null)]
        public void StatusResponse_TakesOneKnownStatusByte(string i_sBytes, bool i_bOK, string i_sStatus)
        {
            CProMsgBaseStatus_Resp oResponse = new CProMsgBaseStatus_Resp("lb", Bytes(i_sBytes));
            Assert.Equal(i_bOK, oResponse.p_bResponseOK);
            // p_bSuccess is asserted only on a valid reply; its value on an invalid one is left
            // open.
            if (i_bOK)
                Assert.Equal(i_sStatus == "success", oResponse.p_bSuccess);
        }

        /// <summary>
        /// A detect reply must be a read reply whose length matches its data, and the data must
        /// split on ';' into exactly five fields. The fields are taken in order as code name,
        /// country, version id, version name and internal state. A length one too large, four
        /// fields or six fields are all refused.
        /// </summary>
        [Theory]
        [InlineData("a;b;c;d;e", 0, "a|b|c|d|e")]
        [InlineData("a;b;c;d;e", 1, null)]
        [InlineData("a;b;c;d", 0, null)]
        [InlineData("a;b;c;d;e;f", 0, null)]
        public void DetectResponse_TakesFiveFields(string i_sData, int i_nLengthExcess, string i_sFields)
        {
            CProMsgPrinterDetect_Resp oResponse = new CProMsgPrinterDetect_Resp(Bytes(Read(i_sData, i_nLengthExcess)));
            Assert.Equal(i_sFields != null, oResponse.p_bResponseOK);
            if (i_sFields != null)
                Assert.Equal(i_sFields, string.Join("|", oResponse.p_sCodeName, oResponse.p_sCountry,
                    oResponse.p_sVersionId, oResponse.p_sVersionName, oResponse.p_sInternalState));
        }

        /// <summary>
        /// The model is the text after the newline. A declared length longer than the data, an
        /// empty second line, or data with no newline are all refused.
        /// </summary>
        [Theory]
        [InlineData("software.product\nEJ 1", 0, "EJ 1")]
        [InlineData("software.product\nEJ 1", 2, null)]
        [InlineData("software.product\n", 0, null)]
        [InlineData("EJ 1", 0, null)]
        public void ModelResponse_TakesTheSecondLine(string i_sData, int i_nLengthExcess, string i_sModel)
        {
            CProMsgModel_Resp oResponse = new CProMsgModel_Resp(Bytes(Read(i_sData, i_nLengthExcess)));
            Assert.Equal(i_sModel != null, oResponse.p_bResponseOK);
            Assert.Equal(i_sModel, i_sModel == null ? null : oResponse.p_sModel);
        }

        /// <summary>
        /// The serial is the first ';' field and must not be empty. A second field, when present
        /// and non-empty, must parse as a day-first date with hours and minutes, and a third field
        /// fails the reply. A missing or empty time leaves p_tmWriteTime null but the reply still
        /// valid.
        /// </summary>
        [Theory]
        [InlineData("S123;03-02-2021 17:45", 0, true, "S123", "2021-02-03 17:45")]
        [InlineData("S123", 0, true, "S123", null)]
        [InlineData("S123;", 0, true, "S123", null)]
        [InlineData("S123;03-02-2021 17:45", 1, false, null, null)]
        [InlineData("S123;2021-02-03", 0, false, null, null)]
        [InlineData(";03-02-2021 17:45", 0, false, null, null)]
        [InlineData("S1;03-02-2021 17:45;x", 0, false, null, null)]
        public void SerialResponse_TakesTheSerialAndAnOptionalTime(string i_sData, int i_nLengthExcess, bool i_bOK,
            string i_sSerial, string i_sTime)
        {
            CProMsgSerial_Resp oResponse = new CProMsgSerial_Resp(Bytes(Read(i_sData, i_nLengthExcess)));
            Assert.Equal(i_bOK, oResponse.p_bResponseOK);
            if (i_bOK)
            {
                Assert.Equal(i_sSerial, oResponse.p_sSerial);
                // Formatting with the invariant culture keeps the compared text independent of the
                // thread's culture.
                Assert.Equal(i_sTime, oResponse.p_tmWriteTime.HasValue
                    ? oResponse.p_tmWriteTime.Value.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : null);
            }
        }

        [Fact]
        public void ReadResponse_WithoutItsHeader_IsNotValid()
        {
            // Three cases are each refused: a lone first byte, the right first byte with a wrong
            // second one, and a wrong first byte with the rest intact. So both header bytes are
            // checked, not just the length and data.
            Assert.False(new CProMsgModel_Resp(Bytes("\u001B")).p_bResponseOK);
            Assert.False(new CProMsgModel_Resp(Bytes("\u001Bx" + Read("software.product\nEJ", 0).Substring(2))).p_bResponseOK);
            Assert.False(new CProMsgModel_Resp(Bytes("x" + Read("software.product\nEJ", 0).Substring(1))).p_bResponseOK);
        }

        [Fact]
        public void CreateResponse_WaitsForAValidResponse_AndKeepsIt()
        {
            CProMsgVerifyStart_Req oRequest = new CProMsgVerifyStart_Req(false, "SG");
            // An empty buffer gives false, since no reply can be built from it.
            Assert.False(oRequest.CreateResponse(Bytes("")));
            Assert.True(oRequest.CreateResponse(Bytes("\u0006")));
            CProMsgBase_Resp oResponse = oRequest.p_oResponseMsg;

            // Once a valid reply is held, a later call returns true and keeps the first response
            // object. Two failure bytes would be an invalid status reply on their own.
            Assert.True(oRequest.CreateResponse(Bytes("\u0015\u0015")));
            Assert.Same(oResponse, oRequest.p_oResponseMsg);
        }

        /// <summary>
        /// A read response: ESC 'r', the length (raised by i_nLengthExcess) and the data.
        /// </summary>
        private static string Read(string i_sData, int i_nLengthExcess)
        {
            // The length counts the data chars plus the excess, so a positive excess claims more
            // bytes than are sent. For example, "EJ 1" with excess 2 gives 6, sent as high byte 0
            // then low byte 6.
            int nLength = i_sData.Length + i_nLengthExcess;
            return "\u001Br" + (char)(nLength >> 8) + (char)(nLength & 0xFF) + i_sData;
        }

        private static CProtocolBytesList Bytes(string i_sBytes)
        {
            return new CProtocolBytesList(i_sBytes.Select(c => (byte)c));
        }
    }
}
