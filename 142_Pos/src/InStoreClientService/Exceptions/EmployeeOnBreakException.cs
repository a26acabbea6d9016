/*
 * A PosException with no members; only the type carries meaning.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class EmployeeOnBreakException : PosException
    {
        public EmployeeOnBreakException()
        {
        }
    }
}
