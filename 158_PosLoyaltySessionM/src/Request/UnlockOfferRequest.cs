/*
 * Builds an unlock request. The base container takes store and client ids, and request_payload
 * identifies the user offer and the employee acting on it, with no lookup or transaction data.
 */
namespace Pos.Loyalty.SessionM.Request
{
    /// <summary>
    ///  unlock_offer_request body
    /// </summary>
    public class UnlockOfferRequest : Client.GeneralRequestContainer
    {
        public Client.UnlockOffer request_payload;

        public UnlockOfferRequest(
            string storeId, 
            string clientId,
            string userOfferId,
            string employeeId)
            : base(storeId, clientId)
        {
            request_payload = new Client.UnlockOffer
                                  {
                                      user_offer_id = userOfferId,
                                      employee_id = employeeId
                                  };
        }
    }
}
