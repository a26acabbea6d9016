/*
 * Changes an employee's card number with a PUT whose URL carries the employee id in the path and
 * the card number in the query string. ProcessResponse never throws: success gives an empty
 * Response, and each failure code becomes a Response that carries an error code.
 */
using System.Net;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Generic;
using Pos.InStoreClientService.Message.Interfaces;
using RestSharp;
using EmployeeServiceErrors = Pos.InStoreClientService.Message.Generic.EmployeeServiceErrors;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
  public class UpdateEmployeeCardHandler : TerminalRequestHandler<UpdateEmployeeCardRequest, IResponse>
  {
    public UpdateEmployeeCardHandler(TerminalRequestHandlerArgs<UpdateEmployeeCardRequest> args)
        : base(args, Method.PUT) { }

    protected override string GetResource()
    {
        // EscapeDataString percent-encodes the card number so characters such as & cannot break
        // the query; for example, 12&3 becomes 12%263.
        var resource = $"employees/{Request.UpdatedEmployeeId}/changeCardNumber?cardNumber={System.Uri.EscapeDataString(Request.CardNumber)}";
        return GetLocationResource(resource);
    }

    protected override IResponse ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
    {
      // This is checked before the status switch, so any result the base marks as successful
      // returns an empty Response, whatever its exact code.
      if (isSuccessResult)
      {
        return new Response();
      }

      switch (restResponse.StatusCode)
      {
        case HttpStatusCode.BadRequest:
          // A 400 becomes the employee-service bad-request code, with "card" passed next to it.
          return new Response(EmployeeServiceErrors.BadRequest, "card");
        case HttpStatusCode.NotFound:
          return new Response(EmployeeServiceErrors.EmployeeNotFound, "");
        case HttpStatusCode.InternalServerError:
          return new Response(ResponseErrorCode.InternalServerError, "");
        default:
          // Every code without a case, such as 403 or 409, becomes UnrecognizedError.
          return new Response(ResponseErrorCode.UnrecognizedError, "");
      }
    }
  }
}
