/*
 * Status contract with one parameterless Clear operation.
 */
namespace Pos.Register.Service.EmployeeSnapshot
{
    public interface IEmployeeSyncStatusService
    {
        void Clear();
    }
}
