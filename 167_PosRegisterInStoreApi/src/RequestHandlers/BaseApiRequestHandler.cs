/*
 * Abstract MediatR handler for ApiRequest<TPayload>; each concrete subclass implements Handle for
 * one payload type.
 */
using System.Threading;
using MediatR;
using InStore.CommunicationHub.Common.InstoreAPI;

namespace Pos.Register.InStoreApi.RequestHandlers;

public abstract class BaseApiRequestHandler<TPayload> : IRequestHandler<ApiRequest<TPayload>, ApiResponse> where TPayload : BasePayload
{
    public abstract Task<ApiResponse> Handle(ApiRequest<TPayload> request, CancellationToken cancellationToken);
}
