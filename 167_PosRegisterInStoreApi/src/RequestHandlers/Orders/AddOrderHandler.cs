/*
 * Handles an add-order request by passing the payload's order JSON to
 * IRegisterApiInterface.AddOrder, then wraps the outcome in an ApiResponse tagged with the request
 * id. Exceptions thrown during the add are not rethrown: they are logged and mapped to a status
 * code plus one Error entry. The response is returned as an already completed task, so the caller
 * gets a result whether or not the add succeeded.
 */
using System.Threading;
using InStore.CommunicationHub.Common.InstoreAPI;
using Pos.Register.InStoreApi.Exceptions;
using Microsoft.Extensions.Logging;

namespace Pos.Register.InStoreApi.RequestHandlers.Orders;

public class AddOrderHandler : BaseApiRequestHandler<AddOrderPayload>
{
    private readonly IRegisterApiInterface _registerApiInterface;
    private readonly ILogger<AddOrderHandler> _logger;

    public AddOrderHandler(IRegisterApiInterface registerApiInterface, ILogger<AddOrderHandler> logger)
    {
        _registerApiInterface = registerApiInterface ?? throw new ArgumentNullException(nameof(registerApiInterface));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public override Task<ApiResponse> Handle(ApiRequest<AddOrderPayload> request, CancellationToken cancellationToken)
    {
        var order = request.Payload.Order;
        var requestId = request.Payload.RequestId;

        var result = new ApiResponse(requestId);

        try
        {
            _logger.LogInformation("Adding order for request {requestId}", requestId);
            long id = _registerApiInterface.AddOrder(order);

            // Example: id 42 becomes OrderId "OrderId-42".
            result.Data = new OrderResponse { OrderId = $"OrderId-{id}" };
            result.StatusCode = StatusCode.Ok;
        }
        catch (Exception ex)
        {
            // catching and displaying different errors to client
            if (ex is ApiValidationException)
            {
                // Only ApiValidationException maps to BadRequest; every other exception,
                // ApiInternalException included, becomes InternalServerError.
                _logger.LogError(ex, "Exception {exception} occurred during AddOrder validation", ex.GetType().Name);
                result.StatusCode = StatusCode.BadRequest;
            }
            else
            {
                _logger.LogError(ex, "Exception {exception} occurred while processing AddOrder request", ex.GetType().Name);
                result.StatusCode = StatusCode.InternalServerError;
            }

            // catching inner exceptions, so it doesn't show irrelevant exception type such as ApiInternalException etc.
            if (ex is ApiValidationException || ex is ApiInternalException)
            {
                // Details still carries the inner message, because both wrapper constructors pass
                // it to base. Example: an ApiValidationException wrapping FormatException yields
                // Title FormatException with status BadRequest.
                result.Errors.Add(new Error { Title = ex.InnerException.GetType().Name, Details = ex.Message });
            }
            else
            {
                result.Errors.Add(new Error { Title = ex.GetType().Name, Details = ex.Message });
            }
        }

        return Task.FromResult(result);
    }
}
