/*
 * Requests the order data feed configuration for a location, whose ID is stored in the LocationId
 * inherited from the base request.
 */
using System;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class OrderDataFeedConfigurationRequest : RequestBase
    {
        #region Initialization Methods

        [Newtonsoft.Json.JsonConstructor]
        public OrderDataFeedConfigurationRequest(Guid locationId)
        {
            this.LocationId = locationId;
        }

        #endregion
    }
}
