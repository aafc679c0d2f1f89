/*
 * Verifies the "PrnoutNr" property. The number is sent as text, so printout 15 gives the content
 * "PrnoutNr", '\n', "15" inside the "lb" frame, and the printer answers with one status byte.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public class CProMsgVerifyPrintoutNr_Req : CProMsgBaseVerify_Int_Req
    {
        #region Construction/Destruction

        #region works

        public CProMsgVerifyPrintoutNr_Req(int i_nPrintoutNr)
            : base("PrnoutNr", i_nPrintoutNr)
        {
        }
        #endregion

        #endregion

        #region properties

        public int p_nPrintoutNr
        {
            get
            {
                return p_nValue;
            }
        }

        #endregion

        #region implementation

        #region def's

        #endregion

        #endregion

    }
}
