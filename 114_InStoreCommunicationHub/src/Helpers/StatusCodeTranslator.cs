/*
 * Maps the internal StatusCode enum to an ASP.NET Core HTTP status number through a switch, so
 * Timeout becomes 504; any value without its own arm, such as BadGateway or Unavailable, yields
 * 500.
 */
using Microsoft.AspNetCore.Http;
using InStore.CommunicationHub.Common.InstoreAPI;

namespace InStore.CommunicationHub.Helpers;

public class StatusCodeTranslator
{
    public StatusCodeTranslator()
    {
    }

    public int Translate(StatusCode statusCode)
    {
        return statusCode switch
        {
            StatusCode.Ok => StatusCodes.Status200OK,
            StatusCode.BadRequest => StatusCodes.Status400BadRequest,
            StatusCode.Timeout => StatusCodes.Status504GatewayTimeout,
            StatusCode.ServiceError => StatusCodes.Status500InternalServerError,
            _ => StatusCodes.Status500InternalServerError
        };
    }
}
