/*
 * Stores an employee's fingerprint and consent date with a POST to
 * employees/{id}/changeFingerprint under the location. Its response handling matches the
 * card-number handler: success gives an empty Response, and 400, 404 and 500 become Response
 * objects with matching error codes. Anything else becomes UnrecognizedError, so failures are
 * returned rather than thrown.
 */
using System.Net;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Generic;
using Pos.InStoreClientService.Message.Interfaces;
using RestSharp;
using EmployeeServiceErrors = Pos.InStoreClientService.Message.Generic.EmployeeServiceErrors;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
  public class UpdateEmployeeFingerprintHandler : TerminalRequestHandler<UpdateEmployeeFingerprintRequest, IResponse>
  {
    public UpdateEmployeeFingerprintHandler(TerminalRequestHandlerArgs<UpdateEmployeeFingerprintRequest> args)
        : base(args, Method.POST) { }

    protected override object GetBody()
    {
      // Only the consent date and fingerprint go into the body, because the employee id travels in
      // the path.
      return new Syrator.InStoreFrontendService.Contracts.EmployeeData.EmployeeFingerprint
      {
        ConsentDate = Request.ConsentDate,
        Fingerprint = Request.Fingerprint
      };
    }
    
    protected override string GetResource()
    {
      return GetLocationResource($"employees/{Request.UpdatedEmployeeId}/changeFingerprint");
    }

    protected override IResponse ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
    {
      // This runs before the switch, so a result the base marks as successful returns an empty
      // Response whatever its status code.
      if (isSuccessResult)
      {
        return new Response();
      }
      switch (restResponse.StatusCode)
      {
        case HttpStatusCode.BadRequest:
          // "fingerprint" is passed with the bad-request code, where the card handler passes
          // "card".
          return new Response(EmployeeServiceErrors.BadRequest, "fingerprint");
        case HttpStatusCode.NotFound:
          return new Response(EmployeeServiceErrors.EmployeeNotFound, "");
        case HttpStatusCode.InternalServerError:
          return new Response(ResponseErrorCode.InternalServerError, "");
        default:
          return new Response(ResponseErrorCode.UnrecognizedError, "");
      }
    }
  }
}
