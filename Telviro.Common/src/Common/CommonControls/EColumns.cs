namespace Telviro.Common.CommonControls
{
    /// <summary>
    /// Columns of the tab-page list of the tab configuration form: the item text holds the
    /// visibility check box, then the page name and its label.
    /// </summary>
    public enum EColumns
    {
        Visibility = 0,
        Name = 1,
        Label = 2
    }
}
