/*
 * Carries nothing beyond PosException; callers tell it apart by type.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class InvalidEmailAddressException : PosException
    {
        public InvalidEmailAddressException()
        {
        }
    }
}
