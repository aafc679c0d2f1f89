namespace Telviro.Common.CommonControls.Base
{
    /// <summary>
    /// Configurable control that holds other configurable controls.
    /// </summary>
    public interface IConfigurableControlContainer
    {
    }
}
