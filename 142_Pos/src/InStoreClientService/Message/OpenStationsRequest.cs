/*
 * Carries a list of station ids as one IdList object. It is written after the base request fields
 * through the Null object pair and read back the same way.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Opens the given kitchen stations.
    /// </summary>
    [XmlSerializeIgnore]
    public class OpenStationsRequest : RequestBase
    {
        public IdList StationIds { get; private set; }

        public OpenStationsRequest()
        {
        }

        [JsonConstructor]
        public OpenStationsRequest(IdList stationIds)
        {
            StationIds = stationIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Both sides use the Null object pair, and changing one side alone would misread the
            // stream.
            StationIds = reader.ReadObjectNull<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(StationIds);
        }
    }
}
