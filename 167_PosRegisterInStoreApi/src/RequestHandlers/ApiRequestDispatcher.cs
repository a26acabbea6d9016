/*
 * Routes an incoming API call to a MediatR handler. DispatchApiRequestAsync branches on the
 * resource, and each branch accepts exactly one action. That branch deserializes the JSON payload
 * into the action's payload type and sends it wrapped in ApiRequest<T>, so MediatR picks the
 * handler declared for that request type. An unsupported resource or action throws
 * ArgumentException before anything is sent.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using InStore.CommunicationHub.Common.InstoreAPI;
using System.Text.Json;

namespace Pos.Register.InStoreApi.RequestHandlers;

public class ApiRequestDispatcher : IApiRequestDispatcher
{
    private readonly IMediator _mediator;
    private readonly ILogger<ApiRequestDispatcher> _logger;

    public ApiRequestDispatcher(IMediator mediator, ILogger<ApiRequestDispatcher> logger)
    {
        _mediator = mediator ?? throw new ArgumentNullException(nameof(IMediator));
        _logger = logger ?? throw new ArgumentNullException(nameof(ILogger));
    }

    public async Task<ApiResponse> DispatchApiRequestAsync(ApiRequestDispatcherArguments arguments, string payload)
    {
        var resource = arguments.Resource;
        var action = arguments.Action;

        // Only Order and Settings are routed; Test and any other value reach default.
        switch (resource)
        {
            case Resource.Order:
                return await HandleOrderRequests(resource, action, payload);
            case Resource.Settings:
                return await HandleSettingsRequests(resource, action, payload);
            default:
                throw new ArgumentException($"Invalid resource: {resource}");
        }
    }

    public async Task<ApiResponse> HandleOrderRequests(Resource resource, ApiAction action, string payload)
    {
        if (action == ApiAction.Post)
        {
            // Default System.Text.Json options, so property names must match in case;
            // AddOrderHandler handles ApiRequest<AddOrderPayload>.
            var orderPayload = JsonSerializer.Deserialize<AddOrderPayload>(payload);
            return await _mediator.Send(new ApiRequest<AddOrderPayload>(resource, action, orderPayload!));
        }

        throw new ArgumentException($"Not supported action {action}");
    }

    public async Task<ApiResponse> HandleSettingsRequests(Resource resource, ApiAction action, string payload)
    {
        if (action == ApiAction.Get)
        {
            // GetSettingsEntityHandler handles ApiRequest<GetSettingsEntityPayload>, so a settings
            // GET ends there.
            var settingPayload = JsonSerializer.Deserialize<GetSettingsEntityPayload>(payload);
            return await _mediator.Send(new ApiRequest<GetSettingsEntityPayload>(resource, action, settingPayload!));
        }

        throw new ArgumentException($"Not supported action {action}");
    }
}
