/*
 * Reads the printer model from the reply to a property request for the product name. The base
 * class stores the reply text, and the parser here takes its second line as the model.
 */
using System;
using Telviro.Ej.EjPrinter.Protocol.Utils;
using Telviro.Ej.EjViewerCommon;

// ReSharper disable CheckNamespace
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
// ReSharper restore CheckNamespace
{
	//-------------------------------------------------------------------------
	//  class CProMsgModel_Resp
	//
	//-------------------------------------------------------------------------
	public class CProMsgModel_Resp : CProMsgBaseGetProperty_Resp
	{
        /// <summary>
        /// Stays null until a reply with at least two lines has been parsed.
        /// </summary>
        private string m_sModel;

		#region Constructor
		//-----------------------------------------------------------------
		//  method: CTor
		//-----------------------------------------------------------------
		public CProMsgModel_Resp(CProtocolBytesList i_lstBytes) :
			base(CDefs_Protocol.CPrinterProperty.def_sModel, i_lstBytes)
		{
		}
		#endregion


        //-----------------------------------------------------------------
        //  property: p_sModel
        //-----------------------------------------------------------------
        public string p_sModel
        {
            get
            {
                return m_sModel;
            }
        }

        //-----------------------------------------------------------------
        //  method: CTor_ValidateAndInit_ReadPropertyData
        //-----------------------------------------------------------------
        protected override bool CTor_ValidateAndInit_ReadPropertyData()
        {
            // Splits on LF only, so a CR before the LF would stay in the text. Example: "x\nM1"
            // gives the parts "x" and "M1", so the model becomes "M1".
            string[] alParts = p_sPropertyData.Split('\n');
            // A reply without any LF yields a single part and is rejected before the model is set.
            if (alParts.Length < 2)
                return false;

            // Anything from the third line on is ignored.
            m_sModel = alParts[1];

            // An empty second line, as in "x\n", also counts as a failed parse, although m_sModel
            // is then already set to the empty string.
            return !String.IsNullOrEmpty(m_sModel);
        }
	}
}
