using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The request IPosService.GetLocation takes; no caller shows its fields, so it carries only the
    /// terminal, location, employee and business date every request carries.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetLocationRequest : RequestBase
    {
    }
}
