using Pos.State.EventArguments;

namespace Pos.State
{
    /// <summary>
    /// Interace to expose employee information for UI scripts
    /// </summary>
    public interface IEmployeeInformationProvider
    {
        /// <summary></summary>
        Employee GetEmployee();

        /// <summary></summary>
        EmployeeJob GetEmployeeJob();

        /// <summary></summary>
        Job GetJob();

        /// <summary></summary>
        Labor.Shift GetShift();

        /// <summary />
        IEmployeeInformation EmployeeInformation { get; }
    }
}
