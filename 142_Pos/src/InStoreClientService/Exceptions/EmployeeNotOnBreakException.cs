/*
 * Adds nothing to PosException; its type alone identifies the case.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class EmployeeNotOnBreakException : PosException
    {
        public EmployeeNotOnBreakException()
        {
        }
    }
}
