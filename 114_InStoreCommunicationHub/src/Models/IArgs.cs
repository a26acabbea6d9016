namespace InStore.CommunicationHub.Models;

/// <summary>
/// The arguments of one API call that MqttBridgeRequest.SetPayload turns into a payload.
/// </summary>
public interface IArgs
{
}
