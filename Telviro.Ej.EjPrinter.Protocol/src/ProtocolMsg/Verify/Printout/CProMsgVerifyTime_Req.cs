/*
 * Verification request for the time shown on a printout. The base is given the Time field name,
 * and when the frame is composed this class writes the stored time as hours and minutes only. The
 * date is checked through its own field name in CDefs_Protocol.
 */
using System;
using System.Globalization;
using Telviro.Ej.EjViewerCommon;

// ReSharper disable CheckNamespace
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
// ReSharper restore CheckNamespace
{
	//-------------------------------------------------------------------------
	//  class: CProMsgVerifyTime_Req
	//-------------------------------------------------------------------------
	public class CProMsgVerifyTime_Req : CProMsgBaseVerifyPrintoutProperty_Req
	{
        /// <summary>
        /// Kept in full, but only hour and minute reach the frame, so 14:05:59 is checked as
        /// "14:05".
        /// </summary>
        private readonly DateTime m_tmTime;

		//-----------------------------------------------------------------
		//  method: CTor
		//-----------------------------------------------------------------
        public CProMsgVerifyTime_Req(DateTime i_tmTime) :
			base(CDefs_Protocol.CPrintoutProperty.def_sTime)
		{
            m_tmTime = i_tmTime;
		}

        //-----------------------------------------------------------------
        //  property: p_tmTime
        //-----------------------------------------------------------------
        public DateTime p_tmTime
        {
            get 
            {
                return m_tmTime;
            }
        }


        //-----------------------------------------------------------------
        //  method: ComposeFrame_AddParamValues
        //-----------------------------------------------------------------
        protected override void ComposeFrame_AddParamValues()
        {
            // A 24-hour clock with ":" in any culture, so 14:05 is sent as "14:05".
            String sTime = m_tmTime.ToString("HH:mm", CultureInfo.InvariantCulture);
            // The text is always five characters long, because both fields are zero-padded to two
            // digits.
            AddNextBytes(sTime);
        }
	}
}
