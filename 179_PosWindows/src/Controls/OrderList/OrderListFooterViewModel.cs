/*
 * Holds the money figures and visibility flags shown in an order list footer, each exposed as a
 * property whose setter goes through SetProperty of ComputedBindableBase. Update copies the
 * figures from an Order, or falls back to Reset when the order is null. Reset zeros the amounts
 * and collapses the overpayment and rounding rows. Neither method touches Visibility, and Reset
 * leaves BalanceDueCaption and ForegroundBrush as they were.
 */
using System;
using System.Windows;
using System.Windows.Media;

using Pos.Common.Mvvm.Base;
using Pos.State;
using Pos.Utilities;
using Pos.Windows.Resources;

namespace Pos.Windows.Controls.OrderList
{
    public class OrderListFooterViewModel : ComputedBindableBase
    {
        private decimal _orderBalance;
        private decimal _overpayment;
        private Visibility _overpaymentVisibility;
        private decimal _rounding;
        private Visibility _roundingVisibility;
        private decimal _subtotal;
        private decimal _tax;
        private decimal _total;
        private Visibility _visibility;
        /// <summary>
        /// Starts with the balance-due caption, so the footer reads as balance due until Update
        /// sees a negative balance with freezing off.
        /// </summary>
        private String _balanceDueCaption = EditorCaptions.OrderList_BalanceDue;
        public String BalanceDueCaption
        {
            get
            {
                return _balanceDueCaption;
            }
            set
            {
                SetProperty(ref _balanceDueCaption, value);
            }
        }
        /// <summary>
        /// Get-only, so the brush passed to the constructor stays for the life of the view model.
        /// </summary>
        public Brush ForegroundBrush
        {
            get;
        }
        public decimal OrderBalance
        {
            get
            {
                return _orderBalance;
            }
            set
            {
                SetProperty(ref _orderBalance, value);
            }
        }
        public decimal Overpayment
        {
            get
            {
                return _overpayment;
            }
            set
            {
                SetProperty(ref _overpayment, value);
            }
        }
        public Visibility OverpaymentVisibility
        {
            get
            {
                return _overpaymentVisibility;
            }
            set
            {
                SetProperty(ref _overpaymentVisibility, value);
            }
        }
        public decimal Rounding
        {
            get
            {
                return _rounding;
            }
            set
            {
                SetProperty(ref _rounding, value);
            }
        }
        public Visibility RoundingVisibility
        {
            get
            {
                return _roundingVisibility;
            }
            set
            {
                SetProperty(ref _roundingVisibility, value);
            }
        }
        public decimal Subtotal
        {
            get
            {
                return _subtotal;
            }
            set
            {
                SetProperty(ref _subtotal, value);
            }
        }
        public decimal Tax
        {
            get
            {
                return _tax;
            }
            set
            {
                SetProperty(ref _tax, value);
            }
        }
        public decimal Total
        {
            get
            {
                return _total;
            }
            set
            {
                SetProperty(ref _total, value);
            }
        }
        /// <summary>
        /// Footer-wide visibility that is set only from outside, since neither Reset nor Update
        /// assigns it.
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                SetProperty(ref _visibility, value);
            }
        }
        public OrderListFooterViewModel(Brush foregroundBrush)
        {
            this.ForegroundBrush = Guard.ArgumentNotNull(foregroundBrush, nameof(foregroundBrush));
        }
        /// <summary>
        /// Used for a null order. The caption is not restored, so after a change-due order it keeps
        /// saying change due until a later unfrozen Update runs.
        /// </summary>
        public void Reset()
        {
            OrderBalance = decimal.Zero;
            Overpayment = decimal.Zero;
            OverpaymentVisibility = Visibility.Collapsed;
            Rounding = decimal.Zero;
            RoundingVisibility = Visibility.Collapsed;
            Subtotal = decimal.Zero;
            Tax = decimal.Zero;
            Total = decimal.Zero;
        }
        public void Update(Order order, bool freezeBalanceDisplay)
        {
            if (order == null)
            {
                this.Reset();
            }
            else
            {
                // Overpayment shows only when strictly positive, while rounding shows for any
                // nonzero value, so a rounding of -0.02 is visible just like +0.02.
                bool hasOverpayment = order.Overpayment > decimal.Zero;
                bool hasRounding = order.Rounding != decimal.Zero;

                // The balance is shown without its sign and the caption carries the direction
                // instead: a balance of -5.25 displays 5.25 under the change-due caption, and 5.25
                // displays 5.25 under balance due.
                OrderBalance = Math.Abs(order.Balance);
                Overpayment = order.Overpayment;
                OverpaymentVisibility = hasOverpayment ? Visibility.Visible : Visibility.Collapsed;
                Rounding = order.Rounding;
                RoundingVisibility = hasRounding ? Visibility.Visible : Visibility.Collapsed;
                Subtotal = order.SubTotal;
                Tax = order.Tax;
                Total = order.Total;
                // When frozen, the amounts still refresh but the caption keeps its previous
                // wording, even if the balance has changed sign.
                if (!freezeBalanceDisplay)
                {
                    // A zero balance counts as balance due, not change due.
                    if (order.Balance < decimal.Zero)
                    {
                        BalanceDueCaption = EditorCaptions.OrderList_ChangeDue;
                    }
                    else
                    {
                        BalanceDueCaption = EditorCaptions.OrderList_BalanceDue;
                    }
                }
            }
        }
    }
}
