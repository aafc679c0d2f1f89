namespace Telviro.Common.CommonControls
{
    /// <summary>
    /// Enums shared by the extended controls.
    /// </summary>
    public abstract class CControlsExEnum
    {
        /// <summary>
        /// Kind of value a combo box edits.
        /// </summary>
        public enum EFieldType
        {
            eText,
            eDate
        }

        /// <summary>
        /// Who binds a control to its data.
        /// </summary>
        public enum EBindingType
        {
            eFramework
        }

        /// <summary>
        /// Whether a control is bound to the DataTable of its table or to a DataView of it.
        /// </summary>
        public enum EBindingDataSourceType
        {
            eTable,
            eView
        }

        /// <summary>
        /// Column-style settings that can be changed for a time.
        /// </summary>
        public enum EColumnStyleElementTempChangeable
        {
            eReadOnly,
            eDictionaryObligatory
        }

        /// <summary>
        /// How an image column draws its image: at its own size, or stretched over the cell.
        /// </summary>
        public enum EDataGridImageColumnDrawOption
        {
            eNoResize,
            eStretch
        }

        /// <summary>
        /// Sorting of a data grid: off, on, or only in the view (the table keeps its order).
        /// </summary>
        public enum EDataGridSortMode
        {
            eDisabled,
            eEnabled,
            eViewOnly
        }
    }
}
