/*
 * Copies point-of-sale order and payment models into the provider's model types field by field. It
 * recurses into discounts, donations, promotions, payments, surcharges and items, and from items
 * into their modifiers and taxes. The two public entry points catch any exception, log it and
 * return null. Every private list mapper returns null for a null list and a new empty list for an
 * empty one. On failure each mapper logs and rethrows, so one bad nested element is logged at
 * every level it passes through and then turns the whole order into null. While entries are
 * mapped, composite items are reshaped from a flat list into a parent-child tree.
 */
using Payment.Contactless.Core.Models;
using Payment.Contactless.Providers.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Payment.Contactless.Core.Mapping
{
    public class ContactlessModelMapping : IContactlessModelMapping
    {
        #region Fields

        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<ContactlessModelMapping> _logger;

        #endregion Fields

        #region Ctor

        public ContactlessModelMapping(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = _loggerFactory.CreateLogger<ContactlessModelMapping>();
        }

        #endregion

        #region IContactlessModelMapping Methods

        /// <summary>
        /// Throwing ArgumentNullException inside the try turns a null payment into a logged error
        /// and a null result, which RemovePayment treats as nothing to remove. Only six fields are
        /// copied; for example Type, which the client writes to its log, is not carried over.
        /// </summary>
        public ContactlessOrderPayment MapPayment(OrderPayment payment)
        {
            ContactlessOrderPayment orderPayment = null;

            try
            {
                if (payment == null)
                {
                    throw new ArgumentNullException(nameof(payment));
                }

                orderPayment = new ContactlessOrderPayment
                {
                    AdditionalData = payment.AdditionalData,
                    Amount = payment.Amount,
                    BusinessDate = payment.BusinessDate,
                    Id = payment.Id,
                    TenderId = payment.TenderId,
                    TipAmount = payment.TipAmount
                };
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapPayment - Mapping Order Payment for Contactless Payment");
            }

            return orderPayment;
        }

        /// <summary>
        /// The null check throws inside the try, so a null order is logged with an empty id
        /// (order?.Id interpolates as nothing) and returns null, like any other failure.
        /// </summary>
        public ContactlessModel MapOrder(ContactlessOrder order)
        {
            try
            {
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }

                // Initializer expressions run top to bottom. If MapOrderEntries throws, for
                // example, payments, promotions and surcharges are never mapped, and the partly
                // built model is discarded.
                return new ContactlessModel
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
                    SubTotal = order.SubTotal,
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
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Contactless-MapOrder - Mapping order for ContactlessPlease Contactless Payment OrderId : {order?.Id}");
            }
            // Reached only through the catch, because the try either returns the model or throws.
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Item-level promotion shares; only the amount, the id and the order-level promotion id
        /// are copied. A null element in the list throws while its properties are read, and that
        /// exception is rethrown.
        /// </summary>
        private List<ContactlessOrderItemPromotion> MapOrderItemPromotions(List<OrderItemPromotion> promotions)
        {
            List<ContactlessOrderItemPromotion> orderItemPromotions = null;

            try
            {
                if (promotions == null)
                {
                    return null;
                }

                orderItemPromotions = new List<ContactlessOrderItemPromotion>();
                foreach (var itemPromotion in promotions)
                {
                    orderItemPromotions.Add(new ContactlessOrderItemPromotion
                    {
                        Amount = itemPromotion.Amount,
                        Id = itemPromotion.Id,
                        OrderPromotionId = itemPromotion.OrderPromotionId
                    });
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderItemPromotions - Mapping Item promotions for ContactlessPlease Contactless Payment");
                // Rethrowing lets MapOrderEntries and then MapOrder see the failure, so the same
                // exception appears in the log three times.
                throw;
            }

            return orderItemPromotions;
        }

        /// <summary>
        /// Order-level promotions, including whether each was system-applied. These are mapped
        /// independently of the item shares that reference them through OrderPromotionId.
        /// </summary>
        private List<ContactlessOrderPromotion> MapOrderPromotions(List<OrderPromotion> promotions)
        {
            List<ContactlessOrderPromotion> orderPromotions = null;

            try
            {
                if (promotions == null)
                {
                    return null;
                }

                orderPromotions = new List<ContactlessOrderPromotion>();
                foreach (var promotion in promotions)
                {
                    orderPromotions.Add(new ContactlessOrderPromotion
                    {
                        Amount = promotion.Amount,
                        Code = promotion.Code,
                        Id = promotion.Id,
                        IsSystemApplied = promotion.IsSystemApplied,
                        Name = promotion.Name,
                        PromotionId = promotion.PromotionId
                    });
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderPromotions - Mapping Order promotions for ContactlessPlease Contactless Payment");
                // Rethrown straight to MapOrder, which logs it again and returns null for the
                // order.
                throw;
            }

            return orderPromotions;
        }

        /// <summary>
        /// Order-level discounts. An empty input list produces an empty rather than null output, so
        /// the provider can tell "no discounts" from "not supplied".
        /// </summary>
        private List<ContactlessOrderDiscount> MapOrderDiscounts(List<OrderDiscount> discounts)
        {
            List<ContactlessOrderDiscount> orderDiscounts = null;

            try
            {
                if (discounts == null)
                {
                    return null;
                }

                orderDiscounts = new List<ContactlessOrderDiscount>();
                foreach (var discount in discounts)
                {
                    orderDiscounts.Add(new ContactlessOrderDiscount
                    {
                        Amount = discount.Amount,
                        DiscountId = discount.DiscountId,
                        Id = discount.Id,
                        LoyaltyRewardId = discount.LoyaltyRewardId,
                        Name = discount.Name
                    });
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderDiscounts - Mapping Order Discount for ContactlessPlease Contactless Payment");
                throw;
            }

            return orderDiscounts;
        }

        /// <summary>
        /// Order-level donations, copied with their charity and system-applied flag.
        /// </summary>
        private List<ContactlessOrderDonation> MapOrderDonations(List<OrderDonation> donations)
        {
            List<ContactlessOrderDonation> orderDonations = null;

            try
            {
                if (donations == null)
                {
                    return null;
                }

                orderDonations = new List<ContactlessOrderDonation>();
                foreach (var donation in donations)
                {
                    orderDonations.Add(new ContactlessOrderDonation
                    {
                        Id = donation.Id,
                        Amount = donation.Amount,
                        IsSystemApplied = donation.IsSystemApplied,
                        CharityId = donation.CharityId,
                        Name = donation.Name
                    });
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderDonations - Mapping Order Donations for ContactlessPlease Contactless Payment");
                throw;
            }

            return orderDonations;
        }

        /// <summary>
        /// Called once per item from MapOrderEntries. Each entry keeps links to its charity, its
        /// order-level donation and its owning order item.
        /// </summary>
        private List<ContactlessOrderItemDonation> MapOrderItemDonations(List<OrderItemDonation> Donations)
        {
            List<ContactlessOrderItemDonation> orderItemDonations = null;

            try
            {
                if (Donations == null)
                {
                    return null;
                }

                orderItemDonations = new List<ContactlessOrderItemDonation>();
                foreach (var donation in Donations)
                {
                    orderItemDonations.Add(new ContactlessOrderItemDonation
                    {
                        Amount = donation.Amount,
                        CharityId = donation.CharityId,
                        Id = donation.Id,
                        OrderDonationId = donation.OrderDonationId,
                        OrderItemId = donation.OrderItemId
                    });
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderItemDonations - Mapping Order Item Donations for ContactlessPlease Contactless Payment");
                throw;
            }

            return orderItemDonations;
        }

        /// <summary>
        /// Produces only top-level items; a component item is reachable only through its parent's
        /// ComboItems. Each item also maps its own discounts, donations, promotions, taxes and
        /// modifiers, so a failure in any of them aborts the whole entry list.
        /// </summary>
        private List<ContactlessOrderItem> MapOrderEntries(List<OrderItem> items)
        {
            List<ContactlessOrderItem> lstItems = null;

            try
            {
                if (items == null)
                {
                    return null;
                }

                lstItems = new List<ContactlessOrderItem>();

                foreach (var item in items)
                {
                    var orderItem = new ContactlessOrderItem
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

                    // Items with a positive CompositeOrderItemId are nested under their parent
                    // instead of being listed; zero or negative values count as top-level.
                    if (orderItem.CompositeOrderItemId > 0)
                    {
                        // Only top-level items already added are searched, so a parent must appear
                        // earlier in the input and must itself be top-level. Example: A (Id 10,
                        // composite 0), B (Id 11, composite 10) and C (Id 12, composite 11) give A
                        // at top level with B in A.ComboItems. C searches the top level for Id 11,
                        // finds nothing and is left out of the result.
                        var parentItem = lstItems.Where(c => c.Id.Equals(orderItem.CompositeOrderItemId)).FirstOrDefault();
                        if (parentItem != null)
                        {
                            // Created when the first child arrives; later siblings are appended to
                            // the same list.
                            if (parentItem.ComboItems == null)
                            {
                                parentItem.ComboItems = new List<ContactlessOrderItem>();
                            }

                            parentItem.ComboItems.Add(orderItem);
                        }
                    }
                    else
                    {
                        lstItems.Add(orderItem);
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderEntries - Mapping Order Entries for ContactlessPlease Contactless Payment");
                throw;
            }

            return lstItems;
        }

        /// <summary>
        /// Modifier taxes reuse MapOrderItemTaxes, so item and modifier taxes share one target type
        /// and one error message.
        /// </summary>
        private List<ContactlessOrderItemModifier> MapOrderItemModifiers(List<OrderItemModifier> modifiers)
        {
            List<ContactlessOrderItemModifier> lstItemModifiers = null;

            try
            {
                if (modifiers == null)
                {
                    return null;
                }

                lstItemModifiers = new List<ContactlessOrderItemModifier>();
                foreach (var modifier in modifiers)
                {
                    lstItemModifiers.Add(new ContactlessOrderItemModifier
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
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderItemModifiers - Mapping Order Items Modifiers for ContactlessPlease Contactless Payment");
                throw;
            }

            return lstItemModifiers;
        }

        /// <summary>
        /// Item shares of discounts, linked back to the order-level discount through
        /// OrderDiscountId.
        /// </summary>
        private List<ContactlessOrderItemDiscount> MapOrderItemDiscounts(List<OrderItemDiscount> discounts)
        {
            List<ContactlessOrderItemDiscount> lstItemDiscounts = null;

            try
            {
                if (discounts == null)
                {
                    return null;
                }

                lstItemDiscounts = new List<ContactlessOrderItemDiscount>();
                foreach (var discount in discounts)
                {
                    lstItemDiscounts.Add(new ContactlessOrderItemDiscount
                    {
                        Amount = discount.Amount,
                        Id = discount.Id,
                        OrderDiscountId = discount.OrderDiscountId
                    });
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderItemDiscounts - Mapping Order Items Discount for ContactlessPlease Contactless Payment");
                throw;
            }

            return lstItemDiscounts;
        }

        /// <summary>
        /// Shared by item and modifier mapping, so a failure logged here can come from either
        /// source.
        /// </summary>
        private List<ContactlessOrderItemTax> MapOrderItemTaxes(List<OrderItemTax> taxes)
        {
            List<ContactlessOrderItemTax> lstItemTaxes = null;

            try
            {
                if (taxes == null)
                {
                    return null;
                }

                lstItemTaxes = new List<ContactlessOrderItemTax>();
                foreach (var tax in taxes)
                {
                    lstItemTaxes.Add(new ContactlessOrderItemTax
                    {
                        TaxId = tax.TaxId,
                        Id = tax.Id,
                        Amount = tax.Amount
                    });
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderItemTaxes - Mapping Order Items Taxes for ContactlessPlease Contactless Payment");
                throw;
            }

            return lstItemTaxes;
        }

        /// <summary>
        /// Applies the same six-field copy as MapPayment to a whole list, but rethrows instead of
        /// returning null. A change to payment fields needs making in both places to keep order
        /// payments and single payments consistent.
        /// </summary>
        private List<ContactlessOrderPayment> MapOrderPayments(List<OrderPayment> payments)
        {
            List<ContactlessOrderPayment> orderPayments = null;

            try
            {
                if (payments == null)
                {
                    return null;
                }

                orderPayments = new List<ContactlessOrderPayment>();
                foreach (var payment in payments)
                {
                    orderPayments.Add(new ContactlessOrderPayment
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
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderPayments - Mapping Order Payments for ContactlessPlease Contactless Payment");
                throw;
            }

            return orderPayments;
        }

        /// <summary>
        /// Each surcharge carries its own tax list, mapped through MapOrderSurchargeTaxes rather
        /// than the item tax mapper.
        /// </summary>
        private List<ContactlessOrderSurcharge> MapOrderSurcharges(List<OrderSurcharge> surcharges)
        {
            List<ContactlessOrderSurcharge> orderSurcharges = null;

            try
            {
                if (surcharges == null)
                {
                    return null;
                }

                orderSurcharges = new List<ContactlessOrderSurcharge>();
                foreach (var surcharge in surcharges)
                {
                    orderSurcharges.Add(new ContactlessOrderSurcharge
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
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderSurcharges - Mapping Order Surcharges for ContactlessPlease Contactless Payment");
                throw;
            }

            return orderSurcharges;
        }

        /// <summary>
        /// Taxes on a single surcharge; only id, tax id and amount are copied.
        /// </summary>
        private List<ContactlessOrderSurchargeTax> MapOrderSurchargeTaxes(List<OrderSurchargeTax> surchargeTaxes)
        {
            List<ContactlessOrderSurchargeTax> orderTaxes = null;

            try
            {
                if (surchargeTaxes == null)
                {
                    return null;
                }

                orderTaxes = new List<ContactlessOrderSurchargeTax>();
                foreach (var tax in surchargeTaxes)
                {
                    orderTaxes.Add(new ContactlessOrderSurchargeTax
                    {
                        Id = tax.Id,
                        TaxId = tax.TaxId,
                        Amount = tax.Amount
                    });
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapOrderSurchargeTaxes - Mapping Order Surcharge Taxes for ContactlessPlease Contactless Payment");
                throw;
            }

            return orderTaxes;
        }

        #endregion
    }
}
