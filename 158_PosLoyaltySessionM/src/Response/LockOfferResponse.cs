/*
 * Response container whose payload field carries one Client.Discount.
 */
namespace Pos.Loyalty.SessionM.Response
{
    public class LockOfferResponse : Client.GeneralResponseContainer
    {
        public Client.Discount payload;
    }
}
