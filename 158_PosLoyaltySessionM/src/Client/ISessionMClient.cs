/*
 * Declares the SessionM calls the loyalty code makes: locking, unlocking and reinstating offers,
 * looking up a customer, sending a transaction and uploading an employee. Each call takes a
 * LocalRequestInfo and returns a response container.
 */
using Newtonsoft.Json.Serialization;
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Response;

namespace Pos.Loyalty.SessionM.Client
{
  public interface ISessionMClient
  {
    LockOfferResponse LockOffer(string offerLookupCode, string offerLookupType, Transaction transaction, LocalRequestInfo info);
    CustomerLookupResponse LookupUser(string email, string phone, string user_id, Transaction transaction, LocalRequestInfo info);
    GeneralResponseContainer ReinstateOffer(string userOfferId, string employeeId, LocalRequestInfo info);
    TransactionResponse SendTransaction(Transaction transaction, LocalRequestInfo info);
    GeneralResponseContainer UnlockOffer(string userOfferId, string employeeId, LocalRequestInfo info);
    /// <summary>
    /// Unlike the other calls, the employee id here is an int, and the reply is typed as a
    /// TransactionResponse.
    /// </summary>
    TransactionResponse UploadEmployee(int employeeId, string firstName, string lastName, LocalRequestInfo info);
  }
}
