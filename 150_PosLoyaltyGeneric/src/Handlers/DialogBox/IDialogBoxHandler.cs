using System.Collections.Generic;

namespace Pos.Loyalty.Generic.Handlers.DialogBox
{
    /// <summary>
    /// The dialogs the provider shows over the owner window.
    /// </summary>
    public interface IDialogBoxHandler
    {
        void Show(string message);

        /// <summary>The account entered in the lookup dialog; null when it is cancelled or left empty.</summary>
        GenericLoyaltyAccountInfo PromptForAccountInfo();

        /// <summary>The offers chosen from the member's list; null when the list is cancelled.</summary>
        List<GenericRewardViewModel> PromptForRewards(GenericLoyaltyAccountViewModel account);
    }
}
