/*
 * Routable resources; Test has no branch in ApiRequestDispatcher, so it is rejected.
 */
namespace Pos.Register.InStoreApi.RequestHandlers;

public enum Resource
{
    Order,
    Test,
    Settings
}
