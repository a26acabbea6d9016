using Syrator.Core;
using Pos.Utilities;
using Pos.State;
using Pos.State.Ordering;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Loyalty.Beanstalk.Models
{
    /// <summary>
    /// This type is both one line sent to Beanstalk and the builder that flattens an Order into
    /// such lines. Builder state in _items, _order and _settingsItems is replaced on every
    /// GetBeanstalkOrderItemsFromOrder call, so concurrent calls on one instance would mix their
    /// results.
    /// </summary>
    public class BeanstalkOrderItem
    {
        /// <summary>
        /// The List of all BeanstalkOrderItem objects
        /// </summary>
        private List<BeanstalkOrderItem> _items;

        /// <summary>
        /// The Order object
        /// </summary>
        private Order _order;

        /// <summary>
        /// The POS Menu Items object
        /// </summary>
        private Items _settingsItems;

        #region Required Properties
        /// <summary>
        /// Online Description
        /// </summary>
        public string DISP_CHITNAME { get; set; }

        /// <summary>
        /// Receipt Description
        /// </summary>
        public string DISP_LONGNAME { get; set; }

        /// <summary>
        /// POS Display Description
        /// </summary>
        public string DISP_NAME { get; set; }

        /// <summary>
        /// Product Id Populated with POS Menu Item Import Id, else GUID string value
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Line Item Level - Always 2
        /// </summary>
        public sbyte LEVEL { get; set; }

        /// <summary>
        /// Modifier indicator
        /// 0: PARENT
        /// 1: MODIFIER
        /// </summary>
        public sbyte MOD_CODE { get; set; }

        /// <summary>
        /// Modifier Description
        /// </summary>
        public string MOD_STRING { get; set; }

        /// <summary>
        /// Product Price
        /// </summary>
        public decimal PRICE { get; set; }

        /// <summary>
        /// Product Quantity
        /// </summary>
        public int QUANTITY { get; set; }
        #endregion


        #region Other/Unused Properties
        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string AFFECT_AVAIL { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string CHANGED { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string DATA { get; } = string.Empty;

        /// <summary>
        /// NOT USED
        /// </summary>
        public string DISP_PRICE { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED, if coupons
        /// </summary>
        public string EMP_NUMBER { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string MENU { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string MODE { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string NO_DISPLAY { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string OPRICE { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string ORIGIN { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string PERIOD { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string REV_ID { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string ROUTING { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string SEAT { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string SELECTED { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string SPLIT { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string STORED { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string TAX_ID { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string TAX_ID2 { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string TERM_ID { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string TIME { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string TYPE { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string UNITS { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string VROUTING { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string WEIGHT { get; } = string.Empty;
        #endregion


        /// <summary>
        /// Adds a BeanstalkOrderItem to the _items list
        /// </summary>
        /// <param name="orderItemBase">The OrderItemBase object</param>
        private void AddItem(OrderItemBase orderItemBase)
        {
            // Get the OrderItem
            OrderItem orderItem = _order.Entries.Items.FirstOrDefault(i => i.Id == orderItemBase.Id);

            // Get the root item name
            Item rootItem = _settingsItems.GetById(orderItemBase.ItemId);

            // Add the item
            _items.Add(GetBeanStalkOrderItem(orderItemBase, rootItem, orderItem.Quantity));

            // Add the item modifiers
            AddModifiers(orderItemBase);
        }

        /// <summary>
        /// Adds a modifier BeanstalkOrderItem to the _items list
        /// </summary>
        /// <param name="orderItemModifier">The OrderItemModifier object</param>
        private void AddItemModifier(OrderItemModifier orderItemModifier)
        {
            // Build modifier description
            string fullDescription = Windows.DataHelper.GetFullDescription(orderItemModifier);

            // Get the root item name
            Item rootItem = _settingsItems.GetById(orderItemModifier.ItemId);

            // Add the item
            _items.Add(GetBeanStalkOrderItem(orderItemModifier, rootItem, 1, fullDescription, orderItemModifier.Price));

            // Add the item modifiers
            AddModifiers(orderItemModifier);
        }

        /// <summary>
        /// Recursive method that adds OrderItemBase modifiers - adds ONLY non-deleted modifiers
        /// </summary>
        /// <param name="orderItemBase">The OrderItemBase object</param>
        private void AddModifiers(OrderItemBase orderItemBase)
        {
            // A deleted modifier is skipped together with everything nested under it, because
            // recursion continues only through kept modifiers. Lines come out depth first: Burger,
            // then Cheese, then a modifier nested under Cheese.
            foreach (var modifier in orderItemBase.Modifiers.Where(i => !i.Deleted))
            {
                // AddItemModifier calls back into AddModifiers, so the recursion is as deep as the
                // modifier nesting. It stops at a modifier that has no modifiers.
                AddItemModifier(modifier);
            }
        }

        /// <summary>
        /// Creates a BeanstalkOrderItem
        /// </summary>
        /// <param name="orderItemBase">The OrderItemBase object</param>
        /// <param name="rootItem">The Item object</param>
        /// <param name="quantity">The quantity</param>
        /// <param name="modifierDescription">The description of the modifier</param>
        /// <param name="modifierPrice">The price of a modifier</param>
        /// <returns>BeanstalkOrderItem object</returns>
        private static BeanstalkOrderItem GetBeanStalkOrderItem(OrderItemBase orderItemBase, Item rootItem, int quantity
            , string modifierDescription = "", decimal modifierPrice = 0m)
        {
            // Create the Beanstalk Order Item
            BeanstalkOrderItem orderItem = new BeanstalkOrderItem()
            {
                DISP_CHITNAME = rootItem.AlternateKitchenName,
                DISP_LONGNAME = rootItem.Name,
                DISP_NAME = rootItem.Name,
                ID = orderItemBase.ItemId.ToString(),
                LEVEL = orderItemBase.Level,
                MOD_CODE = 0,
                MOD_STRING = string.Empty,
                PRICE = orderItemBase.Price,
                QUANTITY = quantity
            };

            // Add info if this is a modifier
            if (!string.IsNullOrEmpty(modifierDescription))
            {
                // A non-empty description is the only thing that marks a line as a modifier. An
                // empty description yields a parent-style line with MOD_CODE 0.
                orderItem.MOD_CODE = 1;
                orderItem.MOD_STRING = modifierDescription;
                // This replaces the price set above with the passed modifier price. Modifier lines
                // always get QUANTITY 1, so three burgers with cheese give Burger QUANTITY 3 and
                // Cheese QUANTITY 1.
                orderItem.PRICE = modifierPrice;
            }

            return orderItem;
        }

        /// <summary>
        /// Gets a list of Beanstalk Order Items from the State Order object
        /// </summary>
        /// <param name="order">The Pos State Order</param>
        /// <param name="items">The Pos State Items</param>
        /// <returns>List of Beanstalk Order Items</returns>
        public List<BeanstalkOrderItem> GetBeanstalkOrderItemsFromOrder(Order order, Items items)
        {
            // Both arguments are checked before any builder state is touched.
            order.ArgumentNotNull("order");
            items.ArgumentNotNull("items");

            // A fresh list each call leaves any previously returned list unchanged.
            _items = new List<BeanstalkOrderItem>();
            _order = order;
            _settingsItems = items;

            // Add Item
            foreach (var entry in order.Entries.Items.Where(i => !i.Deleted && !i.Cleared && !i.Voided))
            {
                // Top-level entries are kept only when not deleted, cleared or voided. Modifiers
                // are filtered by Deleted alone. AddItem looks each entry up again by Id to read
                // Quantity, so with duplicate Ids the first match's quantity is used.
                AddItem(entry);
            }

            // This returns the builder's own list. The next call assigns a new one, so this list
            // is not changed by later calls.
            return _items;
        }
    }
}
