/*
 * Opens one UTF-8 log file per instance in the constructor and keeps its writer until Dispose.
 * Write and WriteLine append through that writer under one lock, so texts written from several
 * threads do not mix within a text. After Dispose the writer is null, and later texts are dropped
 * without an error. The trace level is only stored and returned here; Write does not check it.
 */
namespace Telviro.Common.Base.Utils
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Developer trace file Log/&lt;name&gt;.log under the current directory. A buffer size of 0
    /// writes every text through at once.
    /// </summary>
    public class CDevelopTrace : IDisposable
    {
        #region Pola

        private readonly object m_oLock = new object();

        private StreamWriter m_oWriter;

        private int m_nTraceLevel;

        #endregion Pola

        #region Konstruktor

        public CDevelopTrace(string i_sLogName, bool i_bAppendLog, int i_nBufferSize, int i_nMaxTraceLevel)
        {
            m_nTraceLevel = i_nMaxTraceLevel;
            string sFolder = Path.Combine(Directory.GetCurrentDirectory(), "Log");
            Directory.CreateDirectory(sFolder);
            // Append keeps the text of earlier runs and Create truncates the file, while
            // FileShare.ReadWrite lets other readers open the file while it is being written.
            FileStream oStream = new FileStream(Path.Combine(sFolder, i_sLogName + ".log"),
                i_bAppendLog ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            // The buffer holds at least 1024 chars: a requested size of 0 or 500 gives 1024, and
            // 4096 stays 4096. With a size of 0 or less, AutoFlush then pushes each write to the
            // file.
            m_oWriter = new StreamWriter(oStream, Encoding.UTF8, Math.Max(i_nBufferSize, 1024));
            m_oWriter.AutoFlush = i_nBufferSize <= 0;
        }

        #endregion Konstruktor

        #region Właściwości

        /// <summary>
        /// Highest level that is still written.
        /// </summary>
        public int p_nTraceLevel
        {
            get { return m_nTraceLevel; }
            set { m_nTraceLevel = value; }
        }

        #endregion Właściwości

        #region Metody

        public void Write(string i_sText)
        {
            lock (m_oLock)
            {
                if (m_oWriter != null)
                {
                    m_oWriter.Write(i_sText);
                }
            }
        }

        public void WriteLine(string i_sText)
        {
            Write(i_sText + Environment.NewLine);
        }

        public void Dispose()
        {
            lock (m_oLock)
            {
                if (m_oWriter != null)
                {
                    m_oWriter.Dispose();
                    m_oWriter = null;
                }
            }
        }

        #endregion Metody
    }
}
