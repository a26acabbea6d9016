/*
 * Sends journal rows to the frontend service with a PUT to a location-scoped journals path, naming
 * the group in the query string. 400 and 404 throw fixed messages without reading the response
 * body, and every other status is handed to the base ProcessResponse.
 */
using System.Net;
using Syrator.InStoreFrontendService.Contracts.Journal;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class SendJournalEventsCommandHandler : VoidRequestHandler<SendJournalEventsCommand>
{
  public SendJournalEventsCommandHandler(TerminalRequestHandlerArgs<SendJournalEventsCommand> args)
    : base(args, Method.PUT)
  {
  }

  protected override string GetResource()
  {
    return GetLocationResource($"journals/journals?groupId={Request.GroupId}");
  }

  protected override object GetBody()
  {
    // Only JournalRows is wrapped into the body, because GroupId reaches the service through the
    // query string instead.
    return new SendJournalEventsRequest
    {
      JournalRows = Request.JournalRows
    };
  }

  protected override Void ProcessResponse(RestSharp.IRestResponse restResponse, bool isSuccessResult)
  {
    switch (restResponse.StatusCode)
    {
      case HttpStatusCode.BadRequest:
        throw CreateException("Send Journal Events Failed: Bad request.");

      case HttpStatusCode.NotFound:
        throw CreateException("Send Journal Events Failed: Resource not found.");
    }

    return base.ProcessResponse(restResponse, isSuccessResult);
  }
}
