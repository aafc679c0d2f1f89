/*
 * Shows each question in a modal Yes/No message box, so the user answers it instead of it being
 * traced and answered No.
 */
namespace Telviro.Common.Components.WinFormsCore
{
    using System.Windows.Forms;

    using Telviro.Common.Components.Messages;
    using Telviro.Interfaces.Common.Components.Messages;

    /// <summary>
    /// Message channel that shows each question in a Yes/No message box.
    /// </summary>
    public class CMessageChannel_Win : CMessageChannel
    {
        public override EMessageResponse ShowMessage(CMessage_Question i_oMessage)
        {
            // The text holds any details CMessage_Question_Application appended on a line of their
            // own.
            DialogResult eResult = MessageBox.Show(i_oMessage.p_sText, i_oMessage.p_sCaption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Any result other than Yes maps to No, the base channel's default answer.
            return eResult == DialogResult.Yes ? EMessageResponse.Yes : EMessageResponse.No;
        }
    }
}
