using System;
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.SustainedData.Shifts;
using Pos.InStoreClientService.Message;
using Pos.State.Labor;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetShiftsHandler : TerminalRequestHandler<GetShiftsRequest, Shifts>
    {
        public GetShiftsHandler(TerminalRequestHandlerArgs<GetShiftsRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            // The "d" format is the short date pattern of the invariant culture, so the query text
            // does not depend on the terminal's locale.
            var shiftsUri = FormattableString.Invariant($"shifts?startDate={Request.DateRange.Start:d}&endDate={Request.DateRange.End:d}");
            return GetLocationResource(shiftsUri);
        }

        /// <returns>The shifts.</returns>
        protected override Shifts GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // An empty data array or object yields an empty Shifts rather than mapping an empty
            // list.
            if (ResponseEnvelope.Data.HasValues)
            {
                var dataAsList = ResponseEnvelope.Data.ToObject<List<ShiftData>>();
                return Mapper.Map<Shifts>(dataAsList);
            }

            return new Shifts();
        }
    }
}
