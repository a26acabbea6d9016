/*
 * Converts a contactless order model into the provider's Check object. MapOrder copies scalar
 * fields directly and hands each collection to a private helper, and the helpers nest further for
 * item taxes, modifiers, discounts, donations, promotions and surcharge taxes. Every helper turns
 * a null list into null, logs and rethrows any failure, so errors climb back to MapOrder, which
 * logs again and returns null instead of throwing. Entry mapping also folds combo components under
 * their parent entry, which makes the order of entries significant. Apart from its logger the
 * class keeps no state between calls.
 */
using Microsoft.Extensions.Logging;
using Payment.Contactless.Providers.Constants;
using Payment.Contactless.Providers.Integration.CheckPlease.Models;
using Payment.Contactless.Providers.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Check = Payment.Contactless.Providers.Integration.CheckPlease.Models.Check;

namespace Payment.Contactless.Providers.Integration.CheckPlease.Mapping
{
    public class OrderMapping : IOrderMapping
    {
        //Dependency Injection
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Built once in the constructor from the injected factory; every helper writes its errors
        /// here, tagged with the Contactless prefix and its own method name.
        /// </summary>
        private readonly ILogger<OrderMapping> _logger;

        /// <summary>
        /// Mapping logic from order to Check
        /// </summary>
        public OrderMapping(ILoggerFactory loggerFactory) {

            // A missing factory fails at construction rather than later inside a catch block,
            // where a null logger would throw and hide the mapping error being reported.
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = _loggerFactory.CreateLogger<OrderMapping>();
        }

