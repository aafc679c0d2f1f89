namespace Telviro.Interfaces.Common.Components.Messages
{
    using Telviro.Common.Components.Messages;

    /// <summary>
    /// Channel that shows messages to the user and returns the answer.
    /// </summary>
    public interface IMessageChannel
    {
        EMessageResponse ShowMessage(CMessage_Question i_oMessage);
    }
}
