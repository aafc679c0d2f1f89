/*
 * Sets up a linked pseudo-terminal pair for the printer tests. socat creates two raw ptys whose
 * links, A and B, sit in a fresh temp directory. The CPrinterStandIn assembly runs under mono on
 * B, reading a settings file written beside it, and Connect opens a CEjPrinter on A. The
 * constructor checks the pty shim preload, waits for the links and then starts that process unless
 * told not to. Dispose kills both processes before deleting the directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Telviro.Ej.EjPrinter;
using Telviro.Ej.EjPrinter.Defs_EjPrinter;
using Telviro.Stubs.PrinterStandIn;
using Xunit;

namespace Telviro.Tests.EjPrinter
{
    /// <summary>
    /// A socat pty pair in a temp dir of its own (ends A and B), with the printer stand-in on B when
    /// asked; CEjPrinter opens A. Both processes are stopped on Dispose.
    /// </summary>
    public sealed class CPtyPair : IDisposable
    {
        /// <summary>
        /// These are key=value lines for the CPrinterStandIn process. The viewer tests expect these
        /// exact values back (for example checksum AA11, and DD55 for day 5), so changing one means
        /// changing those assertions.
        /// </summary>
        public const string def_sSettings =
            "CodeName=TSTCODE\nCountry=PL\nVersionId=02.10\nVersionName=Test 2.1\nInternalState=3\n" +
            "Model=EJ-TEST 7\nSerial=XYZ0042\nWriteTime=03-02-2021 17:45\n" +
            "Checksum=AA11\nDayChecksum=5;DD55\nSign=SIGN1\n";

        private readonly Process m_oSocat;
        private Process m_oStandIn;

        /// <summary>
        /// The public constructor always starts CPrinterStandIn on B; the internal one can leave B
        /// with no process.
        /// </summary>
        public CPtyPair() : this(true)
        {
        }

        internal CPtyPair(bool i_bStandIn)
        {
            // LD_PRELOAD must name an existing file whose path contains libptyshim; otherwise the
            // pair fails before any pty exists.
            string sShim = Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "";
            Assert.True(sShim.Contains("libptyshim") && File.Exists(sShim),
                "the test host needs LD_PRELOAD=stubs/libptyshim.so (build it with gcc, see stubs/ptyshim.c)");
            // A GUID-named directory keeps separate runs from sharing pty links, settings or log
            // files.
            p_sDir = Path.Combine(Path.GetTempPath(), "ejprinter-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(p_sDir);
            p_sPortA = Path.Combine(p_sDir, "A");
            m_oSocat = Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}/B", p_sPortA, p_sDir));
            // socat makes its links asynchronously, so this polls up to 50 times at 100 ms, about
            // five seconds. Only B is asserted afterwards.
            for (int i = 0; i < 50 && !(File.Exists(p_sPortA) && File.Exists(p_sDir + "/B")); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(p_sDir + "/B"), "socat made no pty pair");
            if (i_bStandIn)
                StartStandIn();
        }

        public string p_sDir { get; private set; }

        public string p_sPortA { get; private set; }

        public void StartStandIn()
        {
            // The settings file has to exist before the process starts, because its path is passed
            // on the command line.
            File.WriteAllText(p_sDir + "/standin.settings", def_sSettings);
            m_oStandIn = Start("mono", string.Format("\"{0}\" {1}/B {1}/standin.settings",
                typeof(CPrinterStandIn).Assembly.Location, p_sDir));
            ManualResetEvent oReady = new ManualResetEvent(false);
            // Any output line counts as ready, and the process gets ten seconds to write one.
            m_oStandIn.OutputDataReceived += (s, e) => oReady.Set();
            m_oStandIn.BeginOutputReadLine();
            Assert.True(oReady.WaitOne(10000), "the printer stand-in did not start");
        }

        /// <summary>
        /// A printer whose log goes to i_sLogDir (under the pair's dir), connected to end A.
        /// </summary>
        public CEjPrinter Connect(string i_sLogDir = "", int i_nExecutionTimeout = 5000, int i_nReadTimeout = 2000)
        {
            // CEjPrinter is constructed with the log folder as the current directory, so its log
            // lands under the pair's directory. The old directory is restored in finally even if
            // construction throws.
            string sCurrentDir = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(Path.Combine(p_sDir, i_sLogDir));
            Directory.SetCurrentDirectory(Path.Combine(p_sDir, i_sLogDir));
            CEjPrinter oPrinter;
            try
            {
                oPrinter = new CEjPrinter();
            }
            finally
            {
                Directory.SetCurrentDirectory(sCurrentDir);
            }
            CDefs_EjPrinter.EResponseCode eResponse;
            string sDescription;
            // Connect asserts eOK, so a failed connection stops the test here instead of returning
            // an unconnected printer.
            Assert.Equal(CDefs_EjPrinter.EResultCode.eOK, InitConnection(oPrinter, i_nExecutionTimeout, i_nReadTimeout,
                out eResponse, out sDescription));
            return oPrinter;
        }

        public CDefs_EjPrinter.EResultCode InitConnection(CEjPrinter i_oPrinter, int i_nExecutionTimeout, int i_nReadTimeout,
            out CDefs_EjPrinter.EResponseCode o_eResponse, out string o_sDescription)
        {
            // The port settings are fixed: 9600 baud, no parity, 8 data bits, one stop bit and no
            // handshake. The event passed in is new and never signalled.
            return i_oPrinter.InitConnection(i_nExecutionTimeout, 10, p_sPortA, 9600, Parity.None, 8, StopBits.One,
                Handshake.None, 1000, i_nReadTimeout, new ManualResetEvent(false), out o_eResponse, out o_sDescription);
        }

        public void Dispose()
        {
            // CPrinterStandIn is stopped before socat. Either may be null or already exited, and
            // each gets five seconds to exit after Kill.
            foreach (Process oProcess in new[] { m_oStandIn, m_oSocat })
            {
                if (oProcess != null && !oProcess.HasExited)
                {
                    oProcess.Kill();
                    oProcess.WaitForExit(5000);
                }
            }
            // Only an IOException from the delete is swallowed, so a directory still in use does
            // not fail Dispose.
            try
            {
                Directory.Delete(p_sDir, true);
            }
            catch (IOException)
            {
            }
        }

        private static Process Start(string i_sFile, string i_sArgs)
        {
            // Output is redirected so that StartStandIn can wait for the first line.
            ProcessStartInfo oInfo = new ProcessStartInfo(i_sFile, i_sArgs);
            oInfo.UseShellExecute = false;
            oInfo.RedirectStandardOutput = true;
            return Process.Start(oInfo);
        }
    }
}
