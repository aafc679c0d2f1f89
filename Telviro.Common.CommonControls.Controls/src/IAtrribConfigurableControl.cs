using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Indexed access to a control's attributes: the attribute type alone, the type within a mode,
    /// or the type within a mode of a named inner control.
    /// </summary>
    public interface IAtrribConfigurableControl
    {
        /// <summary>
        /// Implements indexed access to the AttribContainer
        /// </summary>
        object this[CControlAttribContainer.EControlAttribType i_eAttribType]
        {
            get;set;
        }

        /// <summary>
        /// Implements indexed access to the AttribContainer
        /// </summary>
        object this[int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType]
        {
            // i_nMode selects the per-mode container the value is read from or written to.
            get;set;
        }

        /// <summary>
        /// Implements indexed access to the AttribContainer
        /// </summary>
        object this[string i_sInnerControl, int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType]
        {
            get;set;
        }

        /// <summary>
        /// Applies the changes maid to the underlying AttribContainer in order to make changes
        /// visible on the screen after calling SetAttribs().
        /// </summary>
        void SetAttribs();  // Pur Virtuelle Function

        /// <summary>
        /// Applies the changes maid to the underlying AttribContainer in order to make changes
        /// visible on the screen after calling SetAttribs(nMode).
        /// </summary>
        void SetAttribs(int i_nMode);
    }
}
