namespace Telviro.Common.Components.CommonMessages
{
    /// <summary>
    /// The question asked when entered data is invalid: Yes keeps the input for correction, No
    /// drops it.
    /// </summary>
    public class CMessage_Question_InvalidData : CMessage_Question_Application
    {
        public const string def_sCaption = "Invalid data";

        public CMessage_Question_InvalidData(string i_sText, bool i_bWarning)
            : base(def_sCaption, i_sText, null, i_bWarning)
        {
        }
    }
}
