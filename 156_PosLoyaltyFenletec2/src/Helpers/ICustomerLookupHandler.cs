/*
 * Prompts for the account details used to look up a customer.
 */
using Pos.Loyalty.Core;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    public interface ICustomerLookupHandler
    {
        LoyaltyAccountInfo PromptForAccountInfo();
    }
}
