/*
 * Carries one location Guid after the RequestBase fields. The setter is public, so callers may
 * also fill the Guid after using the parameterless constructor. Read and Write handle it with the
 * Guid methods in the same position.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class GetGroupLocationsRequest : RequestBase
    {
        public Guid RequestedLocationId { get; set; }

        public GetGroupLocationsRequest()
        {
        }

        [JsonConstructor]
        public GetGroupLocationsRequest(Guid requestedLocationId)
        {
            RequestedLocationId = requestedLocationId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            RequestedLocationId = reader.ReadGuid();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(RequestedLocationId);
        }
    }
}
