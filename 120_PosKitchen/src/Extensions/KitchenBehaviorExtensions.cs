using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Extensions
{
    public static class KitchenBehaviorExtensions
    {
        /// <summary>
        /// Maps each stored key behavior to the kitchen action of the same name.
        /// </summary>
        public static KitchenActionType ToKitchenActionType(this Pos.State.DTO.KitchenBehavior value)
        {
            switch (value)
            {
                case Pos.State.DTO.KitchenBehavior.Bump:
                    return KitchenActionType.Bump;

                case Pos.State.DTO.KitchenBehavior.Hold:
                    return KitchenActionType.Hold;

                case Pos.State.DTO.KitchenBehavior.Menu:
                    return KitchenActionType.Menu;

                case Pos.State.DTO.KitchenBehavior.Rewind:
                    return KitchenActionType.Rewind;

                case Pos.State.DTO.KitchenBehavior.ViewHistory:
                    return KitchenActionType.ViewHistory;

                case Pos.State.DTO.KitchenBehavior.PrintBump:
                    return KitchenActionType.PrintBump;

                case Pos.State.DTO.KitchenBehavior.SummaryNavigateDown:
                    return KitchenActionType.SummaryNavigateDown;

                case Pos.State.DTO.KitchenBehavior.SummaryNavigateUp:
                    return KitchenActionType.SummaryNavigateUp;

                case Pos.State.DTO.KitchenBehavior.SummaryShowSelectedOrders:
                    return KitchenActionType.SummaryShowSelectedOrders;

                case Pos.State.DTO.KitchenBehavior.SummaryShowAllOrders:
                    return KitchenActionType.SummaryShowAllOrders;

                case Pos.State.DTO.KitchenBehavior.SummaryShowResolvedOrders:
                    return KitchenActionType.SummaryShowResolvedOrders;

                case Pos.State.DTO.KitchenBehavior.ShowSummary:
                    return KitchenActionType.ShowSummary;

                case Pos.State.DTO.KitchenBehavior.SummaryToggleWithExclusions:
                    return KitchenActionType.SummaryToggleWithExclusions;

                case Pos.State.DTO.KitchenBehavior.SummaryToggleWithIngredients:
                    return KitchenActionType.SummaryToggleWithIngredients;

                case Pos.State.DTO.KitchenBehavior.SummaryUnderscoreKeyIngredients:
                    return KitchenActionType.SummaryUnderscoreKeyIngredients;
                case Pos.State.DTO.KitchenBehavior.TransactionErrorInProgress:
                    return KitchenActionType.TransactionErrorInProgress;
                case Pos.State.DTO.KitchenBehavior.SummaryToggleDetails:
                    return KitchenActionType.SummaryToggleDetails;
                case Pos.State.DTO.KitchenBehavior.SummaryToggleCountdown:
                    return KitchenActionType.SummaryToggleCountdown;
                case Pos.State.DTO.KitchenBehavior.SummaryToggleOrderId:
                    return KitchenActionType.SummaryToggleOrderId;
                case Pos.State.DTO.KitchenBehavior.SummaryToggleCustomerName:
                    return KitchenActionType.SummaryToggleCustomerName;
                case Pos.State.DTO.KitchenBehavior.SummaryToggleOrderType:
                    return KitchenActionType.SummaryToggleOrderType;
                case Pos.State.DTO.KitchenBehavior.SummaryToggleStationName:
                    return KitchenActionType.SummaryToggleStationName;
                case Pos.State.DTO.KitchenBehavior.SummaryToggleServiceType:
                    return KitchenActionType.SummaryToggleServiceType;
                case Pos.State.DTO.KitchenBehavior.Resync:
                    return KitchenActionType.Resync;
                case Pos.State.DTO.KitchenBehavior.SummaryToggleDestination:
                    return KitchenActionType.SummaryToggleDestination;
                case Pos.State.DTO.KitchenBehavior.Recall:
                    return KitchenActionType.Recall;
                // Behaviors with no mapping become None, so a key bound to one of them has no
                // action. New behaviors must be added here.
                default:
                    return KitchenActionType.None;
            }
        }
    }
}
