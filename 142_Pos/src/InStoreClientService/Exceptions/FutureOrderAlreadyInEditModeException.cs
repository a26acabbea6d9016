/*
 * Carries no data beyond PosException; callers tell it apart by type.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class FutureOrderAlreadyInEditModeException : PosException
    {
        public FutureOrderAlreadyInEditModeException()
        {
        }
    }
}
