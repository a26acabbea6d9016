/*
 * Blocks HTTP requests while the primary register is unreachable over MQTT, using the state held
 * by IPrimaryRegisterMonitor. A disconnected register, or a connected but unsubscribed one,
 * produces a JSON ApiResponse with an error and status 503. Otherwise the request passes to the
 * next middleware unchanged.
 */
using System;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using InStore.CommunicationHub.Common.InstoreAPI;

namespace InStore.CommunicationHub.Middleware;

public class PrimaryRegisterCheckMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ILogger<PrimaryRegisterCheckMiddleware> _logger;
    private readonly IPrimaryRegisterMonitor _primaryRegisterMonitor;

    public PrimaryRegisterCheckMiddleware(RequestDelegate next, IPrimaryRegisterMonitor primaryRegisterMonitor, ILogger<PrimaryRegisterCheckMiddleware> logger)
    {
        _next = next;
        _primaryRegisterMonitor = primaryRegisterMonitor;
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public async Task InvokeAsync(HttpContext context)
    {
        // Header lookup is case-insensitive; when the header is absent this yields an empty
        // string, which is carried into the response.
        var requestId = context.Request.Headers["requestId"].ToString();

        var primaryRegisterMqttStatus = _primaryRegisterMonitor.GetPrimaryRegisterMqttStatus();
        var primaryRegisterSubscriptionStatus = _primaryRegisterMonitor.GetPrimaryRegisterSubscriptionStatus();

        var response = new ApiResponse(requestId, StatusCode.Ok);

        // Disconnected is checked first, so a disconnected register is reported as BadGateway
        // whatever its subscription state.
        if (primaryRegisterMqttStatus == PrimaryRegisterMqttStatus.Disconnected)
        {
            response.StatusCode = StatusCode.BadGateway;
            response.Errors = [new() { Title = "Disconnected", Details = "Primary Register is not connected to server" }];
            _logger.LogWarning("Primary Register is not connected to server");

            await WriteResponseAsync(context, response);
            return;
        }
        else if (primaryRegisterMqttStatus == PrimaryRegisterMqttStatus.Connected && primaryRegisterSubscriptionStatus == PrimaryRegisterSubscriptionStatus.Unsubscribed)
        {
            response.StatusCode = StatusCode.Unavailable;
            response.Errors = [new() { Title = "ConnectedButNotSubscribed", Details = "Primary Register is not subscribed to server" }];
            _logger.LogWarning("Primary Register is not subscribed to server");

            await WriteResponseAsync(context, response);
            return;
        }

        await _next(context);
    }

    private async Task WriteResponseAsync(HttpContext context, ApiResponse response)
    {
        // Both rejection codes map to 503 here instead of going through StatusCodeTranslator,
        // which would send them to 500; any other code writes 200.
        var status = response.StatusCode switch
        {
            StatusCode.BadGateway => 503,
            StatusCode.Unavailable => 503,
            _ => StatusCodes.Status200OK
        };

        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        // Serialized with default System.Text.Json options, so property names keep their C#
        // casing.
        var json = JsonSerializer.Serialize(response);
        await context.Response.WriteAsync(json);
    }
}
