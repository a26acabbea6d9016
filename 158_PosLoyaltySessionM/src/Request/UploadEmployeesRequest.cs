/*
 * Wraps an employee array for upload. The array is placed, as passed, inside a new
 * Client.Employees payload.
 */
namespace Pos.Loyalty.SessionM.Request
{
    public class UploadEmployeesRequest : Client.GeneralRequestContainer
    {
        public Client.Employees request_payload;

        public UploadEmployeesRequest(
            string storeId,
            string clientId,
            Client.Employee[] employees) : base(storeId, clientId)
        {
            request_payload = new Client.Employees();
            request_payload.employees = employees;
        }
    }
}
