namespace Syrator.Hardware.PaymentDevice.BraraVo;

/// <summary>
/// Subclasses override GetAuxiliaryFields to add fields to the serialized XML; the base returns it
/// unchanged.
/// </summary>
public abstract class BraraVoBaseRequestResponse
{
    /// <summary>
    /// Get the additional auxiliary fields of the requests at runtime. 
    /// </summary>
    /// <param name="origXML">original XML</param>
    /// <returns>XML with additional auxiliary fields</returns>
    public virtual string GetAuxiliaryFields(string origXML) => origXML;

    public string APPID { get; set; }

    public string CCTID { get; set; }

    public string POSID { get; set; }
}
