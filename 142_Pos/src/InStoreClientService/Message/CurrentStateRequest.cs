namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Asks the register for its current state; it carries only the base fields.
    /// </summary>
    [Syrator.Foundation.XmlSerializeIgnore]
    public class CurrentStateRequest : RequestBase
    {
    }
}
