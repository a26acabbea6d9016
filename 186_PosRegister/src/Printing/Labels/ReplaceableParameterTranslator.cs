/*
 * Maps placeholder names on printed labels to text taken from one order, either for the whole
 * order or for a single item on it. The constructor resolves the client interface, state and
 * location settings from the service provider and builds a table from each placeholder name to a
 * private translation method. Callers check a name with IsTranslatable and then get its text with
 * Translate, which dispatches through that table. The item-only placeholders (ItemNumber, ItemXofY
 * and SKU) need an item label and an item. The others read the order itself, its future-order
 * details, or settings.
 */
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Windows.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Register.Printing.Labels
{
    internal class ReplaceableParameterTranslator
    {
        private const string DestinationValue = "Destination";
        private const string FutureOrderDateValue = "FutureOrderDate";
        private const string FutureOrderPhoneNumberValue = "FutureOrderPhoneNumber";
        private const string FutureOrderTimeValue = "FutureOrderTime";
        private const string ItemCountValue = "ItemCount";
        private const string ItemNameValue = "ItemName";
        private const string ItemNumberValue = "ItemNumber";
        private const string ItemXofYValue = "ItemXofY";
        private const string OrderIdValue = "OrderId";
        private const string OrderNameValue = "OrderName";
        private const string SkuValue = "SKU";

        private Pos.Windows.IClientInterface _clientInterface;
        private Pos.State.IState _state;
        private Pos.Settings.ILocationSettings _settings;

        private readonly Pos.State.Order _order;
        private readonly List<OrderItem> _orderItems;
        private readonly Dictionary<string, Func<LabelType, OrderItem, string>> _translations;

        internal ReplaceableParameterTranslator(Pos.State.Order order)
        {
            Pos.Utilities.Guard.ArgumentNotNull(order, "order");
            _clientInterface = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Windows.IClientInterface>(throwIfNotResolvable: false);
            _state = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.State.IState>(throwIfNotResolvable: false);
            _settings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Settings.ILocationSettings>(throwIfNotResolvable: false);

            _order = order;
            // A snapshot of the order's items, including modifiers, taken once at construction;
            // ToList copies it, so later changes to the order's entries are not reflected in the
            // X-of-Y position or total.
            _orderItems = order.Entries.GetItems(GetItemOptions.IncludeModifiers).ToList();
            _translations = new Dictionary<string, Func<LabelType, OrderItem, string>>
            {
                { DestinationValue, TranslateDestination },
                { FutureOrderDateValue, TranslateFutureOrderDate },
                { FutureOrderPhoneNumberValue, TranslateFutureOrderPhoneNumber },
                { FutureOrderTimeValue, TranslateFutureOrderTime },
                { ItemCountValue, TranslateItemCount },
                { ItemNameValue, TranslateItemName },
                { ItemNumberValue, TranslateItemNumber },
                { ItemXofYValue, TranslateItemXofY },
                { OrderIdValue, TranslateOrderId },
                { OrderNameValue, TranslateOrderName },
                { SkuValue, TranslateSku }
            };
        }

        /// <summary>
        /// A name is translatable if it is a key in the table, and the key match is case-sensitive.
        /// ItemNumber, ItemXofY and SKU are also limited to item labels, so for example "SKU" with
        /// LabelType.OrderLabel gives false, while "OrderId" with either label type gives true.
        /// </summary>
        internal bool IsTranslatable(string value, LabelType labelType)
        {
            var result = _translations.ContainsKey(value);

            if (value == ItemNumberValue || value == ItemXofYValue || value == SkuValue)
            {
                result = result && labelType == LabelType.ItemLabel;
            }

            return result;
        }

        internal string Translate(string value, LabelType labelType, OrderItem orderItem)
        {
            // Rejects an unknown name, LabelType.None, or an item label with no item. An order
            // label with a null item passes, so the item-only translators repeat their own label
            // check.
            if (!_translations.ContainsKey(value) || labelType == LabelType.None || (labelType == LabelType.ItemLabel && orderItem == null))
            {
                throw new NotSupportedException();
            }

            return _translations[value](labelType, orderItem);
        }

        private string TranslateDestination(LabelType labelType, OrderItem orderItem)
        {
            // Item labels use the item's own destination; order labels use the order's
            // destination.
            var destinationId = labelType == LabelType.ItemLabel ? orderItem.DestinationId : _order.DestinationId;
            return _settings.Destinations.GetNameById(destinationId);
        }

        private string TranslateFutureOrderDate(LabelType labelType, OrderItem orderItem)
        {
            // Without a future order the placeholder gets null. Otherwise the pickup time is
            // converted to the location's local time and then formatted as a short date in the
            // current culture.
            if (_order.FutureOrder == null)
                return null;
            return _settings.Options.Location.GetLocalTime(_order.FutureOrder.PickupTime).ToShortDateString();
        }

        private string TranslateFutureOrderPhoneNumber(LabelType labelType, OrderItem orderItem)
        {
            return _order.FutureOrder?.CustomerPhone;
        }

        private string TranslateFutureOrderTime(LabelType labelType, OrderItem orderItem)
        {
            // Same conversion as the date, but formatted with the short time pattern of the
            // current culture.
            if (_order.FutureOrder == null)
                return null;
            return _settings.Options.Location.GetLocalTime(_order.FutureOrder.PickupTime).ToShortTimeString();
        }

        private string TranslateItemCount(LabelType labelType, OrderItem orderItem)
        {
            // Counted from the order's entries at call time rather than from the snapshot list, so
            // this total can differ from the one shown by ItemXofY.
            return _order.Entries.CalculateUndeletedOrderItemCount().ToString();
        }

        private string TranslateItemName(LabelType labelType, OrderItem orderItem)
        {
            // Order labels join the descriptions of non-deleted entries, each followed by ", ",
            // and then drop the final separator. For example, "Latte" and "Muffin" become "Latte,
            // Muffin, " and then "Latte, Muffin"; with no entries the result stays an empty
            // string.
            if (labelType == LabelType.OrderLabel)
            {
                string description = "";
                foreach (var item in _order.Entries.Where(i => !i.Deleted))
                {
                    description += item.Description + ", ";
                }
                if (description.Length >= 2)
                {
                    description = description.Remove(description.Length - 2);
                }
                return description;
            }
            else if (labelType == LabelType.ItemLabel)
            {
                return orderItem.Description;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        private string TranslateItemNumber(LabelType labelType, OrderItem orderItem)
        {
            if (labelType != LabelType.ItemLabel)
            {
                throw new NotSupportedException();
            }

            return orderItem.AutoNumber.ToString();
        }

        private string TranslateItemXofY(LabelType labelType, OrderItem orderItem)
        {
            if (labelType != LabelType.ItemLabel)
            {
                throw new NotSupportedException();
            }

            // The position is the item's 1-based index in the snapshot. For example, the third of
            // five items gives "3", the localized "of" word, then "5". An item that is not in the
            // snapshot has IndexOf -1, so it shows as position 0.
            return $"{_orderItems.IndexOf(orderItem) + 1} {Pos.Register.Resources.ReportContent.Of} {_orderItems.Count}";
        }

        private string TranslateOrderId(LabelType labelType, OrderItem orderItem)
        {
            // The order id is formatted according to the group settings taken from the client
            // interface.
            return _order.GetIdFormatted(_clientInterface.GroupSettings);
        }

        private string TranslateOrderName(LabelType labelType, OrderItem orderItem)
        {
            // Name fallback: the order's own name is used first, then the customer's full name
            // when a customer is set, then the name the state gives for the order. An empty string
            // counts as missing at each step.
            string orderName = _order.Name;

            if (!string.IsNullOrEmpty(orderName))
            {
                return orderName;
            }
            else if (_order.CustomerId != Guid.Empty)
            {
                var fullName = CustomerService.GetById(_order.CustomerId, true, true)?.FullName;

                if (!string.IsNullOrEmpty(fullName))
                {
                    return fullName;
                }
            }

            return _state.GetOrderName(_order);
        }

        private string TranslateSku(LabelType labelType, OrderItem orderItem)
        {
            if (labelType != LabelType.ItemLabel)
            {
                throw new NotSupportedException();
            }

            // The catalog item is looked up by the order item's ItemId. If it is not found the
            // result is null; otherwise all of its SKUs are joined with ToCsv.
            var item = _settings.Items.GetById(orderItem.ItemId);
            if (item == null)
            {
                return null;
            }

            return item.Skus.ToCsv();
        }
    }
}
