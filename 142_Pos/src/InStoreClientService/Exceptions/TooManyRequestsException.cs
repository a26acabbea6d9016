/*
 * Adds no members to PosException; callers tell it apart by type alone.
 */
namespace Pos.InStoreClientService.Exceptions
{
    public class TooManyRequestsException : Pos.Exceptions.PosException
    {
        public TooManyRequestsException() { }
    }
}
