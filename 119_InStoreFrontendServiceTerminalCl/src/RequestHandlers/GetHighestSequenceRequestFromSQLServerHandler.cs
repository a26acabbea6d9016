/*
 * Asks the frontend service, with a GET, for the highest journal sequence held for one group and
 * business date, passing both as query parameters. Status 400 and 404 throw fixed messages, and
 * every other status goes on to the base ProcessResponse.
 */
using System.Net;
using Syrator.InStoreFrontendService.Contracts.Journal;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class GetHighestSequenceRequestFromSQLServerHandler :
  TerminalRequestHandler<GetHighestSequenceRequest, GetHighestSequenceReply>
{
  public GetHighestSequenceRequestFromSQLServerHandler(TerminalRequestHandlerArgs<GetHighestSequenceRequest> args)
    : base(args, Method.GET)
  {
  }

  protected override string GetResource()
  {
    // yyyy-MM-dd gives a four-digit year, a two-digit month and a two-digit day joined by hyphens.
    // Any time part of BusinessDate is dropped.
    var businessDate = Request.BusinessDate.ToString("yyyy-MM-dd");
    return GetLocationResource(
      $"journals/highestSequenceForSql?groupId={Request.GroupId}&businessDate={businessDate}");
  }

  protected override GetHighestSequenceReply GetResultFromResponse(RestSharp.IRestResponse response)
  {
    ResponseEnvelope = ParseResponseContent(response.Content);
    // Data is cast directly to int, so the service must return a value that converts to int or the
    // cast throws.
    return new GetHighestSequenceReply((int)ResponseEnvelope.Data);
  }

  protected override GetHighestSequenceReply ProcessResponse(RestSharp.IRestResponse restResponse, bool isSuccessResult)
  {
    switch (restResponse.StatusCode)
    {
      case HttpStatusCode.BadRequest:
        throw CreateException("Get Highest Sequence for SQL Server Failed: Bad request");

      case HttpStatusCode.NotFound:
        throw CreateException("Get Highest Sequence for SQL Server Failed: Resource not found");
    }

    return base.ProcessResponse(restResponse, isSuccessResult);
  }
}
