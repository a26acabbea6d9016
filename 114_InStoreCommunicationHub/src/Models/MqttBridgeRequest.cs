/*
 * Describes one bridged request: the topic it is published on, the response topic the bridge waits
 * on and its serialized payload. Set RequestId before using the topics or calling SetPayload,
 * because all three embed it; Resource Settings with RequestId 42 gives the response topic
 * Api/Service/Response/Settings/42.
 */
using System.Text.Json;
using InStore.CommunicationHub.Common.InstoreAPI;
using Enum = System.Enum;

namespace InStore.CommunicationHub.Models;

public class MqttBridgeRequest
{
    public Guid CorrelationId { get; set; } = Guid.NewGuid();
    public string RequestId { get; set; }
    public string Resource { get; set; }
    public string Action { get; set; }
    public string? Payload { get; set; }
    public string RequestTopic => $"Api/Register/Request/{Resource}/{Action}";
    public string ResponseTopic => $"Api/Service/Response/{Resource}/{RequestId}";

    public void SetPayload(IArgs args) 
    { 
        switch (args) 
        { 
            case GetSettingsEntityArgs getSettingsEntityArgs: 
                // A name that cannot be parsed leaves e at the enum's default value; arguments of
                // any other type leave Payload unchanged.
                Enum.TryParse(getSettingsEntityArgs.Entity, out SettingsEntity e); 
                var getSettingsEntity = new GetSettingsEntityPayload(RequestId, e, CorrelationId); 
                Payload = JsonSerializer.Serialize(getSettingsEntity); 
                break; 
 
            case AddOrderArgs addOrderArgs: 
                var addOrderPayload = new AddOrderPayload(RequestId, addOrderArgs.Order); 
                Payload = JsonSerializer.Serialize(addOrderPayload); 
                break; 
        } 
    }
}
