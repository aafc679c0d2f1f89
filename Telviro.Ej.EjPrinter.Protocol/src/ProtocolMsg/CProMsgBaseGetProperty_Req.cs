/*
 * Base for requests that fetch one named property. Each passes "Lc" and true to the normal-request
 * base and writes only the property name as the frame content.
 */
using System;
using Telviro.Ej.EjPrinter.Protocol.Utils;

namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
 {
  public abstract class CProMsgBaseGetProperty_Req : CProMsgBaseNormal_Req
   {
    private readonly String m_sProperty;
    
    protected CProMsgBaseGetProperty_Req (String i_sProperty)
      : base ("Lc", true)
     {
      // ---
      m_sProperty = i_sProperty;
     }

    public String p_sProperty
     {
      get
       {
        return m_sProperty;
       }
     }
    
    protected override void ComposeFrame_Content ()
     {
      AddNextBytes (m_sProperty);
     }
   }
 }
