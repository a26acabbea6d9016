/*
 * Wraps a transaction for sending. The transaction object itself becomes request_payload, with
 * store and client ids on the base container.
 */
namespace Pos.Loyalty.SessionM.Request
{
    public class SendTransactionRequest : Client.GeneralRequestContainer
    {
        public Client.Transaction request_payload;

        public SendTransactionRequest(
            string storeId,
            string clientId,
            Client.Transaction transaction)
            : base(storeId, clientId)
        {
            request_payload = transaction;
        }
    }
}
