/*
 * Turns an in-memory register order into the data-feed contract order. One public method starts
 * the work, and private converters handle each nested part. Each collection converter turns a null
 * input into an empty list and runs every element through a single-item converter, which returns
 * null for a null element. Each enum converter uses a switch with a fallback value, except the
 * entry-type converter, which throws. The class keeps no fields, so every call builds a new
 * contract graph: items lead to modifiers (nested), promotions, taxes, discounts and donations,
 * and deposits lead to payments and their details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Credit;
using Pos.Ordering;
using Pos.State;
using Pos.State.Ordering;

namespace Pos.Register.DataPublisher.Mapping
{
    using Par.Banzai.DalneTo.Contracts;

    public class OrderDataFeedMapper
    {
        /// <summary>
        /// Builds the contract order in one object initializer, copying scalar fields directly and
        /// passing every nested collection or object through its own converter. Because the list
        /// converters turn null into an empty list, every list property on the result is non-null.
        /// Single nested objects such as Delivery and FutureOrder stay null when the state order
        /// has none.
        /// </summary>
        public Par.Banzai.DalneTo.Contracts.Order MapStateOrderToDataFeedOrder(Pos.State.Order order)
        {
            // A null order is the only input rejected outright; every nested null further down is
            // tolerated and mapped to null or an empty list.
            if (order is null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            // Identifiers are crossed over here: the contract Id takes the state Guid, and
            // ExternalId takes the state Id. Items are built only from Entries that are
            // Pos.State.Ordering.OrderItem instances, so other entry kinds are dropped. When
            // Entries is null, the null-conditional chain yields null, and ConvertOrderItems
            // returns an empty list. Any exception thrown by a nested converter, such as an
            // unmapped entry type, aborts the whole order mapping.
            var dataFeedOrder = new Par.Banzai.DalneTo.Contracts.Order
            {
                AdditionalData = ConvertAdditionalData(order.AdditionalData),
                Balance = order.Balance,
                CloseTime = order.CloseTime,
                ClosedByEmployeeId = order.ClosedByEmployeeId,
                CoverCount = order.CoverCount,
                CustomerId = order.CustomerId,
                Delivery = ConvertDeliveryDetail(order.Delivery),
                Deposits = ConvertOrderDeposits(order.Deposits),
                DestinationId = order.DestinationId,
                Discounts = ConvertOrderDiscounts(order.Discounts),
                Donations = ConvertOrderDonations(order.Donations),
                ExternalId = order.Id,
                FirstSendTime = order.FirstSendTime,
                FutureOrder = ConvertFutureOrderDetail(order.FutureOrder),
                GrossSales = order.GrossSales,
                HasTaxFreeItems = order.HasTaxFreeItems,
                Id = order.Guid,
                IsClosed = order.Closed,
                IsCustomerAssigned = order.CustomerAssigned,
                IsFutureOrder = order.IsFutureOrder,
                IsRefund = order.Refund,
                IsSent = order.Sent,
                IsTaxExempt = order.TaxExempt,
                IsTraining = order.Training,
                Items = ConvertOrderItems(order.Entries?.OfType<Pos.State.Ordering.OrderItem>().ToList()),
                LaneId = order.LaneId,
                LastSendTime = order.LastSendTime,
                MarketingCampaignIds = order.MarketingCampaignIds,
                ModifiedTime = order.ModifiedTime,
                Name = order.Name,
                Number = order.Number,
                OpenTime = order.OpenTime,
                OwnerEmployeeId = order.OwnerId,
                Overpayment = order.Overpayment,
                PartyId = order.PartyId,
                Payments = ConvertOrderPayments(order.Payments),
                Promotions = ConvertOrderPromotions(order.Promotions),
                RefundReasonId = order.RefundReasonId,
                Rounding = order.Rounding,
                SectionId = order.SectionId,
                ShiftId = order.ShiftId,
                Source = order.Source.ToString(),
                Subtotal = order.SubTotal,
                Surcharges = ConvertOrderSurcharges(order.Surcharges),
                Tax = order.Tax,
                TaxExemptId = order.TaxExemptId,
                TillNumber = order.TillNumber,
                Total = order.Total,
                TerminalId = order.TerminalId
            };

            return dataFeedOrder;
        }

        /// <summary>
        /// Copies each name/value pair in enumeration order into a new contract list, so later
        /// changes to the state collection do not change the list. A null source yields an empty
        /// list rather than null, which keeps AdditionalData non-null on orders, items and payments
        /// alike.
        /// </summary>
        private List<NameValuePair> ConvertAdditionalData(NameValuePairs stateAdditionalData)
        {
            var contractAdditionalData = new List<NameValuePair>();

            if (stateAdditionalData is null)
            {
                return contractAdditionalData;
            }

            foreach (var item in stateAdditionalData)
            {
                contractAdditionalData.Add(new NameValuePair { Name = item.Name, Value = item.Value });
            }

            return contractAdditionalData;
        }

        /// <summary>
        /// Maps the two known address kinds by name. Any other value, including one added to
        /// AddressType later, falls through to CustomerAddressType.Unknown instead of failing.
        /// </summary>
        private CustomerAddressType ConvertCustomerAddressType(AddressType addressType)
        {
            switch (addressType)
            {
                case AddressType.OtherLocation:
                    return CustomerAddressType.OtherLocation;

                case AddressType.OwnLocation:
                    return CustomerAddressType.OwnLocation;

                default:
                    return CustomerAddressType.Unknown;
            }
        }

        /// <summary>
        /// Returns null when the order carries no delivery data, which leaves the contract Delivery
        /// unset. When data is present, the address is always built, and a geo-coordinate is added
        /// only if one exists.
        /// </summary>
        private OrderDeliveryDetail ConvertDeliveryDetail(DeliveryData deliveryData)
        {
            if (deliveryData is null)
            {
                return null;
            }

            // This initializer reads deliveryData.Address with no null check, so any delivery data
            // passed here is expected to carry an address. Without one, the first property access
            // throws.
            var orderDeliveryDetail = new OrderDeliveryDetail
            {
                Address = new CustomerAddress
                {
                    Id = deliveryData.Address.Id,
                    Address1 = deliveryData.Address.Address1,
                    Address2 = deliveryData.Address.Address2,
                    State = deliveryData.Address.State,
                    City = deliveryData.Address.City,
                    Company = deliveryData.Address.Company,
                    Country = deliveryData.Address.Country,
                    Notes = deliveryData.Address.Notes,
                    PostalCode = deliveryData.Address.PostalCode,
                    Type = ConvertCustomerAddressType(deliveryData.Address.Type)
                }
            };

            // The coordinate is optional. When it is absent, GeoCoordinate keeps whatever default
            // the contract type gives it.
            if (deliveryData.AddressCoordinate != null)
            {
                orderDeliveryDetail.GeoCoordinate =
                    new GeoCoordinate
                    {
                        Id = deliveryData.AddressCoordinate.Id,
                        Latitude = deliveryData.AddressCoordinate.Latitude,
                        Longitude = deliveryData.AddressCoordinate.Longitude
                    };
            }
            return orderDeliveryDetail;
        }

        /// <summary>
        /// A null input returns null, so orders that are not future orders get a null FutureOrder.
        /// This is independent of the IsFutureOrder flag copied separately on the order.
        /// </summary>
        private FutureOrderDetail ConvertFutureOrderDetail(FutureOrderData futureOrderData)
        {
            if (futureOrderData is null)
            {
                return null;
            }

            var futureOrderDetail = new FutureOrderDetail
            {
                CancelledTime = futureOrderData.CancelledTime,
                CreatedBusinessDate = futureOrderData.CreatedBusinessDate,
                CustomerEmail = futureOrderData.CustomerEmail,
                CustomerPhone = futureOrderData.CustomerPhone,
                PickupTime = futureOrderData.PickupTime,
                SendReminderEmail = futureOrderData.SendReminderEmail
            };

            return futureOrderDetail;
        }

        /// <summary>
        /// Maps one deposit, including the payment attached to it, through the same payment
        /// converter used for order payments. A null deposit returns null.
        /// </summary>
        private OrderDeposit ConvertOrderDeposit(Pos.State.Ordering.OrderDeposit orderDeposit)
        {
            if (orderDeposit is null)
            {
                return null;
            }

            // State is sent as the enum member's name, not its number. Enum.GetName returns null
            // for a value that has no named constant, so such a state would appear as a null
            // string.
            var contractOrderDeposit =
                new OrderDeposit
                {
                    Id = orderDeposit.Id,
                    Amount = orderDeposit.Amount,
                    State = Enum.GetName(typeof(OrderDepositState), orderDeposit.State),
                    BusinessDateAccepted = orderDeposit.BusinessDateAccepted,
                    EmployeeId = orderDeposit.EmployeeId,
                    OriginalOrderDepositId = orderDeposit.OriginalOrderDepositId,
                    TenderId = orderDeposit.TenderId,
                    Payment = ConvertOrderPayment(orderDeposit.Payment)
                };

            return contractOrderDeposit;
        }

        /// <summary>
        /// Keeps one output slot per input element, in order. A null deposit inside the collection
        /// becomes a null entry rather than being skipped, so the counts always match.
        /// </summary>
        private List<OrderDeposit> ConvertOrderDeposits(OrderDeposits orderDeposits)
        {
            var contractOrderDeposits = new List<OrderDeposit>();

            if (orderDeposits is null)
            {
                return contractOrderDeposits;
            }

            foreach (var item in orderDeposits)
            {
                contractOrderDeposits.Add(ConvertOrderDeposit(item));
            }

            return contractOrderDeposits;
        }

        /// <summary>
        /// Copies the discount's identifiers and amount, and translates its source to the contract
        /// enum. A null discount returns null.
        /// </summary>
        private OrderDiscount ConvertOrderDiscount(Pos.State.Ordering.OrderDiscount discount)
        {
            if (discount is null)
            {
                return null;
            }

            var contractOrderDiscount =
                new OrderDiscount
                {
                    Id = discount.Id,
                    Name = discount.Name,
                    Source = ConvertOrderDiscountSource(discount.Source),
                    Amount = discount.Amount,
                    CustomerId = discount.CustomerId,
                    EmployeeId = discount.EmployeeId,
                    LoyaltyAwardId = discount.LoyaltyAwardId,
                    ApproverEmployeeId = discount.ApproverEmployeeId,
                    DiscountId = discount.DiscountId,
                    ExternalLoyaltyAccount = discount.ExternalLoyaltyAccount,
                    ForEmployeeId = discount.ForEmployeeId
                };

            return contractOrderDiscount;
        }

        /// <summary>
        /// Example: three discounts where the second is null give a three-element list whose middle
        /// entry is null. A null list gives an empty one.
        /// </summary>
        private List<OrderDiscount> ConvertOrderDiscounts(List<Pos.State.Ordering.OrderDiscount> discounts)
        {
            var contractOrderDiscounts = new List<OrderDiscount>();

            if (discounts is null)
            {
                return contractOrderDiscounts;
            }

            foreach (var item in discounts)
            {
                contractOrderDiscounts.Add(ConvertOrderDiscount(item));
            }

            return contractOrderDiscounts;
        }

        /// <summary>
        /// Translates where a discount came from. The contract has no basket value, so basket
        /// discounts are reported as stand-alone.
        /// </summary>
        private OrderDiscountSource ConvertOrderDiscountSource(DiscountSource discountSource)
        {
            switch (discountSource)
            {
                // Basket and the default branch both produce StandAlone, so an unrecognized source
                // cannot be told apart from a basket discount in the feed.
                case DiscountSource.Basket:
                    return OrderDiscountSource.StandAlone;
                case DiscountSource.Item:
                    return OrderDiscountSource.Item;
                case DiscountSource.System:
                    return OrderDiscountSource.System;
                default:
                    return OrderDiscountSource.StandAlone;
            }
        }

        /// <summary>
        /// Copies donation fields one to one, including whether the system applied it. A null
        /// donation returns null.
        /// </summary>
        private OrderDonation ConvertOrderDonation(Pos.State.Ordering.OrderDonation donation)
        {
            if (donation is null)
            {
                return null;
            }

            var contractOrderDonation =
                new OrderDonation
                {
                    Id = donation.Id,
                    Name = donation.Name,
                    Amount = donation.Amount,
                    ApproverEmployeeId = donation.ApproverEmployeeId,
                    CharityId = donation.CharityId,
                    EmployeeId = donation.EmployeeId,
                    IsSystemApplied = donation.IsSystemApplied
                };

            return contractOrderDonation;
        }

        /// <summary>
        /// Uses the same null-to-empty and one-for-one element rules as the other list converters.
        /// </summary>
        private List<OrderDonation> ConvertOrderDonations(List<Pos.State.Ordering.OrderDonation> donations)
        {
            var contractOrderDonations = new List<OrderDonation>();

            if (donations is null)
            {
                return contractOrderDonations;
            }

            foreach (var item in donations)
            {
                contractOrderDonations.Add(ConvertOrderDonation(item));
            }

            return contractOrderDonations;
        }

        /// <summary>
        /// Maps one order line together with all its children. Discounts, donations, promotions and
        /// taxes link back to their order-level records by id. Modifiers are converted recursively,
        /// and the state, type and void details are translated by their own helpers.
        /// </summary>
        private OrderItem ConvertOrderItem(Pos.State.Ordering.OrderItem orderItem)
        {
            if (orderItem is null)
            {
                return null;
            }

            // Person is narrowed to a byte. If the source is a wider integer, values above 255
            // keep only their low eight bits in an unchecked context; for example, 300 becomes 44.
            // Type goes through ConvertOrderItemType, which throws for an unmapped entry type, so
            // one such item fails the whole order.
            var contractOrderItem =
                new OrderItem
                {
                    Id = orderItem.Id,
                    AdditionalData = ConvertAdditionalData(orderItem.AdditionalData),
                    CompositeComponentId = orderItem.CompositeComponentId,
                    CompositeOrderItemId = orderItem.CompositeOrderItemId,
                    DayPartId = orderItem.DayPartId,
                    Denominator = orderItem.Denominator,
                    Description = orderItem.Description,
                    DestinationId = orderItem.DestinationId,
                    Discounts = ConvertOrderItemDiscounts(orderItem.Discounts),
                    Donations = ConvertOrderItemDonations(orderItem.Donations),
                    IsCleared = orderItem.Cleared,
                    IsDeleted = orderItem.Deleted,
                    IsNonRevenueItem = orderItem.NonRevenueItem,
                    IsVoided = orderItem.Voided,
                    ItemId = orderItem.ItemId,
                    MenuItemId = orderItem.MenuItemId,
                    Modifiers = ConvertOrderItemModifiers(orderItem.Modifiers),
                    Note = orderItem.Note,
                    OrderTime = orderItem.OrderTime,
                    Person = (byte)orderItem.Person,
                    Price = orderItem.Price,
                    Promotions = ConvertOrderItemPromotions(orderItem.Promotions),
                    Quantity = orderItem.Quantity,
                    RevenueCenterId = orderItem.RevenueCenterId,
                    SplitItemId = orderItem.SplitItemId,
                    State = ConvertOrderItemState(orderItem.State),
                    Taxes = ConvertOrderItemTaxes(orderItem.Taxes),
                    Type = ConvertOrderItemType(orderItem.Type),
                    Units = orderItem.Units,
                    Void = ConvertOrderItemVoid(orderItem.Void),
                    IsTaxFree = orderItem.IsTaxFree
                };

            return contractOrderItem;
        }

        /// <summary>
        /// Keeps only the amount, its own id and OrderDiscountId. OrderDiscountId ties this
        /// item-level share to the matching order-level discount in the order's Discounts list.
        /// </summary>
        private OrderItemDiscount ConvertOrderItemDiscount(Pos.State.Ordering.OrderItemDiscount orderItemDiscount)
        {
            if (orderItemDiscount is null)
            {
                return null;
            }

            var contractOrderItemDiscount =
                new OrderItemDiscount
                {
                    Id = orderItemDiscount.Id,
                    Amount = orderItemDiscount.Amount,
                    OrderDiscountId = orderItemDiscount.OrderDiscountId
                };

            return contractOrderItemDiscount;
        }

        /// <summary>
        /// Uses the same null-to-empty and one-for-one element rules as the other list converters.
        /// </summary>
        private List<OrderItemDiscount> ConvertOrderItemDiscounts(OrderItemDiscounts orderItemDiscounts)
        {
            var contractOrderItemDiscounts = new List<OrderItemDiscount>();

            if (orderItemDiscounts is null)
            {
                return contractOrderItemDiscounts;
            }

            foreach (var item in orderItemDiscounts)
            {
                contractOrderItemDiscounts.Add(ConvertOrderItemDiscount(item));
            }
            return contractOrderItemDiscounts;
        }

        /// <summary>
        /// Keeps the amount and OrderDonationId, which points to the order-level donation this
        /// share belongs to.
        /// </summary>
        private OrderItemDonation ConvertOrderItemDonation(Pos.State.Ordering.OrderItemDonation orderItemDonation)
        {
            if (orderItemDonation is null)
            {
                return null;
            }

            var contractOrderItemDonation =
                new OrderItemDonation
                {
                    Amount = orderItemDonation.Amount,
                    Id = orderItemDonation.Id,
                    OrderDonationId = orderItemDonation.OrderDonationId
                };

            return contractOrderItemDonation;
        }

        /// <summary>
        /// Uses the same null-to-empty and one-for-one element rules as the other list converters.
        /// </summary>
        private List<OrderItemDonation> ConvertOrderItemDonations(OrderItemDonations orderItemDonations)
        {
            var contractOrderItemDonations = new List<OrderItemDonation>();

            if (orderItemDonations is null)
            {
                return contractOrderItemDonations;
            }

            foreach (var item in orderItemDonations)
            {
                contractOrderItemDonations.Add(ConvertOrderItemDonation(item));
            }

            return contractOrderItemDonations;
        }

        /// <summary>
        /// Converts a modifier and, through ConvertOrderItemModifiers, the modifiers nested under
        /// it. Recursion stops at a modifier whose Modifiers is null or empty. The call depth
        /// therefore matches the nesting depth of the state tree.
        /// </summary>
        private OrderItemModifier ConvertOrderItemModifier(Pos.State.Ordering.OrderItemModifier orderItemModifier)
        {
            if (orderItemModifier is null)
            {
                return null;
            }

            // ParentItemId is filled from the state's ParentEntryId. The modifier type goes
            // through the same throwing entry-type converter used for items.
            var contractOrderItemModifier =
                new OrderItemModifier
                {
                    Description = orderItemModifier.Description,
                    Id = orderItemModifier.Id,
                    ItemId = orderItemModifier.ItemId,
                    IsExceptionModifier = orderItemModifier.IsExceptionModifier,
                    IsTaxFree = orderItemModifier.IsTaxFree,
                    ModifierCodeId = orderItemModifier.ModifierCodeId,
                    ModifierGroupId = orderItemModifier.ModifierGroupId,
                    Modifiers = ConvertOrderItemModifiers(orderItemModifier.Modifiers),
                    ParentItemId = orderItemModifier.ParentEntryId,
                    Price = orderItemModifier.Price,
                    Promotions = ConvertOrderItemPromotions(orderItemModifier.Promotions),
                    Taxes = ConvertOrderItemTaxes(orderItemModifier.Taxes),
                    Type = ConvertOrderItemType(orderItemModifier.Type)
                };

            return contractOrderItemModifier;
        }

        /// <summary>
        /// This list converter is used both for an item's top-level modifiers and for each
        /// modifier's children, which makes the mapping recursive.
        /// </summary>
        private List<OrderItemModifier> ConvertOrderItemModifiers(OrderItemModifiers orderItemModifiers)
        {
            var contractOrderItemModifiers = new List<OrderItemModifier>();

            if (orderItemModifiers is null)
            {
                return contractOrderItemModifiers;
            }

            foreach (var item in orderItemModifiers)
            {
                contractOrderItemModifiers.Add(ConvertOrderItemModifier(item));
            }

            return contractOrderItemModifiers;
        }

        /// <summary>
        /// Keeps the amount and OrderPromotionId, which links to the order-level promotion. A null
        /// input returns null.
        /// </summary>
        private OrderItemPromotion ConvertOrderItemPromotion(Pos.State.Ordering.OrderItemPromotion orderItemPromotion)
        {
            if (orderItemPromotion is null)
            {
                return null;
            }

            var contractOrderItemPromotion =
                new OrderItemPromotion
                {
                    Amount = orderItemPromotion.Amount,
                    Id = orderItemPromotion.Id,
                    OrderPromotionId = orderItemPromotion.OrderPromotionId
                };

            return contractOrderItemPromotion;
        }

        /// <summary>
        /// Shared by order items and modifiers. A null collection gives an empty list.
        /// </summary>
        private List<OrderItemPromotion> ConvertOrderItemPromotions(OrderItemPromotions orderItemPromotions)
        {
            var contractOrderItemPromotions = new List<OrderItemPromotion>();

            if (orderItemPromotions is null)
            {
                return contractOrderItemPromotions;
            }

            foreach (var item in orderItemPromotions)
            {
                contractOrderItemPromotions.Add(ConvertOrderItemPromotion(item));
            }
            return contractOrderItemPromotions;
        }

        /// <summary>
        /// The list passed in is already filtered to order items by the caller, so every element
        /// goes through ConvertOrderItem, which can throw on an unmapped item type.
        /// </summary>
        private List<OrderItem> ConvertOrderItems(List<Pos.State.Ordering.OrderItem> orderItems)
        {
            var contractOrderItems = new List<OrderItem>();

            if (orderItems is null)
            {
                return contractOrderItems;
            }

            foreach (var item in orderItems)
            {
                contractOrderItems.Add(ConvertOrderItem(item));
            }
            return contractOrderItems;
        }

        /// <summary>
        /// Each known item state maps to the contract member with the same name.
        /// </summary>
        private OrderItemState ConvertOrderItemState(Pos.State.Ordering.OrderItemState orderItemState)
        {
            switch (orderItemState)
            {
                case Pos.State.Ordering.OrderItemState.Cancelled:
                    return OrderItemState.Cancelled;
                case Pos.State.Ordering.OrderItemState.AwaitingReview:
                    return OrderItemState.AwaitingReview;
                case Pos.State.Ordering.OrderItemState.AwaitingPreparation:
                    return OrderItemState.AwaitingPreparation;
                case Pos.State.Ordering.OrderItemState.AwaitingDispatch:
                    return OrderItemState.AwaitingDispatch;
                case Pos.State.Ordering.OrderItemState.Dispatched:
                    return OrderItemState.Dispatched;
                case Pos.State.Ordering.OrderItemState.Served:
                    return OrderItemState.Served;
                case Pos.State.Ordering.OrderItemState.Prepared:
                    return OrderItemState.Prepared;
                case Pos.State.Ordering.OrderItemState.Cleared:
                    return OrderItemState.Cleared;
                case Pos.State.Ordering.OrderItemState.Paid:
                    return OrderItemState.Paid;
                case Pos.State.Ordering.OrderItemState.Reviewed:
                    return OrderItemState.Reviewed;
                case Pos.State.Ordering.OrderItemState.Entered:
                    return OrderItemState.Entered;
                case Pos.State.Ordering.OrderItemState.Sent:
                    return OrderItemState.Sent;
                // Any state not listed above, including values added to the source enum later, is
                // reported as InProgress.
                default:
                    return OrderItemState.InProgress;
            }
        }

        /// <summary>
        /// Inclusive is renamed to IsInclusive. The other tax fields are copied as they are.
        /// </summary>
        private OrderItemTax ConvertOrderItemTax(Pos.State.Ordering.OrderItemTax orderItemTax)
        {
            if (orderItemTax is null)
            {
                return null;
            }

            var contractOrderItemTax =
                new OrderItemTax
                {
                    Amount = orderItemTax.Amount,
                    Id = orderItemTax.Id,
                    IsInclusive = orderItemTax.Inclusive,
                    TaxId = orderItemTax.TaxId
                };

            return contractOrderItemTax;
        }

        /// <summary>
        /// Shared by order items and modifiers. It keeps element order and count, and a null
        /// collection gives an empty list.
        /// </summary>
        private List<OrderItemTax> ConvertOrderItemTaxes(OrderItemTaxes orderItemTaxes)
        {
            var contractOrderItemTaxes = new List<OrderItemTax>();

            if (orderItemTaxes is null)
            {
                return contractOrderItemTaxes;
            }

            foreach (var item in orderItemTaxes)
            {
                contractOrderItemTaxes.Add(ConvertOrderItemTax(item));
            }

            return contractOrderItemTaxes;
        }

        /// <summary>
        /// This is the only converter here that throws rather than falling back. Only ModifierItem,
        /// Item and RoundEntry have contract equivalents.
        /// </summary>
        private OrderItemType ConvertOrderItemType(OrderEntryType orderEntryType)
        {
            switch (orderEntryType)
            {
                case OrderEntryType.ModifierItem:
                    return OrderItemType.Modifier;
                case OrderEntryType.Item:
                    return OrderItemType.OrderItem;
                case OrderEntryType.RoundEntry:
                    return OrderItemType.RoundEntry;
                // The message names both enum types and the value that could not be mapped.
                default:
                    throw new InvalidOperationException($"Cannot convert {nameof(OrderEntryType)} {orderEntryType} to {nameof(OrderItemType)}");
            }
        }

        /// <summary>
        /// Copies who voided the item, who approved it, the reason and the time. A null input
        /// returns null, so items that were never voided have a null Void.
        /// </summary>
        private OrderItemVoid ConvertOrderItemVoid(Pos.State.Ordering.OrderItemVoid orderItemVoid)
        {
            if (orderItemVoid is null)
            {
                return null;
            }

            var contractOrderItemVoid =
                new OrderItemVoid
                {
                    ApproverEmployeeId = orderItemVoid.ApproverEmployeeId,
                    EmployeeId = orderItemVoid.EmployeeId,
                    VoidReasonId = orderItemVoid.VoidReasonId,
                    VoidTime = orderItemVoid.VoidTime
                };

            return contractOrderItemVoid;
        }

        /// <summary>
        /// Maps a payment through the IPayment interface first, then adds fields for the concrete
        /// payment kinds it recognizes. Used both for order payments and for the payment attached
        /// to a deposit.
        /// </summary>
        private OrderPayment ConvertOrderPayment(IPayment payment)
        {
            if (payment is null)
            {
                return null;
            }

            // TenderName is the string form of the payment's Type, not a name looked up from
            // TenderId. Details go through the payment-detail list converter, so they are never
            // null.
            var contractOrderPayment =
                new OrderPayment
                {
                    Id = payment.Id,
                    AdditionalData = ConvertAdditionalData(payment.AdditionalData),
                    BusinessDate = payment.BusinessDate,
                    Details = ConvertOrderPaymentDetails(payment.Details),
                    IsDeleted = payment.Deleted,
                    Source = ConvertOrderPaymentSource(payment.Source),
                    TenderId = payment.TenderId,
                    TenderName = payment.Type.ToString()
                };

            // The three type tests are separate if statements, not an else-if chain. Each one that
            // matches adds its own fields, and a payment that matches none gets only the common
            // fields.
            if (payment is CreditCardPayment creditCardPayment)
            {
                contractOrderPayment.CardHolderName = creditCardPayment.CardHolderName;
                // Only the masked card number is read from the state payment into CardNumber.
                contractOrderPayment.CardNumber = creditCardPayment.MaskedCardNumber;
                contractOrderPayment.WasCardPresent = creditCardPayment.CardPresent;
                contractOrderPayment.CardType = ConvertOrderPaymentCardType(creditCardPayment.CardType);
            }

            if (payment is CheckPayment checkPayment)
            {
                contractOrderPayment.CheckNumber = checkPayment.CheckNumber;
            }

            if (payment is HouseAccountPayment houseAccountPayment)
            {
                contractOrderPayment.HouseAccountId = houseAccountPayment.AccountId;
            }

            return contractOrderPayment;
        }

        /// <summary>
        /// Each listed card brand maps to the contract member with the same name.
        /// </summary>
        private OrderPaymentCardType ConvertOrderPaymentCardType(CardType cardType)
        {
            switch (cardType)
            {
                case CardType.MasterCard:
                    return OrderPaymentCardType.MasterCard;
                case CardType.Visa:
                    return OrderPaymentCardType.Visa;
                case CardType.Check:
                    return OrderPaymentCardType.Check;
                case CardType.LoyaltyCard:
                    return OrderPaymentCardType.LoyaltyCard;
                case CardType.SAResident:
                    return OrderPaymentCardType.SAResident;
                case CardType.SANonResident:
                    return OrderPaymentCardType.SANonResident;
                case CardType.Amex:
                    return OrderPaymentCardType.Amex;
                case CardType.InstaPayment:
                    return OrderPaymentCardType.InstaPayment;
                // Card types with no listed contract member are reported as Unknown rather than
                // failing the payment.
                default:
                    return OrderPaymentCardType.Unknown;
            }
        }

        /// <summary>
        /// Copies amounts, tip data and timing for one payment detail. A null detail returns null.
        /// </summary>
        private OrderPaymentDetail ConvertOrderPaymentDetail(PaymentDetail paymentDetail)
        {
            if (paymentDetail is null)
            {
                return null;
            }

            // Like the deposit state, AdjustmentType is sent as the enum member name. A value with
            // no named constant gives a null string.
            var contractOrderPaymentDetail =
                new OrderPaymentDetail
                {
                    Id = paymentDetail.Id,
                    Amount = paymentDetail.Amount,
                    EmployeeId = paymentDetail.EmployeeId,
                    AdjustmentType = Enum.GetName(typeof(PaymentDetailAdjustmentType), paymentDetail.AdjustmentType),
                    PaymentTime = paymentDetail.PaymentTime,
                    TipAmount = paymentDetail.TipAmount,
                    TipPaidOutTillNumber = paymentDetail.TipPaidOutTillNumber
                };

            return contractOrderPaymentDetail;
        }

        /// <summary>
        /// Accepts any enumerable of details. A null input gives an empty list, and each element is
        /// converted in order.
        /// </summary>
        private List<OrderPaymentDetail> ConvertOrderPaymentDetails(IEnumerable<PaymentDetail> paymentDetails)
        {
            var contractOrderPaymentDetails = new List<OrderPaymentDetail>();

            if (paymentDetails is null)
            {
                return contractOrderPaymentDetails;
            }

            foreach (var item in paymentDetails)
            {
                contractOrderPaymentDetails.Add(ConvertOrderPaymentDetail(item));
            }
            return contractOrderPaymentDetails;
        }

        /// <summary>
        /// Walks the order's payments in collection order. Null entries stay as null slots in the
        /// output.
        /// </summary>
        private List<OrderPayment> ConvertOrderPayments(ICollection<IPayment> payments)
        {
            var contractOrderPayments = new List<OrderPayment>();

            if (payments is null)
            {
                return contractOrderPayments;
            }

            foreach (var item in payments)
            {
                contractOrderPayments.Add(ConvertOrderPayment(item));
            }

            return contractOrderPayments;
        }

        /// <summary>
        /// Maps payment origin onto the contract's source values. Values not handled by the switch
        /// give Unknown.
        /// </summary>
        private OrderPaymentSource ConvertOrderPaymentSource(PaymentSource paymentSource)
        {
            switch (paymentSource)
            {
                case PaymentSource.Default:
                    return OrderPaymentSource.Manual;
                case PaymentSource.Integrated:
                    return OrderPaymentSource.Manual;
                default:
                    return OrderPaymentSource.Unknown;
            }
        }

        /// <summary>
        /// Copies the promotion's identifiers, name and amount. Item-level promotions refer back to
        /// this record through its Id.
        /// </summary>
        private OrderPromotion ConvertOrderPromotion(Pos.State.Ordering.OrderPromotion orderPromotion)
        {
            if (orderPromotion is null)
            {
                return null;
            }

            var contractOrderPromotion =
                new OrderPromotion
                {
                    Amount = orderPromotion.Amount,
                    ApproverEmployeeId = orderPromotion.ApproverEmployeeId,
                    CustomerId = orderPromotion.CustomerId,
                    EmployeeId = orderPromotion.EmployeeId,
                    Id = orderPromotion.Id,
                    Name = orderPromotion.Name,
                    PromotionId = orderPromotion.PromotionId
                };

            return contractOrderPromotion;
        }

        /// <summary>
        /// Uses the same null-to-empty and one-for-one element rules as the other list converters.
        /// </summary>
        private List<OrderPromotion> ConvertOrderPromotions(List<Pos.State.Ordering.OrderPromotion> orderPromotions)
        {
            var contractOrderPromotions = new List<OrderPromotion>();

            if (orderPromotions is null)
            {
                return contractOrderPromotions;
            }

            foreach (var item in orderPromotions)
            {
                contractOrderPromotions.Add(ConvertOrderPromotion(item));
            }

            return contractOrderPromotions;
        }

        /// <summary>
        /// Maps a surcharge and the taxes charged on it through the surcharge-tax list converter.
        /// </summary>
        private OrderSurcharge ConvertOrderSurcharge(Pos.State.Ordering.OrderSurcharge orderSurcharge)
        {
            if (orderSurcharge is null)
            {
                return null;
            }

            var contractOrderSurcharge =
                new OrderSurcharge
                {
                    Amount = orderSurcharge.Amount,
                    ApproverEmployeeId = orderSurcharge.ApproverEmployeeId,
                    EmployeeId = orderSurcharge.EmployeeId,
                    Id = orderSurcharge.Id,
                    Name = orderSurcharge.Name,
                    SurchargeId = orderSurcharge.SurchargeId,
                    Taxes = ConvertOrderSurchargeTaxes(orderSurcharge.Taxes)
                };

            return contractOrderSurcharge;
        }

        /// <summary>
        /// Uses the same null-to-empty and one-for-one element rules as the other list converters.
        /// </summary>
        private List<OrderSurcharge> ConvertOrderSurcharges(List<Pos.State.Ordering.OrderSurcharge> orderSurcharges)
        {
            var contractOrderSurcharges = new List<OrderSurcharge>();

            if (orderSurcharges is null)
            {
                return contractOrderSurcharges;
            }

            foreach (var item in orderSurcharges)
            {
                contractOrderSurcharges.Add(ConvertOrderSurcharge(item));
            }
            return contractOrderSurcharges;
        }

        /// <summary>
        /// Keeps only the amount, the record id and TaxId. A null input returns null.
        /// </summary>
        private OrderSurchargeTax ConvertOrderSurchargeTax(Pos.State.Ordering.OrderSurchargeTax orderSurchargeTax)
        {
            if (orderSurchargeTax is null)
            {
                return null;
            }

            var contractOrderSurchargeTax =
                new OrderSurchargeTax
                {
                    Amount = orderSurchargeTax.Amount,
                    Id = orderSurchargeTax.Id,
                    TaxId = orderSurchargeTax.TaxId
                };

            return contractOrderSurchargeTax;
        }

        /// <summary>
        /// Nested under each surcharge. A null tax list gives an empty list, so every converted
        /// surcharge has a non-null Taxes.
        /// </summary>
        private List<OrderSurchargeTax> ConvertOrderSurchargeTaxes(List<Pos.State.Ordering.OrderSurchargeTax> orderSurchargeTaxes)
        {
            var contractOrderSurchargeTaxes = new List<OrderSurchargeTax>();

            if (orderSurchargeTaxes is null)
            {
                return contractOrderSurchargeTaxes;
            }

            foreach (var item in orderSurchargeTaxes)
            {
                contractOrderSurchargeTaxes.Add(ConvertOrderSurchargeTax(item));
            }
            return contractOrderSurchargeTaxes;
        }
    }
}
