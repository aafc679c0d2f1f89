/*
 * Requests the "software.product" property and builds a CProMsgModel_Resp from the reply bytes.
 * CProtocolRS.ReadModel sends it.
 */
namespace Telviro.Ej.EjPrinter.Protocol.ProtocolMsg
 {  
    
  public class CProMsgModel_Req : CProMsgBaseGetProperty_Req
   {
    #region Constructors
    public CProMsgModel_Req ()
      : base("software.product")
     {
     }

    #endregion

    protected override CProMsgBase_Resp CreateResponseInternal(Utils.CProtocolBytesList i_lstResponseBytes)
     {
      return new CProMsgModel_Resp(i_lstResponseBytes);
     }
   }


 }
