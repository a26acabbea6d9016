using Syrator.Foundation;

namespace Pos.State.EventArguments
{
    /// <summary />
    public interface IEmployeeInformation
    {
        /// <summary />
        Employee Employee { get; set; }
        /// <summary />
        EmployeeJob EmployeeJob { get; set; }
        /// <summary />
        Job Job { get; set; }
        /// <summary />
        Labor.Shift Shift { get; set; }
    }
}
