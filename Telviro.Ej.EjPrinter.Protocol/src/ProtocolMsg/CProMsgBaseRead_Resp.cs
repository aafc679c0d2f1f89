using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    /// <summary>
    /// A generic read response as defined in PDF page 14, item 15.9.1 (Odczyt danych)
    /// </summary>
    public abstract class CProMsgBaseRead_Resp : CProMsgBase_Resp
    {
        #region def's

        /// <summary>
        /// Header layout: ESC, 0x72, length MSB, length LSB.
        /// </summary>
        protected const int def_nHeaderLenth = 4;

        #endregion

        #region Construction/Destruction

        #region works

        protected CProMsgBaseRead_Resp(string i_sMessageCode, CProtocolBytesList i_lstBytes)
            : base(i_sMessageCode, i_lstBytes)
        {
        }
        #endregion

        #endregion

        #region members

        private byte m_btMSB;
        private byte m_btLSB;

        #endregion

        #region properties

        protected byte p_btMSB
        {
            get
            {
                return m_btMSB;
            }
        }
        protected byte p_btLSB
        {
            get
            {
                return m_btLSB;
            }
        }

        #endregion

        #region interface

        #endregion

        #region implementation

        #region def's

        #endregion

        /// <summary>
        /// Reads exactly p_nDataLength bytes after the four-byte header.
        /// </summary>
        protected string GetData_String()
        {
            return GetString(p_lstBytes, def_nHeaderLenth, p_nDataLength);
        }
        protected int p_nDataLength
        {
            get
            {
                // Big-endian 16-bit length, e.g. MSB 0x01 and LSB 0x2C give 300.
                return m_btMSB * 256 + m_btLSB;
            }
        }

        protected override bool CTor_ValidateAndInit(CProtocolBytesList i_lstBytes)
        {
            //i wont check message code and lenth, since this can be overriden
            
            //check lenth min. value
            if (i_lstBytes == null || i_lstBytes.Count < def_nHeaderLenth)
            {
                return false;
            }

            //compare message start character - if is ESC signal - 0x1B1 ...
            if (i_lstBytes[0] != CDefs_Protocol.def_btESC)
            {
                return false;
            }

            //compare the response symbol to be a read-response
            if (i_lstBytes[1] != CDefs_Protocol.def_btr)
            {
                return false;
            }

            //init with MSB and LSB...
            m_btMSB = i_lstBytes[2];
            m_btLSB = i_lstBytes[3];

            //check all lenth
            if (i_lstBytes.Count < def_nHeaderLenth + p_nDataLength)
            {
                return false;
            }
            
            return CTor_ValidateAndInit_ReadResponse(i_lstBytes);
        }

        protected abstract bool CTor_ValidateAndInit_ReadResponse(CProtocolBytesList i_lstBytes);
        #endregion
    }
}
