/*
 * Checks whether a discount may be applied to an order at a given time, throwing a specific
 * exception at the first rule that fails. Rules run in order: discount present and active, order
 * open, item-level discounts need order entries and selected items, then date, time and weekday
 * through DiscountHelper. A weekday failure lists the enabled days in its message. The factory's
 * shared instance creates a fresh validator for each discount and order pair.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Pos.State.Exceptions;
using Pos.State.Interfaces;
using Pos.Utilities;

namespace Pos.State.Validation
{

    public class DiscountValidator : IDiscountValidator
    {
        private readonly Discount _discount;
        private readonly Order  _order;
        
        /// <summary>
        /// Both arguments are required and go through the guard.
        /// </summary>
        public DiscountValidator(Discount discount, Order order)
        {
            _discount = Guard.ArgumentNotNull(discount, nameof(discount));
            _order = Guard.ArgumentNotNull(order, nameof(order));
        }
        
        public void Validate(DateTime discountTime, IdList orderItemIds)
        {
            if (_discount == null)
                throw new InvalidDiscountException();

            if (!_discount.Active)
                throw new InactiveDiscountException();

            if (_order.Closed)
                throw new OrderClosedException();
            // The entry and selection checks apply only to item-level discounts.
            if (_discount.Granularity == DiscountGranularity.Items && _order.Entries.Count == 0)
                throw new OrderEmptyException();

            if (_discount.Granularity == DiscountGranularity.Items && orderItemIds.Count == 0)
                throw new ItemNotSelectedException();

            // Only the date part of the discount time is passed for the date check.
            if (!DiscountHelper.IsDateValidForDiscount(_discount, discountTime.Date))
                throw new DiscountException($"Discount valid between {_discount.StartDate.ToShortDateString()} and {_discount.EndDate.ToShortDateString()}.");

            if (!DiscountHelper.IsTimeValidForDiscount(_discount, discountTime))
                throw new DiscountException($"Discount valid between {_discount.StartTime.ToShortTimeString()} and {_discount.EndTime.ToShortTimeString()}.");

            if (!DiscountHelper.IsDayValidForDiscount(_discount, discountTime))
            {
                // Enabled days are collected from Sunday to Saturday, which fixes their order in
                // the message.
                var days = new List<string>();
                if (_discount.Sunday) days.Add("Sunday");
                if (_discount.Monday) days.Add("Monday");
                if (_discount.Tuesday) days.Add("Tuesday");
                if (_discount.Wednesday) days.Add("Wednesday");
                if (_discount.Thursday) days.Add("Thursday");
                if (_discount.Friday) days.Add("Friday");
                if (_discount.Saturday) days.Add("Saturday");

                // The message wording depends on how many days are enabled; none means no moment
                // can pass the day check.
                switch (days.Count)
                {
                    case 0:
                        throw new DiscountException("Discount is misconfigured. It is not valid on any day.");
                    case 1:
                        throw new DiscountException($"Discount is only valid on {days[0]}.");
                    case 2:
                        throw new DiscountException($"Discount is only valid on {days[0]} and {days[1]}.");
                    default:
                        // Joins three or more days with commas and a final "and": Monday,
                        // Wednesday, Friday becomes "Monday, Wednesday and Friday".
                        var sb = new StringBuilder();
                        for (int i = 0; i < days.Count; i++)
                        {
                            if (i == 0) // First
                                sb.Append(days[0]);
                            else if (i == days.Count - 1) // Last
                            {
                                sb.Append(" and ");
                                sb.Append(days[i]);
                            }
                            else // in between
                            {
                                sb.Append(", ");
                                sb.Append(days[i]);
                            }
                        }

                        throw new DiscountException($"Discount is valid on {sb}.");
                }
            }
        }
    }

    public class DiscountValidatorFactory
    {
        /// <summary>
        /// Built on first access; Lazy's default mode creates a single instance even when threads
        /// race.
        /// </summary>
        public static DiscountValidatorFactory Instance => _singleton.Value;

        private static readonly Lazy<DiscountValidatorFactory> _singleton =
            new Lazy<DiscountValidatorFactory>(() => new DiscountValidatorFactory());

        public IDiscountValidator Create(Discount discount, Order order)
        {
            // A new validator is created on every call; none is cached.
            return new DiscountValidator(discount, order);
        }
    }
}
