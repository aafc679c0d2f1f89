/*
 * UI object for ordinary, non-main windows that implements IUI_Form. Registering the form hides it
 * from the taskbar and, when the parent context reports an MDI parent, attaches it as an MDI child
 * of the nearest MDI container up the parent chain. Show and ShowDialog both go through
 * ShowInternal, modeless and modal respectively. Input and output data are relayed to and from the
 * registered form. When the form closes, the parent context is told which child closed.
 */
namespace Telviro.Common.Layers.UserInterface.BaseForm
{
    using System.Windows.Forms;

    using Telviro.Common.Base.CoreUtils;
    using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
    using Telviro.Interfaces.Common.Components.Messages;
    using Telviro.Interfaces.Common.Layers.UserInterface.BaseForm;
    using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

    public class CUI_FormBase : CUI_Base
        , IUI_Form
    {
        // ************************************************************************************
        #region Konstruktor)
        protected CUI_FormBase(
            IParentFormContextBase i_oParent,
            string i_sModuleCode
            )
            : base(i_oParent, i_sModuleCode)
        {
        }

        /// <summary>
        /// Registruje formularz. Będzie wywołane z formularza zastępującego gołego formularza.
        /// </summary>
        protected new void Ctor_RegisterForm(CUIG_BaseForm i_oForm)
        {
            // Base registration must run first, because GetForm and the close callback rely on the
            // form already being stored.
            base.Ctor_RegisterForm(i_oForm);

            Form oForm = GetForm();
            oForm.ShowInTaskbar = false;

            if (p_oParentContextInternal.p_bParentIsMDI)
            {
                Form frmParent = GetParentForm();
                if (frmParent == null)
                {
                    // With no parent form, the window stays a normal top-level form.
                    return;
                }
                // Walks up the ParentForm links from the parent form until one is an MDI
                // container. Reaching the top without one asserts and leaves the form without an
                // MDI parent.
                while (!frmParent.IsMdiContainer)
                {
                    frmParent = frmParent.ParentForm;
                    if (frmParent == null)
                    {
                        CUfxAssert.Impossible("Żadne okno nie jest kontenerem MDI");
                        return;
                    }
                }
                oForm.MdiParent = frmParent;
            }
        }
        #endregion Konstruktor
        // ************************************************************************************

        #region Publiczne tylko dla Wizarda)

        // ----------------
        public virtual void SetInputData(object i_oInputData)
        {
            // Input data goes straight to the registered form, which must already be registered.
            this.p_oFormUIG.SetInputData(i_oInputData);
        }
        // ----------------
        public virtual object GetOutputData()
        {
            return this.p_oFormUIG.p_oOutputData;
        }
        // ----------------
        #endregion // Publiczne tylko dla Wizarda


        // ************************************************************************************
        #region Metody)
        
        /// <summary>
        /// Ponieważ sama klasa umożliwia dostęp do własności IUI_Form, zatem drugi raz ich nie definiujemy, tylko zbliżami z IUI_Form.
        /// Mamy w ten sposób niejako wielodziedzczenie (poprzez tę interface)
        /// </summary>

        public bool Show()
        {
            EMessageResponse eResponse;
            // Modeless: the result tells whether the window was shown, and the response is
            // discarded.
            return ShowInternal(false, out eResponse);
        }

        // ----------------
        public EMessageResponse ShowDialog()
        {
            EMessageResponse eResponse;
            // Modal: the shown or not-shown flag is discarded, so a failed pre-show check shows up
            // only through the response BeforeShow produced.
            ShowInternal(true, out eResponse);
            return eResponse;
        }
        #endregion Metody)
        // ************************************************************************************
        #region Metody
        protected override void OnFormClosedNotification()
        {
            IParentFormContext_Ufx oParentContext = this.p_oParentContextInternal as IParentFormContext_Ufx;
            CUfxAssert.IsNotNull(oParentContext);
            if (oParentContext != null)
            {
                // When the context is a CParentFormContext, this reaches the parent's core and
                // then the parent form's ChildFormClosed.
                oParentContext.ChildFormClosed(this);
            }
        }
        #endregion Metody
        // ************************************************************************************
    }
}
