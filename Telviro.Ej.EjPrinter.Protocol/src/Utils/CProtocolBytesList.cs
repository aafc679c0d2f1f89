/*
 * Byte list that holds the raw bytes of frames and replies; CreateResponseInternal receives a
 * reply's bytes as one of these. It adds text views of its content for logs and parsing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Telviro.Ej.EjViewerCommon;

namespace Telviro.Ej.EjPrinter.Protocol.Utils
{
    public class CProtocolBytesList : List<byte>
    {
        public CProtocolBytesList()
        {
        }

        public CProtocolBytesList(IEnumerable<byte> i_btCollection) : base(i_btCollection)
        {
        }

        public override string ToString()
        {
            // Each byte is appended as its decimal number with no separator, so the bytes 1, 27
            // and 0 give "1270", which cannot be split back into the original bytes.
            var oStringBuilder = new StringBuilder(Count);
            foreach (byte bt in this)
                oStringBuilder.Append(bt);

            return oStringBuilder.ToString();
        }

        public string ToString(String i_sFormat)
        {
            return CEjCommonUtils.BytesToString(this, i_sFormat, true);
        }

        public string ToCharString()
        {
            return CEjCommonUtils.BytesToCharString(this);
        }

        public string ToHexString()
        {
            return CEjCommonUtils.BytesToHexString(this, true);
        }

        public bool p_bIsEmpty
        {
            get
            {
                return Count == 0;
            }
        }
    }
}
