/*
 * Parses the answer to the printer detection request. The reply text must be exactly five fields
 * separated by semicolons, stored in order as code name, country, version id, version name and
 * internal state, and exposed through read-only properties. A reply with any other field count is
 * rejected, and all five fields then stay null, because this parser is the only place that sets
 * them.
 */
using System;
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    //-------------------------------------------------------------------------
    //  class CProMsgPrinterDetect_Resp
    //
    //-------------------------------------------------------------------------
    public class CProMsgPrinterDetect_Resp : CProMsgBaseRead_Resp
    {
        #region Variables
        #region Response
        //-----------------------------------------------------------------
        private string m_sCodeName;
        private string m_sCountry;
        private string m_sVersionId;
        private string m_sVersionName;
        /// <summary>
        /// Kept as received: none of the five values is trimmed or checked for content.
        /// </summary>
        private string m_sInternalState;
        #endregion
        #endregion

        #region Constructor
        //-----------------------------------------------------------------
        //  method: CTor
        //-----------------------------------------------------------------
        public CProMsgPrinterDetect_Resp(CProtocolBytesList i_lstBytes) :
            base(CDefs_Protocol.CMessageType.def_sVersion, i_lstBytes)
        {

        }
        #endregion

        #region Properties
        //-----------------------------------------------------------------
        // property: p_sCodeName
        //-----------------------------------------------------------------
        public string p_sCodeName
        {
            get
            {
                return m_sCodeName;
            }
        }

        //-----------------------------------------------------------------
        // property: p_sCountry
        //-----------------------------------------------------------------
        public string p_sCountry
        {
            get
            {
                return m_sCountry;
            }
        }

        //-----------------------------------------------------------------
        // property: p_sVersionId
        //-----------------------------------------------------------------
        public string p_sVersionId
        {
            get
            {
                return m_sVersionId;
            }
        }

        //-----------------------------------------------------------------
        // property: p_sVersionName
        //-----------------------------------------------------------------
        public string p_sVersionName
        {
            get
            {
                return m_sVersionName;
            }
        }

        //-----------------------------------------------------------------
        // property: p_sInternalState
        //-----------------------------------------------------------------
        public string p_sInternalState
        {
            get
            {
                return m_sInternalState;
            }
        }
        #endregion

        #region Helpers
        //-----------------------------------------------------------------
        //  method: CTor_ValidateAndInit_ReadResponse
        //-----------------------------------------------------------------
        protected override bool CTor_ValidateAndInit_ReadResponse(CProtocolBytesList i_lstBytes)
        {
            // The whole data part of the reply as text, read through the base class.
            String sData = GetData_String();

            // Example: "A;B;C;D;E" yields five parts in that order. Empty fields are kept, so
            // "A;;C;D;E" still passes, with an empty country.
            String[] alParts = sData.Split(';');
            // A trailing semicolon after the state, or a semicolon inside any value, produces six
            // parts and is rejected, as is any reply with fewer fields.
            if (alParts.Length != 5)
                return false;

            m_sCodeName = alParts[0];
            m_sCountry = alParts[1];
            m_sVersionId = alParts[2];
            m_sVersionName = alParts[3];
            m_sInternalState = alParts[4];

            // Only the field count is checked; the values themselves are accepted as they are.
            return true;
        }
        #endregion
    }
}
