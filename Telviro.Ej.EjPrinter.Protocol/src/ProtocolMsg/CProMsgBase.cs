using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    /// <summary>
    /// Base for every protocol message, request or response: a fixed message code plus the raw
    /// bytes that form the frame.
    /// </summary>
    public abstract class CProMsgBase
    {
        #region def's

        #endregion

        #region Construction/Destruction

        #region works

        //to be used for the static message delcaration as static readonly members
        //this is made for the performance purpose, instead of static chained constructors with dictionary
        protected CProMsgBase(string i_sMessageCode)
        {
            // The code is fixed at construction, so one static readonly instance per message kind
            // can be shared without a lookup table.
            m_sMessageCode = i_sMessageCode;
        }

        #endregion

        #endregion

        #region members
        private readonly string m_sMessageCode;
        #endregion

        #region properties

        //must have override in other classes, because of possible inner list creation (if not list, then set should not be implemented!) 
        public abstract CProtocolBytesList p_lstBytes { get; }

        //no set property, since this is determitated by the object construction
        public string p_sMessageCode
        {
            get
            {
                return m_sMessageCode;
            }
        }
        #endregion

        #region interface

        /// <summary>
        /// Both string forms come from p_lstBytes, so they show whatever frame was last composed or
        /// received.
        /// </summary>
        public string ToHexString()
        {
            return p_lstBytes.ToHexString();
        }

        public string ToCharString()
        {
            return p_lstBytes.ToCharString();
        }

        #endregion
    }
}
