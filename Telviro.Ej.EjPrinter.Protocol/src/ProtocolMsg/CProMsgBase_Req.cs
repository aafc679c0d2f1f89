/*
 * Builds a request frame and turns reply bytes into its response. ComposeFrame clears the byte
 * list and then runs the start-frame hook, the message code, the content hook and the end-frame
 * hook in that order, so subclasses only append bytes through the AddNext helpers. CSerialPort
 * writes p_lstBytes and, as reply bytes gather, calls CreateResponse with the whole buffer each
 * time. The first valid response is kept, and p_oResponseMsg returns it from then on.
 */
using System.Collections.Generic;
using System.Text;
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    public abstract class CProMsgBase_Req: CProMsgBase
    {
        #region def's

        #endregion

        #region Construction/Destruction

        #region works

        protected CProMsgBase_Req(string i_sMessageCode, bool i_bWaitForResponse)
            : base(i_sMessageCode)
        {
            m_bWaitForResponse = i_bWaitForResponse;
        }

        #endregion

        #endregion

        #region members
        /// <summary>
        /// Filled only by ComposeFrame through the AddNext helpers; p_lstBytes hands out this same
        /// list instance.
        /// </summary>
        private readonly CProtocolBytesList m_lstBytes = new CProtocolBytesList();
        private readonly bool m_bWaitForResponse;
        private CProMsgBase_Resp m_oResponseMsg;
        #endregion

        #region properties

        //Must have override in other classes, because of possible inner list creation (if not list, then set should not be implemented!) 
        public override CProtocolBytesList p_lstBytes
        {
            get 
            {
                return m_lstBytes;
            }
        }
        #endregion

        #region interface
        public void ComposeFrame()
        {
            // Clearing first lets ComposeFrame run again on the same object without doubling the
            // frame.
            m_lstBytes.Clear();
            ComposeFrame_StartFrame();
            AddNextBytes(p_sMessageCode);
            ComposeFrame_Content();
            ComposeFrame_EndFrame();
        }

        public bool p_bWaitForResponse
        {
            get
            {
                return m_bWaitForResponse;
            }
        }

        public CProMsgBase_Resp p_oResponseMsg
        {
            get
            {
                return m_oResponseMsg;
            }
        }

        /// <summary>
        /// A null or invalid parse leaves an already stored response in place, so once a valid one
        /// is kept, this returns true on every later call.
        /// </summary>
        public bool CreateResponse(CProtocolBytesList i_lstResponseBytes)
        {
            CProMsgBase_Resp oResponseMsg = CreateResponseInternal(i_lstResponseBytes);

            if (oResponseMsg != null)
            {
                if (oResponseMsg.p_bResponseOK)
                {
                    //message was received already OK, otherway it is not filled
                    m_oResponseMsg = oResponseMsg; 
                }
            }
            
            return m_oResponseMsg != null;
        }

        #endregion

        #region implementation

        #region def's

        #endregion

        protected abstract void ComposeFrame_Content();
        protected abstract void ComposeFrame_StartFrame();
        protected abstract void ComposeFrame_EndFrame();
        /// <summary>
        /// May return null; CreateResponse then treats the bytes as not yet forming a reply.
        /// </summary>
        protected abstract CProMsgBase_Resp CreateResponseInternal(CProtocolBytesList i_lstResponseBytes);


        protected void AddNextByte(byte i_btNextByte)
        {
            m_lstBytes.Add(i_btNextByte);
        }

        protected void AddNextBytes(IEnumerable<byte> i_btCollection)
        {
            if (i_btCollection == null)
            {
                return;
            }
            m_lstBytes.AddRange(i_btCollection);
        }

        protected void AddNextBytes(string i_sInput)
        {
            // Strings are sent in code page 1250, so characters outside that page do not reach the
            // printer unchanged. A null string adds nothing.
            byte[] bts = i_sInput == null ? null : Encoding.GetEncoding(1250).GetBytes(i_sInput);
            AddNextBytes(bts);
        }

        /// <summary>
        /// Sends the digits as text, so 42 becomes the two bytes '4' and '2', not one binary byte.
        /// </summary>
        protected void AddNextBytes(int i_nInput)
        {
            AddNextBytes(i_nInput.ToString());
        }

        #endregion
    }
}
