/*
 * Converts the register's in-memory order state into the data-mesh contract types through one
 * AutoMapper profile. Most child collections are filtered to records whose Deleted flag is false
 * before mapping, but order entries go through OrderItemListResolver, which keeps deleted
 * OrderItem entries and drops other deleted entries. Payments and payment details are mapped
 * against their base types, and static resolver methods switch on the concrete subtype to fill
 * fields that only some subtypes carry, leaving null otherwise. Card tokens and expiration dates
 * pass through Encryptor.Encrypt before they reach the contract.
 */
using Pos.Core;
using Pos.State;
using Pos.State.Kitchen;
using Pos.State.Interfaces;
using Pos.State.Ordering;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Core.Extensions;
using Syrator;
using Pos.Security;
using Contracts = Syrator.InStoreDataMesh.Contracts;

namespace Pos.Register.DataLake.MapperProfiles
{
    /// <summary>
    /// Every map is declared in the constructor, so the profile has to be added to a mapper
    /// configuration before any Map call can use these rules.
    /// </summary>
    public class OrderProfile : Profile
    {
        /// <summary>
        /// Destination members that only a gift-card entry fills; the OrderItem map passes this
        /// list to IgnoreProperties so that map does not try to set them from an OrderItem.
        /// </summary>
        private static readonly IReadOnlyList<string> _orderGiftCardSpecificProperties = new List<string>
        {
            "AuthCode",
            "GiftCard",
            "OrderTime"
        };

        /// <summary>
        /// Destination members that only a regular OrderItem fills; the OrderGiftCard map passes
        /// this list to IgnoreProperties so that map leaves them out.
        /// </summary>
        private static readonly IReadOnlyList<string> _orderItemSpecificProperties = new List<string>
        {
            "CompositeOrderItemId",
            "CompositeComponentId",
            "Denominator",
            "DestinationId",
            "Discounts",
            "Donations",
            "GiftCard",
            "IsCleared",
            "IsVoided",
            "MenuItemId",
            "Note", 
            "Quantity", 
            "SplitItemId",
            "State",
            "Units",
            "Void",
            "IsNonRevenueItem",
            "IsTaxFree",
            "Modifiers",
            "Taxes"
        };

