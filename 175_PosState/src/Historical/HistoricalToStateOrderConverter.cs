/*
 * Turns a stored historical order into a live state Order and recomputes its totals and balance.
 * Execute copies the scalar fields itself and calls one helper per nested collection: delivery,
 * deposits, discounts, donations, entries, payments, promotions and surcharges. Timestamps pass
 * through TruncateToSecondStart. The helpers share the inherited PromotionOrderItemIds map.
 * GetItemPromotions fills it while entries are converted, and ProcessPromotions reads it later, so
 * entries must be converted before order-level promotions. Payments are rebuilt from their first
 * detail row into a concrete payment class chosen by tender type.
 */
using Syrator;
using Microsoft.Extensions.Logging;
using Pos.Historical;
using Pos.Settings;
using Pos.State.Ordering;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Pos.State.Historical
{
	/// <summary>
	/// Converts one HistoricalOrder into one Order, using the location settings for the total and
	/// balance calculation and the supplied customer for the account number.
	/// </summary>
	public class HistoricalToStateOrderConverter : OrderConverter<HistoricalOrder, Order>
	{
		/// <summary>
		/// All inputs are kept by the base class, and SourceOrder, LocationSettings and Customer
		/// read them back during Execute.
		/// </summary>
		public HistoricalToStateOrderConverter(HistoricalOrder order, ILocationSettings locationSettings, Customer customer) : base(order, locationSettings, customer)
		{
		}

		/// <summary>
		/// Builds the whole Order in one pass and returns it. The assignment order matters only
		/// where Entries comes before Promotions and where the totals and balance are updated last.
		/// </summary>
		public override Order Execute()
		{
			// CloseTime is cut to whole seconds like every other copied timestamp, so times such
			// as 10:15:30.750 are stored as 10:15:30.
			var stateOrder = new Order
			{
				AdditionalData = SourceOrder.AdditionalData,
				Closed = SourceOrder.Closed,
				ClosedByEmployeeId = SourceOrder.ClosedByEmployeeId,
				CloseTime = TruncateToSecondStart(SourceOrder.CloseTime),
			};
			stateOrder.CustomerAssignedTime = TruncateToSecondStart(stateOrder.CustomerAssignedTime);
			// The account number comes from the Customer passed to the constructor, not from the
			// historical order, while CustomerId is still copied from the source.
			stateOrder.CustomerAccountNumber = Customer.AccountNumber;
			stateOrder.CustomerId = SourceOrder.CustomerId;
			stateOrder.Delivery = ProcessDelivery(SourceOrder.Delivery);
			stateOrder.Deposits = ProcessDeposits(SourceOrder.Deposits);
			stateOrder.DestinationId = SourceOrder.DestinationId;
			stateOrder.Discounts = ProcessDiscounts(SourceOrder.Discounts);
			stateOrder.Donations = ProcessDonations(SourceOrder.Donations);
			stateOrder.EmailAddress = SourceOrder.EmailAddress;
			stateOrder.Entries = ProcessEntries(SourceOrder.Items);
			stateOrder.FirstSendTime = TruncateToSecondStart(SourceOrder.FirstSendTime);
			stateOrder.FutureOrder = ProcessFutureOrder();
			stateOrder.LaneId = SourceOrder.LaneId;
			stateOrder.LastSendTime = TruncateToSecondStart(SourceOrder.LastSendTime);
			stateOrder.MarketingCampaignIds = SourceOrder.MarketingCampaignIds;
			// ModifiedTime is read through its DateTime part before truncation, so only its clock
			// value, without the offset, reaches TruncateToSecondStart.
			stateOrder.ModifiedTime = TruncateToSecondStart(SourceOrder.ModifiedTime.DateTime);
			stateOrder.Name = SourceOrder.Name;
			stateOrder.Number = SourceOrder.Number;
			stateOrder.OwnerId = SourceOrder.OwnerEmployeeId;
			stateOrder.PartyId = SourceOrder.PartyId;
			stateOrder.Payments = ProcessPayments(SourceOrder.Payments);
			stateOrder.PrintedMessageIds = SourceOrder.PrintedMessageIds;
			// By this point PromotionOrderItemIds holds every entry id that referenced each order
			// promotion, gathered while entries were converted.
			stateOrder.Promotions = ProcessPromotions(SourceOrder.Promotions);
			stateOrder.Refund = SourceOrder.IsRefund;
			stateOrder.RefundReasonId = SourceOrder.RefundReasonId;
			stateOrder.SectionId = SourceOrder.SectionId;
			stateOrder.ShiftId = SourceOrder.ShiftId;
			stateOrder.Surcharges = ProcessSurcharges(SourceOrder.Surcharges);
			stateOrder.TaxExempt = SourceOrder.IsTaxExempt;
			stateOrder.TaxExemptId = SourceOrder.TaxExemptId;
			stateOrder.TerminalId = SourceOrder.TerminalId;
			stateOrder.TillNumber = SourceOrder.TillNumber;
			stateOrder.Id = SourceOrder.Id;
			stateOrder.Source = SourceOrder.Source;

			// Totals and then the balance are recomputed on the fully assigned order rather than
			// copied from the historical record, using the location settings.
			stateOrder.UpdateTotals(50.0160m, LocationSettings);
			stateOrder.UpdateBalance(LocationSettings);

			return stateOrder;
		}

		/// <summary>
		/// Gathers the flat address fields of the historical delivery into a nested
		/// CustomerAddress. A null delivery yields a null DeliveryData.
		/// </summary>
		private Ordering.DeliveryData ProcessDelivery(HistoricalOrderDelivery historicalDelivery)
		{
			return historicalDelivery is null ? null : new Ordering.DeliveryData
			{
				AddressId = historicalDelivery.AddressId,
				Address = new CustomerAddress()
				{
					Address1 = historicalDelivery.Address1,
					Address2 = historicalDelivery.Address2,
					City = historicalDelivery.City,
					Country = historicalDelivery.Country,
					State = historicalDelivery.State,
					PostalCode = historicalDelivery.PostalCode,
				},
				AddressCoordinate = historicalDelivery.AddressCoordinate,
			};
		}

		/// <summary>
		/// Rebuilds the entry list. The type checks compare exact runtime types, so any entry whose
		/// type is neither HistoricalOrderGiftCard nor HistoricalItem, including a subclass of
		/// either, is dropped without error. A null source returns null; an empty one returns an
		/// empty OrderEntries.
		/// </summary>
		private OrderEntries ProcessEntries(HistoricalOrderEntries HistoricalOrderEntries)
		{
			if (HistoricalOrderEntries is null) return null;

			var returningOrderEntries = new OrderEntries();
			foreach (var historicalOrderItemBase in HistoricalOrderEntries)
			{
				// Gift cards become order items with zero quantity and no modifiers, note or
				// destination. They carry only price, description, person, day part, revenue
				// center, menu item and promotions.
				if (historicalOrderItemBase.GetType() == typeof(HistoricalOrderGiftCard))
				{
					var giftCard = historicalOrderItemBase as HistoricalOrderGiftCard;

					// The created time comes from the order rather than the item, and SentTime is
					// the order's first send time, so every converted entry shares the same two
					// timestamps.
					var orderItem = new OrderItem(
					giftCard.OrderItemId,
					SourceOrder.Id,
					giftCard.ItemId,
					0,
					giftCard.Price,
					0,
					giftCard.Description,
					null,
					(sbyte)giftCard.Person,
					SourceOrder.CreatedTime,
					giftCard.DayPartId,
					giftCard.RevenueCenterId,
					0,
					0,
					string.Empty,
					null,
					new DeferredModifiers(),
					false,
					0,
					0,
					giftCard.MenuItemId)
					{
						Promotions = GetItemPromotions(giftCard.Promotions, giftCard.OrderItemId),
						SentTime = TruncateToSecondStart(SourceOrder.FirstSendTime)
					};
					returningOrderEntries.Add(orderItem);
				}
				else if (historicalOrderItemBase.GetType() == typeof(HistoricalItem))
				{
					var item = historicalOrderItemBase as HistoricalItem;

					// The quantity is cast to int, so a fractional quantity such as 2.5 becomes 2.
					// The note is passed as null when empty, so an empty string and a missing note
					// end up the same.
					var orderItem = new OrderItem(
					item.OrderItemId,
					SourceOrder.Id,
					item.ItemId,
					(int)item.Quantity,
					item.Price,
					0,
					item.Description,
					string.IsNullOrEmpty(item?.Note) ? null : item.Note,
					(sbyte)item.Person,
					SourceOrder.CreatedTime,
					item.DayPartId,
					item.RevenueCenterId,
					item.DestinationId,
					0,
					string.Empty,
					GetItemModifiers(item.Modifiers),
					new DeferredModifiers(),
					item.NonRevenueItem,
					item.Denominator,
					item.SplitItemId,
					item.MenuItemId)
					{
						AdditionalData = item.AdditionalData,
						Cleared = item.Cleared,
						CompositeComponentId = item.CompositeComponentId,
						CompositeOrderItemId = item.CompositeOrderItemId,
						Deleted = item.Deleted,
						Discounts = GetItemDiscounts(item.Discounts, item.OrderItemId),
						Donations = GetItemDonations(item.Donations, item.OrderItemId),
						Promotions = GetItemPromotions(item.Promotions, item.OrderItemId),
						State = (OrderItemState)(int)item.State,
						Units = item.Units,
						Void = GetItemVoidDetails(item.Void),
						Voided = item.Voided,
						SentTime = TruncateToSecondStart(SourceOrder.FirstSendTime),
						Taxes = GetItemTaxes(item.Taxes)
					};
					// State is converted through its integer value, which relies on OrderItemState
					// and the historical state enum sharing numeric values.
					returningOrderEntries.Add(orderItem);
				}
			}

			return returningOrderEntries;
		}

		/// <summary>
		/// A null void means the item was never voided, and null is returned. Otherwise the reason,
		/// employee and approver are copied and VoidTime is cut to whole seconds.
		/// </summary>
		private OrderItemVoid GetItemVoidDetails(HistoricalVoid historicalVoid)
		{
			if (historicalVoid is null) return null;
			return new OrderItemVoid()
			{
				VoidReasonId = historicalVoid.VoidReasonId,
				ApproverEmployeeId = historicalVoid.ApproverEmployeeId,
				EmployeeId = historicalVoid.EmployeeId,
				VoidTime = TruncateToSecondStart(historicalVoid.VoidTime)
			};
		}

		/// <summary>
		/// Each modifier keeps its own Id, but its promotions are recorded under mod.ParentId. The
		/// modifier's promotion is therefore attributed to the parent entry in
		/// PromotionOrderItemIds.
		/// </summary>
		private OrderItemModifiers GetItemModifiers(HistoricalOrderItemModifiers historicalModifiers)
		{
			if (historicalModifiers is null) return null;

			var orderItemModifiers = new OrderItemModifiers();

			foreach (var mod in historicalModifiers)
			{
				var orderItemModifier = new OrderItemModifier()
				{
					OrderId = SourceOrder.Id,
					ItemId = mod.ItemId,
					ParentEntryId = mod.ParentId,
					ModifierGroupId = mod.ModifierGroupId,
					ModifierCodeId = mod.ModifierCodeId,
					Description = mod.Description,
					Price = mod.Price,
					IsExceptionModifier = mod.IsExceptionModifier,
					Promotions = GetItemPromotions(mod.Promotions, mod.ParentId),
					Taxes = GetItemTaxes(mod.Taxes),
					Id = mod.Id,
				};
				orderItemModifiers.Add(orderItemModifier);
			}
			return orderItemModifiers;
		}
		/// <summary>
		/// Converts item-level promotions and, as a side effect, records entryId against each
		/// OrderPromotionId in the shared PromotionOrderItemIds map. Each promotion must have a
		/// matching order-level promotion in SourceOrder.Promotions. If none matches, or that list
		/// is null, reading Value on the empty nullable throws InvalidOperationException.
		/// </summary>
		private OrderItemPromotions GetItemPromotions(HistoricalOrderItemPromotions historicalItemPromotions, int entryId)
		{
			if (historicalItemPromotions is null) return null;
			var itemPromotions = new OrderItemPromotions();

			foreach (var promotion in historicalItemPromotions)
			{
				itemPromotions.Add(new OrderItemPromotion
				{
					Amount = promotion.Amount,
					OrderId = SourceOrder.Id,
					OrderPromotionId = promotion.OrderPromotionId,
					PromotionId = (SourceOrder.Promotions?.Where(p => p.OrderPromotionId == promotion.OrderPromotionId)
						.FirstOrDefault()?.PromotionId).Value,
					Id = promotion.OrderItemPromotionId,
					OrderEntryId = entryId,
				});

				// The first entry seen for a promotion creates its IdList. Later entries are
				// appended to the same list.
				if (PromotionOrderItemIds.TryGetValue(promotion.OrderPromotionId, out var ids))
				{
					// The Contains check keeps each entry once per promotion. If item 7 and one of
					// its modifiers, whose ParentId is 7, both carry promotion P, P's list stays
					// {7} rather than {7, 7}.
					if (!ids.Contains(entryId))
					{
						ids.Add(entryId);
					}
				}
				else
				{
					PromotionOrderItemIds.Add(promotion.OrderPromotionId, new IdList { entryId });
				}
			}

			return itemPromotions;
		}

		/// <summary>
		/// Same pattern as the promotions, but with no shared-map bookkeeping. CharityId is
		/// resolved from the order-level donation with the same OrderDonationId, and the Value
		/// access throws if none matches.
		/// </summary>
		private OrderItemDonations GetItemDonations(HistoricalOrderItemDonations historicalItemDonations, int entryId)
		{
			if (historicalItemDonations is null) return null;

			var itemDonations = new OrderItemDonations();

			historicalItemDonations.ForEach(d =>
			{
				itemDonations.Add(new OrderItemDonation
				{
					Amount = d.Amount,
					OrderId = SourceOrder.Id,
					OrderItemId = entryId,
					OrderDonationId = d.OrderDonationId,
					CharityId = (SourceOrder.Donations?.Where(sd => sd.OrderDonationId == d.OrderDonationId)
						.FirstOrDefault()?.CharityId).Value,
					Id = d.OrderItemDonationId,
				});
			});
			return itemDonations;
		}
		/// <summary>
		/// Copies each tax with its id, tax id, amount and inclusive flag. A null source gives null
		/// and an empty one gives an empty list.
		/// </summary>
		private OrderItemTaxes GetItemTaxes(HistoricalOrderItemTaxes taxes)
		{
			if (taxes is null) return null;

			var itemTaxes = new OrderItemTaxes();

			taxes.ForEach(t =>
			{
				itemTaxes.Add(new OrderItemTax(t.OrderItemTaxId, t.TaxId, t.Amount, t.Inclusive));
			});

			return itemTaxes;
		}

		/// <summary>
		/// Unlike the other helpers, this one has no null guard, so the caller must supply a
		/// discount collection. Each item discount's DiscountId comes from the order-level discount
		/// with the same OrderDiscountId. A missing match makes Value throw, and
		/// SourceOrder.Discounts is dereferenced directly.
		/// </summary>
		private OrderItemDiscounts GetItemDiscounts(HistoricalOrderItemDiscounts discounts, int orderItemId)
		{
			var returnDiscounts = new OrderItemDiscounts();

			foreach (var historicalDiscountItem in discounts)
			{
				var discount = new OrderItemDiscount
				{
					OrderId = SourceOrder.Id,
					OrderDiscountId = historicalDiscountItem.OrderDiscountId,
					DiscountId = (SourceOrder.Discounts.FirstOrDefault(d => d.OrderDiscountId == historicalDiscountItem.OrderDiscountId)?.DiscountId).Value,
					OrderItemId = orderItemId,
					Amount = historicalDiscountItem.Amount,
					Id = historicalDiscountItem.OrderItemDiscountId,
				};

				returnDiscounts.Add(discount);
			}
			return returnDiscounts;
		}

		/// <summary>
		/// Each surcharge is stamped with the order's id and BusinessDate, and its taxes are
		/// rebuilt through GetSurchargeTaxes.
		/// </summary>
		private OrderSurcharges ProcessSurcharges(HistoricalSurcharges orderSurcharges)
		{
			if (orderSurcharges is null) return null;

			var returning = new OrderSurcharges();

			foreach (var historicalSurcharge in orderSurcharges)
			{
				var surcharge = new OrderSurcharge
				{
					Amount = historicalSurcharge.Amount,
					ApproverEmployeeId = historicalSurcharge.ApproverEmployeeId,
					EmployeeId = historicalSurcharge.EmployeeId,
					IsSystemApplied = historicalSurcharge.IsSystemApplied,
					Name = historicalSurcharge?.Name,
					OrderId = SourceOrder.Id,
					SurchargeId = historicalSurcharge.SurchargeId,
					Id = historicalSurcharge.OrderSurchargeId,
					BusinessDate = SourceOrder.BusinessDate,
					Taxes = GetSurchargeTaxes(historicalSurcharge.Taxes)
				};

				returning.Add(surcharge);
			}
			return returning;
		}

		/// <summary>
		/// Surcharge taxes carry no inclusive flag, unlike item taxes, so only the id, tax id and
		/// amount are passed on.
		/// </summary>
		private OrderSurchargeTaxes GetSurchargeTaxes(HistoricalOrderSurchargeTaxes historicalSurchargeTaxes)
		{
			if (historicalSurchargeTaxes is null) return null;

			var itemTaxes = new OrderSurchargeTaxes();

			historicalSurchargeTaxes.ForEach(t =>
			{
				itemTaxes.Add(new OrderSurchargeTax(t.OrderSurchargeTaxId, t.TaxId, t.Amount));
			});

			return itemTaxes;
		}

		/// <summary>
		/// Builds order-level promotions. A missing CustomerId becomes Guid.Empty rather than
		/// staying null.
		/// </summary>
		private OrderPromotions ProcessPromotions(HistoricalPromotions orderPromotions)
		{
			if (orderPromotions is null) return null;

			var returning = new OrderPromotions();

			foreach (var historicalPromotion in orderPromotions)
			{
				var promotion = new OrderPromotion
				{
					Amount = historicalPromotion.Amount,
					ApproverEmployeeId = historicalPromotion.ApproverEmployeeId,
					Code = historicalPromotion.Code,
					CustomerId = historicalPromotion.CustomerId ?? Guid.Empty,
					EmployeeId = historicalPromotion.EmployeeId,
					Name = historicalPromotion.Name,
					PromotionId = historicalPromotion.PromotionId,
					Id = historicalPromotion.OrderPromotionId,
					OrderId = SourceOrder.Id,
				};

				// Gives the promotion the entry-id list gathered earlier by GetItemPromotions. A
				// promotion that no entry referenced keeps its default OrderItemIds.
				if (PromotionOrderItemIds.TryGetValue(promotion.Id, out var ids))
				{
					promotion.OrderItemIds = ids;
				}

				returning.Add(promotion);
			}
			return returning;
		}

		/// <summary>
		/// Straight field copy. OrderDonationId becomes the donation's Id, which item donations
		/// match against through OrderDonationId.
		/// </summary>
		private OrderDonations ProcessDonations(HistoricalDonations orderDonations)
		{
			if (orderDonations is null) return null;

			var returning = new OrderDonations();

			foreach (var historicalDonation in orderDonations)
			{
				var donation = new OrderDonation
				{
					Amount = historicalDonation.Amount,
					ApproverEmployeeId = historicalDonation.ApproverEmployeeId,
					CharityId = historicalDonation.CharityId,
					EmployeeId = historicalDonation.EmployeeId,
					IsSystemApplied = historicalDonation.IsSystemApplied,
					Name = historicalDonation.Name,
					Id = historicalDonation.OrderDonationId,
					OrderId = SourceOrder.Id,
				};
				returning.Add(donation);
			}
			return returning;
		}

		/// <summary>
		/// A missing CustomerId becomes Guid.Empty. The historical LoyaltyRewardId goes to
		/// LoyaltyAwardId, and Source is mapped through ProcessDiscountType.
		/// </summary>
		private OrderDiscounts ProcessDiscounts(HistoricalDiscounts orderDiscounts)
		{
			if (orderDiscounts is null) return null;
			var returning = new OrderDiscounts();

			foreach (var historicalDiscount in orderDiscounts)
			{
				var discount = new OrderDiscount()
				{
					OrderId = SourceOrder.Id,
					DiscountId = historicalDiscount.DiscountId,
					Amount = historicalDiscount.Amount,
					Name = historicalDiscount.Name,
					CustomerId = historicalDiscount.CustomerId ?? Guid.Empty,
					EmployeeId = historicalDiscount.EmployeeId,
					ApproverEmployeeId = historicalDiscount.ApproverEmployeeId,
					ForEmployeeId = historicalDiscount.ForEmployeeId,
					LoyaltyAwardId = historicalDiscount.LoyaltyRewardId,
					Source = ProcessDiscountType(historicalDiscount.Source),
					ExternalLoyaltyAccount = historicalDiscount.ExternalLoyaltyAccount,
					Id = historicalDiscount.OrderDiscountId,
				};
				returning.Add(discount);
			}
			return returning;
		}

		/// <summary>
		/// Returns an empty collection rather than null when there are no payments. Null entries
		/// inside the source are filtered out before conversion. The source collection itself is
		/// enumerated without a null check.
		/// </summary>
		private Collection<IPayment> ProcessPayments(HistoricalPayments sourcePayments)
		{
			Collection<IPayment> payments = new Collection<IPayment>();

			foreach (var historicalPayment in sourcePayments.Where(p => p != null))
			{
				payments.Add(GetPayment(historicalPayment));
			}
			return payments;
		}

		/// <summary>
		/// Each deposit's embedded payment goes through the same GetPayment as order payments, so a
		/// deposit without a payment keeps a null Payment. CreatedTime becomes the truncated
		/// DepositTime.
		/// </summary>
		private OrderDeposits ProcessDeposits(HistoricalDeposits orderDeposits)
		{
			if (orderDeposits is null) return null;
			var returning = new OrderDeposits();

			foreach (var historicalDeposit in orderDeposits)
			{
				var deposit = new OrderDeposit()
				{
					Amount = historicalDeposit.Amount,
					BusinessDateAccepted = historicalDeposit.BusinessDateAccepted,
					EmployeeId = historicalDeposit.EmployeeId,
					OriginalOrderDepositId = historicalDeposit.OriginalOrderDepositId,
					TenderId = historicalDeposit.TenderId,
					DepositTime = TruncateToSecondStart(historicalDeposit.CreatedTime),
					Applied = historicalDeposit.IsApplied,
					Deleted = historicalDeposit.IsDeleted,
					CreditCardToken = historicalDeposit.CreditCardToken,
					Payment = GetPayment(historicalDeposit.Payment)
				};
				returning.Add(deposit);
			}
			return returning;
		}

		/// <summary>
		/// Rebuilds one payment. Additional data is copied into a fresh NameValuePairs, which stays
		/// empty when the source has none. Only the first detail row is used for till, amount, tip,
		/// time and employee, so a payment with an empty Details list makes First() throw.
		/// </summary>
		private IPayment GetPayment(HistoricalPayment p)
		{
			if (p is null) return null;
			NameValuePairs nvp = new NameValuePairs();

			if (p.AdditionalData is not null)
			{
				foreach (var historicalNvp in p.AdditionalData)
				{
					nvp.Add(new NameValuePair(historicalNvp.Name, historicalNvp.Value));
				}
			}

			// The concrete class is chosen by the tender type registered for the payment's
			// TenderId, not by anything stored on the historical payment itself.
			var tenderType = TenderTypes.GetByKey(p.TenderId).Type;
			IPayment returningPayment;
			switch (tenderType)
			{
				// Cash, external, check and gift certificate payments take the same nine common
				// values: ids, till, amount, tip, business date, time, employee and additional
				// data.
				case TenderType.Cash:
					returningPayment = new CashPayment(
						p.PaymentId,
						p.TenderId,
						p.Details.First().TillNumber,
						p.Details.First().Amount,
						p.Details.First().TipAmount,
						p.BusinessDate,
						TruncateToSecondStart(p.Details.First().PaymentTime),
						p.Details.First().EmployeeId,
						nvp);
					break;
				case TenderType.CreditCard:
					// Credit card payments additionally carry authorization, reference, acquirer
					// and record data, card details, processing time and data, and the token from
					// the first detail row.
					returningPayment = new CreditCardPayment(
						p.PaymentId,
						p.TenderId,
						p.Details.First().TillNumber,
						p.Details.First().Amount,
						p.Details.First().TipAmount,
						p.Details.First().AuthorizationCode,
						p.Details.First().ReferenceNumber,
						p.Details.First().AcquirerReferenceData,
						p.Details.First().RecordNumber,
						p.BusinessDate,
						TruncateToSecondStart(p.Details.First().PaymentTime),
						p.Details.First().EmployeeId,
						p.AccountType,
						p.CardPresent,
						p.CardType,
						p.CardHolderName,
						p.Details.First().ProcessTime,
						p.Details.First().ProcessData,
						false,
						null,
						p.Details.First().CardToken,
						p.ExpirationDate,
						nvp,
						p.CardNumber);
					break;
				case TenderType.GiftCard:
					// Gift card payments take the card number and expiration from the payment and
					// authorization and reference data from the first detail row.
					returningPayment = new GiftCardPayment(
						p.PaymentId,
						p.TenderId,
						p.Details.First().TillNumber,
						p.Details.First().Amount,
						p.Details.First().TipAmount,
						p.Details.First().AuthorizationCode,
						p.Details.First().ReferenceNumber,
						p.BusinessDate,
						TruncateToSecondStart(p.Details.First().PaymentTime),
						p.CardNumber,
						0,
						p.Details.First().EmployeeId,
						p.AccountType,
						p.CardPresent,
						p.Details.First().ProcessTime,
						nvp,
						string.Empty,
						p.ExpirationDate,
						string.Empty);
					break;
				case TenderType.External:
					returningPayment = new ExternalPayment(
						p.PaymentId,
						p.TenderId,
						p.Details.First().TillNumber,
						p.Details.First().Amount,
						p.Details.First().TipAmount,
						p.BusinessDate,
						TruncateToSecondStart(p.Details.First().PaymentTime),
						p.Details.First().EmployeeId,
						nvp);
					break;
				case TenderType.HouseAccount:
					// House account payments carry HouseAccountId from the historical payment.
					returningPayment = new HouseAccountPayment(
						p.PaymentId,
						p.TenderId,
						p.Details.First().TillNumber,
						p.Details.First().Amount,
						p.Details.First().TipAmount,
						p.HouseAccountId,
						string.Empty,
						p.BusinessDate,
						TruncateToSecondStart(p.Details.First().PaymentTime),
						p.Details.First().EmployeeId,
						nvp);
					break;
				case TenderType.Debit:
					// Debit payments carry authorization code, card holder, expiration, card
					// number and the token from the first detail row.
					returningPayment = new DebitPayment(
						p.PaymentId,
						p.TenderId,
						p.Details.First().TillNumber,
						p.Details.First().Amount,
						p.Details.First().TipAmount,
						p.Details.First().AuthorizationCode,
						p.BusinessDate,
						TruncateToSecondStart(p.Details.First().PaymentTime),
						p.Details.First().EmployeeId,
						p.CardPresent,
						p.CardHolderName,
						p.ExpirationDate,
						nvp,
						p.CardNumber,
						p.Details.First().CardToken);
					break;
				case TenderType.Check:
					returningPayment = new CheckPayment(
						p.PaymentId,
						p.TenderId,
						p.Details.First().TillNumber,
						p.Details.First().Amount,
						p.Details.First().TipAmount,
						p.CheckNumber,
						p.BusinessDate,
						TruncateToSecondStart(p.Details.First().PaymentTime),
						p.Details.First().EmployeeId,
						nvp);
					break;
				case TenderType.GiftCertificate:
					returningPayment = new GiftCertificatePayment(
						p.PaymentId,
						p.TenderId,
						p.Details.First().TillNumber,
						p.Details.First().Amount,
						p.Details.First().TipAmount,
						p.BusinessDate,
						TruncateToSecondStart(p.Details.First().PaymentTime),
						p.Details.First().EmployeeId,
						nvp);
					break;
				case TenderType.Ebt:
					// EBT payments take the same argument sequence as credit card payments, minus
					// the acquirer reference data.
					returningPayment = new EbtCardPayment(
						p.PaymentId,
						p.TenderId,
						p.Details.First().TillNumber,
						p.Details.First().Amount,
						p.Details.First().TipAmount,
						p.Details.First().AuthorizationCode,
						p.Details.First().ReferenceNumber,
						p.Details.First().RecordNumber,
						p.BusinessDate,
						TruncateToSecondStart(p.Details.First().PaymentTime),
						p.Details.First().EmployeeId,
						p.AccountType,
						p.CardPresent,
						p.CardType,
						p.CardHolderName,
						p.Details.First().ProcessTime,
						p.Details.First().ProcessData,
						false,
						null,
						p.Details.First().CardToken,
						p.ExpirationDate,
						nvp,
						p.CardNumber);
					break;
				default:
					// Any tender type without a case here, such as a newly added one, aborts the
					// whole order conversion with a general Exception.
					throw new Exception(PAYMENT_TYPE_NOT_FOUND_MESSAGE);
			}
			return returningPayment;
		}

		/// <summary>
		/// Reads SourceOrder directly rather than taking a parameter. Cancelled and pickup times
		/// are truncated to whole seconds.
		/// </summary>
		private FutureOrderData ProcessFutureOrder()
		{
			if (SourceOrder.FutureOrder is null)
			{
				return null;
			}

			return new FutureOrderData()
			{
				CancelledTime = TruncateToSecondStart(SourceOrder.FutureOrder.CancelledTime),
				CreatedBusinessDate = SourceOrder.FutureOrder.CreatedBusinessDate,
				CustomerEmail = SourceOrder.FutureOrder.Email,
				CustomerPhone = SourceOrder.FutureOrder.Phone,
				PickupTime = TruncateToSecondStart(SourceOrder.FutureOrder.PickUpTime),
				SendReminderEmail = SourceOrder.FutureOrder.SendReminder,
				ManualSend = SourceOrder.FutureOrder.ManualSend
			};
		}

		/// <summary>
		/// Drops everything below one second and labels the result UTC without converting the clock
		/// value. 14:05:09.999 with local kind becomes 14:05:09.000 with UTC kind, the same
		/// wall-clock numbers.
		/// </summary>
		private DateTime TruncateToSecondStart(DateTime dt)
		{
			return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, DateTimeKind.Utc);
		}
	}
}
