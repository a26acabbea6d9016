/*
 * MediatR request that pairs a resource and action with a typed payload derived from BasePayload;
 * its handlers answer with an ApiResponse.
 */
using MediatR;
using InStore.CommunicationHub.Common.InstoreAPI;

namespace Pos.Register.InStoreApi.RequestHandlers;

public class ApiRequest<TPayload> : IRequest<ApiResponse> where TPayload : BasePayload
{
    public ApiAction Action { get; set; }

    public TPayload Payload { get; set; }

    public Resource Resource { get; set; }

    public ApiRequest(Resource resource, ApiAction action, TPayload payload)
    {
        Resource = resource;
        Action = action;
        Payload = payload;
    }
}