        public OrderProfile()
        {
            // Lets a destination member starting with "Is" match a source member without the
            // prefix, so a destination IsVoided can be filled from a source Voided by name.
            RecognizeDestinationPrefixes("Is");

            // Plain by-name maps, needed so nested customer and name/value data inside the larger
            // maps below has a map to use.
            CreateMap<NameValuePair, Contracts.NameValuePair>();
            CreateMap<CustomerAddress, Contracts.CustomerAddress>();

            // Only the coordinate needs renaming; every other delivery field matches by name.
            CreateMap<DeliveryData, Contracts.OrderDeliveryDetail>()
                .ForMember(dst => dst.GeoCoordinate, opt => opt.MapFrom(src => src.AddressCoordinate));

            // Both times go through ConvertDateTime, but only the optional CancelledTime is also
            // passed through ResolveNullable; PickupTime is mapped as a required value.
            CreateMap<FutureOrderData, Contracts.FutureOrderDetail>()
                .ForMember(dst => dst.CancelledTime, opt => opt.MapFrom(src => src.CancelledTime.ConvertDateTime().ResolveNullable()))
                .ForMember(dst => dst.PickupTime, opt => opt.MapFrom(src => src.PickupTime.ConvertDateTime()));

            // Deposits, discounts, donations, promotions and surcharges keep only entries whose
            // Deleted is false, while Payments is mapped without that filter. Items are built by
            // OrderItemListResolver instead of by name, and OwnerId is renamed to OwnerEmployeeId.
            CreateMap<Order, Contracts.Order>()
                .ForMember(dst => dst.Bumps, opt => opt.Ignore())     //for going from state order to contract order skip mapping the kitchenorder 
                .ForMember(dst => dst.CloseTime, opt => opt.MapFrom(src => src.CloseTime.ConvertDateTime().ResolveNullable()))
                .ForMember(dst => dst.ClosedByEmployeeId, opt => opt.MapFrom(src => src.ClosedByEmployeeId.ResolveNullable()))
                .ForMember(dst => dst.CustomerId, opt => opt.MapFrom(src => src.CustomerId.ResolveNullable()))
                .ForMember(dst => dst.Deposits, opt => opt.MapFrom(src => src.Deposits.Where(i => !i.Deleted)))
                .ForMember(dst => dst.Discounts, opt => opt.MapFrom(src => src.Discounts.Where(i => !i.Deleted)))
                .ForMember(dst => dst.Donations, opt => opt.MapFrom(src => src.Donations.Where(i => !i.Deleted)))
                .ForMember(dst => dst.FirstSendTime, opt => opt.MapFrom(src => src.FirstSendTime.ConvertDateTime().ResolveNullable()))
                .ForMember(dst => dst.Items, opt => opt.ResolveUsing(new OrderItemListResolver()))
                .ForMember(dst => dst.LastSendTime, opt => opt.MapFrom(src => src.LastSendTime.ConvertDateTime().ResolveNullable()))
                .ForMember(dst => dst.ModifiedTime, opt => opt.MapFrom(src => src.ModifiedTime.ConvertDateTime()))
                .ForMember(dst => dst.OpenTime, opt => opt.MapFrom(src => src.OpenTime.ConvertDateTime()))
                .ForMember(dst => dst.OwnerEmployeeId, opt => opt.MapFrom(src => src.OwnerId))
                .ForMember(dst => dst.Payments, opt => opt.MapFrom(src => src.Payments))
                .ForMember(dst => dst.Promotions, opt => opt.MapFrom(src => src.Promotions.Where(i => !i.Deleted)))
                .ForMember(dst => dst.RefundReasonId, opt => opt.MapFrom(src => src.RefundReasonId.ResolveNullable()))
                .ForMember(dst => dst.SectionId, opt => opt.MapFrom(src => src.SectionId.ResolveNullable()))
                .ForMember(dst => dst.Surcharges, opt => opt.MapFrom(src => src.Surcharges.Where(i => !i.Deleted)));

            // The kitchen SentTime is renamed to the contract's SendTime; both times are converted
            // but neither goes through ResolveNullable.
            CreateMap<IKitchenOrder, Contracts.OrderBump>()
                .ForMember(dst => dst.BumpTime, opt => opt.MapFrom(src => src.BumpTime.ConvertDateTime()))
                .ForMember(dst => dst.SendTime, opt => opt.MapFrom(src => src.SentTime.ConvertDateTime()));

            // The deposit card token is encrypted before it is placed in the contract, so the
            // contract never holds the token as it appears in state.
            CreateMap<OrderDeposit, Contracts.OrderDeposit>()
                .ForMember(dst => dst.CreditCardToken, opt => opt.MapFrom(src => Encryptor.Encrypt(src.CreditCardToken)))
                .ForMember(dst => dst.OriginalOrderDepositId, opt => opt.MapFrom(src => src.OriginalOrderDepositId.ResolveNullable()));

            // Each optional id goes through ResolveNullable; the remaining discount fields match
            // by name.
            CreateMap<OrderDiscount, Contracts.OrderDiscount>()
                .ForMember(dst => dst.ApproverEmployeeId, opt => opt.MapFrom(src => src.ApproverEmployeeId.ResolveNullable()))
                .ForMember(dst => dst.CustomerId, opt => opt.MapFrom(src => src.CustomerId.ResolveNullable()))
                .ForMember(dst => dst.ForEmployeeId, opt => opt.MapFrom(src => src.ForEmployeeId.ResolveNullable()))
                .ForMember(dst => dst.LoyaltyAwardId, opt => opt.MapFrom(src => src.LoyaltyAwardId.ResolveNullable()));

            CreateMap<OrderDonation, Contracts.OrderDonation>()
                .ForMember(dst => dst.ApproverEmployeeId, opt => opt.MapFrom(src => src.ApproverEmployeeId.ResolveNullable()));

            // Shared base map for all order entries; the gift-card and item maps below include it,
            // and the list resolver uses it for entries that are not OrderItem.
            CreateMap<OrderEntry, Contracts.OrderItem>();

            // A gift-card entry becomes a contract OrderItem: it inherits the base entry rules,
            // leaves out the item-only members, takes GiftCard from Card, and keeps only
            // promotions whose Deleted is false.
            CreateMap<OrderGiftCard, Contracts.OrderItem>()
                .IncludeBase<OrderEntry, Contracts.OrderItem>()
                .IgnoreProperties(_orderItemSpecificProperties)
                .ForMember(dst => dst.Bumps, opt => opt.Ignore())     //for going from state orderitemgiftcard to contract order skip mapping the kitchenorder 
                .ForMember(dst => dst.GiftCard, opt => opt.MapFrom(src => src.Card))
                .ForMember(dst => dst.OrderTime, opt => opt.MapFrom(src => src.OrderTime.ConvertDateTime()))
                .ForMember(dst => dst.Promotions, opt => opt.MapFrom(src => src.Promotions.Where(i => !i.Deleted)));

            // A regular item keeps the base entry rules, leaves out the gift-card-only members,
            // resolves its optional ids through ResolveNullable, and filters discounts, donations,
            // modifiers, promotions and taxes down to those whose Deleted is false.
            CreateMap<OrderItem, Contracts.OrderItem>()
                .IncludeBase<OrderEntry, Contracts.OrderItem>()
                .IgnoreProperties(_orderGiftCardSpecificProperties)
                .ForMember(dst => dst.Bumps, opt => opt.Ignore())     //for going from state orderitem to contract order skip mapping the kitchenorder 
                .ForMember(dst => dst.CompositeOrderItemId, opt => opt.MapFrom(src => src.CompositeOrderItemId.ResolveNullable()))
                .ForMember(dst => dst.CompositeComponentId, opt => opt.MapFrom(src => src.CompositeComponentId.ResolveNullable()))
                .ForMember(dst => dst.Discounts, opt => opt.MapFrom(src => src.Discounts.Where(i => !i.Deleted)))
                .ForMember(dst => dst.Donations, opt => opt.MapFrom(src => src.Donations.Where(i => !i.Deleted)))
                .ForMember(dst => dst.MenuItemId, opt => opt.MapFrom(src => src.MenuItemId.ResolveNullable()))
                .ForMember(dst => dst.Modifiers, opt => opt.MapFrom(src => src.Modifiers.Where(i => !i.Deleted)))
                .ForMember(dst => dst.Promotions, opt => opt.MapFrom(src => src.Promotions.Where(i => !i.Deleted)))
                .ForMember(dst => dst.SplitItemId, opt => opt.MapFrom(src => src.SplitItemId.ResolveNullable()))
                .ForMember(dst => dst.Taxes, opt => opt.MapFrom(src => src.Taxes.Where(i => !i.Deleted)));

            // KitchenQueueId, OrderItemId and SendNumber are ignored, so this map leaves them at
            // their default. FireTime and SendTime go through ResolveNullable, while BumpTime is
            // treated as required.
            CreateMap<KitchenOrderItem, Contracts.OrderItemBump>()
                .ForMember(dst => dst.BumpTime, opt => opt.MapFrom(src => src.BumpTime.ConvertDateTime()))
                .ForMember(dst => dst.FireTime, opt => opt.MapFrom(src => src.FireTime.ConvertDateTime().ResolveNullable()))
                .ForMember(dst => dst.KitchenQueueId, opt => opt.Ignore())
                .ForMember(dst => dst.OrderItemId, opt => opt.Ignore())
                .ForMember(dst => dst.SendNumber, opt => opt.Ignore())
                .ForMember(dst => dst.SendTime, opt => opt.MapFrom(src => src.SentTime.ConvertDateTime().ResolveNullable()));

            CreateMap<OrderItemDiscount, Contracts.OrderItemDiscount>();
            CreateMap<OrderItemDonation, Contracts.OrderItemDonation>();
            // Nested modifiers are filtered by Deleted before they are mapped with this same map,
            // so each deleted modifier is dropped together with everything beneath it;
            // ParentEntryId is renamed to ParentItemId.
            CreateMap<OrderItemModifier, Contracts.OrderItemModifier>()
                .ForMember(dst => dst.Modifiers, opt => opt.MapFrom(src => src.Modifiers.Where(i => !i.Deleted)))
                .ForMember(dst => dst.ParentItemId, opt => opt.MapFrom(src => src.ParentEntryId))
                .ForMember(dst => dst.Promotions, opt => opt.MapFrom(src => src.Promotions.Where(i => !i.Deleted)))
                .ForMember(dst => dst.Taxes, opt => opt.MapFrom(src => src.Taxes.Where(i => !i.Deleted)));

            CreateMap<OrderItemPromotion, Contracts.OrderItemPromotion>();
            CreateMap<OrderItemTax, Contracts.OrderItemTax>();

            CreateMap<OrderItemVoid, Contracts.OrderItemVoid>()
                .ForMember(dst => dst.ApproverEmployeeId, opt => opt.MapFrom(src => src.ApproverEmployeeId.ResolveNullable()))
                .ForMember(dst => dst.VoidTime, opt => opt.MapFrom(src => src.VoidTime.ConvertDateTime()));

            CreateMap<OrderPromotion, Contracts.OrderPromotion>()
                .ForMember(dst => dst.ApproverEmployeeId, opt => opt.MapFrom(src => src.ApproverEmployeeId.ResolveNullable()))
                .ForMember(dst => dst.CustomerId, opt => opt.MapFrom(src => src.CustomerId.ResolveNullable()))
                .ForMember(dst => dst.EmployeeId, opt => opt.MapFrom(src => src.EmployeeId.ResolveNullable()));

            CreateMap<OrderSurcharge, Contracts.OrderSurcharge>()
                .ForMember(dst => dst.ApproverEmployeeId, opt => opt.MapFrom(src => src.ApproverEmployeeId.ResolveNullable()))
                .ForMember(dst => dst.EmployeeId, opt => opt.MapFrom(src => src.EmployeeId.ResolveNullable()))
                ;

            CreateMap<OrderSurchargeTax, Contracts.OrderSurchargeTax>();

            // Payments arrive as the IPayment interface, so each payment-specific field is filled
            // by a resolver below that checks the concrete payment type and returns null when that
            // type has no such field.
            CreateMap<IPayment, Contracts.OrderPayment>()
                .ForMember(dst => dst.MerchantAccountType, opt => opt.ResolveUsing(ResolvePaymentAccountType))
                .ForMember(dst => dst.CardHolderName, opt => opt.ResolveUsing(ResolvePaymentCardHolderName))
                .ForMember(dst => dst.CardNumber, opt => opt.ResolveUsing(ResolvePaymentCardNumber))
                .ForMember(dst => dst.CardType, opt => opt.ResolveUsing(ResolvePaymentCardType))
                .ForMember(dst => dst.CheckNumber, opt => opt.ResolveUsing(ResolvePaymentCheckNumber))
                .ForMember(dst => dst.ExpirationDate, opt => opt.ResolveUsing(ResolvePaymentExpirationDate))
                .ForMember(dst => dst.HouseAccountId, opt => opt.ResolveUsing(ResolvePaymentHouseAccountId))
                .ForMember(dst => dst.WasCardPresent, opt => opt.ResolveUsing(ResolvePaymentWasCardPresent)); ;

            // Detail fields that only some detail subtypes carry are resolved by type in the same
            // way; PaymentTime exists on every detail and is simply converted.
            CreateMap<PaymentDetail, Contracts.OrderPaymentDetail>()
                .ForMember(dst => dst.AcquirerReferenceData, opt => opt.ResolveUsing(ResolvePaymentDetailAcquirerReferenceData))
                .ForMember(dst => dst.AuthorizationCode, opt => opt.ResolveUsing(ResolvePaymentDetailAuthorizationCode))
                .ForMember(dst => dst.CardToken, opt => opt.ResolveUsing(ResolvePaymentCardToken))
                .ForMember(dst => dst.PaymentTime, opt => opt.MapFrom(src => src.PaymentTime.ConvertDateTime()))
                .ForMember(dst => dst.ProcessData, opt => opt.ResolveUsing(ResolvePaymentDetailProcessData))
                .ForMember(dst => dst.ProcessTimeMilliseconds, opt => opt.ResolveUsing(ResolvePaymentDetailProcessTime))
                .ForMember(dst => dst.RecordNumber, opt => opt.ResolveUsing(ResolvePaymentDetailRecordNumber))
                .ForMember(dst => dst.ReferenceNumber, opt => opt.ResolveUsing(ResolvePaymentDetailReferenceNumber));

        }

