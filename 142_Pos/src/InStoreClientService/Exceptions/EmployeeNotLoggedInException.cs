/*
 * An empty PosException subtype; callers match on its type alone.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class EmployeeNotLoggedInException : PosException
    {
        public EmployeeNotLoggedInException()
        {
        }
    }
}
