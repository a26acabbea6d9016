using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.Utilities;

namespace Pos.State.Ordering.Calculation
{
    /// <summary>
    /// Task to create Auto Combos on an Order.
    /// </summary>
    internal class CreateAutoCombosTask
    {
        // Output

        /// <summary>
        /// The added Combo <see cref="OrderItem"/>s.
        /// </summary>
        public List<OrderItem> NewComboItems { get; } = new List<OrderItem>();

        // Parameters

        private Item[] _comboItems;

        /// <summary>
        /// The Order to retrieve the items from which to calculate auto-combos.
        /// </summary>
        private readonly Order _order;

        /// <summary>
        /// The time at which the order is being processed.
        /// </summary>
        private readonly DateTime _processTime;

        /// <summary>
        /// The state version of the Order.
        /// </summary>
        private readonly decimal _stateVersion;

        /// <summary>
        /// The Store Settings this Task will use to calculate the Combo <see cref="OrderItem"/>s.
        /// </summary>
        private readonly ILocationSettings _settings;

        private readonly IOrderSettingsHelper _orderSettingsHelper;

        private readonly IState _state;

        private readonly List<OrderItem> _newComboOrderItems = new List<OrderItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateAutoCombosTask"/> class.
        /// </summary>
        /// <param name="order">The source <see cref="Order"/> that will receive the calculated Combo <see cref="OrderItem"/>s.</param>
        /// <param name="processTime">The time at which the order is being processed.</param>
        /// <param name="state">Used to increment the item sold count.</param>
        /// <param name="settings">The Store Settings this Task will use to calculate the Combo <see cref="OrderItem"/>s.</param>
        /// <param name="stateVersion">The state version of the <paramref name="order"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="order"/> contains a null argument.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="settings"/> contains a null argument.</exception>
        public CreateAutoCombosTask(Order order, DateTime processTime, IState state, ILocationSettings settings, decimal stateVersion, IOrderSettingsHelper orderSettingsHelper)
        {
            _processTime = processTime;
            _order = Guard.ArgumentNotNull(order, nameof(order));
            _state = state;
            _settings = Guard.ArgumentNotNull(settings, nameof(settings));
            _stateVersion = stateVersion;
            // A helper is required only without state, because Execute renumbers through the state
            // when one is given and through the helper otherwise.
            if (_state == null)
            {
                _orderSettingsHelper = Guard.ArgumentNotNull(orderSettingsHelper, nameof(orderSettingsHelper));
            }
        }

        // Utilities

        private bool CreateCombo(sbyte person)
        {
            // Filter out items with composite item ids because they've already been included in a combo
            // Filter out items that are combos
            var items = GetPotentialComboComponentOrderItems(person);
            var potentialCombo = PotentialCombo.CreateBestMatch(_comboItems, items, _settings, _stateVersion);

            // Null means no combo can be built from this guest's remaining items, which ends the
            // loop in Execute.
            if (potentialCombo == null) return false;

            CreateCombo(potentialCombo);
            return true;
        }

        /// <summary>
        /// Create a combo on the <see cref="_order"/> using the combo <see cref="Item"/> and component
        /// <see cref="OrderItem"/>s from the given <see cref="PotentialCombo"/>.
        /// </summary>
        /// <param name="potentialCombo">A potential combo.</param>
        private void CreateCombo(PotentialCombo potentialCombo)
        {
            // Add combo parent order item
            var comboParentOrderItem = CreateComboOrderItem(potentialCombo);
            // Associate component order items to combo parent
            foreach (var componentOrderItem in potentialCombo.OrderItemComponents)
            {
                // Setting the parent id both links the component and removes it from later
                // candidate lists. Without it the same items would be matched again and Execute
                // would loop forever.
                componentOrderItem.OrderItem.CompositeOrderItemId = comboParentOrderItem.Id;
                componentOrderItem.OrderItem.CompositeComponentId = componentOrderItem.ComponentId;
            }

            // Add items to order
            _order.Entries.Add(comboParentOrderItem);

            // Price all the order item components of the combo
            foreach (var component in potentialCombo.OrderItemComponents)
            {
                // Setup prices of combos
                if (_stateVersion >= 44.0140m)
                {
                    if (_stateVersion >= 45.0160m)
                    {
                        ItemComboHelper.SetOrderItemPrices(comboParentOrderItem, component.OrderItem, _settings.Options.Location.GetLocalTime(_processTime), _settings, _stateVersion);
                    }
                    else
                    {
                        ItemComboHelper.SetOrderItemPrices(comboParentOrderItem, component.OrderItem, _processTime.ToLocalTime(), _settings, _stateVersion);
                    }
                }
                else
                {
                    ItemComboHelper.SetOrderItemPrices(comboParentOrderItem, component.OrderItem, _processTime, _settings, _stateVersion);
                }
            }

            // Update item sold count
            if (_state != null)
            {
                _state.IncrementItemQuantitySold(potentialCombo.ComboItem.Id);
            }

            _newComboOrderItems.Add(comboParentOrderItem);
        }

