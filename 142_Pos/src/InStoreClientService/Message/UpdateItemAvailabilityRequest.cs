/*
 * Wraps one ItemAvailabilityDetails object. Write puts it after the base fields through the object
 * writer, and Read or the marked JSON constructor rebuilds it.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sets the availability of items.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateItemAvailabilityRequest : RequestBase
    {
        public ItemAvailabilityDetails Details { get; private set; }

        public UpdateItemAvailabilityRequest()
        {
        }

        [JsonConstructor]
        public UpdateItemAvailabilityRequest(ItemAvailabilityDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The generic argument here and the object given to WriteObjectNull must be the same
            // type.
            Details = reader.ReadObjectNull<ItemAvailabilityDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(Details);
        }
    }
}
