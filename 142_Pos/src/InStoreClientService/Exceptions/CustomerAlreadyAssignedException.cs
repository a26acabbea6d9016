/*
 * Carries no data beyond PosException; only its type distinguishes it.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class CustomerAlreadyAssignedException : PosException
    {
        public CustomerAlreadyAssignedException()
        {
        }
    }
}
