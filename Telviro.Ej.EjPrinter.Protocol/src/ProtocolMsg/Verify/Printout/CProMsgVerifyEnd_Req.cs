using Telviro.Ej.EjPrinter.Protocol.Utils;

// ReSharper disable CheckNamespace
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
// ReSharper restore CheckNamespace
{
	//-------------------------------------------------------------------------
	//  class: CProMsgVerifyEnd_Req
	//
	//-------------------------------------------------------------------------
	public class CProMsgVerifyEnd_Req : CProMsgBaseVerify_Req
	{
		//-----------------------------------------------------------------
		//  method: CTor
		//-----------------------------------------------------------------
        public CProMsgVerifyEnd_Req() : base(CDefs_Protocol.def_sVerifyEnd)
		{
		}

        //-----------------------------------------------------------------
        //  method: ComposeFrame_Content
        //-----------------------------------------------------------------
        protected override void ComposeFrame_Content()
        {
            //----- nothing ----//
        }

        //-----------------------------------------------------------------
        //  method: CreateResponseInternal
        //-----------------------------------------------------------------
        protected override CProMsgBase_Resp CreateResponseInternal(
            CProtocolBytesList i_lstResponseBytes)
        {
            // The end of a verification is answered by a single status byte.
            return new CProMsgBaseStatus_Resp(p_sMessageCode, i_lstResponseBytes);
        }
	}
}
