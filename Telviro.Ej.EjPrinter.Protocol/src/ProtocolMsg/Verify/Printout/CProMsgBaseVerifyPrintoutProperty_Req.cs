/*
 * Printout property verify requests all use the code "lb". They send the property name, a '\n',
 * and then the value the subclass appends, and each expects a one-byte status reply. For example,
 * the RepNr check of 3 sends ESC, MFB, "lb", "RepNr", '\n', "3", ESC, MFE.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public abstract class CProMsgBaseVerifyPrintoutProperty_Req : CProMsgBaseVerify_Req
    {
        #region Construction/Destruction

        #region works

        protected CProMsgBaseVerifyPrintoutProperty_Req(string i_sPropertyName)
            : base("b")
        {
            m_sPropertyName = i_sPropertyName;
        }

        #endregion

        #endregion

        #region members

        private readonly string m_sPropertyName;
        #endregion

        #region properties

        public string p_sPropertyName
        {
            get
            {
                return m_sPropertyName;
            }
        }

        #endregion

        protected override void ComposeFrame_Content()
        {
            AddNextBytes(m_sPropertyName);
            AddNextByte((byte)'\n');
            ComposeFrame_AddParamValues();
        }

        protected abstract void ComposeFrame_AddParamValues();

        protected override CProMsgBase_Resp CreateResponseInternal(CProtocolBytesList i_lstResponseBytes)
        {
            return new CProMsgBaseStatus_Resp(p_sMessageCode, i_lstResponseBytes);
        }
    }
}