        /// <summary>
        /// Only credit-card and gift-card payments carry an account type; the value is converted to
        /// the contract enum through the running mapper from the context, and any other payment
        /// type yields null.
        /// </summary>
        private static Contracts.OrderPaymentMerchantAccountType? ResolvePaymentAccountType(IPayment payment, Contracts.OrderPayment destination, Contracts.OrderPaymentMerchantAccountType? destinationValue, ResolutionContext context)
        {
            switch (payment)
            {
                case CreditCardPayment creditCardPayment:
                    return context.Mapper.Map<Contracts.OrderPaymentMerchantAccountType>(creditCardPayment.AccountType);
                case GiftCardPayment giftCardPayment:
                    return context.Mapper.Map<Contracts.OrderPaymentMerchantAccountType>(giftCardPayment.AccountType);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Credit and debit payments carry a holder name; gift-card, house-account, check and any
        /// other payments give null.
        /// </summary>
        private static string ResolvePaymentCardHolderName(IPayment payment)
        {
            switch (payment)
            {
                case CreditCardPayment creditCardPayment:
                    return creditCardPayment.CardHolderName;
                case DebitPayment debitPayment:
                    return debitPayment.CardHolderName;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Credit and debit payments give their masked number, a gift card gives its card number,
        /// and a house account gives its account number in this same field, so the contract
        /// CardNumber can hold any of these.
        /// </summary>
        private static string ResolvePaymentCardNumber(IPayment payment)
        {
            switch (payment)
            {
                case CreditCardPayment creditCardPayment:
                    return creditCardPayment.MaskedCardNumber;
                case DebitPayment debitPayment:
                    return debitPayment.MaskedCardNumber;
                case GiftCardPayment giftCardPayment:
                    return giftCardPayment.CardNumber;
                case HouseAccountPayment houseAccountPayment:
                    return houseAccountPayment.AccountNumber;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Card tokens on details are returned as stored, unlike the deposit token, which is
        /// encrypted in the deposit map.
        /// </summary>
        private static string ResolvePaymentCardToken(PaymentDetail payment)
        {
            switch (payment)
            {
                case CreditCardPaymentDetail creditCardPayment:
                    return creditCardPayment.CardToken;
                case DebitPaymentDetail debitPayment:
                    return debitPayment.CardToken;
                case GiftCardPaymentDetail giftCardPayment:
                    return giftCardPayment.CardToken;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only credit-card payments have a card type, so debit and gift-card payments also end up
        /// with null here; the enum is converted through the context's mapper.
        /// </summary>
        private static Contracts.OrderPaymentCardType? ResolvePaymentCardType(IPayment source, Contracts.OrderPayment destination, Contracts.OrderPaymentCardType? destinationValue, ResolutionContext context)
        {
            if (source is CreditCardPayment creditCardPayment)
            {
                return context.Mapper.Map<Contracts.OrderPaymentCardType>(creditCardPayment.CardType);
            }

            return null;
        }

        private static string ResolvePaymentCheckNumber(IPayment payment)
        {
            // The as-cast gives null for any non-check payment, so the whole expression is null
            // without a type switch.
            return (payment as CheckPayment)?.CheckNumber;
        }

        private static string ResolvePaymentDetailAcquirerReferenceData(PaymentDetail detail)
        {
            // Acquirer reference data exists only on credit-card details; every other detail gets
            // null.
            return (detail as CreditCardPaymentDetail)?.AcquirerReferenceData;
        }

        private static string ResolvePaymentDetailAuthorizationCode(PaymentDetail detail)
        {
            // Credit, debit and gift-card details each carry an authorization code; other detail
            // types give null.
            switch (detail)
            {
                case CreditCardPaymentDetail creditCardDetail:
                    return creditCardDetail.AuthorizationCode;
                case DebitPaymentDetail debitDetail:
                    return debitDetail.AuthorizationCode;
                case GiftCardPaymentDetail giftCardDetail:
                    return giftCardDetail.AuthorizationCode;
                default:
                    return null;
            }
        }

        private static string ResolvePaymentDetailProcessData(PaymentDetail detail)
        {
            // Process data exists only on credit-card details.
            return (detail as CreditCardPaymentDetail)?.ProcessData;
        }

        private static int? ResolvePaymentDetailProcessTime(PaymentDetail detail)
        {
            // Debit details are not listed, so they yield null here just like unknown detail
            // types; the nullable return keeps a missing value apart from zero.
            switch (detail)
            {
                case CreditCardPaymentDetail creditCardDetail:
                    return creditCardDetail.ProcessTime;
                case GiftCardPaymentDetail giftCardDetail:
                    return giftCardDetail.ProcessTime;
                default:
                    return null;
            }
        }

        private static string ResolvePaymentDetailRecordNumber(PaymentDetail detail)
        {
            // Record numbers exist only on credit-card details.
            return (detail as CreditCardPaymentDetail)?.RecordNumber;
        }

        private static string ResolvePaymentDetailReferenceNumber(PaymentDetail detail)
        {
            // Only credit-card and gift-card details carry a reference number; debit and others
            // give null.
            switch (detail)
            {
                case CreditCardPaymentDetail creditCardDetail:
                    return creditCardDetail.ReferenceNumber;
                case GiftCardPaymentDetail giftCardDetail:
                    return giftCardDetail.ReferenceNumber;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Expiration dates are encrypted into a byte array for credit, debit and gift-card
        /// payments; house-account, check and other payments get null instead of an encrypted
        /// value.
        /// </summary>
        private static byte[] ResolvePaymentExpirationDate(IPayment payment)
        {
            switch (payment)
            {
                case CreditCardPayment creditCardPayment:
                    return Encryptor.Encrypt(creditCardPayment.ExpirationDate);
                case DebitPayment debitPayment:
                    return Encryptor.Encrypt(debitPayment.ExpirationDate);
                case GiftCardPayment giftCardPayment:
                    return Encryptor.Encrypt(giftCardPayment.ExpirationDate);
                default:
                    return null;
            }
        }

        private static int? ResolvePaymentHouseAccountId(IPayment payment)
        {
            // Only house-account payments supply an id; a nullable int keeps other payment types
            // apart from an id of zero.
            return (payment as HouseAccountPayment)?.AccountId;
        }

        private static bool? ResolvePaymentWasCardPresent(IPayment payment)
        {
            // The nullable bool means a payment without a card gives null rather than false, so
            // "not a card payment" stays apart from "card not present".
            switch (payment)
            {
                case CreditCardPayment creditCardPayment:
                    return creditCardPayment.CardPresent;
                case DebitPayment debitPayment:
                    return debitPayment.CardPresent;
                case GiftCardPayment giftCardPayment:
                    return giftCardPayment.CardPresent;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the contract item list for an order. Unlike the other child collections,
        /// OrderItem entries are kept even when deleted, while any other entry kind is dropped once
        /// deleted. Results are appended to the destination's existing list, which is then
        /// returned.
        /// </summary>
        internal class OrderItemListResolver : IValueResolver<Order, Contracts.Order, List<Contracts.OrderItem>>
        {
            public List<Contracts.OrderItem> Resolve(Order source, Contracts.Order destination, List<Contracts.OrderItem> destMember, ResolutionContext context)
            {
                // Entries are copied to a list first, so the loop walks a snapshot of the
                // collection. Example: entries [deleted OrderItem, deleted OrderGiftCard, live
                // OrderGiftCard] produce two contract items, the deleted OrderItem and the live
                // gift card.
                foreach(OrderEntry entry in source.Entries.ToList())
                {
                    // The OrderItem test comes before the Deleted check, so deleted regular items
                    // go through the OrderItem map, where their child collections are still
                    // filtered.
                    if (entry is OrderItem)
                    {
                        //Audit Tracking : Need Mapping data that was Deleted as well
                        destMember.Add(context.Mapper.Map<Contracts.OrderItem>((OrderItem)entry));
                    }
                    else if (!entry.Deleted)
                    {
                        // The entry's type is chosen at run time, so a gift-card entry here uses
                        // the OrderGiftCard map and not the plain OrderEntry map.
                        destMember.Add(context.Mapper.Map<Contracts.OrderItem>(entry));
                    }
                }
                // The list returned is the same destination list that was passed in, now holding
                // the appended items.
                return destMember;
            }
        }
    }
}
