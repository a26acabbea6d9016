/*
 * Marks an employee logging out; it sets only the inherited EmployeeId and adds no fields.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class LogoutEvent : EventBase
    {
    public LogoutEvent() : base(Event.LoggedOut, true)
      {
      }

    public LogoutEvent(int employeeId) : this()
      {
      EmployeeId=employeeId;
      }
    }
  }
