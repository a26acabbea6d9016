using Syrator.InStoreFrontendService.Contracts.Labor;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using RestSharp;
using System;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    /// <summary>
    /// Fetches the labor schedule for one business date.
    /// </summary>
    public class GetLaborScheduleHandler : TerminalRequestHandler<GetLaborScheduleRequest, GetLaborScheduleReply>
    {
        public GetLaborScheduleHandler(TerminalRequestHandlerArgs<GetLaborScheduleRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            // The "d" format uses the invariant culture's short date pattern, so the query text does
            // not depend on the current culture.
            return GetLocationResource(FormattableString.Invariant($"laborSchedules?BusinessDate={Request.BusinessDate:d}"));
        }

        protected override GetLaborScheduleReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // Response will be empty if a labor schedule can not be found
            if (ResponseEnvelope.Data.HasValues)
            {
                // Only the date, modified time and mapped schedule day are copied into the reply.
                LaborSchedule laborScheduleData = ResponseEnvelope.Data.ToObject<LaborSchedule>();
                 
                return new GetLaborScheduleReply()
                {
                    BusinessDate = laborScheduleData.BusinessDate,
                    ModifiedTime = laborScheduleData.ModifiedTime,
                    Schedule = Mapper.Map<Pos.LaborScheduleDay>(laborScheduleData.Schedule)
                };
            }
            // With no schedule found, an empty reply is returned, so callers must handle unset
            // fields.
            return new GetLaborScheduleReply();
        }
    }
}
