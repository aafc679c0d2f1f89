/*
 * Builds the parameterless printer detection request with the version message code and asks to
 * wait for an answer. It turns the answer bytes into a CProMsgPrinterDetect_Resp, which parses the
 * printer's identity.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    // --------------------------------------------------------------------------
    // class: CProMsgPrinterDetect_Req
    // 
    // 
    // --------------------------------------------------------------------------
    public class CProMsgPrinterDetect_Req : CProMsgBaseSimple_Req
    {
        #region Constructor
        //-----------------------------------------------------------------
        //  method: CTor
        //-----------------------------------------------------------------
        public CProMsgPrinterDetect_Req()
            : base(CDefs_Protocol.CMessageType.def_sVersion, true)
        {
        }
        #endregion

        //-----------------------------------------------------------------
        //  method: CreateResponseInternal
        //-----------------------------------------------------------------
        protected override CProMsgBase_Resp CreateResponseInternal(
            CProtocolBytesList i_lstResponseBytes)
        {
            // The response is built from the raw answer bytes alone; no state of this request is
            // passed on to it.
            return new CProMsgPrinterDetect_Resp(i_lstResponseBytes);
        }
    }
}
