/*
 * Holds the fixed codes and byte values of the printer protocol. These are the message-type codes
 * that request and response classes pass to their bases, printer property names, the printout
 * field names used by verification requests, frame bytes, and the codes of the verification steps.
 * Nothing here holds state: every member is a constant except one helper, which builds the
 * net-amount field name for a VAT rate.
 */
using Telviro.Ej.EjViewerCommon;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;

namespace Telviro.Ej.EjPrinter.Protocol
{
    public abstract class CDefs_Protocol
    {
        /// <summary>
        /// Message codes a request or response is built with; for example the printer detection
        /// request and its response both use def_sVersion, and property-read responses use
        /// def_sProperty.
        /// </summary>
        public abstract class CMessageType
        {
            public const string def_sVerifyChecksum = "l";
            public const string def_sVersion = "+v";
            public const string def_sSerial = "LP";
            public const string def_sProperty = "Lc";
        }

        /// <summary>
        /// Names of printer properties; CProMsgModel_Resp passes def_sModel as the property it
        /// reads.
        /// </summary>
        public abstract class CPrinterProperty
        {
            // product name
            public const string def_sModel = "software.product";
        }

        /// <summary>
        /// Names of the printout fields a verification request refers to; the net field name is
        /// protected, so outside code can only get it through GetNettoProperty, with the VAT rate
        /// attached.
        /// </summary>
        public abstract class CPrintoutProperty
        {
            //---- Vatsatz
            public const string def_sVat = "Vat";
            //---- Artikel
            public const string def_sItem = "Item";
            //---- Bonnummer?       durchfortlaufende Nummer der Berichte
            public const string def_sRepNr = "RepNr";
            //---- Einzelverguttung durchfortlaufende Nummer der Berichte / seit dem letzten Tagesabschluss
            public const string def_sPrnoutNr = "PrnoutNr";
            //---- Brutto
            public const string def_sBrutto = "Brutto";
            //---- Netto
            protected const string def_sNetto = "Netto";
            //----Serie                        Seriennummer des Druckers
            public const string def_sSerialNr = "SerialNr";
            //---- Rcptnr                      Rcptnumber
            public const string def_sRcptNr = "RcptNr";
            // ---- Time
            public const string def_sTime = "Time";
            //---- Date
            public const string def_sDate = "Date";

            /// <summary>
            /// Appends the VAT rate as a single character whose code is the enum's numeric value,
            /// so a rate with value 65 gives "NettoA"; two rates with the same numeric value would
            /// therefore give the same field name.
            /// </summary>
            public static string GetNettoProperty(CDefs_EjCommon.EVatRate i_eVatRate)
            {
                return string.Format("{0}{1}", def_sNetto, (char) i_eVatRate);
            }
        }

        //-----------------------------------------------------------------
        public const byte def_btESC = 0x1B;
        public const byte def_btMFB = 0x80;
        public const byte def_btMFE = 0x83;
        public const byte def_btMFB1 = 0x81;
        public const byte def_btMFB2 = 0x82;
        /// <summary>
        /// The separator and the NUL byte share the value 0x00, so either constant puts the same
        /// byte into a frame.
        /// </summary>
        public const byte def_btSEP = 0x00;
        public const byte def_btLF = 0x0A;
        public const byte def_btNUL = 0x00;
        public const byte def_btACK = 0x06;
        public const byte def_btNAK = 0x15;
        public const byte def_btr = (byte)'r';

        /// <summary>
        /// Codes of the verification steps; the day checksum request is built with
        /// def_sVerifyDayChecksum and the end-of-verification request with def_sVerifyEnd.
        /// </summary>
        public const string def_sVerifyDayChecksum = "s";
        public const string def_sRcpt_InvVerifyStart = "ar";
        public const string def_sDayReportVerifyStart = "az";
        public const string def_sVerifyPrintoutProperty = "b";
        public const string def_sVerifyEnd = "c";
        
    }
}
