/*
 * Verifies the "RepNr" property with an integer sent as decimal text, so 3 gives "RepNr", '\n',
 * "3", answered by one status byte.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public class CProMsgVerifyRepNr_Req : CProMsgBaseVerify_Int_Req
    {
        #region Construction/Destruction

        #region works

        public CProMsgVerifyRepNr_Req(int i_nRepNr)
            : base("RepNr", i_nRepNr)
        {
        }

        #endregion

        #endregion

        #region properties

        public int p_nRepNr
        {
            get
            {
                return p_nValue;
            }
        }

        #endregion
    }
}
