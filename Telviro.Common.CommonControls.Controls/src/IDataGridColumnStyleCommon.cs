using System.Windows.Forms;
using System.Data;

using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Full contract a grid column style has to meet: it combines the dictionary, validation,
    /// binding and attribute-configuration interfaces.
    /// </summary>
    public interface IDataGridColumnStyleCommon
        : IDataGridAutoResizableColumnStyle, IDictionaryControl, IDependencyCleanableControl, ICommonControl, IDictionaryCoreControl, ITextField, IConfigurableControl, IFieldsConfigurableControl, IValidableControl, IBindableControl, IVSFieldControl, IAtrribConfigurableControl, ITempChangeableColumnStyleElement
    {
        #region Public vars

        string MappingName { get; set; }

        string HeaderText { get; set; }

        string NullText { get; set; }

        bool Visible { get; set; }

        HorizontalAlignment Alignment { get; set; }

        /// <summary>
        /// Für ReadOnly nur stimmte Zeilen entsprechend ihrem DataRowState anzuzeigen
        /// </summary>
        System.Data.DataRowState p_eReadOnlyFilter_RowState { get; set; }

        #endregion Public vars

        #region Public methods

        #region Attrib Driven Control
        /// <summary>
        /// The ColumnAttribContainer contains the configuration values for
        /// this DataGrid.
        /// </summary>
        /// <returns></returns>
        CControlAttribContainer GetAttribContainer();

        /// <summary>
        /// The ColumnAttribContainer contains the configuration values for
        /// this DataGrid.
        /// </summary>
        void SetAttribContainer(CDataGridColumnAttribContainer i_oAttribContainer);
        #endregion

        #endregion Public methods

        #region Events

        /// <summary>
        /// Optional callback that decides read-only per row and column;
        /// p_delExternalReadOnlyCondition_New below is its event-args form.
        /// </summary>
        DExternalReadOnlyCondition p_delExternalReadOnlyCondition { get; set; }

        DExternalReadOnlyCondition_New p_delExternalReadOnlyCondition_New { get; set; }

        #endregion Events

        #region Properties

        /// <summary>
        /// Mit der Eigenschaft wird die Beschriftung der Button-Textbox (Dictionary-Textbox) festgelegt. 
        /// Standardmäßig ist der Text (abc...)
        /// </summary>
        string p_sButtonLabel { get; set; }

        /// <summary>
        /// Mit der Eigenschaft wird die Breite der Button-Textbox (Dictionary-Textbox) festgelegt.
        /// Standardmäßig beträgt sie 12
        /// </summary>
        int p_nButtonWidth { get; set; }

        /// <summary>
        /// Setzt Read-Only für alles_ausser Dicht-ElemtenID (und Bewegen!!). Direkte (Schreib-) Eingänge nicht (mehr) möglich
        /// </summary>
        bool p_bTextFieldReadOnly { get; set; }
        #endregion Properties

        /// <summary>
        /// Called by the grid when it loses focus.
        /// </summary>
        void OnDataGridLostFocus();
    }
}
