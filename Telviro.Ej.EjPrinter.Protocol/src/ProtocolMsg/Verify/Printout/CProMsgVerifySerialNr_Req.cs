/*
 * Verifies the "SerialNr" property by sending the given serial text after the name and '\n'.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public class CProMsgVerifySerialNr_Req : CProMsgBaseVerifyPrintoutProperty_Req
    {
        #region Construction/Destruction

        #region works

        public CProMsgVerifySerialNr_Req(string i_sSerial)
            : base("SerialNr")
        {
            m_sSerial = i_sSerial;
        }
        #endregion

        #endregion

        #region members

        private readonly string m_sSerial;
        #endregion

        #region properties

        public string p_sSerial
        {
            get
            {
                return m_sSerial;
            }
        }

        #endregion

        #region implementation

        #region def's

        #endregion

        /// <summary>
        /// The serial goes out in code page 1250 exactly as given, with no padding or end byte. A
        /// null serial leaves only "SerialNr" and '\n' before the end of the frame.
        /// </summary>
        protected override void ComposeFrame_AddParamValues()
        {
            AddNextBytes(m_sSerial);
        }
        #endregion

    }
}
