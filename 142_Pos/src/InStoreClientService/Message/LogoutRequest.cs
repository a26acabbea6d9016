namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Logs an employee out; the employee travels in the base EmployeeId, which the client keeps
    /// when it is not zero.
    /// </summary>
    [Syrator.Foundation.XmlSerializeIgnore]
    public class LogoutRequest : RequestBase
    {
        public LogoutRequest()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public LogoutRequest(int employeeId)
        {
            EmployeeId = employeeId;
        }
    }
}
