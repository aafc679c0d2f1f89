/*
 * Builds the checksum verify request. The SHA type's enum value, cast to a char, becomes the id
 * after "l". The content is '\n', the DES_SHA string, '\n' and then the SHA string, and the reply
 * must be a one-byte status.
 */
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Checksum
{
    public class CProMsgVerifyChecksum_Req : CProMsgBaseVerifyChecksum_Req
    {
        #region Construction/Destruction

        #region works

        /// <summary>
        /// The cast uses the enum's numeric value as a character code, so the character sent is
        /// whatever code the enum value holds.
        /// </summary>
        public CProMsgVerifyChecksum_Req(CDefs_EjCommon.ESHAType i_eSHAType, string i_sDES_SHA, string i_sSHA)
            : base(((char)i_eSHAType).ToString(), i_sSHA)
        {
            m_eShaType = i_eSHAType;
            m_sDES_SHA = i_sDES_SHA;
        }
        #endregion

        #endregion

        #region members

        private readonly CDefs_EjCommon.ESHAType m_eShaType;
        private readonly string m_sDES_SHA;
        #endregion

        #region properties

        public CDefs_EjCommon.ESHAType p_eShaType
        {
            get
            {
                return m_eShaType;
            }
        }

        public string p_sDES_SHA
        {
            get
            {
                return m_sDES_SHA;
            }
        }
        #endregion

        protected override void ComposeFrame_Additional()
        {
            AddNextByte((byte)'\n');
            AddNextBytes(m_sDES_SHA);
            AddNextByte((byte)'\n');
        }

        /// <summary>
        /// Null bytes give null, so CreateResponse reports no reply yet instead of building a
        /// failed status.
        /// </summary>
        protected override CProMsgBase_Resp CreateResponseInternal(CProtocolBytesList i_lstResponseBytes)
        {
            if (i_lstResponseBytes == null)
            {
                return null;
            }
            return new CProMsgBaseStatus_Resp(p_sMessageCode, i_lstResponseBytes);
        }
    }
}
