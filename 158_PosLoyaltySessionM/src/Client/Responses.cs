/*
 * Response shapes. GeneralResponseContainer holds status, errors and httpResponseCode, which
 * SessionMRequest copies in after deserializing; subclasses add a payload of users or a single
 * Transaction.
 */
namespace Pos.Loyalty.SessionM.Client
{
    public class CustomerLookupResponse : GeneralResponseContainer
    {
        public User[] payload;
    }

    public class GeneralResponseContainer
    {
        public int httpResponseCode;
        public string status;
        public ErrorObj errors;
    }

    public class SecurityResponse
    {
    }

    public class TransactionResponse : GeneralResponseContainer
    {
        public Transaction payload;
    }
}
