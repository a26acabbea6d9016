using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;

namespace Pos.Windows.Ordering.OrderConfirmationDisplay
{
    /// <summary>
    /// Provides methods for interacting with an in-store Order Confirmation Display
    /// </summary>
    /// <remarks>
    /// THIS CLASS MUST BE IMPLEMENTED BY THIRD'S PARTY EXTENSIONS.
    /// </remarks>
    public interface IInStoreOrderConfirmationDisplay
    {
        /// <summary>
        /// Store user-defined id for third-party extension.
        /// </summary>
        int Id { get; }
        /// <summary>
        /// Sets up the different parameters for use with the IInStoreOrderConfirmationDisplay object
        /// </summary>
        /// <param name="locationSettings">The settings object for the store, used to get settings values.</param>
        /// <param name="logger">The logger</param>
        void Initialize(ILocationSettings locationSettings, ILogger logger);

        /// <summary>
        /// Should provide normal functionality for the IInStoreOrderConfirmationDisplay objet when the Store Status is "Open"
        /// </summary>
        void StoreOpened();

        /// <summary>
        /// Handles messages sent once the store has been closed for business
        /// </summary>
        void StoreClosed();

        /// <summary>
        /// Updates the order confirmation display when an event is processed
        /// </summary>
        /// <param name="eventBase">The event handled via the pos integration queue (external orders, etc)</param>
        void UpdateOnEventProcessed(EventBase eventBase);

        /// <summary>
        /// Formats and sends message to customers based on successfully refreshed or sent order
        /// </summary>
        /// <param name="order">The order refreshed or sent on FrontOfHouse, or other order event</param>
        void UpdateOnOrderRefreshed(Order order);

        /// <summary>
        /// End the current order
        /// </summary>
        /// <param name="order">The ending order</param>
        void EndOrder(Order order);

        /// <summary>
        /// Updates the order confirmation display when the store has been opened
        /// </summary>
        void UpdateOnStoreOpened();

        /// <summary>
        /// Updates the order confirmation display when the store has been closed
        /// </summary>
        void UpdateOnStoreClosed();
    }
}
