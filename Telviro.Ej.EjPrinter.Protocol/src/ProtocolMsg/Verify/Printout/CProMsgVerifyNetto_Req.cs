/*
 * Verification request for the net amount of one VAT rate. The field name comes from
 * GetNettoProperty, so each rate gets its own name, and the amount is handed to the decimal verify
 * base together with that name.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;
using Telviro.Ej.EjViewerCommon;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;

// ReSharper disable CheckNamespace
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout
// ReSharper restore CheckNamespace
{
	//-------------------------------------------------------------------------
	//  class: CProMsgVerifyNetto_Req
	//-------------------------------------------------------------------------
    public class CProMsgVerifyNetto_Req : CProMsgBaseVerify_Decimal_Req
	{
        //-----------------------------------------------------------------
        // method: CTor
        //-----------------------------------------------------------------
        public CProMsgVerifyNetto_Req
            (
            decimal i_dNettoValue,
            CDefs_EjCommon.EVatRate i_eVatRate)

            : base (CDefs_Protocol.CPrintoutProperty.GetNettoProperty(i_eVatRate), i_dNettoValue)
		{
		}

        //-----------------------------------------------------------------
        //  property: p_dNettoValue
        //-----------------------------------------------------------------
        public decimal p_dNettoValue
        {
            get
            {
                // Reads back the amount held by the decimal base, under a name that matches this
                // request.
                return p_dValue;
            }
        }
	}
}
