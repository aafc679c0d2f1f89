/*
 * Width contract for column styles, with a stored original width and an auto-resize flag.
 */
namespace Telviro.Common.CommonControls.Controls
{
    public interface IDataGridAutoResizableColumnStyle
    {
        int Width { get; set; }

        int p_nOriginalWidth { get; set; }

        bool p_bWidthAutoResize { get; set; }

    }
}
