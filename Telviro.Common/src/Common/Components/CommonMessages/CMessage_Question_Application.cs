namespace Telviro.Common.Components.CommonMessages
{
    using Telviro.Common.Components.Messages;

    /// <summary>
    /// A question of the application to the user. Details, when given, follow the text on a
    /// line of their own.
    /// </summary>
    public class CMessage_Question_Application : CMessage_Question
    {
        public CMessage_Question_Application(string i_sCaption, string i_sText, string i_sDetails, bool i_bWarning)
            : base(i_sCaption, string.IsNullOrEmpty(i_sDetails) ? i_sText : i_sText + System.Environment.NewLine + i_sDetails)
        {
            p_bWarning = i_bWarning;
        }

        /// <summary>
        /// True: the question warns of a fault rather than asks for a choice.
        /// </summary>
        public bool p_bWarning { get; private set; }
    }
}
