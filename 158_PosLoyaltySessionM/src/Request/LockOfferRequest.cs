/*
 * Builds the lock-offer request. Store and client ids go to the base container, and
 * request_payload carries the offer lookup code, its lookup type and the transaction, all stored
 * unchanged.
 */
namespace Pos.Loyalty.SessionM.Request
{
    public class LockOfferRequest : Client.GeneralRequestContainer
    {
        public Client.LockOffer request_payload;

        public LockOfferRequest(
            string storeId,
            string clientId,
            string offerLookupCode,
            string offerLookupType,
            Client.Transaction transaction)
            : base(storeId, clientId)
        {
            request_payload = new Client.LockOffer
                                    {
                                        offer_lookup_code = offerLookupCode,
                                        offer_lookup_type = offerLookupType,
                                        transaction = transaction
                                    };
        }
    }
}
