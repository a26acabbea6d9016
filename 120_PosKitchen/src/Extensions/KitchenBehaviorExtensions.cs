/*
 * Maps a stored kitchen behavior, as assigned to a keypad key, to the kitchen action type of the
 * same name; KeyboardFactory uses it to build each key model.
 */
using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Extensions
{
    public static class KitchenBehaviorExtensions
    {
        public static KitchenActionType ToKitchenActionType(this Pos.KitchenBehavior value)
        {
            // Every listed case returns the action with the same name, so adding a behavior means
            // adding both the enum member and a case here.
            switch (value)
            {
                // The order of the cases carries no meaning. Each label is a distinct constant, so
                // the cases can be regrouped without changing any result.
                case Pos.KitchenBehavior.Bump:
                    return KitchenActionType.Bump;

                case Pos.KitchenBehavior.Hold:
                    return KitchenActionType.Hold;

                case Pos.KitchenBehavior.Menu:
                    return KitchenActionType.Menu;

                case Pos.KitchenBehavior.Rewind:
                    return KitchenActionType.Rewind;

                case Pos.KitchenBehavior.ViewHistory:
                    return KitchenActionType.ViewHistory;

                case Pos.KitchenBehavior.PrintBump:
                    return KitchenActionType.PrintBump;

                // The Summary-prefixed behaviors, from navigation through the field toggles, pass
                // through unchanged by name like the rest.
                case Pos.KitchenBehavior.SummaryNavigateDown:
                    return KitchenActionType.SummaryNavigateDown;

                case Pos.KitchenBehavior.SummaryNavigateUp:
                    return KitchenActionType.SummaryNavigateUp;

                case Pos.KitchenBehavior.SummaryShowSelectedOrders:
                    return KitchenActionType.SummaryShowSelectedOrders;

                case Pos.KitchenBehavior.SummaryShowAllOrders:
                    return KitchenActionType.SummaryShowAllOrders;

                case Pos.KitchenBehavior.SummaryShowResolvedOrders:
                    return KitchenActionType.SummaryShowResolvedOrders;

                case Pos.KitchenBehavior.ShowSummary:
                    return KitchenActionType.ShowSummary;

                case Pos.KitchenBehavior.SummaryToggleWithExclusions:
                    return KitchenActionType.SummaryToggleWithExclusions;

                case Pos.KitchenBehavior.SummaryToggleWithIngredients:
                    return KitchenActionType.SummaryToggleWithIngredients;

                case Pos.KitchenBehavior.SummaryUnderscoreKeyIngredients:
                    return KitchenActionType.SummaryUnderscoreKeyIngredients;
                // TransactionErrorInProgress sits among the summary cases, but it maps the same
                // way to its own namesake.
                case Pos.KitchenBehavior.TransactionErrorInProgress:
                    return KitchenActionType.TransactionErrorInProgress;
                case Pos.KitchenBehavior.SummaryToggleDetails:
                    return KitchenActionType.SummaryToggleDetails;
                case Pos.KitchenBehavior.SummaryToggleCountdown:
                    return KitchenActionType.SummaryToggleCountdown;
                case Pos.KitchenBehavior.SummaryToggleOrderId:
                    return KitchenActionType.SummaryToggleOrderId;
                case Pos.KitchenBehavior.SummaryToggleCustomerName:
                    return KitchenActionType.SummaryToggleCustomerName;
                case Pos.KitchenBehavior.SummaryToggleOrderType:
                    return KitchenActionType.SummaryToggleOrderType;
                case Pos.KitchenBehavior.SummaryToggleStationName:
                    return KitchenActionType.SummaryToggleStationName;
                case Pos.KitchenBehavior.SummaryToggleServiceType:
                    return KitchenActionType.SummaryToggleServiceType;
                // Resync and Recall are interleaved with the toggles; moving them does not change
                // the mapping.
                case Pos.KitchenBehavior.Resync:
                    return KitchenActionType.Resync;
                case Pos.KitchenBehavior.SummaryToggleDestination:
                    return KitchenActionType.SummaryToggleDestination;
                case Pos.KitchenBehavior.Recall:
                    return KitchenActionType.Recall;
                // Any behavior without a case, including one added to the stored enum later,
                // becomes None. KeyboardFactory still builds a key model for it, so such a key
                // ends up with no action instead of raising an error.
                default:
                    return KitchenActionType.None;
            }
        }
    }
}
