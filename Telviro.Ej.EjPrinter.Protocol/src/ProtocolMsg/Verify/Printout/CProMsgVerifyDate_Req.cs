/*
 * Verifies the "Date" property by sending the date as day, month and four-digit year after the
 * name and '\n', inside the "lb" frame.
 */
using System;
using System.Globalization;
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public class CProMsgVerifyDate_Req : CProMsgBaseVerifyPrintoutProperty_Req
    {
        #region Construction/Destruction

        #region works

        /// <summary>
        /// Only the date part is sent. The time of day in i_tmDate is ignored, so 23:59 and 00:00
        /// on the same day give the same request.
        /// </summary>
        public CProMsgVerifyDate_Req(DateTime i_tmDate)
            : base("Date")
        {
            m_tmDate = i_tmDate;
        }
        #endregion

        #endregion

        #region members

        private readonly DateTime m_tmDate;
        #endregion

        #region properties

        public DateTime p_tmDate
        {
            get
            {
                return m_tmDate;
            }
        }

        #endregion

        #region implementation

        #region def's

        #endregion

        protected override void ComposeFrame_AddParamValues()
        {
            // Gregorian in any culture. The "-" separators are literal, e.g. 5 March 2024 gives
            // "05-03-2024".
            string sValue = m_tmDate.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
            AddNextBytes(sValue);
        }
        #endregion

    }
}
