namespace Telviro.Common.Layers.UserInterface.BaseForm
{
    using System.Windows.Forms;

    using Telviro.Common.Base.CoreUtils;
    using Telviro.Interfaces.Common.Components.Messages;

    public partial class CUI_Base
    {
        // ************************************************************************************
        #region Pokazywanie okna)
        /// <summary>
        /// Decides whether the window may be shown. The base always allows it.
        /// </summary>
        protected virtual bool BeforeShow(out EMessageResponse o_eResponse)
        {
            o_eResponse = EMessageResponse.OK;
            return true;
        }

        /// <summary>
        /// Shows the registered form: an MDI child gets a free start position, a dialog is shown
        /// modally over the parent form and, unless told otherwise, disposed when it ends.
        /// </summary>
        private void DoShow(bool i_bShowDialog, out EMessageResponse o_eResponse)
        {
            CUIG_BaseForm oForm = p_oFormUIG;
            CUfxAssert.IsNotNull(oForm);

            if (p_bSetStartupPositionForMDIChild && CheckIfWindowIsMDIContainer(oForm.MdiParent))
            {
                SetStartupPositionForMDIChild(oForm);
            }
            if (sp_bMaximizeWindows)
            {
                oForm.WindowState = FormWindowState.Maximized;
            }

            if (!i_bShowDialog)
            {
                oForm.Show();
                o_eResponse = EMessageResponse.OK;
                return;
            }

            DialogResult eResult = oForm.ShowDialog(GetParentForm());
            switch (eResult)
            {
                case DialogResult.OK:
                    o_eResponse = EMessageResponse.OK;
                    break;
                case DialogResult.Yes:
                    o_eResponse = EMessageResponse.Yes;
                    break;
                case DialogResult.No:
                    o_eResponse = EMessageResponse.No;
                    break;
                default:
                    o_eResponse = EMessageResponse.Cancel;
                    break;
            }
            if (m_bDisposeAfterShowDialogEnds)
            {
                oForm.Dispose();
            }
        }
        #endregion // Pokazywanie okna)
    }
}
