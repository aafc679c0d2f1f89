/*
 * Adds a listener writing to a StringWriter to the process-wide Trace.Listeners on construction
 * and removes it on Dispose, so p_sText holds any Trace output in between.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Telviro.Tests
{
    /// <summary>
    /// Collects what is written to the trace while it lives.
    /// </summary>
    public sealed class CTraceCapture : IDisposable
    {
        private readonly StringWriter m_oWriter = new StringWriter();
        private readonly TextWriterTraceListener m_oListener;

        public CTraceCapture()
        {
            m_oListener = new TextWriterTraceListener(m_oWriter);
            Trace.Listeners.Add(m_oListener);
        }

        public string p_sText
        {
            // Flushes the listener first, so text it has buffered reaches the StringWriter before
            // it is read.
            get { m_oListener.Flush(); return m_oWriter.ToString(); }
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(m_oListener);
        }
    }
}
