/*
 * Builds request bodies. GeneralRequestContainer stamps the store id, the client id and a fresh
 * request id on every request, and CustomerLookupRequest adds a CustomerLookup payload.
 */
namespace Pos.Loyalty.SessionM.Client
{
  public class CustomerLookup
  {
    public string email;
    public string phone;
    public string customer_id;
    public string reference_id;
    public string loyalty_card;
    public string user_id;
    public bool enable_multiple_results;
    public Transaction transaction;

    public CustomerLookup(string email = "", string phone = "", string loyaltyCard = "", string customerId = "", string user_id = "")
    {
    }
  }

  public class CustomerLookupRequest : GeneralRequestContainer
  {
    public CustomerLookup request_payload;

    public CustomerLookupRequest(string storeId, string clientId, Transaction transaction, string email = "", string phone = "", string user_id = "", string loyaltyCard = "") : base(storeId, clientId)
    {
      // Only email, phone, user_id and transaction are set. The other CustomerLookup fields keep
      // their defaults, so enable_multiple_results is false.
      request_payload = new CustomerLookup { email = email, phone = phone, user_id = user_id, transaction = transaction };
    }
  }

  public class GeneralRequestContainer
  {
    public string store_id;
    public string client_id;
    public string request_id;
    public string culture;

    public GeneralRequestContainer(string storeId, string clientId)
    {
      client_id = clientId;
      // A new GUID per container gives each request its own request_id. culture is not set here
      // and stays null.
      request_id = System.Guid.NewGuid().ToString();
      store_id = storeId;
    }
  }
}
