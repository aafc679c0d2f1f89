/*
 * Parses a one-byte status reply. The CProMsgBase_Resp constructor calls CTor_ValidateAndInit,
 * which stores the byte and marks the reply valid only for ACK, NAK or 0xa3; p_bSuccess then tells
 * ACK apart from the other valid values.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    public class CProMsgBaseStatus_Resp : CProMsgBase_Resp
    {
        #region def's

        #endregion

        #region Construction/Destruction

        #region works

        public CProMsgBaseStatus_Resp(string i_sMessageCode, CProtocolBytesList i_lstBytes)
            : base(i_sMessageCode, i_lstBytes)
        {
        }
        #endregion

        #endregion

        #region members

        private byte m_btStatus;

        #endregion

        #region properties

        public byte p_btStatus
        {
            get
            {
                return m_btStatus;
            }
        }
        /// <summary>
        /// A valid NAK reply has p_bResponseOK true but gives false here, so callers must check
        /// this for the printer's verdict.
        /// </summary>
        public bool p_bSuccess
        {
            get
            {
                return m_btStatus == CDefs_Protocol.def_btACK;
            }
        }
        #endregion

        #region interface


        #endregion

        #region implementation

        #region def's

        #endregion

        protected override bool CTor_ValidateAndInit(CProtocolBytesList i_lstBytes)
        {
            if (i_lstBytes == null)
            {
                return false;
            }
            // Any count but one fails. For example, two bytes [ACK, ACK] give false and leave
            // m_btStatus at its default of zero.
            if (i_lstBytes.Count != 1)
            {
                return false;
            }
            m_btStatus = i_lstBytes[0];
            return m_btStatus == CDefs_Protocol.def_btACK || m_btStatus == CDefs_Protocol.def_btNAK || m_btStatus == 0xa3;
        }
        #endregion

    }
}
