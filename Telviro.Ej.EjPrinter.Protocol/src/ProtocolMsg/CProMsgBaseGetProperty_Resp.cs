/*
 * Base for responses to a property read: the read response base is built with the property message
 * code, and when its hook runs, this class stores the whole reply text and hands control to a
 * subclass that parses the value it needs out of it. The property name passed in by the subclass
 * is only kept so callers can read it back.
 */
using Telviro.Ej.EjPrinter.Protocol.Utils;
using Telviro.Ej.EjViewerCommon;

// ReSharper disable CheckNamespace
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
// ReSharper restore CheckNamespace
{
    //-------------------------------------------------------------------------
    //  class CProMsgBaseGetProperty_Resp
    //
    //  Is used when the response message contains a string property with some
    //  additional information  
    //
    //-------------------------------------------------------------------------
    public abstract class CProMsgBaseGetProperty_Resp : CProMsgBaseRead_Resp
    {
        /// <summary>
        /// Raw reply text, filled by CTor_ValidateAndInit_ReadResponse just before the subclass
        /// parser runs; null until then.
        /// </summary>
        private string m_sPropertyData;
        private readonly string m_sProperty;

        #region Constructor
        //-----------------------------------------------------------------
        //  method: CTor
        //-----------------------------------------------------------------
        protected CProMsgBaseGetProperty_Resp(
            string i_sProperty,
            CProtocolBytesList i_lstBytes
            )
            :
            base(CDefs_Protocol.CMessageType.def_sProperty, i_lstBytes)
        {
            // Assigned only after the base constructor has returned, so any code that runs inside
            // the base constructor still sees this field as null.
            m_sProperty = i_sProperty;
        }
        #endregion

        //-----------------------------------------------------------------
        //  property: p_sPropertyData
        //-----------------------------------------------------------------
        public string p_sPropertyData
        {
            get
            {
                return m_sPropertyData;
            }
        }

        //-----------------------------------------------------------------
        //  property: p_sProperty
        //-----------------------------------------------------------------
        public string p_sProperty
        {
            get
            {
                return m_sProperty;
            }
        }

        //-----------------------------------------------------------------
        //  method: CTor_ValidateAndInit_ReadResponse
        //-----------------------------------------------------------------
        protected override bool CTor_ValidateAndInit_ReadResponse(CProtocolBytesList i_lstBytes)
        {
            // The text must be stored first, because the subclass parser reads it through
            // p_sPropertyData rather than receiving it as an argument.
            m_sPropertyData = GetData_String();

            // The subclass parser's answer is returned unchanged as this hook's result, so a
            // failed parse fails the whole read.
            return CTor_ValidateAndInit_ReadPropertyData();
        }

        /// <summary>
        /// Implemented once per property: parse p_sPropertyData into the subclass's own fields and
        /// return false when the text does not have the expected shape.
        /// </summary>
        protected abstract bool CTor_ValidateAndInit_ReadPropertyData();
    }
}
