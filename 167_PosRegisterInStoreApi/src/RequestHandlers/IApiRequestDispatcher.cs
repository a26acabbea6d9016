/*
 * Contract for routing a raw JSON payload to a handler by resource and action.
 */
using InStore.CommunicationHub.Common.InstoreAPI;

namespace Pos.Register.InStoreApi.RequestHandlers;

public interface IApiRequestDispatcher
{
    Task<ApiResponse> DispatchApiRequestAsync(ApiRequestDispatcherArguments arguments, string payload);
}
