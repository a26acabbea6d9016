/*
 * Reads a location's configuration/awsUrlOverrides resource with a GET that takes no request data
 * (Void), and turns the Data part of the parsed envelope into an AwsOverridesConfiguration.
 */
using Syrator.InStoreFrontendService.Contracts;
using InStoreFrontendService.Client.RequestHandlers;
using Newtonsoft.Json;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class GetAwsOverridesHandler : TerminalRequestHandler<Void, AwsOverridesConfiguration>
{
  public GetAwsOverridesHandler(TerminalRequestHandlerArgs<Void> args)
    : base(args, Method.GET)
  {
  }

  protected override string GetResource()
  {
    return GetLocationResource("configuration/awsUrlOverrides");
  }

  protected override AwsOverridesConfiguration GetResultFromResponse(RestSharp.IRestResponse response)
  {
    // Kept in a local, because this handler, unlike several others here, does not set
    // ResponseEnvelope.
    var envelopedResponse = ParseResponseContent(response.Content);

    return envelopedResponse.Data.ToObject<AwsOverridesConfiguration>();
  }
}
