/*
 * Bundles an Employee, EmployeeJob, Job and Shift into one settable object exposed through
 * IEmployeeInformation.
 */
using Pos.State.Labor;

namespace Pos.State.EventArguments
{
    public class EmployeeInformation : IEmployeeInformation
    {
        public Employee Employee { get; set; }
        public EmployeeJob EmployeeJob { get; set; }
        public Job Job { get; set; }
        public Shift Shift { get; set; }
    }
}
