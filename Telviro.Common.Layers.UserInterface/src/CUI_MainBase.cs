/*
 * UI object for the application's main window. BeforeRun runs the same pre-show check as
 * ShowInternal without showing anything, and derived classes can accept a failed check through
 * AfterBeforeRunFailure. When the form closes, the close reason reported by the form decides
 * whether p_bUserLogOut is set, and callers can read that flag after the window is gone.
 */
namespace Telviro.Common.Layers.UserInterface.BaseForm
{
    using System.Windows.Forms;
    using Telviro.Common.Base.CoreUtils;
    using Telviro.Interfaces.Common.Components.Messages;
    using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

    public class CUI_MainBase : CUI_Base
    {
        // ************************************************************************************
        #region Pola)

        private bool m_bUserLogOut;
        #endregion //Pola)

        // ************************************************************************************
        #region Konstruktor)
        protected CUI_MainBase(
            IParentFormContextBase i_oParentContext,
            string i_sModuleCode
            )
            : base(i_oParentContext, i_sModuleCode)
        {
        }
        #endregion Konstruktor
        // ************************************************************************************
        #region Metody)
        public bool BeforeRun()
        {
            EMessageResponse eResponse;
            // A passing check returns true at once; only a failure reaches AfterBeforeRunFailure,
            // carrying the response BeforeShow produced.
            if (BeforeShow(out eResponse))
            {
                return true;
            }
            return AfterBeforeRunFailure(eResponse);
        }
        #endregion Metody
        // ************************************************************************************
        #region Właściowości)
        public Form p_oForm
        {
            get
            {
                // The registered form, or null with an assertion if none has been registered yet.
                return GetForm();
            }
        }

        public bool p_bUserLogOut
        {
            get
            {
                return this.m_bUserLogOut;
            }
        }
        #endregion Właściwości
        // ************************************************************************************
        #region Funkcje wirtualne do nadpisania w ew potomnych
        protected virtual bool AfterBeforeRunFailure(EMessageResponse i_eResponse)
        {
            // By default a failed check stays a failure; overrides may return true to continue
            // anyway.
            return false;
        }
        #endregion //Funkcje wirtualne do nadpisania w ew potomnych
        // ************************************************************************************
        #region Funkcje do przeimplementowania
        protected override void OnFormClosedNotification()
        {
            // The base handler runs first, then the close reason is evaluated.
            base.OnFormClosedNotification();
            HandleWindowCloseReason();
        }
        #endregion Funkcje do przeimplementowania
        // ************************************************************************************
        #region Funkcje pomocnicze
        private void HandleWindowCloseReason()
        {
            CUfxAssert.IsNotNull(this.p_oFormUIG);
            // Two reasons are handled: application exit leaves the flag false, and user logout
            // sets it. Any other value asserts and changes nothing.
            CUIG_BaseForm.EWindowCloseReason eCloseReason = this.p_oFormUIG.GetWindowCloseReason_Internal();
            switch (eCloseReason)
            {
                case CUIG_BaseForm.EWindowCloseReason.eAppExit:
                    break;
                case CUIG_BaseForm.EWindowCloseReason.eUserLogOut:
                    SetUserLogOut();
                    break;
                default:
                    CUfxAssert.Impossible("Niemożliwy warunek switch(eCloseReason) z wartością({0})", eCloseReason.ToString());
                    break;
            }
        }

        /// <summary>
        /// The flag is never cleared, so once set it stays true for this instance.
        /// </summary>
        private void SetUserLogOut()
        {
            // Ustaw flagę wylogowania
            m_bUserLogOut = true;
        }
        #endregion Funkcje pomocnicze

        // ------------------------------------------------------------------------------------
    }
}
