/*
 * Changes an employee's PIN with a PUT to employees/{id}/changePin under the location, sending the
 * PIN and its salt in a small JSON object. Any status that reaches ProcessResponse ends in an
 * exception. A 400 or 404 becomes a typed request or employee exception passed through
 * SetExceptionData, while 500 and all other codes become generic exceptions from CreateException.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Newtonsoft.Json.Linq;
using Pos.Exceptions;
using Pos.InStoreClientService.Message;
using Pos.State.Exceptions;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class UpdateEmployeePinHandler : VoidRequestHandler<UpdateEmployeePinRequest>
    {
        public UpdateEmployeePinHandler(TerminalRequestHandlerArgs<UpdateEmployeePinRequest> args)
            : base(args, Method.PUT) { }

        protected override string GetResource()
        {
            return GetLocationResource($"employees/{Request.UpdatedEmployeeId}/changePin");
        }

        protected override object GetBody()
        {
            // The JObject is built by hand so the property names are exactly Pin and PinSalt.
            var body = new JObject();
            body.Add("Pin", Request.Pin);
            body.Add("PinSalt", Request.PinSalt);
            return body;
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    throw SetExceptionData(new InvalidRequestException("Employee ID less than 1 OR pin not specified."));
                case HttpStatusCode.NotFound:
                    throw SetExceptionData(new InvalidEmployeeException("Employee not found."));
                case HttpStatusCode.InternalServerError:
                    throw CreateException("Internal server error.");
            }

            // Every code that has no case in the switch reaches this throw.
            throw CreateException("Unrecognized error response.");
        }
    }
}
