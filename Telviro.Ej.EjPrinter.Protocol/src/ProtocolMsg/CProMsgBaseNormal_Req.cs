/*
 * Gives normal requests their frame: ESC then MFB before the message code and content, and ESC
 * then MFE after them. ComposeFrame in CProMsgBase_Req calls these two hooks around the code and
 * the content, so subclasses only supply the content and the reply parser.
 */
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    public abstract class CProMsgBaseNormal_Req : CProMsgBase_Req
    {
        #region def's

        #endregion

        #region Construction/Destruction

        #region works

        protected CProMsgBaseNormal_Req(string i_sMessageCode, bool i_bWaitForResponse)
            : base(i_sMessageCode, i_bWaitForResponse)
        {
        }

        #endregion

        #endregion

        #region members

        #endregion

        #region properties

        #endregion

        #region interface


        #endregion

        #region implementation

        #region def's

        #endregion

        protected override void ComposeFrame_StartFrame()
        {
            AddNextByte(CDefs_Protocol.def_btESC);
            AddNextByte(CDefs_Protocol.def_btMFB);
        }

        protected override void ComposeFrame_EndFrame()
        {
            AddNextByte(CDefs_Protocol.def_btESC);
            AddNextByte(CDefs_Protocol.def_btMFE);
        }

        #endregion
    }
}
