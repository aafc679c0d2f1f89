/*
 * Sends an integer property value as its decimal text after the property name and '\n'.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public abstract class CProMsgBaseVerify_Int_Req : CProMsgBaseVerifyPrintoutProperty_Req
    {
        #region Construction/Destruction

        #region works

        protected CProMsgBaseVerify_Int_Req(string i_sPropertyName, int i_nValue)
            : base(i_sPropertyName)
        {
            m_nValue = i_nValue;
        }
        #endregion

        #endregion

        #region members

        private readonly int m_nValue;
        #endregion

        #region properties

        #region protected

        protected int p_nValue
        {
            get
            {
                return m_nValue;
            }
        }

        #endregion
        #endregion

        protected override void ComposeFrame_AddParamValues()
        {
            // ToString uses the current culture, so 1234 is sent as "1234" with no group
            // separators, while the sign of a negative value follows that culture.
            AddNextBytes(m_nValue.ToString());
        }

    }
}
