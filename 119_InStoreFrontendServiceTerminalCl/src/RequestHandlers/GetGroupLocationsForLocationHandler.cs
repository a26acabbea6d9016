/*
 * Lists the group locations for the current location and turns each id and name pair into a
 * GroupLocation. There is no 404 override, so every failure is left to the base handling.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System.Collections.Generic;
    using Syrator.InStoreFrontendService.Contracts.Groups;
    using global::InStoreFrontendService.Client;
    using Pos.Groups;
    using Pos.InStoreClientService.Message;
    using RestSharp;

    public class GetGroupLocationsForLocationHandler : TerminalRequestHandler<GetGroupLocationsRequest, GetGroupLocationsReply>
    {
        public GetGroupLocationsForLocationHandler(TerminalRequestHandlerArgs<GetGroupLocationsRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            string resource = "grouplocations";
            return GetLocationResource(resource);
        }

        protected override GetGroupLocationsReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            List<LocationLookup> locationLookups = ResponseEnvelope.Data.ToObject<List<LocationLookup>>();
            GroupLocationCollection groupLocations = new GroupLocationCollection();

            // The null-conditional treats a null list and an empty list alike: both skip the loop,
            // and the reply gets an empty collection, never null.
            if (locationLookups?.Count > 0)
            {
                locationLookups.ForEach(x => groupLocations.Add(new GroupLocation(x.Id, x.Name)));
            }

            return new GetGroupLocationsReply(groupLocations);
        }
    }


}
