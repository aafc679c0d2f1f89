/*
 * Shared definitions for the EJ viewer code: the '/' path separator that CEjCommonUtils converts,
 * the iso-8859-2 encoding for file data, a progress callback type, char-valued enums, and tables
 * that turn serial port parity and stop bits into text. The static constructor fills both tables
 * once, with parity names taken from the resource manager, and GetPortConfig uses them to describe
 * a port setting as one line.
 */
using System.IO;
using System.IO.Ports;
using System.Text;
using Telviro.Common.Base.Collections;
using Telviro.Common.Base.Utils;

namespace Telviro.Ej.EjViewerCommon.Defs_EjCommon
{
    public abstract class CDefs_EjCommon
    {
        //------------------------------------------------------------
        //-------------------------CONSTANTS--------------------------
        //------------------------------------------------------------
        public const char def_cDefaultSeparator = '/';

        public static readonly Encoding def_oFileDataEncoding = Encoding.GetEncoding("iso-8859-2");

        //------------------------------------------------------------
        //-----------------------DELEGATE TYPES-----------------------
        //------------------------------------------------------------
        //Callback method when log writing progress is changed
        public delegate void DSetProgressCallBack(string i_sMsg, int i_nCurrent, int i_nMax);

        /// <summary>
        /// Members carry char codes, so a cast to char gives '1' to '4'.
        /// </summary>
        public enum ESHAType
        {
            eData = '1',
            eIndexFile = '2',
            eFullCd = '3',
            ePrintout = '4'
        };

        /// <summary>
        /// Rates map to the letters 'A' to 'G'; eError is the null character.
        /// </summary>
        public enum EVatRate
        {
            eError = '\0',
            eA = 'A',
            eB = 'B',
            eC = 'C',
            eD = 'D',
            eE = 'E',
            eF = 'F',
            eG = 'G'
        };

        //------------------------------------------------------------
        //----------------------STATIC MEMBERS------------------------
        //------------------------------------------------------------
        public static readonly CUfxDictionary<StopBits, string> def_dictStopBits;
        public static readonly CUfxDictionary<Parity, string> def_dictParity;
        //Resource manager object.
        private static CCResourceManager_EjCommon sm_oResourceManager = new CCResourceManager_EjCommon();

        /// <summary>
        /// Static field initializers run before this body, so sm_oResourceManager already exists
        /// when InitParityMap reads parity names through it.
        /// </summary>
        static CDefs_EjCommon()
        {
            def_dictParity = InitParityMap();
            def_dictStopBits = InitStopBitsMap();
        }

        protected CDefs_EjCommon()
        { }

        //------------------------------------------------------------
        //-------------------PUBLIC STATIC METHODS--------------------
        //------------------------------------------------------------
        public static string GetPortConfig(
                    string i_sPortName,
                    int i_nBaudRate,
                    Parity i_eParity,
                    int i_nDataBits,
                    StopBits i_eStopBits,
                    Handshake i_eHandshake,
                    int i_nWriteTimeout,
                    int i_nReadTimeout)
        {
            StringWriter oConfigString = new StringWriter();
            // Setting NewLine to "; " turns each WriteLine into a field separator, giving for
            // example "COM1; 9600; <parity name>; 8; 1; None; 500; 500", with no separator after
            // the read timeout.
            oConfigString.NewLine = "; ";
            oConfigString.WriteLine(i_sPortName);
            oConfigString.WriteLine(i_nBaudRate);
            oConfigString.WriteLine(def_dictParity[i_eParity]);
            oConfigString.WriteLine(i_nDataBits);
            // Only One, OnePointFive and Two have entries in this table.
            oConfigString.WriteLine(def_dictStopBits[i_eStopBits]);
            oConfigString.WriteLine(i_eHandshake);
            oConfigString.WriteLine(i_nWriteTimeout);
            oConfigString.Write(i_nReadTimeout);
            return oConfigString.ToString();
        }

        private static CUfxDictionary<Parity, string> InitParityMap()
        {
            CUfxDictionary<Parity, string> oDictionary = new CUfxDictionary<Parity, string>(1);
            // Each name is read once at type initialization, so the stored texts do not change
            // afterward.
            oDictionary.Add(Parity.None, sm_oResourceManager.GetResourceString("IDS_Parity_None"));
            oDictionary.Add(Parity.Even, sm_oResourceManager.GetResourceString("IDS_Parity_Even"));
            oDictionary.Add(Parity.Odd, sm_oResourceManager.GetResourceString("IDS_Parity_Odd"));
            oDictionary.Add(Parity.Mark, sm_oResourceManager.GetResourceString("IDS_Parity_Mark"));
            oDictionary.Add(Parity.Space, sm_oResourceManager.GetResourceString("IDS_Parity_Space"));
            return oDictionary;
        }

        private static CUfxDictionary<StopBits, string> InitStopBitsMap()
        {
            CUfxDictionary<StopBits, string> oDictionary = new CUfxDictionary<StopBits, string>(1);
            // Stop bits are written as plain numbers rather than resource text.
            oDictionary.Add(StopBits.One, "1");
            oDictionary.Add(StopBits.OnePointFive, "1.5");
            oDictionary.Add(StopBits.Two, "2");
            return oDictionary;
        }
    }
}
