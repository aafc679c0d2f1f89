/*
 * Core UI object paired with one CUIG_BaseForm. It stores the module code given at construction
 * and a window id that stays -1 until Ctor_SetUIId is called. Ctor_RegisterForm binds the form
 * once and hands the form a back-reference plus a close callback. When the form closes,
 * FormClosedNotification runs and dispatches to the overridable OnFormClosedNotification. Before
 * registration, the name and form accessors assert and return null, and the form must be
 * registered before ChildFormClosed is called, since that method dereferences it.
 */
namespace Telviro.Common.Layers.UserInterface.BaseForm
{
    using System.Windows.Forms;

    using Telviro.Common.Base.CoreUtils;
    using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
    using Telviro.Interfaces.Common.Layers.UserInterface.BaseForm;
    using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

    public class CUI_Core : IUI_Core
    {

        // ************************************************************************************
        #region Pola)

        private CUIG_BaseForm m_oFormUIG;

        private readonly string m_sModuleCode; // Kod modułu

        private int m_nUIId = -1; // Id okna
        #endregion // Pola)
        // ************************************************************************************
        #region Konstruktor)
        protected CUI_Core(string i_sModuleCode)
        {
            m_sModuleCode = i_sModuleCode;
        }

        public void Ctor_SetUIId(int i_nUIId)
        {
            m_nUIId = i_nUIId;
        }

        protected void Ctor_RegisterForm(CUIG_BaseForm i_oFormUIG)
        {
            // The assertion expects this to be the first and only registration, with a non-null
            // form.
            CUfxAssert.IsFirstAssignment_NotNull(m_oFormUIG, i_oFormUIG);
            m_oFormUIG = i_oFormUIG;
            // The form receives this core and the private FormClosedNotification as its close
            // callback; derived classes react to closing by overriding OnFormClosedNotification.
            m_oFormUIG.Ctor_RegisterOwnUI(this, FormClosedNotification);
        }
        #endregion // Konstruktor)
        // ************************************************************************************
        #region Właściwości)
        public string p_sFormName
        {
            get
            {
                CUfxAssert.IsNotNull(m_oFormUIG);
                // Before registration the name comes back null rather than raising an exception.
                if (m_oFormUIG == null)
                {
                    return null;
                }
                return m_oFormUIG.Name;
            }
        }

        public string p_sModuleCode
        {
            get { return m_sModuleCode; }
        }

        /// <summary>
        /// Id okna.
        /// </summary>
        public int p_nUIId
        {
            get
            {
                return m_nUIId;
            }
        }

        /// <summary>
        /// Zarejestrowany formularz.
        /// </summary>
        protected internal CUIG_BaseForm p_oFormUIG
        {
            get
            {
                CUfxAssert.IsNotNull(m_oFormUIG);
                return m_oFormUIG;
            }
        }
        #endregion // Właściwości)

        // ************************************************************************************

        #region Metody)
        // ------------------------------------------------------------------------------------
        #region Metody do wywoływania z gołego formularza)

        /// <summary>
        /// Dostęp do zarejestrowanego formularza.
        /// </summary>
        public Form GetForm()
        {
            CUfxAssert.IsNotNull(m_oFormUIG);
            // The registered CUIG_BaseForm is returned as a plain Form, or null before
            // registration.
            return m_oFormUIG;
        }
        #endregion // Metody do wywoływania z gołego formularza


        // ----------------
        #region Inne)
        /// <summary>
        /// Przekazuje do formularza informację o zamknięciu okna dziecka.
        /// </summary>
        public void ChildFormClosed(
            IUI_Form i_oClosedChild
            )
        {
            CUfxAssert.IsNotNull(i_oClosedChild);
            CUfxAssert.IsNotNull(m_oFormUIG);

            // The notification is passed on to the registered form, so registration must already
            // have happened.
            m_oFormUIG.ChildFormClosed(i_oClosedChild);
        }

        #endregion Inne
        // ------------------------------------------------------------------------------------
        #endregion //Metody)

        // ************************************************************************************
        #region Metody wirtualne do implementowania w klasach dziedziczących)

        protected virtual void OnFormClosedNotification()
        {
        }

        private void FormClosedNotification()
        {
            OnFormClosedNotification();
        }
        #endregion Metody wirtualne do implementowania w klasach dziedziczących
        // ************************************************************************************
    }
}
