/*
 * Request payload naming which settings entity to fetch, with a correlation Guid and the request
 * id.
 */
namespace InStore.CommunicationHub.Common.InstoreAPI;

public enum SettingsEntity
{
    Items,
    /// <summary>
    /// Shares the underlying value of Items, so the two names compare equal.
    /// </summary>
    Item = Items // the register's (167) name for it
}   

public class GetSettingsEntityPayload : BasePayload
{
    public SettingsEntity Entity { get; set; }
    public Guid CorrelationId { get; set; }
    public GetSettingsEntityPayload(string requestId, SettingsEntity entity, Guid correlationId) : base(requestId)
    {
        Entity = entity;
        CorrelationId = correlationId;
    }
}
