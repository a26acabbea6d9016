using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetTerminalStatusesRequest
    {
        /// <summary>
        /// This is the only constructor, so the location id is required at creation.
        /// </summary>
        public GetTerminalStatusesRequest(Guid locationId)
        {
            LocationId = locationId;
        }
        
        /// <summary>
        /// Contains the filter on location id.
        /// </summary>
        public Guid LocationId { get; set; }
    }
}
