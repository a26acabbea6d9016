/*
 * An empty PosException subtype; only its type tells callers the case.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class NoTablesExistException : PosException
    {
        public NoTablesExistException()
        {
        }
    }
}
