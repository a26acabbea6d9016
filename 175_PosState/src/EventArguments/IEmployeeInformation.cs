using Pos.State.Labor;

namespace Pos.State.EventArguments
{
    /// <summary>
    /// The employee, job and shift an employee event was raised under.
    /// </summary>
    public interface IEmployeeInformation
    {
        Employee Employee { get; set; }
        EmployeeJob EmployeeJob { get; set; }
        Job Job { get; set; }
        Shift Shift { get; set; }
    }
}
