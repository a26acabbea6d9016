/*
 * Carries the resource and action that ApiRequestDispatcher uses to choose a branch.
 */
namespace Pos.Register.InStoreApi.RequestHandlers;

public class ApiRequestDispatcherArguments {
    public ApiAction Action { get; set; }
    public Resource Resource { get; set; }
}
