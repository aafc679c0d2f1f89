namespace Telviro.Common.CommonControls.Base
{
    using Telviro.Interfaces.Common.Components.Messages;

    /// <summary>
    /// Common contract of the controls: name, value of an element, message channel.
    /// </summary>
    public interface ICommonControl
    {
        string p_sName { get; }

        object GetValue(string i_sElementId);

        void RegisterMessgageChannel(IMessageChannel i_oMessageChannel);
    }
}
