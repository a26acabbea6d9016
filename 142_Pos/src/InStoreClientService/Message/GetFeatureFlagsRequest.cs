/*
 * Requests feature flags; only the JSON constructor sets the LocationId inherited from the base
 * request.
 */
using Syrator.Foundation;
using System;

namespace Pos.InStoreClientService.Message
{
	public class GetFeatureFlagsRequest : RequestBase
	{
		public GetFeatureFlagsRequest()
			: base()
		{
		}

        [Newtonsoft.Json.JsonConstructor]
        public GetFeatureFlagsRequest(Guid locationId)
		{
			LocationId = locationId;
		}
	}
}
