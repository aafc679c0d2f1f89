namespace Telviro.Common.CommonControls.Base
{
    /// <summary>
    /// Control that validates its value.
    /// </summary>
    public interface IValidableControl
    {
    }
}
