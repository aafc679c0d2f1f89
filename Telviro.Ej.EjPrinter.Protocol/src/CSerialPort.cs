using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Threading;
using Telviro.Ej.EjPrinter.Defs_EjPrinter;
using Telviro.Ej.EjPrinter.Protocol.ProtocolMsg;
using Telviro.Ej.EjPrinter.Protocol.Utils;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Ej.EjPrinter.Protocol
{
    /// <summary>
    /// One serial link to the printer. Writes a request, collects reply bytes as they arrive, and
    /// logs the traffic. It handles one request at a time.
    /// </summary>
    public sealed class CSerialPort : IDisposable
    {
        #region def's

        private enum EComDirection : int
        {
            eIN,
            eOUT,
        }

        private const string def_sINDirection = "<  ";
        private const string def_sOUTDirection = ">  ";

        #endregion

        #region Construction/Destruction

        #region works

        /// <summary>
        /// i_nLogLevel is not used. The handler is attached before Open, so every byte received is
        /// sent through OnDataReceived.
        /// </summary>
        public CSerialPort(int i_nLogLevel, CDevLog i_oDevLog)
        {
            m_oCommTrace = i_oDevLog;
            m_oSerialPort.DataReceived += OnDataReceived;
        }
        #endregion

        #region Dtor part
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The log passed in belongs to the caller and stays open.
        /// </summary>
        private void Dispose(bool i_bDisposing)
        {
            if (!m_bDisposed)
            {
                if (i_bDisposing)
                {
                    if (m_oSerialPort != null)
                    {
                        m_oSerialPort.Close();
                        m_oSerialPort.Dispose();
                    }
                }
                m_bDisposed = true;
            }
        }
        #endregion
        #endregion

        #region members

        private readonly SerialPort m_oSerialPort = new SerialPort();
        private readonly CDevLog m_oCommTrace;
        private CProtocolBytesList m_lstResponseBytes = new CProtocolBytesList();
        private CProMsgBase_Req m_oCurrentRequest;
        private bool m_bIsResponseCompleted;
        private bool m_bDisposed;

        #endregion

        #region properties

        public bool p_bDisposed
        {
            get
            {
                return m_bDisposed;
            }
        }

        public string p_sPortName
        {
            get
            {
                return m_oSerialPort.PortName;
            }
            set
            {
                m_oSerialPort.PortName = value;
            }
        }

        public int p_nBaudRate
        {
            get
            {
                return m_oSerialPort.BaudRate;
            }
            set
            {
                m_oSerialPort.BaudRate = value;
            }
        }

        public int p_nDataBits
        {
            get
            {
                return m_oSerialPort.DataBits;
            }
            set
            {
                m_oSerialPort.DataBits = value;
            }
        }

        public StopBits p_eStopBits
        {
            get
            {
                return m_oSerialPort.StopBits;
            }
            set
            {
                m_oSerialPort.StopBits = value;
            }
        }

        public Parity p_eParity
        {
            get
            {
                return m_oSerialPort.Parity;
            }
            set
            {
                m_oSerialPort.Parity = value;
            }
        }
        public Handshake p_eHandshake
        {
            get
            {
                return m_oSerialPort.Handshake;
            }
            set
            {
                m_oSerialPort.Handshake = value;
            }
        }

        public int p_nWriteTimeout
        {
            get
            {
                return m_oSerialPort.WriteTimeout;
            }
            set
            {
                m_oSerialPort.WriteTimeout = value;
            }
        }

        public int p_nReadTimeout
        {
            get
            {
                return m_oSerialPort.ReadTimeout;
            }
            set
            {
                m_oSerialPort.ReadTimeout = value;
            }
        }

        public bool p_bIsOpen
        {
            get
            {
                return m_oSerialPort.IsOpen;
            }
        }

        #endregion

        #region interface

        public void Open()
        {
            m_oSerialPort.Open();
        }

        public void Write(CProMsgBase_Req i_oMsg)
        {
            // The previous request is dropped only if it expected no reply. Either way it is
            // replaced below once the write finishes.
            if (m_oCurrentRequest != null && !m_oCurrentRequest.p_bWaitForResponse)
            {
                //do not wait for response...
                m_oCurrentRequest = null;
            }

            byte[] btBuffer = i_oMsg.p_lstBytes.ToArray();
            // Set before the write, so reply bytes that arrive at once find their request.
            m_oCurrentRequest = i_oMsg;
            // Writes the bytes already in the list, so ComposeFrame must be called first or an
            // empty or old frame is sent.
            m_oSerialPort.Write(btBuffer, 0, btBuffer.Length);
            LogCommunication(i_oMsg, EComDirection.eOUT);
        }

        /// <summary>
        /// Blocks, polling every 100 ms, until a reply is complete or the read timeout has passed;
        /// it returns null when no reply came. Mono never raises DataReceived, so the bytes that
        /// have arrived are also taken here.
        /// </summary>
        public CProMsgBase_Resp Read()
        {
            try
            {
                int nWaited = 0;
                do
                {
                    Thread.Sleep(100);
                    nWaited += 100;
                    if (m_oSerialPort.BytesToRead > 0)
                        OnDataReceived(m_oSerialPort, null);
                }
                while (!m_bIsResponseCompleted && (m_oSerialPort.ReadTimeout < 0 || nWaited < m_oSerialPort.ReadTimeout));

                CProMsgBase_Resp oMsgResp = m_oCurrentRequest.p_oResponseMsg;
                LogCommunication(oMsgResp, EComDirection.eIN);
                // If no request is pending, this throws, and the error is wrapped as a
                // CProtocolException.
                return m_oCurrentRequest.p_oResponseMsg;
            }
            catch (Exception e)
            {
                CExceptionSink.LogException(e);
                throw new CProtocolException(e, "IDS_Protocol_CreateResponseError", e.Message);
            }
            finally
            {
                // Always resets the state and clears the input, so leftover bytes do not leak into
                // the next request. The lock is the one OnDataReceived holds.
                lock (this)
                {
                    m_bIsResponseCompleted = false;
                    m_oCurrentRequest = null;
                    m_lstResponseBytes = null;
                }

                //discard the buffer in any case
                if (m_oSerialPort != null && m_oSerialPort.IsOpen)
                {
                    m_oSerialPort.DiscardInBuffer();
                }
            }
        }

        public void DiscardInBuffer()
        {
            if (m_oSerialPort != null)
            {
                m_oSerialPort.DiscardInBuffer();
            }
        }

        public void Close()
        {
            if (m_oSerialPort != null)
            {
                m_oSerialPort.Close();
            }
        }

        #endregion

        #region implementation

        #region def's

        #endregion


        #region events catcher - puts the data to the printer object

        /// <summary>
        /// Runs on the serial port's event thread or in Read, one at a time. It appends the new
        /// bytes and tries to parse the whole gathered buffer each time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void OnDataReceived(object i_oSender, SerialDataReceivedEventArgs i_oArgs)
        {
            byte[] btrData = ReadData_Prv();

            if (m_oCurrentRequest == null)
            {
                //no current request pending - probably the response to old messages
                m_lstResponseBytes = null;
                return;
            }

            //probing the method behavior, if empty bytes are read....
            if (m_lstResponseBytes == null)
            {
                m_lstResponseBytes = new CProtocolBytesList();
            }
            m_lstResponseBytes.AddRange(btrData);

            // Once a valid response is parsed, the buffer is reset so the next request starts
            // empty.
            if (m_oCurrentRequest.CreateResponse(m_lstResponseBytes))
            {
                m_bIsResponseCompleted = true;
                m_lstResponseBytes = null;
            }
        }

        #endregion

        //---------------------------

        private byte[] ReadData_Prv()
        {
            if (m_oSerialPort == null)
            {
                return null;
            }

            // Reads only what has already arrived, so a frame may come in over several events.
            int nNrOfBytes = m_oSerialPort.BytesToRead;
            byte[] btData = new byte[nNrOfBytes];
            m_oSerialPort.Read(btData, 0, nNrOfBytes);
            return btData;
        }

        //---------------------------
        private void LogCommunication(CProMsgBase i_oMsg, EComDirection i_eComDirection)
        {
            if (m_oCommTrace == null || i_oMsg == null)
            {
                return;
            }

            string sDirection;
            switch (i_eComDirection)
            {
                case EComDirection.eIN:
                    sDirection = def_sINDirection;
                    break;
                case EComDirection.eOUT:
                    sDirection = def_sOUTDirection;
                    break;
                default:
                    sDirection = "ERR";
                    break;
            }

            // Each message is logged twice, as hex and as characters, both prefixed with "> " for
            // sent or "< " for received.
            string sMessage = sDirection + i_oMsg.ToHexString();
            m_oCommTrace.Log(1, sMessage);
            sMessage = sDirection + i_oMsg.ToCharString();
            m_oCommTrace.Log(1, sMessage);
        }
        #endregion

    }
}
