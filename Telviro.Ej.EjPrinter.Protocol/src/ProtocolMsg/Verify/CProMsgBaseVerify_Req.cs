/*
 * Prefixes every verify request's message code with "l", so "b" gives "lb", and each waits for a
 * reply.
 */
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify
{
    public abstract class CProMsgBaseVerify_Req : CProMsgBaseNormal_Req
    {

        protected CProMsgBaseVerify_Req(string i_sAdditionalMsgId)
            : base("l" + i_sAdditionalMsgId, true)
        {
        }

    }
}
