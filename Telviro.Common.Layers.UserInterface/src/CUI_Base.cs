/*
 * Shared base for window UI objects. It keeps the parent context given at construction, takes the
 * window id from that context's common form parameters, and exposes the parent context and the
 * parent form to subclasses. ShowInternal runs the pre-show check and then the show step, either
 * modal or modeless. The static helpers work out a cascading start position for a new MDI child
 * and test whether a form is an MDI container. sp_bMaximizeWindows is a static flag shared by
 * every instance.
 */
namespace Telviro.Common.Layers.UserInterface.BaseForm
{
    using System.Windows.Forms;

    using Telviro.Common.Base.CoreUtils;
    using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
    using Telviro.Interfaces.Common.Components.Messages;
    using Telviro.Interfaces.Common.Layers.UserInterface.BaseForm;
    using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

    public partial class CUI_Base : CUI_Core
    {
        // ************************************************************************************
        #region Pola)
        /// <summary>
        /// Kontekst określający sposób startu okna, zamykania okna, uzyskiwania danych (input i output) itd.
        /// </summary>
        private readonly IParentFormContext m_oParentContext;

        /// <summary>
        /// Wszystkie podwładne okna na potrzeby działania w systemie Wizard produkują jawnie lub niejawnie
        /// zmienną:
        ///     m_bDisposeAfterShowDialogEnds
        ///  Podstawowym zadaniem tej zmiennej jest odróżnić okna, które w momencie
        ///  zamykania się winny wykonywać Dispose (są zatem włączeniami do oryginalnego
        ///  projektu) od tych, które to zasadniczo dodał WizardTool a zatem nie należy 
        ///  w ich trakcie wykonywać procesu Dispose ponieważ prowadzi to do błędu wykonania.
        /// </summary>
        private bool m_bDisposeAfterShowDialogEnds = true;

        /// <summary>
        /// Używana jest do określania czy pokazywane okno ma być pokazane w trybie max.
        /// </summary>
        public static bool sp_bMaximizeWindows;
        #endregion // Pola)

        // ************************************************************************************
        #region Konstruktor)
        protected CUI_Base(
            IParentFormContextBase i_oParentContext,
            string i_sModuleCode
            )
            : base(i_sModuleCode)
        {
            CUfxAssert.IsNotNull(i_oParentContext);

            // The argument is typed as the base interface, but the full IParentFormContext is
            // required. If the cast fails, the assertion reports it and construction ends early,
            // leaving m_oParentContext null and the window id at the -1 default from CUI_Core.
            m_oParentContext = i_oParentContext as IParentFormContext;
            if (m_oParentContext == null)
            {
                CUfxAssert.Impossible("i_oParentContext as IParentFormContext == null");
                return;
            }

            // Only parameters implementing ICommonFormParams_BaseForm_Ufx supply an id; with any
            // other parameter type the id stays -1.
            ICommonFormParams_BaseForm_Ufx oCommonFormParams = m_oParentContext.p_oCommonFormParams as ICommonFormParams_BaseForm_Ufx;
            CUfxAssert.IsNotNull(oCommonFormParams);
            if (oCommonFormParams != null)
            {
                Ctor_SetUIId(oCommonFormParams.GetId());
            }
        }

        /// <summary>
        /// Called from a subclass constructor to replace the default of true.
        /// </summary>
        protected void Ctor_DisposeAfterShowDialogEnds(bool i_bValue)
        {
            m_bDisposeAfterShowDialogEnds = i_bValue;
        }
        #endregion // Konstruktor)
        // ************************************************************************************
        #region Właściwości)
        /// <summary>
        /// Właściwość używana przez funkcję ShowInternal(..);
        /// </summary>
        protected virtual bool p_bSetStartupPositionForMDIChild
        {
            // Returns true here; derived classes may override it to return false.
            get { return true; }
        }
        #endregion // Własciwości


        // ************************************************************************************
        #region Metody)

        protected bool ShowInternal(
            bool i_bShowDialog,
            out EMessageResponse o_eResponse
            )
        {
            // If BeforeShow returns false, the window is not shown, false is returned and
            // o_eResponse holds whatever BeforeShow set. DoShow runs only after a successful
            // check.
            if (!BeforeShow(out o_eResponse))
            {
                return false;
            }

            // The response from DoShow is passed out unchanged, and the method returns true
            // whatever that response is.
            DoShow(i_bShowDialog, out o_eResponse);
            return true;
        }

        // ----------------
        internal protected Form GetParentForm()
        {
            CUfxAssert.IsNotNull(m_oParentContext);
            // Only the Ufx variant of the context exposes p_oForm. With any other context type
            // this asserts and returns null, and a CParentFormContext holding no core also yields
            // null.
            IParentFormContext_Ufx oParentContext = m_oParentContext as IParentFormContext_Ufx;
            if (oParentContext == null)
            {
                CUfxAssert.IsNotNull(oParentContext, "m_oParentContext as IParentFormContext_Ufx");
                return null;
            }
            return oParentContext.p_oForm;
        }
        // ----------------

        protected IParentFormContext p_oParentContext
        {
            get { return m_oParentContext; }
        }

        internal IParentFormContext p_oParentContextInternal
        {
            get { return m_oParentContext; }
        }
        #endregion // Metody)
        // ************************************************************************************
        #region Metody pomocnicze)

        private static void SetStartupPositionForMDIChild(
             CUIG_BaseForm i_oFormUIG
             )
        {
            CUfxAssert.IsNotNull(i_oFormUIG);

            // The candidate starts at (1,1) and moves diagonally by caption height plus 5 pixels
            // until no existing MDI child sits exactly there. With a caption height of 23 the step
            // is 28, so if children occupy (1,1) and (29,29), the new window gets (57,57).
            int nStartupPositionX = 1;
            int nStartupPositionY = 1;
            int deltaX = System.Windows.Forms.SystemInformation.CaptionHeight + 5;
            int deltaY = System.Windows.Forms.SystemInformation.CaptionHeight + 5;

            bool bIsIntersection;
            do
            {
                bIsIntersection = false;

                // The child list is read again and fully rescanned after every move, because
                // another child may already sit at the new candidate. Only exact location matches
                // count, not overlapping rectangles.
                System.Windows.Forms.Form[] aMdiChildren = i_oFormUIG.ParentForm.MdiChildren;
                for (int i = 0; i < aMdiChildren.Length; i++)
                {
                    System.Windows.Forms.Form frm = aMdiChildren[i];

                    System.Drawing.Point vPos = frm.Location;
                    bIsIntersection = vPos.X == nStartupPositionX && vPos.Y == nStartupPositionY;
                    if (bIsIntersection)
                    {
                        bIsIntersection = true;
                        break;
                    }
                }
                if (bIsIntersection)
                {
                    nStartupPositionX += deltaX;
                    nStartupPositionY += deltaY;
                }
            } while (bIsIntersection);

            // The method only writes these two fields on the form and does not move any window
            // itself.
            i_oFormUIG.m_nStartupPositionX = nStartupPositionX;
            i_oFormUIG.m_nStartupPositionY = nStartupPositionY;
        }




        private static bool CheckIfWindowIsMDIContainer(
            System.Windows.Forms.Form i_oForm
            )
        {
            // A null form counts as not being an MDI container instead of throwing.
            if (i_oForm == null)
            {
                return false;
            }
            return i_oForm.IsMdiContainer;
        }

        #endregion Metody pomocnicze

        // ------------------------------------------------------------------------------------
    }
}
