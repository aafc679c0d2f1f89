/*
 * Checks the EJ common helpers: BIN2ASCII64 and ASCII64ToBIN_Str round trips, the input length
 * limit, the port description text, and CResourceManagerEx's result and trace output for a missing
 * key under each no-message action.
 */
using System.IO.Ports;
using System.Reflection;
using Telviro.Common.Base.Utils;
using Telviro.Ej.EjViewerCommon;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;
using Telviro.Interfaces.Common.Base.Utils;
using Xunit;

namespace Telviro.Tests.Common
{
    public class CEjCommonTests
    {
        /// <summary>
        /// The first case also pins the exact encoding of "A". For the second case only the round
        /// trip is checked.
        /// </summary>
        [Theory]
        [InlineData("A", "11")]
        [InlineData("EJ-2026/12", null)]
        public void Base64NumberEncodingRoundTrips(string i_sInput, string i_sExpected)
        {
            string sEncoded = CEjCommonUtils.BIN2ASCII64(i_sInput);
            if (i_sExpected != null)
            {
                Assert.Equal(i_sExpected, sEncoded);
            }
            Assert.Equal(i_sInput, CEjCommonUtils.ASCII64ToBIN_Str(sEncoded));
        }

        [Fact]
        public void Base64NumberEncodingRejectsTooLongInput()
        {
            // 72 characters is the longest accepted input; one more makes the encoder return null.
            Assert.NotNull(CEjCommonUtils.BIN2ASCII64(new string('x', 72)));
            Assert.Null(CEjCommonUtils.BIN2ASCII64(new string('x', 73)));
        }

        [Fact]
        public void PortConfigGivesTheDocumentedText()
        {
            // The eight values are joined by "; " in argument order. Parity and handshake appear
            // by enum name, but stop bits appear as a number: One gives 1 and Two gives 2.
            Assert.Equal("COM1; 9600; None; 8; 1; None; 500; 500",
                CDefs_EjCommon.GetPortConfig("COM1", 9600, Parity.None, 8, StopBits.One, Handshake.None, 500, 500));
            Assert.Equal("/dev/ttyS0; 19200; Even; 7; 2; XOnXOff; 100; 200",
                CDefs_EjCommon.GetPortConfig("/dev/ttyS0", 19200, Parity.Even, 7, StopBits.Two, Handshake.XOnXOff, 100, 200));
        }

        [Theory]
        [InlineData(ENoMessageAction.eUseDefault, false)]
        [InlineData(ENoMessageAction.eAssertInDialogue, true)]
        [InlineData(ENoMessageAction.Msg_T_D_A, true)]
        public void ResourceManagerGivesTextAndFollowsNoMessageAction(ENoMessageAction i_eAction, bool i_bAsserts)
        {
            CResourceManagerEx oManager = new CResourceManagerEx("Telviro.Ej.EjViewerCommon.Defs_EjCommon.EJCommon",
                typeof(CDefs_EjCommon).Assembly, i_eAction);
            // The capture starts after the manager is built, so only trace text from the lookups
            // below is seen.
            using (CTraceCapture oTrace = new CTraceCapture())
            {
                Assert.Equal("Even", oManager.GetResourceString("IDS_Parity_Even"));
                // Checking here, before the missing key is asked for, ties any later ASSERT text
                // to that lookup alone.
                Assert.DoesNotContain("ASSERT", oTrace.p_sText);
                Assert.Equal("IDS_NoSuchKey", oManager.GetResourceString("IDS_NoSuchKey"));
                // A missing key returns the key itself. ASSERT reaches the trace for
                // eAssertInDialogue and Msg_T_D_A but not for eUseDefault.
                Assert.Equal(i_bAsserts, oTrace.p_sText.Contains("ASSERT"));
            }
        }
    }
}
