namespace Telviro.Common.Components.Messages
{
    using System;

    using Telviro.Interfaces.Common.Components.Messages;

    /// <summary>
    /// Message channel of an application: questions go to the trace and are answered No. A user
    /// interface derives from it to show them.
    /// </summary>
    public class CMessageChannel : IMessageChannel
    {
        public virtual EMessageResponse ShowMessage(CMessage_Question i_oMessage)
        {
            System.Diagnostics.Trace.WriteLine("MESSAGE: " + i_oMessage.p_sCaption + ": " + i_oMessage.p_sText);
            return EMessageResponse.No;
        }
    }
}
