using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    /// <summary>
    /// Sprawdz numer ostatni transakcji parametru RcptNr.
    /// Polecenie służy do sprawdzenie czy ostatnia drukowana transakcja nie pochodzi od innej aplikacji.
    /// </summary>
    public class CProMsgVerifyRcptNr_Req : CProMsgBaseVerify_Int_Req
    {
        #region Construction/Destruction

        #region works

        /// <summary>
        /// Verifies the last receipt number property "RcptNr".
        /// </summary>
        public CProMsgVerifyRcptNr_Req(int i_nRcptNr)
            : base("RcptNr", i_nRcptNr)
        {
        }
        #endregion

        #endregion

        #region properties

        public int p_nRcptNr
        {
            get
            {
                return p_nValue;
            }
        }

        #endregion

    }
}
