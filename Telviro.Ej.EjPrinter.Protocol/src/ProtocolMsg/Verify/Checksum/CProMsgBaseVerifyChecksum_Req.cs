/*
 * Checksum verify requests put the id given as i_sSHAType after the "l" of the code. Their content
 * is the subclass's extra bytes followed by the SHA string.
 */
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Checksum
{
    public abstract class CProMsgBaseVerifyChecksum_Req : CProMsgBaseVerify_Req
    {
        #region Construction/Destruction

        #region works

        protected CProMsgBaseVerifyChecksum_Req(string i_sSHAType, string i_sSHA)
            : base(i_sSHAType)
        {
            m_sSHA = i_sSHA;
        }
        #endregion

        #endregion

        #region members

        private readonly string m_sSHA;
        #endregion

        #region properties

        public string p_sSHA
        {
            get
            {
                return m_sSHA;
            }
        }

        #endregion


        /// <summary>
        /// The extra bytes must come before the SHA string; a null SHA adds nothing.
        /// </summary>
        protected override void ComposeFrame_Content()
        {
            ComposeFrame_Additional();
            AddNextBytes(m_sSHA);
        }

        protected abstract void ComposeFrame_Additional();

    }
}
