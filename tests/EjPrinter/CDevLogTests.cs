/*
 * Checks how CDevLog writes a formatted line into "Log/DevLogTest.log" under the working
 * directory. The test moves the process into a fresh temp directory, logs one formatted message
 * and one raw message at the given level, then reads the file back. A level-1 call adds both lines
 * after the three lines the file otherwise holds, while a level-3 call adds neither. The cases
 * show the formatting rules: missing values print as empty, extra values are appended with " | ",
 * and a broken format string keeps its text with the values appended.
 */
using System;
using System.IO;
using Telviro.Ej.EjPrinter;
using Xunit;

namespace Telviro.Tests.EjPrinter
{
    public class CDevLogTests
    {
        [Theory]
        [InlineData(1, "a={0} b={1}", new object[] { 7, "x" }, "a=7 b=x")]
        [InlineData(1, "a={0} b={1} c={2}", new object[] { 7 }, "a=7 b= c=")]
        [InlineData(1, "a={0}", new object[] { 7, "x", 8 }, "a=7 | x | 8")]
        [InlineData(1, "a={0", new object[] { 7 }, "a={0 | 7")]
        [InlineData(3, "a={0}", new object[] { 7 }, null)]
        public void Log_WritesTheTextWithTheValues_WithinTheTraceLevel(int i_nLevel, string i_sText, object[] i_arrValues,
            string i_sLine)
        {
            // A unique directory per run keeps parallel or repeated runs from reading each other's
            // log file.
            string sDir = Path.Combine(Path.GetTempPath(), "devlog-tests-" + Guid.NewGuid().ToString("N"));
            string sCurrentDir = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(sDir);
            // The log lands under the current directory, so that must be the temp directory before
            // the log is created.
            Directory.SetCurrentDirectory(sDir);
            try
            {
                using (CDevLog oLog = new CDevLog("DevLogTest", false, 0, 2, null))
                {
                    oLog.Log(i_nLevel, i_sText, i_arrValues);
                    // Without values, the text is written as is, so the unbalanced brace needs no
                    // escaping.
                    oLog.Log(i_nLevel, "raw {0");
                }
                // The file is read only after the using block has disposed the log.
                string[] arrLines = File.ReadAllLines(Path.Combine(sDir, "Log", "DevLogTest.log"));
                Assert.Equal(i_sLine == null ? 3 : 5, arrLines.Length);
                if (i_sLine != null)
                {
                    // Index 3 is the first logged line, after the three lines the file holds even
                    // when nothing is logged; only the line's end is compared.
                    Assert.EndsWith(" " + i_sLine, arrLines[3]);
                    Assert.EndsWith(" raw {0", arrLines[4]);
                }
            }
            finally
            {
                // The working directory is process-wide, so it is restored before the temp tree is
                // deleted and before other tests run.
                Directory.SetCurrentDirectory(sCurrentDir);
                Directory.Delete(sDir, true);
            }
        }
    }
}