        /// <summary>
        /// Mapping logic from order model to Check
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public Check MapOrder(ContactlessModel order)
        {
            // Every failure, whether the null check below or an exception rethrown by a nested
            // helper, ends in the catch, so callers get null rather than an exception.
            try
            {
                // The exception is thrown only to send a null order through the same logging path;
                // it never leaves this method.
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }
                // Scalar values are copied unchanged. Each collection passes through its helper,
                // so a null list on the order stays null on the Check, while an empty list becomes
                // an empty list.
                return new Check
                {
                    Balance = order.Balance,
                    BusinessDate = order.BusinessDate,
                    CreatedTime = order.CreatedTime,
                    Discounts = MapOrderDiscounts(order.Discounts),
                    Donations = MapOrderDonations(order.Donations),
                    Entries = MapOrderEntries(order.Entries),
                    Id = order.Id,
                    IsClosed = order.IsClosed,
                    IsTaxExempt = order.IsTaxExempt,
                    Name = order.Name,
                    Number = order.Number,
                    Payments = MapOrderPayments(order.Payments),
                    Promotions = MapOrderPromotions(order.Promotions),
                    Subtotal = order.SubTotal,
                    Surcharges = MapOrderSurcharges(order.Surcharges),
                    Tax = order.Tax,
                    Total = order.Total,
                    CustomerId = order.CustomerId,
                    DestinationId = order.DestinationId,
                    IsSent = order.IsSent,
                    LaneId = order.LaneId,
                    Rounding = order.Rounding,
                    SectionId = order.SectionId,
                    DigitalServiceFeeSurchargeId = order.DigitalServiceFeeSurchargeId
                };
            }
            catch (Exception ex)
            {
                // The null-conditional keeps logging from failing when the order itself was null;
                // the id then renders as an empty string in the message.
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrder)} - Mapping order for CheckPlease Contactless Payment OrderId : {order?.Id}");
            }
            // Reached only after a logged failure, so a null return is the caller's sole sign that
            // mapping failed.
            return null;
        }

        #region Mapping methods for properties

        /// <summary>
        /// Mapping logic from order item promotions to Check ordered promotions
        /// </summary>
        /// <param name="promotions"></param>
        /// <returns></returns>
        private List<CheckItemPromotion> MapOrderItemPromotions(List<ContactlessOrderItemPromotion> promotions)
        {
            // Left null until the input is checked, which gives the helper pattern used
            // throughout: null in, null out; empty in, empty out.
            List<CheckItemPromotion> checkitempromotions = null;
            try
            {
                if (promotions == null)
                {
                    return null;
                }
                checkitempromotions = new List<CheckItemPromotion>();
                foreach (var promotion in promotions)
                {
                    // One CheckItemPromotion per input in the same order; OrderPromotionId is
                    // copied as it stands and is not checked against the order-level promotions.
                    checkitempromotions.Add(
                        new CheckItemPromotion
                        {
                            Amount = promotion.Amount,
                            Id = promotion.Id,
                            OrderPromotionId = promotion.OrderPromotionId
                        }
                    );
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderItemPromotions)} - Mapping Item promotions for CheckPlease Contactless Payment");
                // Rethrown after logging, so the same exception is logged again by MapOrder, which
                // then discards the whole Check.
                throw;
            }
            return checkitempromotions;
        }

        /// <summary>
        /// Mapping logic from order promotions to Check ordered promotions
        /// </summary>
        /// <param name="promotions"></param>
        /// <returns></returns>
        private List<CheckPromotion> MapOrderPromotions(List<ContactlessOrderPromotion> promotions)
        {
            // Same null-in, null-out contract as the item promotion helper, applied to promotions
            // on the order as a whole.
            List<CheckPromotion> checkorderpromotions = null;
            try
            {
                if (promotions == null)
                {
                    return null;
                }
                checkorderpromotions = new List<CheckPromotion>();
                foreach (var promotion in promotions)
                {
                    // Six fields are copied one-to-one, including Code and the IsSystemApplied
                    // flag, keeping input order.
                    checkorderpromotions.Add(
                        new CheckPromotion
                        {
                            Amount = promotion.Amount,
                            Code = promotion.Code,
                            Id = promotion.Id,
                            IsSystemApplied = promotion.IsSystemApplied,
                            Name = promotion.Name,
                            PromotionId = promotion.PromotionId
                        }
                    );
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderPromotions)} - Mapping Order promotions for CheckPlease Contactless Payment");
                // The rethrow lets MapOrder's catch decide the outcome: the entire order maps to
                // null, not just its promotions.
                throw;
            }
            return checkorderpromotions;
        }

        /// <summary>
        /// Mapping logic from order discounts to Check ordered discounts
        /// </summary>
        /// <param name="discounts"></param>
        /// <returns></returns>
        private List<CheckDiscount> MapOrderDiscounts(List<ContactlessOrderDiscount> discounts)
        {
            // Null input yields null output, leaving Check.Discounts unset instead of empty.
            List<CheckDiscount> checkorderdiscounts = null;
            try
            {
                if (discounts == null)
                {
                    return null;
                }
                // Created before the loop, so an empty input returns an empty list rather than
                // null.
                checkorderdiscounts = new List<CheckDiscount>();
                foreach (var discount in discounts)
                {
                    // Fields are copied one-to-one, LoyaltyRewardId included; duplicates in the
                    // input are kept, since nothing here compares ids.
                    checkorderdiscounts.Add(
                        new CheckDiscount
                        {
                            Amount = discount.Amount,
                            DiscountId = discount.DiscountId,
                            Id = discount.Id,
                            LoyaltyRewardId = discount.LoyaltyRewardId,
                            Name = discount.Name
                        }
                    );
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderDiscounts)} - Mapping Order Discount for CheckPlease Contactless Payment");
                throw;
            }
            return checkorderdiscounts;
        }

        /// <summary>
        /// Mapping logic from order donations to Check ordered donations
        /// </summary>
        /// <param name="donations"></param>
        /// <returns></returns>
        private List<CheckDonation> MapOrderDonations(List<ContactlessOrderDonation> donations)
        {
            // Order-level donations only; item-level ones go through MapOrderItemDonations, called
            // per entry from MapOrderEntries.
            List<CheckDonation> checkorderdonations = null;
            try
            {
                if (donations == null)
                {
                    return null;
                }
                checkorderdonations = new List<CheckDonation>();
                foreach (var donation in donations)
                {
                    // Each donation keeps its CharityId and IsSystemApplied flag unchanged, one
                    // output per input in input order.
                    checkorderdonations.Add(
                        new CheckDonation
                        {
                            Id = donation.Id,
                            Amount = donation.Amount,
                            IsSystemApplied = donation.IsSystemApplied,
                            CharityId = donation.CharityId,
                            Name = donation.Name
                        }
                    );
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderDonations)} - Mapping Order Donations for CheckPlease Contactless Payment");
                throw;
            }
            return checkorderdonations;
        }

        /// <summary>
        /// Mapping logic from order item donations to Check ordered item donations
        /// </summary>
        /// <param name="donations"></param>
        /// <returns></returns>
        private List<CheckItemDonation> MapOrderItemDonations(List<ContactlessOrderItemDonation> donations)
        {
            // Called once per entry, so its result belongs to a single CheckItem and is never
            // shared across entries.
            List<CheckItemDonation> checkorderitemdonations = null;
            try
            {
                if (donations == null)
                {
                    return null;
                }
                checkorderitemdonations = new List<CheckItemDonation>();
                foreach (var donation in donations)
                {
                    // OrderDonationId and OrderItemId are copied as given, with no check that they
                    // match an order donation or the entry being mapped.
                    checkorderitemdonations.Add(
                        new CheckItemDonation
                        {
                            Amount = donation.Amount,
                            CharityId = donation.CharityId,
                            Id = donation.Id,
                            OrderDonationId = donation.OrderDonationId,
                            OrderItemId = donation.OrderItemId
                        }
                    );
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderItemDonations)} - Mapping Order Item Donations for CheckPlease Contactless Payment");
                // A failure here also passes through MapOrderEntries' catch, so one exception is
                // logged at three levels before MapOrder returns null.
                throw;
            }
            return checkorderitemdonations;
        }

        /// <summary>
        /// Mapping logic from order items to Check ordered items
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private List<CheckItem> MapOrderEntries(List<ContactlessOrderItem> items)
        {
            // Holds only top-level entries; combo components are stored inside their parent's
            // ComboItems list rather than here.
            List<CheckItem> orderItems = null;
            try
            {
                if (items == null)
                {
                    return null;
                }
                orderItems = new List<CheckItem>();

                // Input order matters: a component can attach only to a parent that appeared, and
                // was added, earlier in the list.
                foreach (var item in items)
                {
                    // Nested lists are mapped before the combo check, so a component moved under
                    // its parent still carries its own taxes, modifiers, discounts and promotions.
                    var orderItem = new CheckItem()
                    {
                        Id = item.Id,
                        Description = item.Description,
                        Discounts = MapOrderItemDiscounts(item.Discounts),
                        Donations = MapOrderItemDonations(item.Donations),
                        ItemId = item.ItemId,
                        Note = item.Note,
                        Price = item.Price,
                        CompositeOrderItemId = item.CompositeOrderItemId,
                        ComponentId = item.ComponentId,
                        Denominator = item.Denominator,
                        DestinationId = item.DestinationId,
                        Promotions = MapOrderItemPromotions(item.Promotions),
                        SplitItemId = item.SplitItemId,
                        Taxes = MapOrderItemTaxes(item.Taxes),
                        Modifiers = MapOrderItemModifiers(item.Modifiers)
                    };

                    // A positive CompositeOrderItemId marks a combo component. For input [A Id=10,
                    // B Id=11 CompositeOrderItemId=10], A is added to the result, then B is
                    // appended to A.ComboItems, so the returned list has one entry holding B.
                    if (orderItem.CompositeOrderItemId > 0)
                    {
                        // Identify Combo Item
                        var comboItem = orderItems
                            .Where(c => c.Id.Equals(orderItem.CompositeOrderItemId))
                            .FirstOrDefault();

                        // Only top-level entries already in the list are searched, and
                        // FirstOrDefault takes the first match when ids repeat. A component whose
                        // parent comes later, is itself a component, or is absent is not added
                        // anywhere in the result.
                        if (comboItem != null)
                        {
                            if (comboItem.ComboItems == null)
                            {
                                // ComboItems is assigned only when a first component arrives; the
                                // initializer above never sets it.
                                comboItem.ComboItems = new List<CheckItem>();
                            }
                            comboItem.ComboItems.Add(orderItem);
                        }
                    }
                    else
                    {
                        // Zero or negative CompositeOrderItemId means a top-level entry, added in
                        // input order.
                        orderItems.Add(orderItem);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderEntries)} - Mapping Order Entries for CheckPlease Contactless Payment");
                throw;
            }
            // The count here can be smaller than the input count, since components live under
            // their parents.
            return orderItems;
        }

        /// <summary>
        /// Mapping logic from order items modifiers to Check ordered items modifiers
        /// </summary>
        /// <param name="modifiers"></param>
        /// <returns></returns>
        private List<CheckItemModifier> MapOrderItemModifiers(List<ContactlessOrderItemModifier> modifiers)
        {
            // Called per entry; a null Modifiers list on the entry maps to null, not to an empty
            // list.
            List<CheckItemModifier> itemmodifiers = null;
            try
            {
                if (modifiers == null)
                {
                    return null;
                }
                itemmodifiers = new List<CheckItemModifier>();
                foreach (var modifier in modifiers)
                {
                    // Modifier taxes reuse MapOrderItemTaxes, so they produce the same
                    // CheckItemTax shape as taxes on the entry itself.
                    itemmodifiers.Add(new CheckItemModifier
                    {
                        Id = modifier.Id,
                        Description = modifier.Description,
                        ItemId = modifier.ItemId,
                        ModifierCodeId = modifier.ModifierCodeId,
                        ModifierGroupId = modifier.ModifierGroupId,
                        Price = modifier.Price,
                        Taxes = MapOrderItemTaxes(modifier.Taxes)
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderItemModifiers)} - Mapping Order Items Modifiers for CheckPlease Contactless Payment");
                throw;
            }
            return itemmodifiers;
        }

        /// <summary>
        /// Mapping logic from order items discounts to Check ordered items discounts
        /// </summary>
        /// <param name="discounts"></param>
        /// <returns></returns>
        private List<CheckItemDiscount> MapOrderItemDiscounts(List<ContactlessOrderItemDiscount> discounts)
        {
            // Item-level discounts; OrderDiscountId links each to an order discount but is copied
            // without any lookup.
            List<CheckItemDiscount> itemdiscounts = null;
            try
            {
                if (discounts == null)
                {
                    return null;
                }
                itemdiscounts = new List<CheckItemDiscount>();
                foreach (var discount in discounts)
                {
                    // Only amount, id and the order discount link are carried; one output per
                    // input, same order.
                    itemdiscounts.Add(new CheckItemDiscount
                    {
                        Amount = discount.Amount,
                        Id = discount.Id,
                        OrderDiscountId = discount.OrderDiscountId
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderItemDiscounts)} - Mapping Order Items Discount for CheckPlease Contactless Payment");
                // Item discount failures are logged here, in MapOrderEntries and in MapOrder, and
                // then the order maps to null.
                throw;
            }
            return itemdiscounts;
        }

        /// <summary>
        /// Mapping logic from order items taxes to Check ordered items taxes
        /// </summary>
        /// <param name="taxes"></param>
        /// <returns></returns>
        private List<CheckItemTax> MapOrderItemTaxes(List<ContactlessOrderItemTax> taxes)
        {
            // Shared by entries and modifiers; each call builds a fresh list, so the two never
            // share an instance.
            List<CheckItemTax> itemtaxes = null;
            try
            {
                if (taxes == null)
                {
                    return null;
                }
                itemtaxes = new List<CheckItemTax>();
                foreach (var tax in taxes)
                {
                    // TaxId, Id and Amount are copied unchanged; no totals are computed here.
                    itemtaxes.Add(new CheckItemTax
                    {
                        TaxId = tax.TaxId,
                        Id = tax.Id,
                        Amount = tax.Amount
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderItemTaxes)} - Mapping Order Items Taxes for CheckPlease Contactless Payment");
                // Because both entries and modifiers call this, a failure on a modifier tax is
                // logged four times: here, in the modifier helper, in MapOrderEntries and in
                // MapOrder.
                throw;
            }
            return itemtaxes;
        }

        /// <summary>
        /// Mapping logic from order payments to Check ordered payments
        /// </summary>
        /// <param name="payments"></param>
        /// <returns></returns>
        private List<CheckPayment> MapOrderPayments(List<ContactlessOrderPayment> payments)
        {
            // Payments already recorded on the order, mapped one-to-one under the same null-in,
            // null-out rule.
            List<CheckPayment> orderpayments = null;
            try
            {
                if (payments == null)
                {
                    return null;
                }
                orderpayments = new List<CheckPayment>();
                foreach (var payment in payments)
                {
                    // AdditionalData is passed through unchanged; TipAmount stays separate from
                    // Amount and is not added to it.
                    orderpayments.Add(new CheckPayment
                    {
                        AdditionalData = payment.AdditionalData,
                        Amount = payment.Amount,
                        BusinessDate = payment.BusinessDate,
                        Id = payment.Id,
                        TenderId = payment.TenderId,
                        TipAmount = payment.TipAmount
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderPayments)} - Mapping Order Payments for CheckPlease Contactless Payment");
                throw;
            }
            return orderpayments;
        }

        /// <summary>
        /// Mapping logic from order surcharges to Check ordered surcharges
        /// </summary>
        /// <param name="surcharges"></param>
        /// <returns></returns>
        private List<CheckSurcharge> MapOrderSurcharges(List<ContactlessOrderSurcharge> surcharges)
        {
            // Order surcharges; each may carry its own tax list, mapped by MapOrderSurchargeTaxes.
            List<CheckSurcharge> ordersurcharges = null;
            try
            {
                if (surcharges == null)
                {
                    return null;
                }
                ordersurcharges = new List<CheckSurcharge>();
                foreach (var surcharge in surcharges)
                {
                    // Surcharge taxes use a separate helper because they map to CheckSurchargeTax,
                    // a different type from item taxes.
                    ordersurcharges.Add(new CheckSurcharge
                    {
                        Id = surcharge.Id,
                        SurchargeId = surcharge.SurchargeId,
                        Name = surcharge.Name,
                        IsSystemApplied = surcharge.IsSystemApplied,
                        Amount = surcharge.Amount,
                        Taxes = MapOrderSurchargeTaxes(surcharge.Taxes)
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderSurcharges)} - Mapping Order Surcharges for CheckPlease Contactless Payment");
                // The rethrow also covers failures from the nested surcharge tax helper, which
                // logs them first.
                throw;
            }
            return ordersurcharges;
        }

        /// <summary>
        /// Mapping logic from order surcharge taxes to Check ordered surcharge taxes
        /// </summary>
        /// <param name="surchargeTaxes"></param>
        /// <returns></returns>
        private List<CheckSurchargeTax> MapOrderSurchargeTaxes(List<ContactlessOrderSurchargeTax> surchargeTaxes)
        {
            // Reached only through MapOrderSurcharges, once per surcharge.
            List<CheckSurchargeTax> surchargetaxes = null;
            try
            {
                if (surchargeTaxes == null)
                {
                    return null;
                }
                surchargetaxes = new List<CheckSurchargeTax>();
                foreach (var tax in surchargeTaxes)
                {
                    // Id, TaxId and Amount are copied unchanged, one output per input in input
                    // order.
                    surchargetaxes.Add(new CheckSurchargeTax
                    {
                        Id = tax.Id,
                        TaxId = tax.TaxId,
                        Amount = tax.Amount
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ContactlessProviders.ContactlessPrefix}-{nameof(MapOrderSurchargeTaxes)} - Mapping Order Surcharge Taxes for CheckPlease Contactless Payment");
                throw;
            }
            return surchargetaxes;
        }

        #endregion
    }
}
