/*
 * Verifies the "Brutto" property by sending the given decimal with a comma separator, so 99.99m is
 * sent as "Brutto", '\n', "99,99".
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public class CProMsgVerifyBrutto_Req : CProMsgBaseVerify_Decimal_Req
    {
        #region Construction/Destruction

        #region works

        public CProMsgVerifyBrutto_Req(decimal i_dBruttoValue)
            : base("Brutto", i_dBruttoValue)
        {
        }

        #endregion

        #endregion

        #region properties

        public decimal p_dBruttoValue
        {
            get
            {
                return p_dValue;
            }
        }
        
        #endregion
    }
}
