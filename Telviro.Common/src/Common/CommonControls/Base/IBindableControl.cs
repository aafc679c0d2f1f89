namespace Telviro.Common.CommonControls.Base
{
    /// <summary>
    /// Control bound to a data source.
    /// </summary>
    public interface IBindableControl
    {
    }
}
