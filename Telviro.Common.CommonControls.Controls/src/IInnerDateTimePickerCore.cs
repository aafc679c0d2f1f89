using System;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Date editor; with no format set, parsing uses the current UI culture.
    /// </summary>
    internal interface IInnerDateTimePickerCore : IInnerControlCore
    {
        /// <summary>
        /// Sets the date\time format used when parsing/displaying DateTime datatypes.
        /// 
        /// Comments:
        /// If you do not set this property, then the datagrid parses the DateTime datatype using 
        /// the CurrentUICulture.
        /// </summary>
        string p_sDateTimeFormat { get; set; }
    }
}
