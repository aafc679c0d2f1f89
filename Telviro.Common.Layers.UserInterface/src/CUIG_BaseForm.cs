namespace Telviro.Common.Layers.UserInterface.BaseForm
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Telviro.Common.Base.CoreUtils;
    using Telviro.Common.Base.Utils;
    using Telviro.Common.Components.WinFormsCore;
    using Telviro.Interfaces.Common.Components.Messages;
    using Telviro.Interfaces.Common.Layers.UserInterface.BaseForm;

    /// <summary>
    /// Form half of a UI-layer window. Its CUI_Core registers it once with a callback that is called
    /// when the form has closed. It takes input data, gives output data, keeps its close reason and
    /// places itself at the MDI start position its CUI_Base computed.
    /// </summary>
    public class CUIG_BaseForm : CFormCore
    {
        // ************************************************************************************
        #region Typy)
        public enum EWindowCloseReason
        {
            eAppExit,
            eUserLogOut
        }
        #endregion // Typy)

        // ************************************************************************************
        #region Pola)
        /// <summary>
        /// Start position of an MDI child; -1 while none was computed.
        /// </summary>
        internal int m_nStartupPositionX = -1;
        internal int m_nStartupPositionY = -1;

        private IUI_Core m_oUI;

        private Action m_delFormClosedNotification;

        private EWindowCloseReason m_eWindowCloseReason = EWindowCloseReason.eAppExit;
        #endregion // Pola)

        // ************************************************************************************
        #region Konstruktor)
        public CUIG_BaseForm()
        {
        }

        public CUIG_BaseForm(IExceptionFilter i_oExceptionFilter, IMessageChannel i_oMessageChannel)
            : base(i_oExceptionFilter, i_oMessageChannel)
        {
        }

        /// <summary>
        /// Called once by the owning CUI_Core.
        /// </summary>
        internal void Ctor_RegisterOwnUI(IUI_Core i_oUI, Action i_delFormClosedNotification)
        {
            CUfxAssert.IsFirstAssignment_NotNull(m_oUI, i_oUI);
            m_oUI = i_oUI;
            m_delFormClosedNotification = i_delFormClosedNotification;
        }
        #endregion // Konstruktor)

        // ************************************************************************************
        #region Właściwości)
        protected object p_oInputData { get; private set; }

        public object p_oOutputData { get; protected set; }

        /// <summary>
        /// Why the window closed: eAppExit unless the form says the user logged out.
        /// </summary>
        protected EWindowCloseReason p_eWindowCloseReason
        {
            get { return m_eWindowCloseReason; }
            set { m_eWindowCloseReason = value; }
        }
        #endregion // Właściwości)

        // ************************************************************************************
        #region Metody)
        public virtual void SetInputData(object i_oInputData)
        {
            p_oInputData = i_oInputData;
        }

        /// <summary>
        /// Told when a child window of this window has closed.
        /// </summary>
        public virtual void ChildFormClosed(IUI_Form i_oClosedChild)
        {
        }

        internal EWindowCloseReason GetWindowCloseReason_Internal()
        {
            return m_eWindowCloseReason;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (m_nStartupPositionX >= 0 && m_nStartupPositionY >= 0)
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(m_nStartupPositionX, m_nStartupPositionY);
            }
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (m_delFormClosedNotification != null)
            {
                m_delFormClosedNotification();
            }
        }
        #endregion // Metody)
    }
}
