namespace Telviro.Common.CommonControls.Base
{
    /// <summary>
    /// Base of the objects that show validation errors to the user.
    /// </summary>
    public abstract class CErrorProviderBase
    {
    }
}
