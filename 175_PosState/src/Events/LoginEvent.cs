/*
 * Marks an employee logging in; it sets only the EmployeeId inherited from EventBase.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class LoginEvent : EventBase
    {
    public LoginEvent() : base(Event.LoggedIn, true)
      {
      }

    public LoginEvent(int employeeId) : this()
      {
      EmployeeId=employeeId;
      }
    }
  }
