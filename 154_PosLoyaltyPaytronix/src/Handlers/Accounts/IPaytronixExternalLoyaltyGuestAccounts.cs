/*
 * Contract for fetching guest account information by printed card number and order id string.
 */
using Syrator.Gift.Paytronix.Messages.Guest;

namespace Pos.Loyalty.Paytronix.Handlers.Accounts
{
    public interface IPaytronixExternalLoyaltyGuestAccounts
    {
       AccountInformationResponse GetAccountInformation(string printedCardNumber, string orderIdString);
    }
}
