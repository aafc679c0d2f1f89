/*
 * Base of parsed replies. The constructor keeps the given bytes and sets p_bResponseOK from the
 * subclass's CTor_ValidateAndInit. The GetString helpers decode slices of those bytes as ASCII, so
 * any byte above 0x7F comes out as '?'.
 */
using System.Text;
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
{
    public abstract class CProMsgBase_Resp : CProMsgBase
    {
        #region def's

        #endregion

        #region Construction/Destruction

        #region works

        protected CProMsgBase_Resp(string i_sMessageCode, CProtocolBytesList i_lstBytes)
            : base(i_sMessageCode)
        {
            m_lstBytes = i_lstBytes;
            // CTor_ValidateAndInit runs from this base constructor, before any derived constructor
            // body, so overrides may rely only on fields set by initializers or by the override
            // itself.
            m_bResponseOK = CTor_ValidateAndInit(i_lstBytes);
        }
        #endregion

        #endregion

        #region members

        #endregion

        #region properties

        private bool m_bResponseOK;
        private readonly CProtocolBytesList m_lstBytes = new CProtocolBytesList();

        public override CProtocolBytesList p_lstBytes
        {
            get
            {
                return m_lstBytes;
            }
        }
        public bool p_bResponseOK
        {
            get
            {
                return m_bResponseOK;
            }
        }
        #endregion

        #region interface


        #endregion

        #region implementation

        #region def's

        #endregion

        protected abstract bool CTor_ValidateAndInit(CProtocolBytesList i_lstBytes);

        protected string GetString(CProtocolBytesList i_lstBytes, int i_nStartPos, int i_nCount)
        {
            // A null list gives null instead of throwing; a start and count reaching past the end
            // still throw.
            if (i_lstBytes == null)
            {
                return null;
            }
            return Encoding.ASCII.GetString(i_lstBytes.ToArray(), i_nStartPos, i_nCount);
        }

        protected string GetString(CProtocolBytesList i_lstBytes, int i_nStartPos)
        {
            if (i_lstBytes == null)
            {
                return null;
            }
            // Leaves out the last byte. With 10 bytes and start 4, it decodes the five bytes at
            // positions 4 to 8.
            return Encoding.ASCII.GetString(i_lstBytes.ToArray(), i_nStartPos, i_lstBytes.Count - i_nStartPos - 1);
        }

        protected string GetString(CProtocolBytesList i_lstBytes)
        {
            if (i_lstBytes == null)
            {
                return null;
            }
            return Encoding.ASCII.GetString(i_lstBytes.ToArray());
        }

        #endregion
    }
}
