/*
 * Builds a reinstate-offer request. Store and client ids go to the base container, and
 * request_payload names the user offer and the employee.
 */
namespace Pos.Loyalty.SessionM.Request
{
    public class ReinstateOfferRequest : Client.GeneralRequestContainer
    {
        public Client.ReinstateOffer request_payload;

        public ReinstateOfferRequest(
            string storeId, 
            string clientId,
            string userOfferId,
            string employeeId)
            : base(storeId, clientId)
        {
            request_payload = new Client.ReinstateOffer
            {
                user_offer_id = userOfferId,
                employee_id = employeeId
            };
        }
    }
}
