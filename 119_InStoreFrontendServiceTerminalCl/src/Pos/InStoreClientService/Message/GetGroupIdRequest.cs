using Newtonsoft.Json;
using System;

namespace Pos.InStoreClientService.Message
{
    // Represents a message is sent from clients to the Cloud Service to request the group id associated with a location 
    public class GetGroupIdRequest : RequestBase
    {
        #region Constructors

        // Initializes a new instance of the <see cref="GetGroupIdRequest" /> class.
        public GetGroupIdRequest()
        {
        }


        // Initializes a new instance of the <see cref="GetGroupIdRequest" /> class.
        // <param name="locationId">Unique identifier for the location to acquire associated group id </param>
        [JsonConstructor]
        public GetGroupIdRequest(Guid locationId)
        {
            // Json.NET uses this constructor when deserializing, matching the JSON property to the
            // "locationId" parameter by name. If that property is absent, Guid.Empty is passed and
            // stored here.
            this.LocationId = locationId;
        }

        #endregion
    }
}
