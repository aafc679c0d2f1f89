namespace Telviro.Interfaces.Common.Components.Messages
{
    /// <summary>
    /// The user's answer to a message or a dialog window.
    /// </summary>
    public enum EMessageResponse
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
