/*
 * Protocol errors whose message is looked up by key. The message argument is a resource name
 * passed to CResourceManager_EjPrinter, and the text found is filled from i_oParams by
 * string.Format, so a placeholder index beyond the given params throws FormatException.
 */
using System;
using System.Resources;

namespace Telviro.Ej.EjPrinter.Protocol.Utils
{
    public class CProtocolException : Exception
    {
        #region def's
        #endregion
        
        #region Construction/Destruction
        #region works
        public CProtocolException(Exception i_oInnerException, string i_sMessage, params object[] i_oParams)
            : base(string.Format(m_oResourceManager.GetResourceString(i_sMessage), i_oParams), i_oInnerException)
        {
        }
        public CProtocolException(string i_sMessage, params object[] i_oParams)
            : base(string.Format(m_oResourceManager.GetResourceString(i_sMessage), i_oParams))
        {
        }
        #endregion
        #endregion

        #region members
        /// <summary>
        /// Static and shared by every instance, so it is created once, before the first exception
        /// is built.
        /// </summary>
        private static readonly CResourceManager_EjPrinter m_oResourceManager = new CResourceManager_EjPrinter();
        #endregion
    }
}
