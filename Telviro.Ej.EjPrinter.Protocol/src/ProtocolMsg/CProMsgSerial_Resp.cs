/*
 * Parses the printer's read response to the serial request into a serial number and an optional
 * write time. The validation override splits the data text and fills both fields; its false result
 * marks text that does not fit the serial or serial;time shape.
 */
using System;
using System.Globalization;
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    //-------------------------------------------------------------------------
    //  class CProMsgSerial_Resp
    //
    //  Read response to the "LP" request: the serial number, then optionally
    //  ";" and the write time as "dd-MM-yyyy HH:mm".
    //-------------------------------------------------------------------------
    public class CProMsgSerial_Resp : CProMsgBaseRead_Resp
    {
        #region Variables
        //-----------------------------------------------------------------
        private const string def_sWriteTimeFormat = "dd-MM-yyyy HH:mm";
        private string m_sSerial;
        /// <summary>
        /// Stays null when the response has no time part or an empty one.
        /// </summary>
        private DateTime? m_tmWriteTime;
        #endregion

        #region Constructor
        //-----------------------------------------------------------------
        //  method: CTor
        //-----------------------------------------------------------------
        public CProMsgSerial_Resp(CProtocolBytesList i_lstBytes) :
            base(CDefs_Protocol.CMessageType.def_sSerial, i_lstBytes)
        {
        }
        #endregion

        #region Properties
        //-----------------------------------------------------------------
        // property: p_sSerial
        //-----------------------------------------------------------------
        public string p_sSerial
        {
            get
            {
                return m_sSerial;
            }
        }

        //-----------------------------------------------------------------
        // property: p_tmWriteTime
        //-----------------------------------------------------------------
        public DateTime? p_tmWriteTime
        {
            get
            {
                // null when the printer gives no time
                return m_tmWriteTime;
            }
        }
        #endregion

        #region Helpers
        //-----------------------------------------------------------------
        //  method: CTor_ValidateAndInit_ReadResponse
        //-----------------------------------------------------------------
        protected override bool CTor_ValidateAndInit_ReadResponse(CProtocolBytesList i_lstBytes)
        {
            String[] alParts = GetData_String().Split(';');
            // More than one ";" or an empty serial rejects the response: "S1;a;b" gives three
            // parts, ";x" an empty first part. Split always yields at least one part, so indexing
            // part 0 is safe.
            if (alParts.Length > 2 || String.IsNullOrEmpty(alParts[0]))
                return false;

            m_sSerial = alParts[0];
            // Both "S1" and "S1;" are accepted with no write time.
            if (alParts.Length == 1 || alParts[1].Length == 0)
                return true;

            DateTime tmWriteTime;
            // The time must match the format exactly under the invariant culture: two-digit day,
            // month, hour and minute, 24-hour clock, no extra spaces; anything else rejects the
            // response.
            if (!DateTime.TryParseExact(alParts[1], def_sWriteTimeFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out tmWriteTime))
                return false;

            m_tmWriteTime = tmWriteTime;
            return true;
        }
        #endregion
    }
}
