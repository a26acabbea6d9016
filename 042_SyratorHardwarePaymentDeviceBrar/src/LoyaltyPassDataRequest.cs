using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo;

/// <summary>
/// BraraVo does not use namespaces.
/// The XmlRoot element needs to be defined to match when the empty namespace is set when serializing.
/// </summary>
[XmlRoot("LoyaltyPassData")]
public class LoyaltyPassDataResponse
{
    public string? LoyaltyToken { get; set; }
    public string? PASSData { get; set; }
    public string? Status { get; set; }
}

/// <summary>
/// BraraVo does not use namespaces.
/// The XmlRoot element needs to be defined to match when the empty namespace is set when serializing.
/// </summary>
[XmlRoot("LoyaltyPassData")]
public class LoyaltyPassDataRequest
{
    [DataMember(EmitDefaultValue = false)]
    public string? MerchantURL { get; set; }
}
