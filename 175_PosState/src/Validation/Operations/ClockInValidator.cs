/*
 * Runs clock-in checks by asking the employee information provider for the employee's job and the
 * job; the results are discarded, so any failure can only come from those calls.
 */
namespace Pos.State.Validation.Operations
{
    public class ClockInValidator : IOperationValidator
    {
        private readonly IEmployeeInformationProvider _employeeInformationProvider;

        public ClockInValidator(IEmployeeInformationProvider employeeInformationProvider)
        {
            _employeeInformationProvider = employeeInformationProvider;
        }

        public void Execute()
        {
            _employeeInformationProvider.GetEmployeeJob();
            _employeeInformationProvider.GetJob();
        }
    }
}
