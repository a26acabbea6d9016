/*
 * Wraps another exception with its message; AddOrderHandler reports it as InternalServerError.
 */
namespace Pos.Register.InStoreApi.Exceptions;

public class ApiInternalException : Exception
{
    public ApiInternalException(Exception e) : base(e.Message, e) { }
}
