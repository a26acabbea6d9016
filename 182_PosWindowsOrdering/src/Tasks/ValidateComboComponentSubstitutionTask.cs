using System.Linq;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.Windows.Ordering.Tasks
{
    public class ValidateComboComponentSubstitutionTask
    {
        private readonly int _itemId;
        private readonly Order _order;
        private readonly OrderItems _selectedOrderItems;
        private OrderItem _selectedOrderItem;
        private readonly ILocationSettings _settings;

        internal OrderItem SelectedOrderItem
        {
            get { return _selectedOrderItem; }
        }

        internal ValidateComboComponentSubstitutionTask(ILocationSettings settings, Order order, OrderItems selectedOrderItems, int itemId)
        {
            _itemId = itemId;
            _order = order;
            _selectedOrderItems = selectedOrderItems;
            _settings = settings.ArgumentNotNull(nameof(settings));
        }

        /// <summary>
        /// Returns false, with the output holding only the filtered items, when nothing is eligible
        /// or any eligible item fails the combo check.
        /// </summary>
        internal bool Execute(out OrderItem[] validatedSelectedOrderItems)
        {
            // Only live items qualify: not cleared, deleted or voided, and either unsent or sent
            // but reopened for editing.
            validatedSelectedOrderItems = _selectedOrderItems
                .Where(i => i.Cleared == false && i.Deleted == false && (i.Sent == false || i.IsEditing) && i.Voided == false)
                .ToArray();

            if (validatedSelectedOrderItems.Length == 0)
                return false;

            // Order may have multiple combos associated with each other (ie a burger meal combo and a fish sandwich meal combo)
            // Each combo may cause an orderitem substitution, this makes sure each combo item is related to an OrderItem of the order
            // and makes sure each substituted orderitem is related to a combo component.
            // if the above fails then selection process should bail out
            foreach (OrderItem parent in validatedSelectedOrderItems)
            {
                // Left pointing at the item being checked, so after a false result
                // SelectedOrderItem names the item that failed.
                _selectedOrderItem = parent;

                int compositeOrderItemId = _selectedOrderItem.CompositeOrderItemId;

                // Zero means the item is not a component of any combo, so no substitution can be
                // validated.
                if (compositeOrderItemId == 0)
                    return false;

                OrderItem parentCombo = _order.GetOrderItemById(compositeOrderItemId);
                if (parentCombo == null)
                    return false;

                // get corresponding item
                CompositeComponent compositeComponent = _settings.Items.GetById(parentCombo.ItemId)?.Components.FirstOrDefault(i => i.Id == _selectedOrderItem.CompositeComponentId);
                // The new item id must be one of the ids the combo component allows; an unknown
                // combo item or missing component also rejects.
                if (compositeComponent == null || !compositeComponent.GetItemIds(_settings).Contains(_itemId))
                    return false;
            }

            return true;
        }
    }
}
