/*
 * Shows one ordered item as a row and keeps a bindable list of the item-level discounts applied to
 * it. Setting Entry fires the base class's change callback, which runs Update and then
 * UpdateDiscounts. UpdateDiscounts syncs the Discounts collection with the item's own discounts,
 * looking each one up in the location settings so that only item-granularity ones are kept.
 * ItemDiscountColor picks a brush from the owning list's shared BrushHolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;
using Syrator.Windows;

using Pos.State.Ordering;
using Pos.Settings;
using System.Collections.ObjectModel;

namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for UIOrderItem.xaml
    /// </summary>
    public partial class UIOrderItem : UIOrderEntry
    {
        /// <summary>
        /// The collection is edited in place rather than replaced, so views bound to it get a
        /// change notification for each add and remove.
        /// </summary>
        public ObservableCollection<OrderItemDiscount> Discounts { get; private set; }

        public SolidColorBrush ItemDiscountColor
        {
            get
            {
                // Sent items get the sent-state brush. Unsent items, and any entry that is not an
                // OrderItem, get the discount brush.
                var item = Entry as OrderItem;
                if (item != null && item.Sent)
                {
                    return OrderList.BrushHolder.ItemStateSentBrush;

                }
                else
                {
                    return OrderList.BrushHolder.ItemDiscountBrush;
                }
            }
        }
      
        public UIOrderItem()
        {
            InitializeComponent();
            this.Discounts = new ObservableCollection<OrderItemDiscount>();
        }

        public UIOrderItem(OrderItem item, UIOrderList list)
        {
            this.OrderList = list;
            InitializeComponent();
            // Discounts must exist before Entry is set, because the change callback on Entry runs
            // Update and then UpdateDiscounts, which enumerates this collection.
            this.Discounts = new ObservableCollection<OrderItemDiscount>();
            this.Entry = item;
            this.UpdateDiscounts();
        }

        protected override void Update()
        {
            base.Update();
            this.UpdateDiscounts();
        }

        private void UpdateDiscounts()
        {
            var ltgItem = Entry as OrderItem;
            if (ltgItem == null)
            {
                return;
            }

            // Removals are collected first because removing from Discounts while enumerating it
            // would throw.
            var toRemove = new List<OrderItemDiscount>();
            foreach (var orderDiscount in this.Discounts)
            {
                if (ltgItem.Discounts.Where(d => d.DiscountId == orderDiscount.DiscountId).Count() == 0)
                {
                    toRemove.Add(orderDiscount);
                }
            }

            foreach (var discount in toRemove)
            {
                this.Discounts.Remove(discount);
            }

            // Matching is by DiscountId, so an item carrying two discounts with the same id yields
            // one entry, and running the sync a second time adds nothing.
            foreach (var itemDiscount in ltgItem.Discounts)
            {
                var posDiscount = ((LocationSettings)PosWindowsClient.ClientInterface).Discounts.GetById(itemDiscount.DiscountId);
                if (posDiscount.Granularity == DiscountGranularity.Item)
                {
                    if (this.Discounts.Where(d => d.DiscountId == itemDiscount.DiscountId).Count() == 0)
                    {
                        this.Discounts.Add(itemDiscount);
                    }
                }
            }
        }
    }
}
