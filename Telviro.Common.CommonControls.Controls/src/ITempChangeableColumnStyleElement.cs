/*
 * Column style element contract that holds only a settable ReadOnly flag.
 */
namespace Telviro.Common.CommonControls.Controls
{
    public interface ITempChangeableColumnStyleElement
    {
        bool ReadOnly { get; set; }

    }
}
