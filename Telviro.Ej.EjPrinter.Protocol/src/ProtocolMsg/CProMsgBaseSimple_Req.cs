/*
 * Base for requests that carry no parameters: the start step writes the ESC byte, and the content
 * and end steps add nothing. A subclass only supplies its message code, whether to wait for an
 * answer, and the factory that turns the answer bytes into a response; the printer detection
 * request is built this way. A request that needs parameters has to override the content step
 * itself.
 */
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    //-------------------------------------------------------------------------
    //  class: CProMsgBaseSimple_Req
    // 
    //  Base request procotol message for simple protocol message, which
    //  has no parameters
    // 
    //-------------------------------------------------------------------------
    public abstract class CProMsgBaseSimple_Req : CProMsgBase_Req
    {
        #region Constructor
        //-----------------------------------------------------------------
        //  method: CTor
        //-----------------------------------------------------------------
        protected CProMsgBaseSimple_Req
            (
            string i_sMessageCode,
            bool i_bWaitForResponse
            )

            : base(i_sMessageCode, i_bWaitForResponse)
        {
        }
        #endregion

        //-----------------------------------------------------------------
        //  method: ComposeFrame_StartFrame
        //-----------------------------------------------------------------
        protected override void ComposeFrame_StartFrame()
        {
            // ESC is the only byte this class adds to the frame.
            AddNextByte(CDefs_Protocol.def_btESC);
        }

        //-----------------------------------------------------------------
        //  method: ComposeFrame_Content
        //-----------------------------------------------------------------
        protected override void ComposeFrame_Content()
        {
            //--- nothing --------//
        }

        //-----------------------------------------------------------------
        //  method: ComposeFrame_EndFrame
        //-----------------------------------------------------------------
        protected override void ComposeFrame_EndFrame()
        {
            //--- nothing --------//
        }
    }
}
