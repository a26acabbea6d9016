/*
 * Prompts for the details needed to create a new user from account info.
 */
using Pos.Loyalty.Core;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    public interface ICreateUserWindowHandler
    {
        FenletecCreateNewUserViewModel PromptForUserCreateInfo(LoyaltyAccountInfo accountInfo);
    }
}
