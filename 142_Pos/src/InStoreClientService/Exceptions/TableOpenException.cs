/*
 * Adds nothing to PosException; callers tell it apart by type.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class TableOpenException : PosException
    {
        public TableOpenException()
        {
        }
    }
}
