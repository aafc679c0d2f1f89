/*
 * Static helpers for showing bytes as text, joining '/'-separated paths, and a radix-64 number
 * conversion between strings and bytes. BIN2ASCII64 reads a string's bytes in the shared file
 * encoding as one big-endian number and writes it in digits from def_sConv_ASCII64_BIN, most
 * significant first, with leading '0' digits dropped. ASCII64ToBIN and ASCII64ToBIN_Str reverse it
 * through ASCII64ToBIN_Prv, dropping leading zero bytes. Both directions work in 3-byte, 4-digit
 * groups taken from the end of the input, so padding lands at the front as leading zeros.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;

namespace Telviro.Ej.EjViewerCommon
{
    public abstract class CEjCommonUtils
    {
        //------------------------------------------------------------
        //---------------------PRIVATE MEMBERS-----------------------
        //------------------------------------------------------------
        private const string def_sConv_ASCII64_BIN = (
            "0123456789" +
            "ABCDEFGHIJKLMNOPQRSTUVWXYZ" +
            "abcdefghijklmnopqrstuvwxyz" +
            "?!");

        //------------------------------------------------------------
        //---------------------PUBLIC FUNCTIONS-----------------------
        //------------------------------------------------------------
        public static string BytesToString(
                                IEnumerable<byte> i_btCollection,
                                string i_sFormat,
                                bool i_bSplitBytes)
        {
            if (i_btCollection == null)
                return null;

            StringBuilder oStringBuilder = new StringBuilder();
            // Each byte is right-aligned to width two, with a space after it when splitting, so
            // hex bytes 0A and FF give "0A FF " including the trailing space.
            string sFormat = "{0,2}";
            if (i_bSplitBytes)
                sFormat += " ";
            
            foreach (byte btByte in i_btCollection)
                oStringBuilder.AppendFormat(sFormat, btByte.ToString(i_sFormat));
                
            return oStringBuilder.ToString();
        }

        public static string BytesToHexString(
                                IEnumerable<byte> i_btCollection,
                                bool i_bSplitBytes)
        {
            return BytesToString(i_btCollection, "X2", i_bSplitBytes);
        }

        public static string BytesToCharString(IEnumerable<byte> i_btCollection)
        {
            if (i_btCollection == null)
                return null;

            StringBuilder oStringBuilder = new StringBuilder();
            char cChar;

            foreach (byte btByte in i_btCollection)
            {
                // Each byte becomes the character with the same code, without going through
                // def_oFileDataEncoding.
                cChar = (char)btByte;
                oStringBuilder.Append(cChar);
            }
                
            return oStringBuilder.ToString();
        }

        public static string PathCombine(string i_sPathA, string i_sPathB)
        {
            // Both parts get '/' turned into the platform separator before joining.
            string sPathA = NormalizePath(i_sPathA);
            string sPathB = NormalizePath(i_sPathB);

            return Path.Combine(sPathA, sPathB);
        }

        public static string BIN2ASCII64(string i_sInput)
        {
            byte[] arrData = CDefs_EjCommon.def_oFileDataEncoding.GetBytes(i_sInput);
            int nDataSize = arrData.Length;

            //out buffer
            char[] arrchOutData = new char[100];
            int nPos = arrchOutData.Length;

            // Rounded up to whole 3-byte groups of 4 digits each, so the 100-char buffer with one
            // spare slot holds at most 72 input bytes and longer input returns null.
            int nPaddedDataSize = nDataSize;
            while ((nPaddedDataSize % 3) != 0)
                nPaddedDataSize++;

            if (nPos < (nPaddedDataSize / 3) * 4 + 1) //buffer is too small
                return null;

            nPos = (nPaddedDataSize / 3) * 4;

            long lData = 0;
            int nWriten = 0;
            byte btB64Pos = 0;
            while (nPaddedDataSize != 0)
            {
                nPaddedDataSize--;

                // Bytes are taken from the last one backward, each shifted one byte higher within
                // its group; padding steps add nothing.
                if (nDataSize != 0)
                {
                    long lByte = arrData[nDataSize - 1];
                    lByte <<= btB64Pos * 8;
                    lData |= lByte;
                    nDataSize--;
                }

                btB64Pos++;
                if (btB64Pos == 3)
                {
                    btB64Pos = 0;
                    // Four 6-bit digits, lowest first, fill the used area from its end toward the
                    // start, so the text reads most significant first.
                    for (byte btInd = 0; btInd < 4; btInd++)
                    {
                        byte btDigit = (byte)lData;
                        btDigit &= 0x3F;
                        lData >>= 6;
                        if (nPos == 0)
                            return null;

                        arrchOutData[nPos - 1] = def_sConv_ASCII64_BIN[btDigit];
                        nPos--;
                        nWriten++;
                    }
                    lData = 0;
                }
            }

            if (nPos != 0)
                Array.Copy(arrchOutData, 0, arrchOutData, nPos, nWriten);

            // Leading '0' digits go while another digit follows, since unused slots hold '\0'; one
            // byte 'A' (65 = 1*64+1) gives "0011", then "11", and a zero byte keeps a single "0".
            while (arrchOutData[0] == def_sConv_ASCII64_BIN[0] && arrchOutData[1] != 0)
            {
                Array.Copy(arrchOutData, 1, arrchOutData, 0, arrchOutData.Length - 1);
                nWriten--;
            }

            return new string(arrchOutData, 0, nWriten);
        }

        public static byte[] ASCII64ToBIN(string i_sInputData)
        {
            // Output is capped at 1024 bytes, so input longer than 1364 characters, or empty
            // input, gives a zero count and null.
            byte[] arrbtData = new byte[1024];
            int nWriten = ASCII64ToBIN_Prv(arrbtData, i_sInputData);
            if (nWriten <= 0)
                return null;
            
            List<byte> oBytes = new List<byte>(arrbtData);
            return oBytes.GetRange(0, nWriten).ToArray();
        }
        public static string ASCII64ToBIN_Str(string i_sInputData)
        {
            byte[] arrbtData = new byte[1024];
            int nWriten = ASCII64ToBIN_Prv(arrbtData, i_sInputData);
            
            // A zero count yields an empty string here instead of null.
            return Encoding.ASCII.GetString(arrbtData, 0, nWriten);
        }

        private static int ASCII64ToBIN_Prv(byte[] io_btarrOut, string i_sInputData)
        {
            byte btInd;
            int nBufferSize = io_btarrOut.Length;
            int nInputSize = i_sInputData.Length;
            int nPaddedInputSize = nInputSize;

            while (nPaddedInputSize % 4 != 0)
                nPaddedInputSize++;

            if (nBufferSize < nPaddedInputSize / 4 * 3)
            {
                // Error: Buffer size is too small !
                return 0;
            }

            nBufferSize = nPaddedInputSize / 4 * 3;

            int nWriten = nBufferSize;

            long lData = 0;
            byte btB64Pos = 0;

            while (nPaddedInputSize != 0)
            {
                nPaddedInputSize--;

                if (nInputSize != 0)
                {
                    // The scan stops at index 63 without comparing it, so '!' and any character
                    // outside the alphabet both decode as 63.
                    for (btInd = 0; btInd < def_sConv_ASCII64_BIN.Length - 1; btInd++)
                    {
                        if (i_sInputData[nInputSize - 1] == def_sConv_ASCII64_BIN[btInd])
                            break;
                    }
                    long lDigit = btInd;
                    lDigit <<= btB64Pos * 6;
                    lData |= lDigit;
                    nInputSize--;
                }

                btB64Pos++;
                if (btB64Pos == 4)
                {
                    btB64Pos = 0;
                    // The 24-bit group is stored low byte last, filling the buffer from the back;
                    // "11" decodes to 0, 0, 65.
                    for (btInd = 0; btInd < 3; btInd++)
                    {
                        if (nBufferSize != 0)
                        {
                            io_btarrOut[nBufferSize - 1] = (byte)lData;
                            nBufferSize--;
                            lData >>= 8;
                        }
                    }
                    lData = 0;
                }
            }

            // Leading zero bytes are shifted out until one byte is left, so zero bytes at the
            // start of the original data are not restored.
            while (io_btarrOut[0] == 0 && nWriten > 1)
            {
                for (int nIdx = 1; nIdx < nWriten; nIdx++)
                {
                    io_btarrOut[nIdx - 1] = io_btarrOut[nIdx];
                    io_btarrOut[nIdx] = 0;
                }
                nWriten--;
            }

            //io_btarrOut[0] will contain first non-zero byte
            return nWriten;
        }

        private static string NormalizePath(string i_sPath)
        {
            if (i_sPath == null)
                return null;

            return i_sPath.Replace(CDefs_EjCommon.def_cDefaultSeparator, Path.DirectorySeparatorChar);
        }
    }
}
