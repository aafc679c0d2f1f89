/*
 * Asks for the serial with message code "LP" and no content, and waits for the reply. Its frame is
 * ESC, MFB, 'L', 'P', ESC, MFE, and each buffer of reply bytes is parsed as a CProMsgSerial_Resp.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    public class CProMsgSerial_Req : CProMsgBaseNormal_Req
    {
        #region def's

        #endregion

        #region Construction/Destruction

        #region works

        public CProMsgSerial_Req()
            : base("LP", true)
        {
        }

        #endregion

        #endregion

        #region members

        #endregion

        #region properties

        #endregion

        protected override void ComposeFrame_Content()
        {
            //nothing
        }

        protected override CProMsgBase_Resp CreateResponseInternal(CProtocolBytesList i_lstResponseBytes)
        {
            return new CProMsgSerial_Resp(i_lstResponseBytes);
        }
    }
}
