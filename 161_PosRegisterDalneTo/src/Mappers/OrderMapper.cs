/*
 * Converts an in-memory register order, with its kitchen tickets and party, into the Version1
 * model object graph. MapOrder is the entry point. It reads everything from an
 * OrderMappingContext, drops deleted child records for most collections, and hands each child
 * collection to a per-type Map method. Those methods call the Get* methods, which turn enum values
 * into fixed strings. After the graph is built, MapOrder sets ItemCount from the mapped items and
 * then calls MapOrderItemBumps, which needs Items and their Modifiers already populated. Every
 * member is static and keeps no state between calls, so the methods can be called in any order
 * apart from that post-step.
 */
namespace Pos.Register.DalneTo.Mappers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syrator;
    using Syrator.Collections.Generic;
    using Syrator.Credit;
    using Par.DalneTo.Models.Version1;
    using Pos.Ordering;
    using Pos.State.Kitchen;
    using Pos.State.Ordering;

    /// <summary>
    /// Each Get* method has named switch arms that return literal strings and a discard arm that
    /// falls back to the enum's ToString, so an enum value added later still produces text rather
    /// than an exception. The Map* methods build a new model object per call and never modify the
    /// state object they read.
    /// </summary>
    internal static class OrderMapper
    {
        /// <summary>
        /// Most arms return the enum member's own name, but EnRoute yields "enRoute" with a
        /// lower-case first letter. For that value the output differs from ToString. Any value
        /// without an arm, including an undefined numeric value, goes through ToString.
        /// </summary>
        public static string GetCardType(CardType type) =>
                type switch
                {
                    CardType.Visa => "Visa",
                    CardType.MasterCard => "MasterCard",
                    CardType.AmericanExpress => "AmericanExpress",
                    CardType.Diners => "Diners",
                    CardType.Discover => "Discover",
                    CardType.EnRoute => "enRoute",
                    CardType.JCB => "JCB",
                    CardType.Private => "Private",
                    CardType.CashBenefit => "CashBenefit",
                    CardType.FoodBenefit => "FoodBenefit",
                    _ => type.ToString()
                };

        /// <summary>
        /// Three named arms; any other AddressType value, including one cast from an unnamed
        /// number, becomes its ToString text.
        /// </summary>
        public static string GetDeliveryAddressType(AddressType type) =>
                type switch
                {
                    AddressType.Business => "Business",
                    AddressType.Home => "Home",
                    AddressType.Other => "Other",
                    _ => type.ToString()
                };

        /// <summary>
        /// Called only for credit card and gift card payments in MapOrderPayment. Debit and other
        /// payment kinds leave MerchantAccountType null.
        /// </summary>
        public static string GetMerchantAccountType(MerchantAccountType type) =>
                type switch
                {
                    MerchantAccountType.Standard => "Standard",
                    MerchantAccountType.ECommerce => "ECommerce",
                    _ => type.ToString()
                };

        /// <summary>
        /// Used by MapOrderDiscount for the Source field. The four named arms return the member
        /// names, and anything else falls through to ToString.
        /// </summary>
        public static string GetOrderDiscountSource(DiscountSource stateSource) =>
                stateSource switch
                {
                    DiscountSource.Other => "Other",
                    DiscountSource.LoyaltyCard => "LoyaltyCard",
                    DiscountSource.LoyaltyAward => "LoyaltyAward",
                    DiscountSource.CompCard => "CompCard",
                    _ => stateSource.ToString()
                };

        /// <summary>
        /// Uses the fully qualified Pos.OrderSource so the enum is not confused with the Source
        /// property names on the model. Unnamed values go through ToString.
        /// </summary>
        public static string GetOrderSource(Pos.OrderSource orderSource) =>
                orderSource switch
                {
                    Pos.OrderSource.Register => "Register",
                    Pos.OrderSource.CustomerPortal => "CustomerPortal",
                    Pos.OrderSource.CustomerPortalMobile => "CustomerPortalMobile",
                    Pos.OrderSource.WebService => "WebService",
                    Pos.OrderSource.MobileApp => "MobileApp",
                    _ => orderSource.ToString()
                };

        /// <summary>
        /// Used by MapParty for ContactMethod. None maps to the literal "None", not to null, so a
        /// party with no contact method still carries a string.
        /// </summary>
        public static string GetPartyContactMethod(ContactMethod stateMethod) =>
                stateMethod switch
                {
                    ContactMethod.None => "None",
                    ContactMethod.Pager => "Pager",
                    ContactMethod.SMS => "SMS",
                    _ => stateMethod.ToString()
                };

        /// <summary>
        /// Six named arms, one per adjustment kind; MapOrderPaymentDetail stores the result in
        /// AdjustmentType.
        /// </summary>
        public static string GetPaymentDetailAdjustmentType(PaymentDetailAdjustmentType type) =>
                type switch
                {
                    PaymentDetailAdjustmentType.None => "None",
                    PaymentDetailAdjustmentType.Initial => "Initial",
                    PaymentDetailAdjustmentType.Adjust => "Adjust",
                    PaymentDetailAdjustmentType.Change => "Change",
                    PaymentDetailAdjustmentType.TransferFrom => "TransferFrom",
                    PaymentDetailAdjustmentType.TransferTo => "TransferTo",
                    _ => type.ToString()
                };

        /// <summary>
        /// Ebt is the one arm whose text differs from the member name: it yields "EBT" in upper
        /// case. The others match their member names, and unnamed values fall back to ToString.
        /// </summary>
        public static string GetPaymentType(PaymentType type) =>
                type switch
                {
                    PaymentType.Cash => "Cash",
                    PaymentType.Check => "Check",
                    PaymentType.CreditCard => "CreditCard",
                    PaymentType.External => "External",
                    PaymentType.GiftCard => "GiftCard",
                    PaymentType.GiftCertificate => "GiftCertificate",
                    PaymentType.HouseAccount => "HouseAccount",
                    PaymentType.Debit => "Debit",
                    PaymentType.Ebt => "EBT",
                    _ => type.ToString()
                };

        /// <summary>
        /// Three named arms; the result is stored in OrderPayment.Source for every payment,
        /// whatever its concrete type.
        /// </summary>
        public static string GetPaymentSource(PaymentSource source) =>
                source switch
                {
                    PaymentSource.Default => "Default",
                    PaymentSource.PaymentDevice => "PaymentDevice",
                    PaymentSource.PayAtTable => "PayAtTable",
                    _ => source.ToString()
                };

        /// <summary>
        /// Never returns null. A null list becomes an empty dictionary, so callers such as
        /// MapOrder, MapOrderItem, MapOrderGiftCardItem and MapOrderPayment can store the result
        /// directly.
        /// </summary>
        public static Dictionary<string, string> MapAdditionalData(List<NameValuePair>? stateData)
        {
            if (stateData is null)
            {
                return new Dictionary<string, string>(0);
            }

            // Sized to the input count up front. Duplicate names can leave it holding fewer
            // entries than that.
            var bdfData = new Dictionary<string, string>(stateData.Count);

            foreach (NameValuePair pair in stateData)
            {
                // The indexer assignment means a repeated Name overwrites the earlier value
                // instead of throwing as Add would. For example [("a","1"),("a","2")] ends as
                // {"a":"2"}. A null Name still throws, because Dictionary rejects null keys. The !
                // operator only silences the nullable warning and does not change the value.
                bdfData[pair.Name] = MappingUtilities.ResolveNullable(pair.Value)!;
            }

            return bdfData;
        }

        /// <summary>
        /// Null input gives null output, so an order that is not a future order has no
        /// FutureOrderDetail. ManualSend, SendReminderEmail and CreatedBusinessDate are copied
        /// as-is. PickupTime goes through ConvertDateTime while the optional fields go through
        /// ResolveNullable.
        /// </summary>
        public static FutureOrderDetail? MapFutureOrderDetail(FutureOrderData? stateDetail)
        {
            if (stateDetail is null)
            {
                return null;
            }

            return new FutureOrderDetail
            {
                CancelledTime = MappingUtilities.ResolveNullable(stateDetail.CancelledTime),
                CreatedBusinessDate = stateDetail.CreatedBusinessDate,
                CustomerEmail = MappingUtilities.ResolveNullable(stateDetail.CustomerEmail),
                CustomerPhone = MappingUtilities.ResolveNullable(stateDetail.CustomerPhone),
                ManualSend = stateDetail.ManualSend,
                PickupTime = MappingUtilities.ConvertDateTime(stateDetail.PickupTime),
                SendReminderEmail = stateDetail.SendReminderEmail
            };
        }

        public static Order MapOrder(OrderMappingContext context)
        {
            // stateOrder and context.Order are the same object; the initializer reads ModifiedTime
            // through context.Order and everything else through stateOrder.
            var stateOrder = context.Order;
            // Entries is materialised once so that the two OfType passes below, for gift cards and
            // for items, both read the same snapshot.
            var stateEntries = stateOrder.Entries.ToArray();

            // Deposits, Discounts, Donations, GiftCards and Promotions are filtered to non-deleted
            // records, and so are Surcharges. Items and Payments are not, so deleted or voided
            // items still appear and carry their flags. Order.Bumps takes only kitchen orders with
            // IsBumped. Events is always an empty array. ItemCount starts at 0 and OrderItem.Bumps
            // start empty; the two statements after this initializer fill them in, and both must
            // run after it because they read bdfOrder.Items.
            var bdfOrder = new Order
            {
                AdditionalData = MapAdditionalData(stateOrder.AdditionalData),
                Balance = stateOrder.Balance,
                Bumps = MappingUtilities.MapCollection(
                    context.KitchenOrders.Where(i => i.IsBumped),
                    MapOrderBump),
                BusinessDate = context.BusinessDate,
                CloseTime = MappingUtilities.ResolveNullable(stateOrder.CloseTime),
                ClosedByEmployeeId = MappingUtilities.ResolveNullable(stateOrder.ClosedByEmployeeId),
                CoverCount = stateOrder.CoverCount,
                CustomerId = MappingUtilities.ResolveNullable(stateOrder.CustomerId),
                DeliveryDetail = MapOrderDeliveryDetail(stateOrder.Delivery),
                Deposits = MappingUtilities.MapCollection(
                    stateOrder.Deposits.Where(i => !i.Deleted),
                    MapOrderDeposit),
                DestinationId = stateOrder.DestinationId,
                Discounts = MappingUtilities.MapCollection(
                    stateOrder.Discounts.Where(i => !i.Deleted),
                    MapOrderDiscount),
                Donations = MappingUtilities.MapCollection(
                    stateOrder.Donations.Where(i => !i.Deleted),
                    MapOrderDonation),
                EmailAddress = MappingUtilities.ResolveNullable(stateOrder.EmailAddress),
                Events = Array.Empty<OrderEvent>(),
                FirstSendTime = MappingUtilities.ResolveNullable(stateOrder.FirstSendTime),
                FutureOrderDetail = MapFutureOrderDetail(stateOrder.FutureOrder),
                GiftCards = MappingUtilities.MapCollection(
                    stateEntries.OfType<OrderGiftCard>().Where(i => !i.Deleted),
                    MapOrderGiftCardItem),
                GrossSales = stateOrder.GrossSales,
                HasTaxFreeItems = stateOrder.HasTaxFreeItems,
                Id = stateOrder.Id,
                IsClosed = stateOrder.Closed,
                IsCustomerAssigned = stateOrder.CustomerAssigned,
                IsFutureOrder = stateOrder.IsFutureOrder,
                IsRefund = stateOrder.Refund,
                IsSent = stateOrder.Sent,
                IsTaxExempt = stateOrder.TaxExempt,
                IsTraining = stateOrder.Training,
                ItemCount = 0,
                Items = MappingUtilities.MapCollection(stateEntries.OfType<Pos.State.Ordering.OrderItem>(), MapOrderItem),
                LaneId = stateOrder.LaneId,
                LastSendTime = MappingUtilities.ResolveNullable(stateOrder.LastSendTime),
                LocationId = context.LocationId,
                MarketingCampaignIds = stateOrder.MarketingCampaignIds.ToArray(),
                ModifiedTime = MappingUtilities.ConvertDateTime(context.Order.ModifiedTime),
                Name = MappingUtilities.ResolveNullable(stateOrder.Name),
                Number = stateOrder.Number,
                OpenTime = MappingUtilities.ConvertDateTime(stateOrder.OpenTime),
                OwnerEmployeeId = stateOrder.OwnerId,
                Overpayment = stateOrder.Overpayment,
                Party = MapParty(context.Party),
                Payments = MappingUtilities.MapCollection(stateOrder.Payments, MapOrderPayment),
                Promotions = MappingUtilities.MapCollection(
                    stateOrder.Promotions.Where(i => !i.Deleted),
                    MapOrderPromotion),
                RefundReasonId = MappingUtilities.ResolveNullable(stateOrder.RefundReasonId),
                Rounding = stateOrder.Rounding,
                SectionId = MappingUtilities.ResolveNullable(stateOrder.SectionId),
                ShiftId = stateOrder.ShiftId,
                Source = GetOrderSource(stateOrder.Source),
                Subtotal = stateOrder.SubTotal,
                Surcharges = MappingUtilities.MapCollection(
                    stateOrder.Surcharges.Where(i => !i.Deleted),
                    MapOrderSurcharge),
                Tax = stateOrder.Tax,
                TaxExemptId = MappingUtilities.ResolveNullable(stateOrder.TaxExemptId),
                TerminalId = stateOrder.TerminalId,
                TillNumber = MappingUtilities.ResolveNullable(stateOrder.TillNumber),
                Total = stateOrder.Total
            };

            // ItemCount does not include Cleared, Deleted, or Voided items.
            bdfOrder.ItemCount = bdfOrder.Items.Count(i => !i.IsCleared && !i.IsDeleted && !i.IsVoided);

            // Map OrderBump into OrderItem.Bumps property.
            MapOrderItemBumps(bdfOrder, context.KitchenOrders);

            // At this point ItemCount and each item's Bumps already reflect the kitchen data.
            // Calling MapOrderItemBumps again on this order would replace Bumps arrays instead of
            // appending to them.
            return bdfOrder;
        }

        /// <summary>
        /// Builds an order-level bump from one kitchen order; MapOrder calls it only for kitchen
        /// orders whose IsBumped is set. SendNumber is converted with an explicit int cast, and
        /// both times go through ConvertDateTime.
        /// </summary>
        public static OrderBump MapOrderBump(KitchenOrder stateOrder)
        {
            return new OrderBump
            {
                BumpTime = MappingUtilities.ConvertDateTime(stateOrder.BumpTime),
                KitchenQueueId = stateOrder.KitchenQueueId,
                SendNumber = (int)stateOrder.SendNumber,
                SendTime = MappingUtilities.ConvertDateTime(stateOrder.SentTime)
            };
        }

        /// <summary>
        /// Returns null when stateDetail is null or when it has neither an Address nor an
        /// AddressCoordinate. The null-conditional checks make both sides null in the first case,
        /// so the code after the guard can dereference stateDetail.
        /// </summary>
        public static OrderDeliveryDetail? MapOrderDeliveryDetail(DeliveryData? stateDetail)
        {
            if (stateDetail?.Address is null && stateDetail?.AddressCoordinate is null)
            {
                return null;
            }

            // For example, a detail that has only a coordinate produces an object whose
            // GeoCoordinate is set and whose Address is left unassigned.
            var bdfDetail = new OrderDeliveryDetail();

            // The address block and the coordinate block are independent, so either one, or both,
            // may be set on the result.
            if (stateDetail.Address is not null)
            {
                // Each text field goes through ResolveNullable, Id is copied directly, and Type is
                // converted to text by GetDeliveryAddressType.
                bdfDetail.Address = new DeliveryAddress
                {
                    Address1 = MappingUtilities.ResolveNullable(stateDetail.Address.Address1),
                    Address2 = MappingUtilities.ResolveNullable(stateDetail.Address.Address2),
                    City = MappingUtilities.ResolveNullable(stateDetail.Address.City),
                    Company = MappingUtilities.ResolveNullable(stateDetail.Address.Company),
                    Country = MappingUtilities.ResolveNullable(stateDetail.Address.Country),
                    Id = stateDetail.Address.Id,
                    Notes = MappingUtilities.ResolveNullable(stateDetail.Address.Notes),
                    PostalCode = MappingUtilities.ResolveNullable(stateDetail.Address.PostalCode),
                    State = MappingUtilities.ResolveNullable(stateDetail.Address.State),
                    Type = GetDeliveryAddressType(stateDetail.Address.Type)
                };
            }

            // Only Latitude and Longitude are copied into a new GeoCoordinate; MapParty builds its
            // coordinate the same way.
            if (stateDetail.AddressCoordinate is not null)
            {
                bdfDetail.GeoCoordinate = new GeoCoordinate
                {
                    Latitude = stateDetail.AddressCoordinate.Latitude,
                    Longitude = stateDetail.AddressCoordinate.Longitude
                };
            }

            return bdfDetail;
        }

        /// <summary>
        /// The nested Payment goes through MapOrderPayment, the same path used for the order's own
        /// payments, so it gets the same type-specific fields. CreditCardToken is passed through
        /// Encryptor.Encrypt before being stored. IsSurrendered uses HasFlag, so it is true
        /// whenever the Surrendered bit is set, even if other state flags are combined with it.
        /// MapOrder passes only non-deleted deposits, yet IsDeleted is still copied.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderDeposit MapOrderDeposit(Pos.State.Ordering.OrderDeposit stateDeposit)
        {
            return new Par.DalneTo.Models.Version1.OrderDeposit
            {
                AcceptedBusinessDate = stateDeposit.BusinessDateAccepted,
                Amount = stateDeposit.Amount,
                CreditCardToken = Encryptor.Encrypt(stateDeposit.CreditCardToken),
                EmployeeId = stateDeposit.EmployeeId,
                Id = stateDeposit.Id,
                IsApplied = stateDeposit.Applied,
                IsDeleted = stateDeposit.Deleted,
                IsSurrendered = stateDeposit.State.HasFlag(OrderDepositState.Surrendered),
                OriginalOrderDepositId = MappingUtilities.ResolveNullable(stateDeposit.OriginalOrderDepositId),
                Payment = MapOrderPayment(stateDeposit.Payment),
                TenderId = stateDeposit.TenderId
            };
        }

        /// <summary>
        /// Copies the discount field by field. Optional ids and text go through ResolveNullable,
        /// and Source is turned into text by GetOrderDiscountSource. Item-level shares of this
        /// discount are linked back by OrderItemDiscount.OrderDiscountId.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderDiscount MapOrderDiscount(Pos.State.Ordering.OrderDiscount stateDiscount)
        {
            return new Par.DalneTo.Models.Version1.OrderDiscount
            {
                Amount = stateDiscount.Amount,
                ApproverEmployeeId = MappingUtilities.ResolveNullable(stateDiscount.ApproverEmployeeId),
                CustomerId = MappingUtilities.ResolveNullable(stateDiscount.CustomerId),
                DiscountId = stateDiscount.DiscountId,
                EmployeeId = stateDiscount.EmployeeId,
                ExternalLoyaltyAccount = MappingUtilities.ResolveNullable(stateDiscount.ExternalLoyaltyAccount),
                ForEmployeeId = MappingUtilities.ResolveNullable(stateDiscount.ForEmployeeId),
                Id = stateDiscount.Id,
                LoyaltyAwardId = MappingUtilities.ResolveNullable(stateDiscount.LoyaltyAwardId),
                Name = MappingUtilities.ResolveNullable(stateDiscount.Name),
                Source = GetOrderDiscountSource(stateDiscount.Source)
            };
        }

        /// <summary>
        /// Copies an order-level donation. Item-level portions refer back to it through
        /// OrderItemDonation.OrderDonationId, which MapOrderItemDonation maps.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderDonation MapOrderDonation(Pos.State.Ordering.OrderDonation stateDonation)
        {
            return new Par.DalneTo.Models.Version1.OrderDonation
            {
                Amount = stateDonation.Amount,
                ApproverEmployeeId = MappingUtilities.ResolveNullable(stateDonation.ApproverEmployeeId),
                CharityId = stateDonation.CharityId,
                EmployeeId = stateDonation.EmployeeId,
                Id = stateDonation.Id,
                IsSystemApplied = stateDonation.IsSystemApplied,
                Name = MappingUtilities.ResolveNullable(stateDonation.Name)
            };
        }

        /// <summary>
        /// Person is written as null when it equals the type's default value; otherwise it is cast
        /// to byte, so a value of 3 stays 3. AccountNumber is read directly from Card.Number, so
        /// Card must be non-null. Only non-deleted promotions are mapped, through the same
        /// MapOrderItemPromotion used for items and modifiers.
        /// </summary>
        public static OrderGiftCardItem MapOrderGiftCardItem(OrderGiftCard stateGiftCard)
        {
            return new OrderGiftCardItem
            {
                AccountNumber = stateGiftCard.Card.Number,
                AdditionalData = MapAdditionalData(stateGiftCard.AdditionalData),
                AuthorizationCode = MappingUtilities.ResolveNullable(stateGiftCard.AuthCode),
                Cvv = MappingUtilities.ResolveNullable(stateGiftCard.Cvv),
                DayPartId = MappingUtilities.ResolveNullable(stateGiftCard.DayPartId),
                Description = MappingUtilities.ResolveNullable(stateGiftCard.Description),
                Id = stateGiftCard.Id,
                ItemId = stateGiftCard.ItemId,
                OrderTime = MappingUtilities.ResolveNullable(stateGiftCard.OrderTime),
                Person = stateGiftCard.Person == default ? null : (byte)stateGiftCard.Person,
                Price = stateGiftCard.Price,
                Promotions = MappingUtilities.MapCollection(
                    stateGiftCard.Promotions.Where(i => !i.Deleted),
                    MapOrderItemPromotion),
                RevenueCenterId = stateGiftCard.RevenueCenterId,
                ReferenceNumber = MappingUtilities.ResolveNullable(stateGiftCard.RefNo),
                SecurityCode = MappingUtilities.ResolveNullable(stateGiftCard.SecurityCode)
            };
        }

        /// <summary>
        /// Bumps starts as an empty array; MapOrderItemBumps replaces it afterwards for items that
        /// have kitchen bumps. Discounts, Donations, Modifiers, Promotions and Taxes are filtered
        /// to non-deleted records, while the item's own Cleared, Deleted and Voided flags are
        /// copied so that MapOrder can exclude such items from ItemCount. Void is null unless the
        /// state item has one. Person is cast to byte before ResolveNullable, unlike the explicit
        /// default check in MapOrderGiftCardItem.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderItem MapOrderItem(Pos.State.Ordering.OrderItem stateItem)
        {
            return new Par.DalneTo.Models.Version1.OrderItem
            {
                AdditionalData = MapAdditionalData(stateItem.AdditionalData),
                Bumps = Array.Empty<OrderItemBump>(),
                CompositeComponentId = MappingUtilities.ResolveNullable(stateItem.CompositeComponentId),
                CompositeOrderItemId = MappingUtilities.ResolveNullable(stateItem.CompositeOrderItemId),
                DayPartId = MappingUtilities.ResolveNullable(stateItem.DayPartId),
                Denominator = stateItem.Denominator,
                Description = MappingUtilities.ResolveNullable(stateItem.Description),
                DestinationId = stateItem.DestinationId,
                Discounts = MappingUtilities.MapCollection(
                    stateItem.Discounts.Where(i => !i.Deleted),
                    MapOrderItemDiscount),
                Donations = MappingUtilities.MapCollection(
                    stateItem.Donations.Where(i => !i.Deleted),
                    MapOrderItemDonation),
                Id = stateItem.Id,
                IsCleared = stateItem.Cleared,
                IsDeleted = stateItem.Deleted,
                IsVoided = stateItem.Voided,
                IsNonRevenueItem = stateItem.NonRevenueItem,
                IsTaxFree = stateItem.IsTaxFree,
                ItemId = stateItem.ItemId,
                MenuItemId = MappingUtilities.ResolveNullable(stateItem.MenuItemId),
                Modifiers = MappingUtilities.MapCollection(
                    stateItem.Modifiers.Where(i => !i.Deleted),
                    MapOrderItemModifier),
                OrderTime = MappingUtilities.ResolveNullable(stateItem.OrderTime),
                Note = MappingUtilities.ResolveNullable(stateItem.Note),
                Person = MappingUtilities.ResolveNullable((byte)stateItem.Person),
                Price = stateItem.Price,
                Promotions = MappingUtilities.MapCollection(
                    stateItem.Promotions.Where(i => !i.Deleted),
                    MapOrderItemPromotion),
                Quantity = stateItem.Quantity,
                RevenueCenterId = stateItem.RevenueCenterId,
                SplitItemId = MappingUtilities.ResolveNullable(stateItem.SplitItemId),
                Taxes = MappingUtilities.MapCollection(
                    stateItem.Taxes.Where(i => !i.Deleted),
                    MapOrderItemTax),
                Units = stateItem.Units,
                Void = MapOrderItemVoid(stateItem.Void)
            };
        }

        /// <summary>
        /// Combines per-item data (BumpTime, FireTime, SentTime, Id) with per-ticket data
        /// (KitchenQueueId, SendNumber) from the kitchen order that holds the item. OrderItemId is
        /// the kitchen item's own Id. For a bumped modifier that is the modifier's Id, even though
        /// MapOrderItemBumps files the bump under the parent item.
        /// </summary>
        public static OrderItemBump MapOrderItemBump(KitchenOrderItem stateItem, KitchenOrder stateOrder)
        {
            return new OrderItemBump
            {
                BumpTime = MappingUtilities.ConvertDateTime(stateItem.BumpTime),
                FireTime = MappingUtilities.ResolveNullable(stateItem.FireTime),
                KitchenQueueId = stateOrder.KitchenQueueId,
                OrderItemId = stateItem.Id,
                SendNumber = (int)stateOrder.SendNumber,
                SendTime = MappingUtilities.ResolveNullable(stateItem.SentTime)
            };
        }

        /// <summary>
        /// Distributes bumped kitchen items onto the mapped order items. A kitchen item whose Id
        /// matches an order item is filed under that item. One whose Id matches a modifier and
        /// whose OriginalParentId matches an order item is filed under the parent. Anything else is
        /// dropped. Example: item 10 has modifier 11, and kitchen items 10 and 11 (parent 10) are
        /// both bumped, so item 10 ends with two bumps. Bumps are added in kitchen-order sequence,
        /// then kitchen-item sequence.
        /// </summary>
        public static void MapOrderItemBumps(Order bdfOrder, IReadOnlyList<KitchenOrder> kitchenOrders)
        {
            // Collect OrderItem.Id and OrderItemModifier.Id into HashSets.
            var orderItemIds = bdfOrder.Items.ToHashSet(i => i.Id);
            // SelectMany reaches only each item's direct Modifiers. A bumped kitchen item that
            // matches a nested modifier is therefore not found here and is dropped.
            var orderItemModifierIds = bdfOrder.Items.SelectMany(i => i.Modifiers).ToHashSet(i => i.Id);

            // Map KitchenOrderItems into OrderItemBumps keyed on OrderItem.Id.
            var itemBumps = new Dictionary<int, List<OrderItemBump>>();

            // Unlike Order.Bumps, the kitchen orders here are not filtered by IsBumped; only their
            // individual items are.
            foreach (KitchenOrder kitchenOrder in kitchenOrders)
            {
                // Only kitchen items with IsBumped contribute, so an item that was sent but never
                // bumped keeps an empty Bumps array.
                foreach (KitchenOrderItem kitchenOrderItem in kitchenOrder.Items.Where(i => i.IsBumped))
                {
                    // list stays null when neither test below matches, which means the kitchen
                    // item is skipped.
                    List<OrderItemBump>? list = null;

                    // The order-item test comes first, so an Id that matches both an item and a
                    // modifier is filed under itself, not under its parent.
                    if (orderItemIds.Contains(kitchenOrderItem.Id))
                    {
                        list = itemBumps.GetOrCreate(kitchenOrderItem.Id, _ => new List<OrderItemBump>());
                    }
                    else if (orderItemModifierIds.Contains(kitchenOrderItem.Id)
                            && orderItemIds.Contains(kitchenOrderItem.OriginalParentId))
                    {
                        // The key is the parent's Id, so bumps for a modifier are merged with its
                        // parent item's own bumps in one list.
                        list = itemBumps.GetOrCreate(kitchenOrderItem.OriginalParentId, _ => new List<OrderItemBump>());
                    }

                    // Mapping happens only after a target list is found, so unmatched kitchen
                    // items never produce an OrderItemBump.
                    if (list is not null)
                    {
                        // Passes the enclosing kitchenOrder so that the bump takes its
                        // KitchenQueueId and SendNumber from the ticket rather than the item.
                        OrderItemBump bump = MapOrderItemBump(kitchenOrderItem, kitchenOrder);
                        list.Add(bump);
                    }
                }
            }

            // Apply list of OrderItemBumps to OrderItem.Bumps property.

            foreach (Par.DalneTo.Models.Version1.OrderItem orderItem in bdfOrder.Items)
            {
                // Items without an entry keep the empty array set by MapOrderItem.
                if (itemBumps.TryGetValue(orderItem.Id, out List<OrderItemBump>? bumps))
                {
                    // Each matched item receives an array copy of its collected list, replacing
                    // the empty default.
                    orderItem.Bumps = bumps.ToArray();
                }
            }
        }

        /// <summary>
        /// Maps one item's share of a discount; OrderDiscountId ties it to an entry that
        /// MapOrderDiscount produces for the order.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderItemDiscount MapOrderItemDiscount(Pos.State.Ordering.OrderItemDiscount stateDiscount)
        {
            return new Par.DalneTo.Models.Version1.OrderItemDiscount
            {
                Amount = stateDiscount.Amount,
                Id = stateDiscount.Id,
                OrderDiscountId = stateDiscount.OrderDiscountId
            };
        }

        /// <summary>
        /// Maps one item's share of a donation; OrderDonationId ties it to an order-level donation
        /// mapped by MapOrderDonation.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderItemDonation MapOrderItemDonation(Pos.State.Ordering.OrderItemDonation stateDonation)
        {
            return new Par.DalneTo.Models.Version1.OrderItemDonation
            {
                Amount = stateDonation.Amount,
                Id = stateDonation.Id,
                OrderDonationId = stateDonation.OrderDonationId
            };
        }

        /// <summary>
        /// Calls itself for nested Modifiers, filtering deleted ones at every level, so the model
        /// keeps the full non-deleted tree. ParentItemId is taken from ParentEntryId. Promotions
        /// and Taxes are also filtered to non-deleted records and share their mappers with order
        /// items.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderItemModifier MapOrderItemModifier(Pos.State.Ordering.OrderItemModifier stateModifier)
        {
            return new Par.DalneTo.Models.Version1.OrderItemModifier
            {
                Description = MappingUtilities.ResolveNullable(stateModifier.Description),
                Id = stateModifier.Id,
                IsExceptionModifier = stateModifier.IsExceptionModifier,
                IsNonRevenueItem = stateModifier.NonRevenueItem,
                IsTaxFree = stateModifier.IsTaxFree,
                ItemId = stateModifier.ItemId,
                ModifierCodeId = stateModifier.ModifierCodeId,
                ModifierGroupId = stateModifier.ModifierGroupId,
                Modifiers = MappingUtilities.MapCollection(
                    stateModifier.Modifiers.Where(i => !i.Deleted),
                    MapOrderItemModifier),
                ParentItemId = stateModifier.ParentEntryId,
                Price = stateModifier.Price,
                Promotions = MappingUtilities.MapCollection(
                    stateModifier.Promotions.Where(i => !i.Deleted),
                    MapOrderItemPromotion),
                Taxes = MappingUtilities.MapCollection(
                    stateModifier.Taxes.Where(i => !i.Deleted),
                    MapOrderItemTax)
            };
        }

        /// <summary>
        /// Item-, gift-card- and modifier-level promotion share; OrderPromotionId links to the
        /// order-level promotion mapped by MapOrderPromotion.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderItemPromotion MapOrderItemPromotion(Pos.State.Ordering.OrderItemPromotion statePromotion)
        {
            return new Par.DalneTo.Models.Version1.OrderItemPromotion
            {
                Amount = statePromotion.Amount,
                Id = statePromotion.Id,
                OrderPromotionId = statePromotion.OrderPromotionId
            };
        }

        /// <summary>
        /// IsInclusive copies the state flag Inclusive; both item and modifier taxes go through
        /// this method.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderItemTax MapOrderItemTax(Pos.State.Ordering.OrderItemTax stateTax)
        {
            return new Par.DalneTo.Models.Version1.OrderItemTax
            {
                Amount = stateTax.Amount,
                Id = stateTax.Id,
                IsInclusive = stateTax.Inclusive,
                TaxId = stateTax.TaxId
            };
        }

        /// <summary>
        /// Null when the item was not voided, so OrderItem.Void is present only for voided items.
        /// VoidTime is converted with ConvertDateTime and the approver with ResolveNullable.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderItemVoid? MapOrderItemVoid(Pos.State.Ordering.OrderItemVoid? stateVoid)
        {
            if (stateVoid is null)
            {
                return null;
            }

            return new Par.DalneTo.Models.Version1.OrderItemVoid
            {
                ApproverEmployeeId = MappingUtilities.ResolveNullable(stateVoid.ApproverEmployeeId),
                EmployeeId = stateVoid.EmployeeId,
                VoidReasonId = stateVoid.VoidReasonId,
                VoidTime = MappingUtilities.ConvertDateTime(stateVoid.VoidTime)
            };
        }

        /// <summary>
        /// The initializer fills the common fields and sets every type-specific field to null. The
        /// switch then fills in only the fields that the runtime payment type has. A payment whose
        /// type matches no case keeps all of those nulls. Details are mapped without a Deleted
        /// filter, and so are the payments themselves in MapOrder.
        /// </summary>
        public static OrderPayment MapOrderPayment(IPayment statePayment)
        {
            var bdfPayment = new OrderPayment
            {
                AdditionalData = MapAdditionalData(statePayment.AdditionalData),
                BusinessDate = statePayment.BusinessDate,
                CardHolderName = null,
                CardNumber = null,
                CardType = null,
                CheckNumber = null,
                Details = MappingUtilities.MapCollection(statePayment.Details, MapOrderPaymentDetail),
                ExpirationDate = null,
                HouseAccountId = null,
                Id = statePayment.Id,
                IsDeleted = statePayment.Deleted,
                MerchantAccountType = null,
                Source = GetPaymentSource(statePayment.Source),
                TenderId = statePayment.TenderId,
                Type = GetPaymentType(statePayment.Type),
                WasCardPresent = null
            };

            // Matches on the runtime type of statePayment; the first case that matches wins, and
            // each case ends with break.
            switch (statePayment)
            {
                case CheckPayment stateCheckPayment:
                    // Check payments fill only CheckNumber; every other type-specific field stays
                    // null.
                    bdfPayment.CheckNumber = MappingUtilities.ResolveNullable(stateCheckPayment.CheckNumber);
                    break;

                // Credit card payments fill the most fields. CardNumber comes from the masked
                // number. ExpirationDate is passed through Encryptor.Encrypt, and CardType and
                // MerchantAccountType are turned into text by the Get* methods.
                case CreditCardPayment stateCreditCardPayment:
                    bdfPayment.CardHolderName = MappingUtilities.ResolveNullable(stateCreditCardPayment.CardHolderName);
                    bdfPayment.CardNumber = MappingUtilities.ResolveNullable(stateCreditCardPayment.MaskedCardNumber);
                    bdfPayment.CardType = GetCardType(stateCreditCardPayment.CardType);
                    bdfPayment.ExpirationDate = Encryptor.Encrypt(stateCreditCardPayment.ExpirationDate);
                    bdfPayment.MerchantAccountType = GetMerchantAccountType(stateCreditCardPayment.AccountType);
                    bdfPayment.WasCardPresent = stateCreditCardPayment.CardPresent;
                    break;

                // Debit payments fill the card fields but leave CardType and MerchantAccountType
                // null.
                case DebitPayment stateDebitPayment:
                    bdfPayment.CardHolderName = MappingUtilities.ResolveNullable(stateDebitPayment.CardHolderName);
                    bdfPayment.CardNumber = MappingUtilities.ResolveNullable(stateDebitPayment.MaskedCardNumber);
                    bdfPayment.ExpirationDate = Encryptor.Encrypt(stateDebitPayment.ExpirationDate);
                    bdfPayment.WasCardPresent = stateDebitPayment.CardPresent;
                    break;

                // Gift card payments take CardNumber from CardNumber rather than a masked
                // property. CardHolderName and CardType stay null.
                case GiftCardPayment stateGiftCardPayment:
                    bdfPayment.CardNumber = MappingUtilities.ResolveNullable(stateGiftCardPayment.CardNumber);
                    bdfPayment.ExpirationDate = Encryptor.Encrypt(stateGiftCardPayment.ExpirationDate);
                    bdfPayment.MerchantAccountType = GetMerchantAccountType(stateGiftCardPayment.AccountType);
                    bdfPayment.WasCardPresent = stateGiftCardPayment.CardPresent;
                    break;

                // House account payments reuse CardNumber for the account number and also set
                // HouseAccountId.
                case HouseAccountPayment stateHouseAccountPayment:
                    bdfPayment.CardNumber = MappingUtilities.ResolveNullable(stateHouseAccountPayment.AccountNumber);
                    bdfPayment.HouseAccountId = stateHouseAccountPayment.AccountId;
                    break;
            }

            return bdfPayment;
        }

        /// <summary>
        /// Follows the same pattern as MapOrderPayment: common fields in the initializer,
        /// type-specific fields set to null there, then filled by the switch. TipPaidOutTillNumber
        /// is copied directly, while TillNumber goes through ResolveNullable.
        /// </summary>
        public static OrderPaymentDetail MapOrderPaymentDetail(PaymentDetail stateDetail)
        {
            var bdfDetail = new OrderPaymentDetail
            {
                AcquirerReferenceData = null,
                AdjustmentType = GetPaymentDetailAdjustmentType(stateDetail.AdjustmentType),
                Amount = stateDetail.Amount,
                AuthorizationCode = null,
                CardToken = null,
                EmployeeId = stateDetail.EmployeeId,
                Id = stateDetail.Id,
                PaymentTime = MappingUtilities.ConvertDateTime(stateDetail.PaymentTime),
                ProcessData = null,
                ProcessTimeMilliseconds = null,
                RecordNumber = null,
                ReferenceNumber = null,
                TillNumber = MappingUtilities.ResolveNullable(stateDetail.TillNumber),
                TipAmount = stateDetail.TipAmount,
                TipPaidOutTillNumber = stateDetail.TipPaidOutTillNumber
            };

            // Details that match none of the three cases keep AuthorizationCode, CardToken and the
            // other processor fields null.
            switch (stateDetail)
            {
                // Credit card details fill all seven processor fields; ProcessTimeMilliseconds is
                // taken from ProcessTime.
                case CreditCardPaymentDetail stateCreditCardDetail:
                    bdfDetail.AcquirerReferenceData = MappingUtilities.ResolveNullable(stateCreditCardDetail.AcquirerReferenceData);
                    bdfDetail.AuthorizationCode = MappingUtilities.ResolveNullable(stateCreditCardDetail.AuthorizationCode);
                    bdfDetail.CardToken = MappingUtilities.ResolveNullable(stateCreditCardDetail.CardToken);
                    bdfDetail.ProcessData = MappingUtilities.ResolveNullable(stateCreditCardDetail.ProcessData);
                    bdfDetail.ProcessTimeMilliseconds = MappingUtilities.ResolveNullable(stateCreditCardDetail.ProcessTime);
                    bdfDetail.RecordNumber = MappingUtilities.ResolveNullable(stateCreditCardDetail.RecordNumber);
                    bdfDetail.ReferenceNumber = MappingUtilities.ResolveNullable(stateCreditCardDetail.ReferenceNumber);
                    break;

                // Debit details fill only AuthorizationCode and CardToken.
                case DebitPaymentDetail stateDebitDetail:
                    bdfDetail.AuthorizationCode = MappingUtilities.ResolveNullable(stateDebitDetail.AuthorizationCode);
                    bdfDetail.CardToken = MappingUtilities.ResolveNullable(stateDebitDetail.CardToken);
                    break;

                // Gift card details fill four fields; AcquirerReferenceData, ProcessData and
                // RecordNumber stay null.
                case GiftCardPaymentDetail stateGiftCardDetail:
                    bdfDetail.AuthorizationCode = MappingUtilities.ResolveNullable(stateGiftCardDetail.AuthorizationCode);
                    bdfDetail.CardToken = MappingUtilities.ResolveNullable(stateGiftCardDetail.CardToken);
                    bdfDetail.ProcessTimeMilliseconds = MappingUtilities.ResolveNullable(stateGiftCardDetail.ProcessTime);
                    bdfDetail.ReferenceNumber = MappingUtilities.ResolveNullable(stateGiftCardDetail.ReferenceNumber);
                    break;
            }

            return bdfDetail;
        }

        /// <summary>
        /// Copies an order-level promotion. Both the employee and the approver go through
        /// ResolveNullable, and PromotionId is copied directly.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderPromotion MapOrderPromotion(Pos.State.Ordering.OrderPromotion statePromotion)
        {
            return new Par.DalneTo.Models.Version1.OrderPromotion
            {
                Amount = statePromotion.Amount,
                ApproverEmployeeId = MappingUtilities.ResolveNullable(statePromotion.ApproverEmployeeId),
                Code = MappingUtilities.ResolveNullable(statePromotion.Code),
                CustomerId = MappingUtilities.ResolveNullable(statePromotion.CustomerId),
                EmployeeId = MappingUtilities.ResolveNullable(statePromotion.EmployeeId),
                Id = statePromotion.Id,
                Name = MappingUtilities.ResolveNullable(statePromotion.Name),
                PromotionId = statePromotion.PromotionId
            };
        }

        /// <summary>
        /// Taxes are mapped through MapOrderSurchargeTax without a Deleted filter, whereas MapOrder
        /// does filter the surcharges themselves.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderSurcharge MapOrderSurcharge(Pos.State.Ordering.OrderSurcharge stateSurcharge)
        {
            return new Par.DalneTo.Models.Version1.OrderSurcharge
            {
                Amount = stateSurcharge.Amount,
                ApproverEmployeeId = MappingUtilities.ResolveNullable(stateSurcharge.ApproverEmployeeId),
                EmployeeId = MappingUtilities.ResolveNullable(stateSurcharge.EmployeeId),
                Id = stateSurcharge.Id,
                IsSystemApplied = stateSurcharge.IsSystemApplied,
                Name = MappingUtilities.ResolveNullable(stateSurcharge.Name),
                SurchargeId = stateSurcharge.SurchargeId,
                Taxes = MappingUtilities.MapCollection(stateSurcharge.Taxes, MapOrderSurchargeTax)
            };
        }

        /// <summary>
        /// Three-field copy; unlike OrderItemTax it has no inclusive flag.
        /// </summary>
        public static Par.DalneTo.Models.Version1.OrderSurchargeTax MapOrderSurchargeTax(Pos.State.Ordering.OrderSurchargeTax stateTax)
        {
            return new Par.DalneTo.Models.Version1.OrderSurchargeTax
            {
                Amount = stateTax.Amount,
                Id = stateTax.Id,
                TaxId = stateTax.TaxId
            };
        }

        /// <summary>
        /// stateParty is dereferenced without a null check, so MapOrder needs a non-null
        /// context.Party. Coordinate starts as null and is replaced only when the state party has
        /// one.
        /// </summary>
        public static Par.DalneTo.Models.Version1.Party MapParty(Pos.State.Party stateParty)
        {
            var bdfParty = new Par.DalneTo.Models.Version1.Party
            {
                ArrivalTime = MappingUtilities.ResolveNullable(stateParty.ArrivalTime),
                ContactData = MappingUtilities.ResolveNullable(stateParty.ContactData),
                ContactedTime = MappingUtilities.ResolveNullable(stateParty.ContactedTime),
                ContactMethod = GetPartyContactMethod(stateParty.ContactMethod),
                Coordinate = null,
                CreatedTime = MappingUtilities.ConvertDateTime(stateParty.CreatedTime),
                DepartureTime = MappingUtilities.ResolveNullable(stateParty.DepartureTime),
                FromEmployeeId = MappingUtilities.ResolveNullable(stateParty.FromEmployeeId),
                Id = stateParty.Id,
                LaneId = stateParty.LaneId,
                LaneNumber = stateParty.LaneNumber,
                MinutesEstimated = stateParty.MinutesEstimated,
                MinutesQuoted = stateParty.MinutesQuoted,
                Name = MappingUtilities.ResolveNullable(stateParty.Name),
                Notes = MappingUtilities.ResolveNullable(stateParty.Notes),
                OriginalMinutesQuoted = stateParty.OriginalMinutesQuoted,
                OwnerEmployeeId = stateParty.OwnerEmployeeId,
                SeatedTime = MappingUtilities.ResolveNullable(stateParty.SeatedTime),
                Size = stateParty.Size,
                TableId = MappingUtilities.ResolveNullable(stateParty.TableId),
                ToEmployeeId = MappingUtilities.ResolveNullable(stateParty.ToEmployeeId)
            };

            // Copies only Latitude and Longitude, as MapOrderDeliveryDetail does for its
            // coordinate.
            if (stateParty.Coordinate is not null)
            {
                bdfParty.Coordinate = new GeoCoordinate
                {
                    Latitude = stateParty.Coordinate.Latitude,
                    Longitude = stateParty.Coordinate.Longitude
                };
            }

            return bdfParty;
        }
    }
}
