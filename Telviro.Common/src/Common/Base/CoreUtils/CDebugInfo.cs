namespace Telviro.Common.Base.CoreUtils
{
    using System;
    using System.Diagnostics;
    using System.Threading;

    /// <summary>
    /// Debug trace of control internals (debug builds only): "class.method: info". WriteLineEx
    /// adds the time and the thread id.
    /// </summary>
    public static class CDebugInfo
    {
        [Conditional("DEBUG")]
        public static void WriteLine(string i_sClass, string i_sMethod, params string[] i_sarrInfo)
        {
            Debug.WriteLine(Format(i_sClass, i_sMethod, i_sarrInfo));
        }

        [Conditional("DEBUG")]
        public static void WriteLineEx(string i_sClass, string i_sMethod, params string[] i_sarrInfo)
        {
            Debug.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + Thread.CurrentThread.ManagedThreadId + "] "
                + Format(i_sClass, i_sMethod, i_sarrInfo));
        }

        private static string Format(string i_sClass, string i_sMethod, string[] i_sarrInfo)
        {
            return i_sClass + "." + i_sMethod + ": " + string.Join(", ", i_sarrInfo);
        }
    }
}
