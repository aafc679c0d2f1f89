/*
 * Starts a verification with the code "laz" when i_bIsDayReport is true and "lar" otherwise. It
 * sends only the sign string as content and expects a one-byte status reply.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public class CProMsgVerifyStart_Req : CProMsgBaseVerify_Req
    {
        #region Construction/Destruction

        #region works

        public CProMsgVerifyStart_Req(bool i_bIsDayReport, string i_sSign)
            : base(i_bIsDayReport ? "az" : "ar")
        {
            m_sSign = i_sSign;
        }
        #endregion

        #endregion

        #region members

        private readonly string m_sSign;
        #endregion

        #region properties

        // no additional properties

        #endregion

        protected override void ComposeFrame_Content()
        {
            // Unlike the property checks, there is no name or '\n' here, and a null sign leaves
            // the content empty.
            AddNextBytes(m_sSign);
        }

        protected override CProMsgBase_Resp CreateResponseInternal(CProtocolBytesList i_lstResponseBytes)
        {
            return new CProMsgBaseStatus_Resp(p_sMessageCode, i_lstResponseBytes);
        }
    }

}
