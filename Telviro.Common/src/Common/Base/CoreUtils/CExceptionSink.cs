namespace Telviro.Common.Base.CoreUtils
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Central sink of exceptions that are caught and not passed on: it writes them to the trace.
    /// </summary>
    public static class CExceptionSink
    {
        public static void LogException(Exception i_oException)
        {
            if (i_oException != null)
            {
                Trace.WriteLine("EXCEPTION: " + i_oException);
            }
        }
    }
}
