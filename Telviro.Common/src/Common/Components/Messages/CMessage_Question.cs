namespace Telviro.Common.Components.Messages
{
    /// <summary>
    /// A question to the user, answered Yes or No.
    /// </summary>
    public class CMessage_Question
    {
        #region Konstruktor

        public CMessage_Question(string i_sCaption, string i_sText)
        {
            p_sCaption = i_sCaption;
            p_sText = i_sText;
        }

        #endregion Konstruktor

        #region Właściwości

        public string p_sCaption { get; private set; }

        public string p_sText { get; private set; }

        #endregion Właściwości
    }
}
