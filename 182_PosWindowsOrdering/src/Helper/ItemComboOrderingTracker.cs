using Pos.Settings;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.Utilities;
using System.Linq;

namespace Pos.Windows.Ordering.Helper
{
    /// <summary>
    /// This class tracks if the user just ordered the last item in a combo
    /// </summary>
    public class ItemComboOrderingTracker
    {
        /// <summary>
        /// Backing field for the <see cref="GetComboOrdered()"/> flag
        /// </summary>
        private bool _comboOrdered;

        /// <summary>
        /// <see cref="ILocationSettings"/> reference from the current session
        /// </summary>
        private readonly ILocationSettings _settings;

        /// <summary>
        /// <see cref="IState"/> reference from the current session
        /// </summary>
        private readonly IState _state;

        /// <summary>
        /// The ID of the composite <see cref="OrderItem"/> we are currently ordering (or just did order)
        /// </summary>
        public int? CurrentCompositeOrderItemId { get; private set; }

        /// <summary>
        /// Constructor for <see cref="ItemComboOrderingTracker"/>
        /// </summary>
        /// <param name="settings"><see cref="ILocationSettings"/> setting reference from the current <see cref="ILocationState"/> data stream</param>
        /// <param name="state"><see cref="IState"/> reference from the current <see cref="ILocationState"/> data stream</param>
        internal ItemComboOrderingTracker(ILocationSettings settings, IState state)
        {
            _settings = settings.ArgumentNotNull(nameof(settings));
            _state = state.ArgumentNotNull(nameof(state));
        }

        /// <summary>
        /// Get's the flag indicating whether the last item in a combo was just ordered
        /// <para/>NOTE: this flag stays set for one read and then is reset
        /// </summary>
        /// <returns>Flag indicating if the last item in a combo was ordered</returns>
        public bool GetComboOrdered()
        {
            // Reading clears the flag, so a second call after a completed combo returns false
            // until another combo completes.
            if (!_comboOrdered)
            {
                return false;
            }
            _comboOrdered = false;
            return true;
        }

        /// <summary>
        /// Event listner for the order items event
        /// </summary>
        /// <param name="event"><see cref="OrderItemsEvent"/></param>
        public void OnOrderItemsEvent(OrderItemsEvent @event)
        {
            // Items are walked in ascending id order, so a combo header is seen before its
            // components and the last component is seen last within one event.
            foreach (var orderItem in @event.OrderItems.OrderBy(i => i.Id))
            {
                var item = _settings.Items[orderItem.ItemId];
                // If it's a combo, start tracking it.
                if (item.ItemType == ItemType.ComboMeal)
                {
                    // A new combo replaces any combo still being tracked, and its flag starts
                    // cleared until its final component arrives.
                    CurrentCompositeOrderItemId = orderItem.Id;
                    _comboOrdered = false;
                }
                else if (orderItem.CompositeOrderItemId == CurrentCompositeOrderItemId)
                {
                    // If this is a component of the current combo and it was
                    // the last component in the combo then the combo is ordered
                    var order = _state.Orders.GetById(@event.OrderId);
                    // CurrentCompositeOrderItemId has a value here, because a null would only
                    // match items whose CompositeOrderItemId is also null, and a combo header sets
                    // it first.
                    var combo = order.GetOrderItemById(CurrentCompositeOrderItemId.Value, _state.CurrentStateVersion);
                    var comboItem = _settings.Items[combo.ItemId];

                    var comboOrderItems = order.GetActiveItems().Where(i => i.CompositeOrderItemId == CurrentCompositeOrderItemId).OrderBy(i => i.Id).ToList();
                    // The flag is set only when the count of active components equals the combo's
                    // configured component count and this item has the highest id among them; a
                    // partly ordered combo never sets it.
                    if (comboOrderItems.Count > 0 && comboOrderItems.Count == comboItem.Components.Count
                        && orderItem.Id == comboOrderItems[comboOrderItems.Count - 1].Id)
                    {
                        _comboOrdered = true;
                    }
                }
                else
                {
                    // Any item that is neither a combo nor part of the tracked combo ends
                    // tracking, so components ordered later do not complete the earlier combo.
                    CurrentCompositeOrderItemId = null;
                    _comboOrdered = false;
                }
            }
        }
    }
}
