using System.Text.Json.Serialization;
using InStore.CommunicationHub.Common.Serializers;

namespace InStore.CommunicationHub.Common.InstoreAPI;


/// <summary>
/// Each class listed here can be picked by the "Type" value, which must be the first JSON property.
/// </summary>
[JsonConverterPoly(typeof(DataEnvelope))]
[JsonConverterPoly(typeof(OrderResponse))]
[JsonConverterPoly(typeof(SettingsResponse<>))]
[CustomJsonConverter("Type")]
public abstract class DataEnvelope
{
    [JsonPropertyOrder(-1)] // written before the derived class's properties, where Read looks for it
    public string Type { get; set; }
    protected DataEnvelope() {}
}
