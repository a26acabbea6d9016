/*
 * Generic response data that carries one settings entity of type T.
 */
namespace InStore.CommunicationHub.Common.InstoreAPI;

public class SettingsResponse<T> : DataEnvelope
{
    public T Entity { get; set; }
}
