/*
 * Reads deposits from the location's service, either one deposit by id or all deposits within a
 * business date range. The constructor fixes the mode, and both GetResource and
 * GetResultFromResponse branch on it. Each service Deposit is mapped to Pos.Deposit and collected
 * into a GetDepositsReply. A failing not-found status yields an empty reply, and a failing bad
 * request is reported as a missing location.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Syrator.InStoreFrontendService.Contracts.Deposits;
using InStoreFrontendService.Client.RequestHandlers;
using Newtonsoft.Json;
using Pos.Exceptions;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetDepositsHandler : TerminalRequestHandler<GetDepositsRequest, GetDepositsReply>
    {
        /// <summary>
        /// True when the request names a specific deposit; set once, so the path and the parsing
        /// always agree.
        /// </summary>
        readonly bool _requestSingle;

        public GetDepositsHandler(TerminalRequestHandlerArgs<GetDepositsRequest> args) : base(args, Method.GET)
        {
            // A DepositId of 0 means "no single deposit" and switches to the date range query; for
            // example, id 42 requests deposits/42, while id 0 uses the range.
            _requestSingle = Request.DepositId != 0;
        }

        protected override string GetResource()
        {
            string resource;

            if (_requestSingle)
            {
                resource = $"deposits/{Request.DepositId}";
            }
            else
            {
                // The "d" format is the short date pattern of the invariant culture, so the query
                // text is the same on every terminal.
                string start = string.Format(CultureInfo.InvariantCulture, "{0:d}", Request.BusinessDateRange.Start);
                string end = string.Format(CultureInfo.InvariantCulture, "{0:d}", Request.BusinessDateRange.End);
                // Both range bounds go into the query string; the single-deposit path ignores the
                // date range entirely.
                resource = $"deposits?businessDateFrom={start}&businessDateTo={end}";
            }

            return GetLocationResource(resource);
        }

        protected override GetDepositsReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            List<Deposit> deposits = new List<Deposit>();
            if (_requestSingle)
            {
                // In single mode Data holds one object, which becomes a one-item list so both
                // modes share the mapping below.
                deposits.Add(ResponseEnvelope.Data.ToObject<Deposit>());
            }
            else
            {
                // In range mode Data is an array of deposits.
                deposits.AddRange(ResponseEnvelope.Data.ToObject<List<Deposit>>());
            }
            
            GetDepositsReply reply = new GetDepositsReply();
            // Each contract Deposit is mapped to the POS model before being added to the reply's
            // list.
            reply.Deposits.AddRange(deposits.Select(x => Mapper.Map<Pos.Deposit>(x)));
            return reply;
        }

        protected override GetDepositsReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult)
            {
                switch (restResponse.StatusCode)
                {
                    case HttpStatusCode.NotFound:
                        // return an empty set if there are no deposits
                        return new GetDepositsReply();
                    case HttpStatusCode.BadRequest:
                        // A failing bad request is surfaced as LocationNotFoundException instead
                        // of a generic error.
                        throw new LocationNotFoundException();
                }
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
