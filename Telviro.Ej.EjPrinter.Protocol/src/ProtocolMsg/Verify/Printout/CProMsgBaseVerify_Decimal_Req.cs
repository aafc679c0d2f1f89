/*
 * Sends a decimal property value as text, with a comma as the decimal separator, after the
 * property name and '\n'.
 */
using System;
using System.Globalization;
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
{
    public abstract class CProMsgBaseVerify_Decimal_Req : CProMsgBaseVerifyPrintoutProperty_Req
    {
        #region Construction/Destruction

        #region works

        public CProMsgBaseVerify_Decimal_Req(string i_sPropertyName, decimal i_dValue)
            : base(i_sPropertyName)
        {
            m_dValue = i_dValue;
        }
        #endregion

        #endregion

        #region members

        private readonly decimal m_dValue;
        #endregion

        #region properties

        #region protected

        protected decimal p_dValue
        {
            get
            {
                return m_dValue;
            }
        }
        #endregion

        #endregion

        protected override void ComposeFrame_AddParamValues()
        {
            // The value is formatted in the current culture and that culture's separator is then
            // swapped for a comma, so 12.50m in a culture using '.' gives "12,50". The decimal's
            // scale is kept, so 12.50m is never sent as "12,5".
            string sValue = string.Format("{0}", m_dValue);
            sValue = sValue.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ",");
            AddNextBytes(sValue);
        }

    }
}
