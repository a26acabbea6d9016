/*
 * Works out how much loyalty credit an order earns on each plan attached to a loyalty card, and
 * provides date and award checks used around loyalty rewards. CalculateLoyaltyActivity skips plans
 * that cannot be found, are inactive or deleted, or fall outside their date range. It then builds
 * a base amount according to the plan type and adds any bonus from CalculateBonusAmount. That
 * bonus comes only from active events that pass IsBonusEventValidForOrder. Plans whose total is
 * not positive produce no activity, so the returned list may be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Clients;
using Pos.Historical;
using Pos.Loyalty;
using Pos.Settings;
using TerminalType = Pos.Clients.TerminalType;
using Pos.State.Ordering;
using Pos.Interfaces;

namespace Pos.State
{
	public static class LoyaltyHelper
	{
		/// <summary>
		/// Sums the discounted price with modifiers of every active item. When the plan excludes
		/// discounted items, any item carrying a discount or promotion is left out.
		/// </summary>
		private static decimal CalculateBaseAmount(LoyaltyPlan loyaltyPlan, IOrder order)
		{
			decimal baseAmount = decimal.Zero;

			foreach (IOrderItem item in order.GetActiveOrderItems())
			{
				if (loyaltyPlan.ExcludeDiscountedItems && item.DiscountOrPromotionApplied())
					continue;

				baseAmount += item.DiscountedPriceWithModifiers;
			}

			return baseAmount;
		}

		private static decimal CalculateBonusAmount(decimal baseAmount, DateTime businessDate, ILocationSettings locationSettings, LoyaltyPlan loyaltyPlan, IOrder order)
		{
			decimal bonusAmount = decimal.Zero;

			foreach (BonusEvent bonusEvent in loyaltyPlan.BonusEvents.Where(i => i.Active && IsBonusEventValidForOrder(i, businessDate, locationSettings, order)))
			{
				decimal bonusCredit;

				switch (loyaltyPlan.Type)
				{
					case PlanType.Currency:
					case PlanType.Point:
						// Currency and point plans keep fractional credit, while item and
						// frequency plans truncate each event's credit to a whole number.
						bonusCredit = baseAmount * bonusEvent.Multiplier;
						break;
					case PlanType.Item:
					case PlanType.Frequency:
						bonusCredit = Math.Truncate(baseAmount * bonusEvent.Multiplier);
						break;
					default:
						throw new NotSupportedException();
				}

				if (bonusEvent.EnforceMaximumCredit)
				{
					bonusCredit = Math.Min(bonusCredit, bonusEvent.MaximumCredit);
				}

				bonusAmount = bonusAmount + bonusCredit;
			}

			// Only credit beyond the base counts as bonus. For example, a base of 10 with one
			// event multiplier of 2 gives 20, and 10 is returned, so a multiplier of 1 or less
			// adds nothing.
			if (bonusAmount > baseAmount)
			{
				return bonusAmount - baseAmount;
			}

			return decimal.Zero;
		}

		public static List<LoyaltyPlanActivity> CalculateLoyaltyActivity(DateTime businessDate, Customer customer, Func<LoyaltyActivitySummary> getLoyaltyActivitySummary, ILocationSettings locationSettings, LoyaltyCard loyaltyCard, IOrder order)
		{
			List<LoyaltyPlanActivity> loyaltyActivities = new List<LoyaltyPlanActivity>();

			foreach (LoyaltyCardPlan loyaltyCardPlan in loyaltyCard.Plans.OfType<LoyaltyCardPlan>())
			{
				LoyaltyPlan loyaltyPlan = locationSettings.LoyaltyPlans.GetById(loyaltyCardPlan.LoyaltyPlanId);

				if (loyaltyPlan == null)
					continue;

				if (!loyaltyPlan.Active || loyaltyPlan.IsDeleted)
					continue;                

				if (!IsDateValidForLoyaltyPlan(businessDate, loyaltyPlan))
					continue;

				decimal amountToDebit = decimal.Zero;

				switch (loyaltyPlan.Type)
				{
					case PlanType.Currency:
						{
							decimal baseAmount = CalculateBaseAmount(loyaltyPlan, order);

							if (baseAmount > decimal.Zero)
							{
								decimal eligibleBonusAmount = CalculateBonusAmount(baseAmount, businessDate, locationSettings, loyaltyPlan, order);

								// The debit is the base plus the extra bonus, so an event with
								// multiplier 2 doubles the credit.
								amountToDebit = (baseAmount + eligibleBonusAmount);
							}
							break;
						}
					case PlanType.Item:
						{
							if (order.HasAtLeastOneItemOrGiftCard())
							{
								// Item plans earn one unit per qualifying order. For example, a
								// multiplier of 2 gives 2, a bonus of 1 and a total of 2, while
								// 1.5 truncates to 1 and adds nothing.
								int itemCount = 1;

								decimal eligibleBonusAmount = CalculateBonusAmount(itemCount, businessDate, locationSettings, loyaltyPlan, order);
								
								amountToDebit = Convert.ToDecimal((itemCount + eligibleBonusAmount));
							}
							break;
						}
					case PlanType.Frequency:
						{
							// Frequency plans are cast to ItemPlan and count the items of the
							// plan's item group. Only Order and HistoricalOrder are counted; any
							// other IOrder counts 0.
							ItemPlan itemPlan = (ItemPlan)loyaltyPlan;
							ItemGroup itemGroup = locationSettings.ItemGroups.GetById(itemPlan.ItemGroupId);
							if (itemGroup != null)
							{
								int count = 0;

								if (order is Order)
								{
									count = ((Order)order).GetActiveItems().Count(i => itemGroup.ItemIds.Contains(i.ItemId) &&
																					 		 (!loyaltyPlan.ExcludeDiscountedItems || !i.DiscountOrPromotionApplied()));
								}
								else if (order is HistoricalOrder)
								{
									count = ((HistoricalOrder)order).Items.OfType<HistoricalItem>().Count(i => itemGroup.ItemIds.Contains(i.ItemId) &&
																					 		 (!loyaltyPlan.ExcludeDiscountedItems || !i.DiscountOrPromotionApplied()));
								}

								decimal eligibleBonusAmount = CalculateBonusAmount(count, businessDate, locationSettings, loyaltyPlan, order);

								amountToDebit = Convert.ToDecimal((count + eligibleBonusAmount));
							}
							break;
						}
					case PlanType.Point:
						{
							PointPlan pointPlan = (PointPlan)loyaltyPlan;
							LoyaltyActivitySummary summary = getLoyaltyActivitySummary();
							decimal debits = summary?.Plans?.FirstOrDefault(i => i.Id == pointPlan.Id)?.Debits ?? 0;
							// Picks the factor of the highest threshold at or below the customer's
							// debits. For example, factors at thresholds 0 and 100 with 150 in
							// debits select the factor for 100. If no threshold matches, the
							// multiplier is 0 and no credit is earned.
							decimal multiplier = pointPlan.Factors.OrderByDescending(i => i.Threshold).Where(i => i.Threshold <= debits).Select(i => i.Factor).FirstOrDefault();
							decimal baseAmount = CalculateBaseAmount(loyaltyPlan, order) * multiplier;

							if (baseAmount > decimal.Zero)
							{
								decimal eligibleBonusAmount = CalculateBonusAmount(baseAmount, businessDate, locationSettings, loyaltyPlan, order);

								amountToDebit = (baseAmount + eligibleBonusAmount);
							}
							break;
						}
					default:
						throw new NotSupportedException();
				}

				if (amountToDebit > 0)
				{
					loyaltyActivities.Add(new LoyaltyPlanActivity(loyaltyPlan.Id, amountToDebit));
				}
			}

			return loyaltyActivities;
		}

		public static bool DiscountOrPromotionApplied(this IOrderItem item)
		{
			return (item.GetValueOfDiscounts() != 0 || item.GetValueOfPromotions() != 0);
		}

		public static DateTime GetExpirationDate(ILocationSettings settings, LoyaltyReward reward)
		{
			DateTime expirationDate;

			// Zero or negative ExpirationDays yields DateTime.MinValue. Otherwise the result is
			// the location's current date plus the days, with the time dropped.
			if (reward.ExpirationDays > 0)
			{
				expirationDate = settings.Options.Location.GetCurrentTime();
				expirationDate = expirationDate.AddDays(reward.ExpirationDays);
				return expirationDate.Date;
			}

			expirationDate = DateTime.MinValue;

			return expirationDate.Date;
		}

		public static DateTime GetValidFromDate(IState state, LoyaltyReward reward)
		{
			DateTime validFromDate;

			// Counts from the state's business date rather than the clock. Zero or negative days
			// yields DateTime.MinValue.
			if (reward.ValidFromDays > 0)
			{
				validFromDate = state.BusinessDate;
				validFromDate = validFromDate.AddDays(reward.ValidFromDays);
				return validFromDate.Date;
			}

			validFromDate = DateTime.MinValue;

			return validFromDate.Date;
		}

		public static bool IsAwardRedemptionPending(int awardId, Guid customerId, IState state, long ignoreOrderId)
		{
			return IsAwardRedemptionPending(awardId, customerId, state.GetOpenOrders(), ignoreOrderId);
		}

		/// <summary>
		/// True when an order other than ignoreOrderId for the same customer already carries this
		/// award as a discount. Because 0 is also the no-match default, an awardId of 0 always
		/// gives false.
		/// </summary>
		public static bool IsAwardRedemptionPending(int awardId, Guid customerId, Orders orders, long ignoreOrderId)
		{
			return orders.Values.Where(i => i.Id != ignoreOrderId && i.CustomerId == customerId)
				.SelectMany(i => i.GetDiscountLoyaltyAwardIds()).FirstOrDefault(i => i == awardId) != 0;
		}

		/// <summary>
		/// Each enabled filter must pass and disabled filters are ignored. Date and time bounds are
		/// inclusive.
		/// </summary>
		public static bool IsBonusEventValidForOrder(BonusEvent bonusEvent, DateTime businessDate, ILocationSettings locationSettings, IOrder order)
		{
			if (!bonusEvent.Active)
				return false;

			if (bonusEvent.UseDateRangeFilter)
			{
				if ((businessDate < bonusEvent.StartDate) ||
				    (businessDate > bonusEvent.EndDate))
				{
					return false;
				}					
			}

			// The time filter uses the order's first send time converted to local time, compared
			// by time of day only, so a start later than the end matches no time.
			DateTime localTime = locationSettings.Options.Location.GetLocalTime(order.FirstSendTime);

			if (bonusEvent.UseTimeRangeFilter)
			{
				if ((localTime.TimeOfDay < bonusEvent.StartTime.TimeOfDay) ||
				    (localTime.TimeOfDay > bonusEvent.EndTime.TimeOfDay))
				{
					return false;
				}					
			}

			if (bonusEvent.UseDaysFilter)
			{
				bool validOnSelectedDay = false;

				switch (businessDate.DayOfWeek)
				{
					case DayOfWeek.Sunday:
						validOnSelectedDay = bonusEvent.Sunday;
						break;
					case DayOfWeek.Monday:
						validOnSelectedDay = bonusEvent.Monday;
						break;
					case DayOfWeek.Tuesday:
						validOnSelectedDay = bonusEvent.Tuesday;
						break;
					case DayOfWeek.Wednesday:
						validOnSelectedDay = bonusEvent.Wednesday;
						break;
					case DayOfWeek.Thursday:
						validOnSelectedDay = bonusEvent.Thursday;
						break;
					case DayOfWeek.Friday:
						validOnSelectedDay = bonusEvent.Friday;
						break;
					case DayOfWeek.Saturday:
						validOnSelectedDay = bonusEvent.Saturday;
						break;
				}

				if (!validOnSelectedDay)
					return false;
			}

			if (bonusEvent.UseLocationFilter)
			{
				if (!bonusEvent.ValidLocationIds.Contains(locationSettings.LocationId))
				{
					return false;
				}					
			}

			if (bonusEvent.UseTerminalTypeFilter)
			{
				TerminalType terminalType = Clients.TerminalHelper.GetTypeById(order.TerminalId, locationSettings.Terminals);
				if (!Pos.Loyalty.LoyaltyHelper.IsValidTerminalType(bonusEvent, terminalType))
				{
					return false;
				}					
			}

			if (bonusEvent.UseItemFilter)
			{
				if (!order.ContainsItem(bonusEvent.ItemId))
					return false;
			}

			if (bonusEvent.UseItemGroupFilter)
			{
				ItemGroup itemGroup = locationSettings.ItemGroups.GetById(bonusEvent.ItemGroupId);
				if (itemGroup == null)
					return false;

				if (!order.ContainsAtLeastOneItemId(itemGroup.ItemIds))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Both bounds are inclusive, and without EnforceDateRanges every date passes.
		/// </summary>
		private static bool IsDateValidForLoyaltyPlan(DateTime date, LoyaltyPlan loyaltyPlan)
		{
			if (loyaltyPlan.EnforceDateRanges)
			{
				if (date < loyaltyPlan.StartDate || date > loyaltyPlan.EndDate)
				{
					return false;
				}					
			}
			
			return true;
		}
	}
}
