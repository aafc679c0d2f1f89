/*
 * Table code and field code of a control, both read-write strings.
 */
namespace Telviro.Common.CommonControls.Controls
{
    public interface IVSFieldControl
    {
        string p_sTableCode { get; set; }

        string p_sFieldCode { get; set; }
    }
}
