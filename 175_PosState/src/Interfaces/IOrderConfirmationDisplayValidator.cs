/*
 * Checks proposed claimable and claimed terminal models for order confirmation displays against
 * the current state.
 */
namespace Pos.State.Interfaces
{
    public interface IOrderConfirmationDisplayValidator
    {
        /// <summary>
        /// Returns a bool comparing the given models with the state.
        /// </summary>
        bool HasOrderConfirmationDisplayStateChanged(IState state, IOrderConfirmationDisplaysClaimableTerminalModels orderConfirmationDisplaysClaimableTerminalModels, IOrderConfirmationDisplaysClaimedTerminalModels orderConfirmationDisplaysClaimedTerminalModels);
        /// <summary>
        /// Returns void, so a rejected update cannot be reported as a return value.
        /// </summary>
        void ValidateUpdateOrderConfirmationDisplayEvent(IState state, IOrderConfirmationDisplaysClaimableTerminalModels orderConfirmationDisplaysClaimableTerminalModels, IOrderConfirmationDisplaysClaimedTerminalModels orderConfirmationDisplaysClaimedTerminalModels);
    }
}
