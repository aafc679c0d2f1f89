namespace Telviro.Common.AppFramework.Applications
{
    /// <summary>
    /// Result of an application run: the result code and whether it was already shown to the user.
    /// </summary>
    public class CAppResult
    {
        #region Konstruktor

        public CAppResult(int i_nResultCode)
            : this(i_nResultCode, false)
        {
        }

        public CAppResult(int i_nResultCode, bool i_bDisplayed)
        {
            p_nResultCode = i_nResultCode;
            p_bDisplayed = i_bDisplayed;
        }

        #endregion Konstruktor

        #region Właściwości

        public int p_nResultCode { get; private set; }

        public bool p_bDisplayed { get; private set; }

        #endregion Właściwości
    }
}