        private OrderItem CreateComboOrderItem(PotentialCombo potentialCombo)
        {
            var item = potentialCombo.ComboItem;
            var firstComponentOrderItem = potentialCombo.OrderItemComponents[0].OrderItem;
            // The day part comes from the location's local time, while the item time is the
            // unconverted process time.
            var localTime = _settings.Options.Location.GetLocalTime(_processTime);
            var dayPartId = _settings.DayParts.GetDayPartForTime(localTime);
            var revenueCenterId = item.RevenueCenterId;

            // Each new parent takes the order's next unique id and advances the counter, so
            // parents never share an id. Components point to this id.
            var newItem = new OrderItem
            (
                _order.NextUniqueId++,
                _order.Id,
                item.Id,
                1, 
                item.Price,
                item.PrinterGroupId,
                item.Name,
                null,
                firstComponentOrderItem.Person,
                _processTime,
                dayPartId,
                revenueCenterId,
                _order.DestinationId,
                item.SortPriority,
                null,
                new OrderItemModifiers(),
                new DeferredModifiers(),
                item.NonRevenueItem,
                1,
                0,
                0
            );
            // From 30.3, combos on future orders are held so they are released with the rest of
            // the order at its scheduled time.
            if (_order.IsFutureOrder && _stateVersion >= 30.3m)
            {
                // Mark this item as held to be released on order's scheduled date/time
                newItem.Held = true;
            }

            return newItem;
        }

        public List<OrderItem> Execute()
        {
            _comboItems = GetComboItems();
            // With no eligible combos no person is searched, nothing is added and renumbering is
            // skipped.
            if (_comboItems.Length != 0)
            {
                // Create auto combos
                var people = _order.GetActiveItems()
                    .Select(i => i.Person)
                    .Distinct()
                    .ToArray();
                foreach (var person in people)
                {
                    bool result;
                    // Repeat for the same guest until no combo matches. This ends because each
                    // built combo stamps its components with a CompositeOrderItemId, and later
                    // searches skip those items.
                    do
                    {
                        result = CreateCombo(person);
                    } while (result);
                }
            }

            // Redo auto numbers for combo parents and components
            if (_newComboOrderItems.Count > 0)
            {
                if (_state != null)
                {
                    _state.CalculateAutoNumbers(_order);
                }
                else
                {
                    _orderSettingsHelper.CalculateAutoNumbers(_order, _stateVersion, _settings.Options, _settings.ItemGroups);
                }
            }

            return _newComboOrderItems;
        }

        private Item[] GetComboItems()
        {
            // Combo candidates depend on version. From 49.0004 they must be available today and on
            // this date and allowed for the order's destination. From 42.0040 only the day and
            // date checks apply, and earlier only eligibility is checked.
            if (_stateVersion >= 49.0004m)
            {
                return _settings.Items.Values
                    .Where(i => IsComboEligible(i)
                        && i.IsAvailableThisDay(_processTime)
                        && i.IsAvailableThisDate(_processTime)
                        && IsDestinationValid(i))
                    .ToArray();
            }
            else if (_stateVersion >= 42.0040m)
            {
                return _settings.Items.Values
                    .Where(i => IsComboEligible(i)
                        && i.IsAvailableThisDay(_processTime)
                        && i.IsAvailableThisDate(_processTime))
                    .ToArray();
            }
            else
            {
                return _settings.Items.Values
                    .Where(i => IsComboEligible(i))
                    .ToArray();
            }
        }

        private bool IsComboEligible(Item i)
        {
            // Only active, undeleted combo meals that allow auto combo and have at least one
            // component qualify. A null AllowAutoCombo counts as false.
            return !i.IsDeleted &&
                i.Active &&
                i.ItemType == ItemType.Composite &&
                i.AllowAutoCombo.GetValueOrDefault() &&
                !CollectionHelper.IsNullOrEmpty(i.Components);
        }
        
        private OrderItem[] GetPotentialComboComponentOrderItems(sbyte person)
        {
            // Below 30.1 the person argument is ignored, so items from every guest can form one
            // combo. The combo's Person then comes from its first component.
            if (_stateVersion < 30.1m)
            {
                return _order.GetActiveItems()
                    .Where(i => i.CompositeOrderItemId == 0 && _settings.Items[i.ItemId].ItemType != ItemType.Composite)
                    .ToArray();
            }
            else
            {
                IEnumerable<OrderItem> items = _order.GetActiveItems()
                    .Where(i => i.CompositeOrderItemId == 0 && _settings.Items[i.ItemId].ItemType != ItemType.Composite && i.Person == person);
                List<OrderItem> allowedItems = new List<OrderItem>();
                foreach (OrderItem item in items)
                {
                    // filter out bundle combo component items
                    if (!item.Promotions.Any(i => !i.Deleted && _settings.Promotions[i.PromotionId].Type == PromotionType.Combo))
                    {
                        allowedItems.Add(item);
                    }
                }
                return allowedItems.ToArray();
            }
        }

        private bool IsDestinationValid(Item i)
        {
            if (i.LimitByDestination)
            {
                // A destination-limited item with no destination list is never valid.
                return i.ValidDestinationIds?.Contains(_order.DestinationId) ?? false;
            }

            return true;
        }
    }
}
