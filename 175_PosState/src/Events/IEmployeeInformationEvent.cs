/*
 * Contract for events that carry employee information together with a settable decimal version.
 */
using Pos.State.EventArguments;

namespace Pos.State.Events
{
    public interface IEmployeeInformationEvent
    {
        IEmployeeInformation EmployeeInformation { get; }
        decimal Version { get; set; }
    }
}
