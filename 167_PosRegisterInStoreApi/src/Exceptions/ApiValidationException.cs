/*
 * Wraps another exception with its message; AddOrderHandler reports it as BadRequest.
 */
namespace Pos.Register.InStoreApi.Exceptions;

public class ApiValidationException : Exception
{
    public ApiValidationException(Exception e) : base(e.Message, e) { }
}
