/*
 * Writes a timestamped trace log through CDevelopTrace: the constructor stamps a launch banner,
 * and each Log call drops entries above the current trace level, looks the message up as a
 * resource key, fills in any values and writes one line led by the time. Keys with no resource
 * text, or a null resource manager, are written as given.
 */
using System;
using System.Text.RegularExpressions;
using Telviro.Common.Base.Utils;

namespace Telviro.Ej.EjPrinter
{
    public class CDevLog : CDevelopTrace
    {
        const string def_sEnd = "========================================\n";
        const string def_sSep = "----------------------------------------\n";
        const string def_sDate = "yyyy-MM-dd HH:mm:ss:fff";
        public CDevLog(string i_sLogName, bool i_bAppendLog, int i_nBufferSize, int i_nMaxTraceLevel, CResourceManagerEx i_oResorceManager)
            : base(i_sLogName, i_bAppendLog, i_nBufferSize, i_nMaxTraceLevel)
        {
            m_oResorceManager = i_oResorceManager;
            this.Write(def_sEnd);
            this.Write("LAUNCHED AT : ");
            this.WriteLine(DateTime.Now.ToString(def_sDate));
            this.Write(def_sSep);
        }

        /// <summary>
        /// Writes one line: the time, the looked-up text with its {n} filled from the values, then
        /// the values the text does not name. Values a text names but the caller does not pass
        /// stay empty.
        /// </summary>
        public void Log(int i_nTraceLevel, string i_sMessage, params object[] i_oParams)
        {
            // Entries whose level exceeds p_nTraceLevel cost nothing beyond this check.
            if (i_nTraceLevel > p_nTraceLevel)
                return;
            string sMessageText = GetMessageText(i_sMessage);
            object[] oParams = i_oParams ?? new object[0];
            int nNamed = 0;
            // The highest {n} index plus one is the count of named values, so "Port {0} at {2}"
            // gives 3 and text without placeholders gives 0.
            foreach (Match oMatch in Regex.Matches(sMessageText, @"\{(\d{1,4})"))
                nNamed = Math.Max(nNamed, int.Parse(oMatch.Groups[1].Value) + 1);
            // Sized for both counts, so slots with no passed value stay null, which String.Format
            // writes as empty.
            object[] oArgs = new object[Math.Max(nNamed, oParams.Length)];
            oParams.CopyTo(oArgs, 0);
            try
            {
                sMessageText = String.Format(sMessageText, oArgs);
            }
            catch (FormatException)
            {
                // Text that String.Format rejects stays unformatted, and a zero count makes the
                // loop below append every value.
                nNamed = 0;
            }
            // With "Port {0}" and the values "COM1", 5 the line reads "Port COM1 | 5".
            for (int i = nNamed; i < oParams.Length; i++)
                sMessageText += " | " + oParams[i];
            WriteLine(DateTime.Now.ToString(def_sDate) + " " + sMessageText);
        }
        public void Log(int i_nTraceLevel, string i_sMessage)
        {
            if (i_nTraceLevel > p_nTraceLevel)
                return;
            string sMessageText = GetMessageText(i_sMessage);
            WriteLine(DateTime.Now.ToString(def_sDate) + " " + sMessageText);
        }

        private string GetMessageText(string i_sMessage)
        {
            String sFormatedMessage = i_sMessage;
            if (m_oResorceManager != null)
            {
                sFormatedMessage = m_oResorceManager.GetResourceString(i_sMessage);
                if (String.IsNullOrEmpty(sFormatedMessage))
                    return i_sMessage;
            }
            return sFormatedMessage;
        }

        private readonly CResourceManagerEx m_oResorceManager;
    }
}
