// Printer STAND-IN for the viewer and its tests (stubs/), not a printer and not part of the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Telviro.Stubs.PrinterStandIn
{
    /// <summary>
    /// Printer STAND-IN, not a printer: a console program that sits on one end of a pty pair (the
    /// viewer opens the other) and answers the electronic-journal requests as the printer would:
    /// the "+v" detect and the "LP" serial and "Lc software.product" model read responses from its
    /// identity values, and one status byte (ACK / NAK) for the checksum, day checksum and printout
    /// sign verifies, by looking the sent value up in its settings file.
    /// Usage: mono PrinterStandIn.exe &lt;pty path&gt; [settings file]
    /// </summary>
    public static class CPrinterStandIn
    {
        #region def's
        private const byte def_btESC = 0x1B;
        private const byte def_btMFB = 0x80;
        private const byte def_btMFE = 0x83;
        private const byte def_btACK = 0x06;
        private const byte def_btNAK = 0x15;
        private static readonly Encoding def_oEncoding = Encoding.GetEncoding(28591);
        #endregion

        #region members
        private static ILookup<string, string> sm_lkpSettings;
        #endregion

        public static int Main(string[] i_arrArgs)
        {
            if (i_arrArgs.Length < 1)
            {
                Console.Error.WriteLine("usage: mono PrinterStandIn.exe <pty path> [settings file]");
                return 2;
            }
            string sSettings = i_arrArgs.Length > 1 ? i_arrArgs[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinterStandIn.settings");
            sm_lkpSettings = File.ReadAllLines(sSettings)
                .Where(s => s.Contains("=") && !s.StartsWith("#"))
                .ToLookup(s => s.Substring(0, s.IndexOf('=')).Trim(), s => s.Substring(s.IndexOf('=') + 1).Trim());

            using (FileStream oPort = new FileStream(i_arrArgs[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                Console.WriteLine("printer stand-in on " + i_arrArgs[0]);
                List<byte> lstInput = new List<byte>();
                byte[] arrBuffer = new byte[256];
                int nRead;
                while ((nRead = oPort.Read(arrBuffer, 0, arrBuffer.Length)) > 0)
                {
                    lstInput.AddRange(arrBuffer.Take(nRead));
                    byte[] arrAnswer;
                    while ((arrAnswer = TakeFrame(lstInput)) != null)
                    {
                        oPort.Write(arrAnswer, 0, arrAnswer.Length);
                        oPort.Flush();
                    }
                }
            }
            return 0;
        }

        #region implementation

        /// <summary>
        /// Takes one whole frame from the front of the input and returns its answer (empty for a
        /// frame it does not answer), or null while no whole frame is there.
        /// </summary>
        private static byte[] TakeFrame(List<byte> io_lstInput)
        {
            int nStart = io_lstInput.IndexOf(def_btESC);
            io_lstInput.RemoveRange(0, nStart < 0 ? io_lstInput.Count : nStart);
            if (io_lstInput.Count < 3)
                return null;

            string sFrame;
            if (io_lstInput[1] == def_btMFB)
            {
                int nEnd = Enumerable.Range(2, io_lstInput.Count - 3)
                    .FirstOrDefault(i => io_lstInput[i] == def_btESC && io_lstInput[i + 1] == def_btMFE);
                if (nEnd == 0)
                    return null;
                sFrame = def_oEncoding.GetString(io_lstInput.ToArray(), 2, nEnd - 2);
                io_lstInput.RemoveRange(0, nEnd + 2);
            }
            else
            {
                // a simple frame: ESC and the two-character code
                sFrame = def_oEncoding.GetString(io_lstInput.ToArray(), 1, 2);
                io_lstInput.RemoveRange(0, 3);
            }
            Console.WriteLine("> " + sFrame.Replace("\n", "\\n"));
            byte[] arrAnswer = Answer(sFrame);
            Console.WriteLine("< " + BitConverter.ToString(arrAnswer));
            return arrAnswer;
        }

        private static byte[] Answer(string i_sFrame)
        {
            if (i_sFrame == "+v")
                return ReadResponse(string.Join(";", Setting("CodeName"), Setting("Country"),
                    Setting("VersionId"), Setting("VersionName"), Setting("InternalState")));
            if (i_sFrame == "LP")
                return ReadResponse(Setting("Serial") + (sm_lkpSettings.Contains("WriteTime") ? ";" + Setting("WriteTime") : ""));
            if (i_sFrame == "Lcsoftware.product")
                return ReadResponse("software.product\n" + Setting("Model"));
            if (i_sFrame.StartsWith("ls"))
                return Status("DayChecksum", i_sFrame.Substring(2).Replace('\n', ';'));
            if (i_sFrame.StartsWith("lar") || i_sFrame.StartsWith("laz"))
                return Status("Sign", i_sFrame.Substring(3));
            if (i_sFrame.Length > 2 && i_sFrame[0] == 'l' && "1234".IndexOf(i_sFrame[1]) >= 0)
                return Status("Checksum", i_sFrame.Substring(i_sFrame.LastIndexOf('\n') + 1));
            return new byte[0];
        }

        private static string Setting(string i_sKey)
        {
            return sm_lkpSettings[i_sKey].FirstOrDefault() ?? "";
        }

        /// <summary>
        /// ESC 'r', the data length (MSB, LSB) and the data.
        /// </summary>
        private static byte[] ReadResponse(string i_sData)
        {
            byte[] arrData = def_oEncoding.GetBytes(i_sData);
            return new byte[] { def_btESC, (byte)'r', (byte)(arrData.Length >> 8), (byte)arrData.Length }
                .Concat(arrData).ToArray();
        }

        private static byte[] Status(string i_sKey, string i_sValue)
        {
            return new[] { sm_lkpSettings[i_sKey].Contains(i_sValue) ? def_btACK : def_btNAK };
        }

        #endregion
    }
}
