/*
 * Request verbs; the dispatcher accepts Post for orders and Get for settings.
 */
namespace Pos.Register.InStoreApi.RequestHandlers;

public enum ApiAction
{
    Get,
    Post,
    Put,
    Delete
}
