/*
 * Verifies the "Vat" property with a decimal sent as text using a comma, so 23m is sent as "Vat",
 * '\n', "23" and 0.08m as "0,08".
 */
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public class CProMsgVerifyVat_Req : CProMsgBaseVerify_Decimal_Req
    {
        #region Construction/Destruction

        #region works

        public CProMsgVerifyVat_Req(decimal i_dVatValue)
            : base("Vat", i_dVatValue)
        {
        }
        #endregion

        #endregion

        #region properties

        public decimal p_dVatValue
        {
            get
            {
                return p_dValue;
            }
        }

        #endregion

    }
}
