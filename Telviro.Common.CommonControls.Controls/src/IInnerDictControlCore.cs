/*
 * Inner dictionary control contract that exposes only an element id.
 */
namespace Telviro.Common.CommonControls.Controls
{
    internal interface IInnerDictControlCore
    {
        #region public properties

        string p_sElementId { get; set; }

        #endregion public properties
    }
}
