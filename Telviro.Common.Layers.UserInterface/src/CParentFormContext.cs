/*
 * Parent-side context that a child window's UI object uses to reach its parent: it holds the
 * parent's IUI_Core, exposes that core's form as p_oForm and passes child-closed notifications on
 * to the core. The core is set once, either by the three-argument constructor or by calling
 * Ctor_Init after the parameterless constructor.
 */
namespace Telviro.Common.Layers.UserInterface.BaseForm
{
    using System.Windows.Forms;

    using Telviro.Common.Base.CoreUtils;
    using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
    using Telviro.Interfaces.Common.Layers.UserInterface.BaseForm;
    using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

    public class CParentFormContext : CParentFormContextBase,
        IParentFormContext_Ufx
    {
        private IUI_Core m_oUICore;

        public CParentFormContext()
        {
        }

        public CParentFormContext(
           ICommonFormParamsBase i_oCommonFormParams,
          bool i_bParentIsMDI,
          IUI_Core i_oUICore
          )
          : base(i_oCommonFormParams, i_bParentIsMDI)
        {
            this.Ctor_Init(i_oUICore);
        }

        public void Ctor_Init(IUI_Core i_oUICore)
        {
            // The assertion expects that no core has been assigned yet.
            CUfxAssert.IsNull(m_oUICore);
            m_oUICore = i_oUICore;
        }

        public Form p_oForm
        {
            get 
            {
                CUfxAssert.IsNotNull(m_oUICore);
                // With no core registered, the getter returns null instead of dereferencing it.
                if (m_oUICore == null)
                {
                    return null;
                }
                return m_oUICore.GetForm(); 
            }
        }

        public void ChildFormClosed(IUI_Form i_oClosedChild)
        {
            CUfxAssert.IsNotNull(i_oClosedChild);
            // A context without a core drops the notification.
            if (m_oUICore != null)
            {
                m_oUICore.ChildFormClosed(i_oClosedChild);
            }
        }
    }
}
