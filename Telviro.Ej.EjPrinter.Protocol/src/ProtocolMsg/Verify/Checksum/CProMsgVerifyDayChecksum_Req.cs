/*
 * Request that checks the stored checksum of one day. The verify-checksum base is built with the
 * day checksum code and the SHA text, this class adds the day number followed by LF to the frame,
 * and the answer is read as a plain status response under the same message code.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;
using Telviro.Ej.EjViewerCommon;

// ReSharper disable CheckNamespace
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Checksum
// ReSharper restore CheckNamespace
{
    // --------------------------------------------------------------------------
    // class: CProMsgVerifyDayChecksum_Req
    // 
    // 
    // --------------------------------------------------------------------------
    public class CProMsgVerifyDayChecksum_Req : CProMsgBaseVerifyChecksum_Req
    {
        /// <summary>
        /// Set once in the constructor and written into every frame this request composes.
        /// </summary>
        private readonly int m_nDayNumber;

        #region Constructor
        //-----------------------------------------------------------------
        //  method: CTor
        //-----------------------------------------------------------------
        public CProMsgVerifyDayChecksum_Req(int i_nDayNumber, string i_sSHA)
            : base(CDefs_Protocol.def_sVerifyDayChecksum, i_sSHA)
        {
            m_nDayNumber = i_nDayNumber;
        }
        #endregion

        //-----------------------------------------------------------------
        //  method: ComposeFrame_Additional
        //-----------------------------------------------------------------
        protected override void ComposeFrame_Additional()
        {
            // The int overload of AddNextBytes decides how the day number is turned into bytes;
            // the LF follows it directly.
            AddNextBytes(m_nDayNumber);
            AddNextByte(CDefs_Protocol.def_btLF);
        }

        //-----------------------------------------------------------------
        //  method: CreateResponseInternal
        //-----------------------------------------------------------------
        protected override CProMsgBase_Resp CreateResponseInternal(
            CProtocolBytesList i_lstResponseBytes)
        {
            // The answer is parsed as a status response under this request's own message code, not
            // as a data response.
            return new CProMsgBaseStatus_Resp(p_sMessageCode, i_lstResponseBytes);
        }
    }
}
