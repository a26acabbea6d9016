/*
 * Posts a set-login command for one employee, naming the employee in a location-scoped path and
 * sending the command mapped to the SetLogin contract as the body. The reply is parsed into
 * ResponseEnvelope before the status switch, so each exception message includes it.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class SetLoginCommandHandler :
  VoidRequestHandler<Syrator.InStoreFrontendService.ClientService.Messages.SetLoginCommand>
{
  public SetLoginCommandHandler(
    TerminalRequestHandlerArgs<Syrator.InStoreFrontendService.ClientService.Messages.SetLoginCommand> args)
    : base(args, Method.POST)
  {
  }

  protected override string GetResource()
  {
    // A null EmployeeId would interpolate as an empty segment and give employees//setLogin.
    return GetLocationResource($"employees/{Request.EmployeeId}/setLogin");
  }

  protected override object GetBody()
  {
    return Mapper.Map<Syrator.InStoreFrontendService.Contracts.EmployeeData.SetLogin>(Request);
  }

  protected override Void ProcessResponse(RestSharp.IRestResponse restResponse, bool isSuccessResult)
  {
    ResponseEnvelope = ParseResponseContent(restResponse.Content);

    switch (restResponse.StatusCode)
    {
      case HttpStatusCode.OK:
      case HttpStatusCode.BadRequest:
        throw CreateException(string.Format("Bad request: {0}", ResponseEnvelope));

      case HttpStatusCode.InternalServerError:
        throw CreateException(string.Format("Set Login failed: {0}", ResponseEnvelope));

      case HttpStatusCode.Forbidden:
        throw CreateException(string.Format("Forbidden: {0}", ResponseEnvelope));

      case HttpStatusCode.NotFound:
        throw CreateException(string.Format("Resource not found: {0}", ResponseEnvelope));
    }

    // No 409 case exists here, so a conflict reply reaches this catch-all message along with any
    // other unlisted status.
    throw CreateException(string.Format("Unrecognized error response: {0}", ResponseEnvelope));
  }
}
