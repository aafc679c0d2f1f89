/*
 * Talks to a printer over a serial port and turns each request into result codes and out values.
 * InitConnection must run first: it creates or reuses a CSerialPort, applies the settings and
 * opens it. Each operation builds a request and calls SendMessage, which composes the frame.
 * SendMsgAndWaitForResponse then clears pending input, writes the frame and reads a reply if the
 * request expects one. A null reply, or a reply of an unexpected type, is reported as
 * eTimeout/eExecutionTimeout, and any exception is logged and reported as eException. Close and
 * Dispose release the port.
 */
using System;
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg;
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Checksum;
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg.Verify.Printout;
using Telviro.Ej.EjPrinter.Defs_EjPrinter;
using System.IO.Ports;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Ej.EjPrinter.Protocol
 {
  public class CProtocolRS : IDisposable
   {
    /// <summary>
    /// Each delegate matches one private operation below. All of them return an EResultCode and
    /// fill a response code and a description through out parameters.
    /// </summary>
    public delegate CDefs_EjPrinter.EResultCode DGetPrinterSerial (out string o_sSerial, out DateTime? o_tmWriteTime, out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription);
    public delegate CDefs_EjPrinter.EResultCode DPrinterDetect (out string o_sCodeName, out string o_sCountry, out string o_sVersionId, out string o_sVersion, out string o_sInternalState, out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription);
    public delegate CDefs_EjPrinter.EResultCode DReadModel(out string o_sModel, out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription);
    public delegate CDefs_EjPrinter.EResultCode DVerifyChecksum (EjViewerCommon.Defs_EjCommon.CDefs_EjCommon.ESHAType i_eSHAType, string i_sDES_SHA, string i_sSHA, out bool o_bChecksumOK, out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription);
    public delegate CDefs_EjPrinter.EResultCode DVerifyDayChecksum (int i_nDayNumber, string i_sSHA, out bool o_bChecksumOK, out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription);
    public delegate CDefs_EjPrinter.EResultCode DVerifyPrintout_Start (bool i_bIsDayReport, string i_sSign, out bool o_bOK, out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription);

    #region Vars
    private readonly int m_nExecutionTimeout; // CAUTION : this value can be modified in the constructor
    private readonly int m_nLogLevel;
    private readonly CResourceManager_EjPrinter m_oResourceManager = new CResourceManager_EjPrinter();
    /// <summary>
    /// Null until the first InitConnection and null again after Close. Every operation reaches the
    /// printer through this object, so calling an operation while it is null throws inside
    /// SendMsgAndWaitForResponse, and the operation's catch reports eException.
    /// </summary>
    private CSerialPort m_oSerialPort;
    private readonly DVerifyChecksum m_delVerifyChecksum;
    private readonly DPrinterDetect m_delPrinterDetect;
    private readonly DGetPrinterSerial m_delGetPrinterSerial;
    private readonly DReadModel m_delReadModel;
    private readonly DVerifyDayChecksum m_delVerifyDayChecksum;
    private DVerifyPrintout_Start m_delVerifyPrintout_Start;

    /// <summary>
    /// Passed to every CSerialPort that InitConnection creates, together with the log level.
    /// </summary>
    private CDevLog m_oPrinterLog;

    #endregion

    /// <summary>
    /// Binds each delegate field once to its private method. The p_del properties therefore always
    /// return the same instances, and those instances are the only way outside code reaches the
    /// operations.
    /// </summary>
    public CProtocolRS (int i_nExecutionTimeout, int i_nLogLevel, CDevLog i_oDevLog)
     {
      // ---
      this.m_nExecutionTimeout = i_nExecutionTimeout;
      this.m_nLogLevel = i_nLogLevel;
      this.m_oPrinterLog = i_oDevLog;

      // ---
      this.m_delVerifyChecksum = new DVerifyChecksum (this.VerifyChecksum);
      this.m_delPrinterDetect = new DPrinterDetect (this.PrinterDetection);
      this.m_delGetPrinterSerial = new DGetPrinterSerial (this.GetPrinterSerial);
      this.m_delReadModel = new DReadModel(this.ReadModel);
      this.m_delVerifyDayChecksum = new DVerifyDayChecksum (this.VerifyDayChecksum);
      this.m_delVerifyPrintout_Start = new DVerifyPrintout_Start (this.VerifyPrintout_Start);
     }

    /// <summary>
    /// Reports false when no port object exists, so callers do not have to check for null.
    /// </summary>
    public bool p_bIsOpen
     {
      get
       {
        if (this.m_oSerialPort == null)
         return false;

        return this.m_oSerialPort.p_bIsOpen;
       }
     }

    public string p_sPortName
     {
      get
       {
        if (this.m_oSerialPort == null) return null;

        return this.m_oSerialPort.p_sPortName;
       }
     }

    public int p_nExecutionTimeout
     {
      get
       {
        return this.m_nExecutionTimeout;
       }
     }

    public int p_nLogLevel
     {
      get
       {
        return this.m_nLogLevel;
       }
     }

    public DVerifyChecksum p_delVerifyChecksum
     {
      get
       {
        return this.m_delVerifyChecksum;
       }
     }

    public DPrinterDetect p_delPrinterDetect
     {
      get
       {
        return m_delPrinterDetect;
       }
     }

    public DGetPrinterSerial p_delGetPrinterSerial
     {
      get
       {
        return m_delGetPrinterSerial;
       }
     }

    public DReadModel p_delReadModel
     {
       get
       {
         return m_delReadModel;
       }
     }

    public DVerifyDayChecksum p_delVerifyDayChecksum
     {
      get
       {
        return m_delVerifyDayChecksum;
       }
     }

    public DVerifyPrintout_Start p_delVerifyPrintoutStart
     {
      get
       {
        return m_delVerifyPrintout_Start;
       }
     }
    
    #region I O

    /// <summary>
    /// Refuses with eConnectionExists if the port is already open. A closed port object left from
    /// an earlier call is reconfigured and reused instead of being replaced.
    /// </summary>
    internal CDefs_EjPrinter.EResultCode InitConnection (String i_sPortName, int i_nBaudRate,
        Parity i_eParity, int i_nDataBits, StopBits i_eStopBits, Handshake i_eHandShake,
        int i_nWriteTimeout, int i_nReadTimeout,
        out CDefs_EjPrinter.EResponseCode o_eResponseCode, out String o_sDescription)
     {
      if (this.m_oSerialPort != null)
       {
        if (this.m_oSerialPort.p_bIsOpen)
         {
          o_eResponseCode = CDefs_EjPrinter.EResponseCode.eConnectionExists;
          o_sDescription = "";
          return CDefs_EjPrinter.EResultCode.eError;
         }
       }
      else
       {
        // A port object is created only when none exists yet, using the log level and log given to
        // the constructor.
        this.m_oSerialPort = new CSerialPort (this.m_nLogLevel, this.m_oPrinterLog);
       }
    
      try
       {
        this.m_oSerialPort.p_sPortName = i_sPortName;
        this.m_oSerialPort.p_nBaudRate = i_nBaudRate;
        this.m_oSerialPort.p_eParity = i_eParity;
        this.m_oSerialPort.p_nDataBits = i_nDataBits;
        this.m_oSerialPort.p_eStopBits = i_eStopBits;
        this.m_oSerialPort.p_eHandshake = i_eHandShake;
        this.m_oSerialPort.p_nWriteTimeout = i_nWriteTimeout;
        this.m_oSerialPort.p_nReadTimeout = i_nReadTimeout;
        // Open runs only after every setting has been assigned, so the port opens with the
        // requested configuration.
        this.m_oSerialPort.Open ();
       }
      catch (Exception e)
       {
        // After a failed Open the port object stays in m_oSerialPort, so the next InitConnection
        // reuses it. The description is the raw exception message.
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eException;
        o_sDescription = e.Message;
        CExceptionSink.LogException (e);
        return CDefs_EjPrinter.EResultCode.eError;
       }

      o_eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
      o_sDescription = "";
      return CDefs_EjPrinter.EResultCode.eOK;
     }
    
    /// <summary>
    /// With no port left (closed already), it reports OK. An exception becomes eException.
    /// </summary>
    public CDefs_EjPrinter.EResultCode Close (out CDefs_EjPrinter.EResponseCode o_eResponseCode, out String o_sDescription)
     {
      try
       {
        // p_bIsOpen already returns false for a null port, so this check covers a missing port
        // too.
        if (this.p_bIsOpen)
         {
          this.m_oSerialPort.Close ();
         }

        // The port is disposed even when it was not open. Clearing the reference afterwards makes
        // the next InitConnection create a fresh port object.
        if (this.m_oSerialPort != null)
          this.m_oSerialPort.Dispose ();
        this.m_oSerialPort = null;
       }
      catch (Exception e)
       {
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eException;
        // Unlike the other methods, this builds the description from the IDS_ProtocolException
        // resource string, filled with the operation name and the exception message.
        o_sDescription = String.Format (m_oResourceManager.GetResourceString ("IDS_ProtocolException"), "Close", e.Message);
        CExceptionSink.LogException (e);
        return CDefs_EjPrinter.EResultCode.eException;
       }

      o_eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
      o_sDescription = "";
      return CDefs_EjPrinter.EResultCode.eOK;
     }

    /// <summary>
    /// Unlike Close, this calls Close on the port without checking p_bIsOpen, and it leaves the
    /// reference in m_oSerialPort.
    /// </summary>
    public void Dispose ()
     {
      if (this.m_oSerialPort != null)
       {
        this.m_oSerialPort.Close ();
        this.m_oSerialPort.Dispose ();
       }
     }
    #endregion

    /// <summary>
    /// Asks the printer to check a SHA value for one day. A result of eOK with o_bChecksumOK false
    /// means a status reply arrived whose p_bSuccess was false, which is not the same as a timeout.
    /// </summary>
    private CDefs_EjPrinter.EResultCode VerifyDayChecksum (int i_nDayNumber, String i_sSHA, out bool o_bChecksumOK,
        out CDefs_EjPrinter.EResponseCode o_eResponseCode, out String o_sDescription)
     {
      try
       {
        CProMsgVerifyDayChecksum_Req oMsg = new CProMsgVerifyDayChecksum_Req (i_nDayNumber, i_sSHA);

        CProMsgBase_Resp oRes = this.SendMessage (oMsg);

        CProMsgBaseStatus_Resp oMsgStatus = oRes as CProMsgBaseStatus_Resp;
        // Any reply that is not a CProMsgBaseStatus_Resp, including null when nothing was read, is
        // treated as a timeout.
        if (oMsgStatus == null)
         {
          o_bChecksumOK = false;
          o_eResponseCode = CDefs_EjPrinter.EResponseCode.eTimeout;
          o_sDescription = "";
          return CDefs_EjPrinter.EResultCode.eExecutionTimeout;
         }

        // ---
        o_bChecksumOK = oMsgStatus.p_bSuccess;
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
        o_sDescription = "";
        return CDefs_EjPrinter.EResultCode.eOK;
       }
      catch (Exception e)
       {
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eException;
        o_sDescription = e.Message;
        CExceptionSink.LogException (e);
        o_bChecksumOK = false;
        return CDefs_EjPrinter.EResultCode.eException;
       }
     }

    /// <summary>
    /// Same exchange as VerifyDayChecksum, but the request carries the SHA type and both SHA
    /// strings instead of a day number.
    /// </summary>
    private CDefs_EjPrinter.EResultCode VerifyChecksum (EjViewerCommon.Defs_EjCommon.CDefs_EjCommon.ESHAType i_eSHAType, String i_sDES_SHA, String i_sSHA, out bool o_bChecksumOK,
        out CDefs_EjPrinter.EResponseCode o_eResponseCode, out String o_sDescription)
     {
      try
       {
        CProMsgVerifyChecksum_Req oMsg = new CProMsgVerifyChecksum_Req (i_eSHAType, i_sDES_SHA, i_sSHA);

        CProMsgBase_Resp oRes = this.SendMessage (oMsg);

        CProMsgBaseStatus_Resp oMsgStatus = oRes as CProMsgBaseStatus_Resp;
        if (oMsgStatus == null)
         {
          o_bChecksumOK = false;
          o_eResponseCode = CDefs_EjPrinter.EResponseCode.eTimeout;
          o_sDescription = "";
          return CDefs_EjPrinter.EResultCode.eExecutionTimeout;
         }

        // ---
        o_bChecksumOK = oMsgStatus.p_bSuccess;
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
        o_sDescription = "";
        return CDefs_EjPrinter.EResultCode.eOK;
       }
      catch (Exception e)
       {
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eException;
        o_sDescription = e.Message;
        CExceptionSink.LogException (e);
        o_bChecksumOK = false;
        return CDefs_EjPrinter.EResultCode.eException;
       }
     }

    /// <summary>
    /// Same status-reply pattern, starting a printout check with the day-report flag and the sign.
    /// It is bound to DVerifyPrintout_Start, whose matching out parameter is o_bOK.
    /// </summary>
    private CDefs_EjPrinter.EResultCode VerifyPrintout_Start (bool i_bIsDayReport, String i_sSign, out bool o_bSignOK, 
        out CDefs_EjPrinter.EResponseCode o_eResponseCode, out String o_sDescription)
     {
      try
       {
        CProMsgVerifyStart_Req oMsg = new CProMsgVerifyStart_Req (i_bIsDayReport, i_sSign);
        
        CProMsgBase_Resp oRes = this.SendMessage (oMsg);

        CProMsgBaseStatus_Resp oMsgStatus = oRes as CProMsgBaseStatus_Resp;
        if (oMsgStatus == null)
         {
          o_bSignOK = false;
          o_eResponseCode = CDefs_EjPrinter.EResponseCode.eTimeout;
          o_sDescription = "";
          return CDefs_EjPrinter.EResultCode.eExecutionTimeout;
         }

        // ---
        o_bSignOK = oMsgStatus.p_bSuccess;
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
        o_sDescription = "";
        return CDefs_EjPrinter.EResultCode.eOK;
       }
      catch (Exception e)
       {
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eException;
        o_sDescription = e.Message;
        CExceptionSink.LogException (e);
        o_bSignOK = false;
        return CDefs_EjPrinter.EResultCode.eException;
       }
     }

    /// <summary>
    /// Expects a CProMsgPrinterDetect_Resp and copies its fields into the out values. The reply's
    /// p_sVersionName becomes o_sVersion. On a timeout or an exception, every string out value is
    /// null.
    /// </summary>
    private CDefs_EjPrinter.EResultCode PrinterDetection (out string o_sCodeName, out string o_sCountry, out string o_sVersionId,
            out string o_sVersion, out string o_sInternalState, out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription)
     {
      try
       {
        CProMsgPrinterDetect_Req oMsg = new CProMsgPrinterDetect_Req ();

        CProMsgBase_Resp oRes = this.SendMessage (oMsg);

        CProMsgPrinterDetect_Resp oMsgPrinterDetection = oRes as CProMsgPrinterDetect_Resp;
        if (oMsgPrinterDetection == null)
         {
          o_sCodeName = null;
          o_sCountry = null;
          o_sVersionId = null;
          o_sVersion = null;
          o_sInternalState = null;
          o_eResponseCode = CDefs_EjPrinter.EResponseCode.eTimeout;
          o_sDescription = "";
          return CDefs_EjPrinter.EResultCode.eExecutionTimeout;
         }
        // ---
        o_sCodeName = oMsgPrinterDetection.p_sCodeName;
        o_sCountry = oMsgPrinterDetection.p_sCountry;
        o_sVersionId = oMsgPrinterDetection.p_sVersionId;
        o_sVersion = oMsgPrinterDetection.p_sVersionName;
        o_sInternalState = oMsgPrinterDetection.p_sInternalState;
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
        o_sDescription = "";
        return CDefs_EjPrinter.EResultCode.eOK;
       }
      catch (Exception e)
       {
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eException;
        o_sDescription = e.Message;
        CExceptionSink.LogException (e);
        o_sCodeName = null;
        o_sCountry = null;
        o_sVersionId = null;
        o_sVersion = null;
        o_sInternalState = null;
        return CDefs_EjPrinter.EResultCode.eException;
       }
     }

    /// <summary>
    /// Sends a CProMsgModel_Req, which requests the "software.product" property. The model text
    /// comes from a CProMsgModel_Resp, and o_sModel is null on any failure.
    /// </summary>
    private CDefs_EjPrinter.EResultCode ReadModel (out string o_sModel, out CDefs_EjPrinter.EResponseCode o_eResponseCode, out string o_sDescription)
     {
      try
       {
        CProMsgModel_Req oMsg = new CProMsgModel_Req ();

        var oRes = this.SendMessage (oMsg);
        
        CProMsgModel_Resp oMsgModelDetection = oRes as CProMsgModel_Resp;
        if (oMsgModelDetection == null)
         {
          o_sModel = null;
          o_eResponseCode = CDefs_EjPrinter.EResponseCode.eTimeout;
          o_sDescription = "";
          return CDefs_EjPrinter.EResultCode.eExecutionTimeout;
         }
        // ---
        o_sModel = oMsgModelDetection.p_sModel;
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
        o_sDescription = "";
        return CDefs_EjPrinter.EResultCode.eOK;
       }
      catch (Exception e)
       {
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eException;
        o_sDescription = e.Message;
        CExceptionSink.LogException (e);
        o_sModel = null;
        return CDefs_EjPrinter.EResultCode.eException;
       }
     }

    /// <summary>
    /// Reads the serial number and write time from a CProMsgSerial_Resp. On failure the serial is
    /// an empty string rather than null, and the write time is null.
    /// </summary>
    private CDefs_EjPrinter.EResultCode GetPrinterSerial (out string o_sSerial, out DateTime? o_tmWriteTime,
        out CDefs_EjPrinter.EResponseCode o_eResponseCode, out String o_sDescription)
     {
      try
       {
        CProMsgSerial_Req oMsg = new CProMsgSerial_Req ();

        CProMsgBase_Resp oRes = this.SendMessage (oMsg);

        CProMsgSerial_Resp oMsgSerial = oRes as CProMsgSerial_Resp;
        if (oMsgSerial == null)
         {
          o_eResponseCode = CDefs_EjPrinter.EResponseCode.eTimeout;
          o_sDescription = "";
          o_sSerial = "";
          o_tmWriteTime = null;
          return CDefs_EjPrinter.EResultCode.eExecutionTimeout;
         }

        o_sSerial = oMsgSerial.p_sSerial;
        o_tmWriteTime = oMsgSerial.p_tmWriteTime;
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eOK;
        o_sDescription = "";
        return CDefs_EjPrinter.EResultCode.eOK;
       }
      catch (Exception e)
       {
        o_sSerial = "";
        o_tmWriteTime = null;
        o_eResponseCode = CDefs_EjPrinter.EResponseCode.eException;
        o_sDescription = e.Message;
        CExceptionSink.LogException (e);
        return CDefs_EjPrinter.EResultCode.eException;
       }
     }

    /// <summary>
    /// The frame must be composed before sending, because SendMsgAndWaitForResponse writes the
    /// message as it stands. A null request yields null, which the callers' type check reports as a
    /// timeout.
    /// </summary>
    private CProMsgBase_Resp SendMessage (CProMsgBase_Req i_oMsg)
     {
      if (i_oMsg == null)
        return null;
      
      i_oMsg.ComposeFrame ();
      
      return SendMsgAndWaitForResponse (i_oMsg);
     }

    private CProMsgBase_Resp SendMsgAndWaitForResponse (CProMsgBase_Req i_oMsg)
     {
      if (i_oMsg == null)
        return null;

      // Discards any unread input so that leftover bytes from an earlier exchange are not read as
      // the reply to this request.
      if (this.m_oSerialPort.p_bIsOpen)
        this.m_oSerialPort.DiscardInBuffer ();

      this.m_oSerialPort.Write (i_oMsg);

      // Returns null if the message doesn't
      // require answer
      if (!i_oMsg.p_bWaitForResponse)
        return null;

      // Returns whatever Read produced. Each caller casts it to its expected reply type and treats
      // null or a type mismatch as a timeout.
      return this.m_oSerialPort.Read ();
     }
   }


 }
