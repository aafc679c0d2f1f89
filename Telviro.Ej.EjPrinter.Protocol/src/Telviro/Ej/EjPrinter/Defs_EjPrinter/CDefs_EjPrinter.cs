using Telviro.Ej.EjViewerCommon.Defs_EjCommon;

namespace Telviro.Ej.EjPrinter.Defs_EjPrinter
{
    /// <summary>
    /// Result codes shared by printer operations.
    /// </summary>
    public abstract class CDefs_EjPrinter : CDefs_EjCommon
    {
        protected CDefs_EjPrinter()
        {
        }
        #region General
        //---------------------
        // tiskarna
        //---------------------

        public enum EResponseCode
        {
            /// <summary>
            /// Status of connection or communication setup.
            /// </summary>
            eOK,
            eIncorrectCommunicationParam, //The communication parameters does not valid
            eNoSerialPortInit,            //Serial port not exist/is busy
            eException,                   //Printer unexpected exception/error
            eOperationNotSupported,       //Printer does not support requested function
            eConnectionExists,            //communication can not open connection - port already in use
            eTimeout,                     //communication timeout
        }
        //---------------------//

        public enum EResultCode
        {
            eOK,
            eStop,              //Operation was stopped
            eBadParam,          //operation did not start - bad function parameters
            eNoInit,            //operation did not start - already busy
            eExecutionTimeout,  //operation did not start - communication timeout
            eNoConnection,      //operation did not start - no connection
            eConnectionError,   //operation did not start - connection error 
            eCommunicationTimeout,//operation did not start - communication timeout
            eDecline,           //Receipt was printed, but can not be signed, because of some problem
            eError,             //problem with the device during operation
            eException,         //printer unexpected exception/error
        }
        #endregion
    }
}
