/*
 * Converts a POS order and its payments into contactless-payment models, omitting every entry
 * flagged Deleted at each level. MapOrder is the entry point: it copies the order's scalar fields
 * and hands each collection to a private mapper, and some of those mappers call further mappers
 * for nested taxes, discounts, donations, promotions and modifiers. Each private mapper returns
 * null for a null source, logs and rethrows on error, so one failing nested entry aborts the whole
 * order and MapOrder returns null. MapPayment maps a single payment on its own and returns null on
 * error. MapDigitalServiceFee runs on an already mapped order and pulls one surcharge out of its
 * Surcharges list into a dedicated id field.
 */
using Microsoft.Extensions.Logging;
using Payment.Common.Resource;
using Payment.Contactless.Core.Models;
using Pos.Ordering;
using Pos.State;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;
using System.Linq;
using ContactlessModels = Payment.Contactless.Core.Models;
using PosOrdering = Pos.State.Ordering;

namespace Payment.Common.Services.ContactlessPayment.Mapping
{
    /// <summary>
    /// Contactless Order Mapping
    /// </summary>
    public class ContactlessOrderMapping : IContactlessOrderMapping
    {        
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Category logger used by every mapper; the constructor's null check on the factory
        /// ensures it is always assigned before any mapping runs.
        /// </summary>
        private readonly ILogger<ContactlessOrderMapping> _logger;
        # region Properties     
        /// <summary>
        /// Reads the static PosWindowsClient.ClientInterface on every access rather than caching
        /// it, so MapOrder sees whatever client state is current at call time.
        /// </summary>
        private Pos.Windows.ClientInterface ClientInterface => Pos.Windows.PosWindowsClient.ClientInterface;        
        # endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactlessOrderMapping"/> class.
        /// </summary>
        /// <param name="loggerFactory"></param>
        public ContactlessOrderMapping(ILoggerFactory loggerFactory)
        {
            // Fails fast on a null factory, so the CreateLogger call below never runs against null
            // and _logger is never null afterwards.
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<ContactlessOrderMapping>();
        }

        /// <summary>
        /// Map Payment to OrderPayment of Contactless
        /// </summary>
        /// <param name="payment"></param>
        /// <returns></returns>
        public OrderPayment MapPayment(IPayment payment)
        {
            // Stays null when the payment is deleted or any step throws, so callers must handle a
            // null result.
            OrderPayment orderPayment = null;
            try
            {
                // A null payment throws NullReferenceException on this read, which the catch below
                // logs, and the method then returns null.
                if (payment.Deleted)
                {
                    return null;
                }
                // Builds the same shape as each element of MapOrderPayments; Type is the enum
                // member's name via ToString, and AdditionalData is null when the payment has no
                // name/value pairs.
                orderPayment = new OrderPayment
                {
                    AdditionalData = MapPaymentAdditonalData(payment.AdditionalData),
                    Amount = payment.Amount,
                    BusinessDate = payment.BusinessDate,
                    Id = payment.Id,
                    TenderId = payment.TenderId,
                    TipAmount = payment.TipAmount,
                    Type = payment.Type.ToString()
                };
            }
            catch (Exception ex)
            {
                // Logged but not rethrown, unlike the private mappers, so an error here (including
                // a duplicate additional-data name) yields null instead of an exception.
                _logger.LogError(ex, $"Contactless-MapPayment - Mapping Order Payment for Contactless Payment");
            }
            return orderPayment;
        }

        /// <summary>
        /// Map Order to  Contactless Order 
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public ContactlessOrder MapOrder(Order order)
        {
            // Exceptions rethrown by any nested mapper end up in the catches below, so the caller
            // gets either a fully mapped order or null, never a partial one.
            try
            {
                // A null order is thrown into this method's own ArgumentNullException handler,
                // which logs without touching order; the general handler below could not safely
                // read order.Id in that case.
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }

                // BusinessDate comes from the shared ClientInterface, not from the order.
                // Collections whose source is null stay null, and collections whose entries are
                // all deleted become empty lists, so item counts may be smaller than in the source
                // order.
                return new ContactlessOrder
                {
                    Balance = order.Balance,
                    BusinessDate = ClientInterface.BusinessDate,
                    CreatedTime = order.OpenTime,
                    Discounts = MapOrderDiscounts(order.Discounts),
                    Donations = MapOrderDonations(order.Donations),
                    Entries = MapOrderEntries(order.Entries),
                    Id = order.Id,
                    IsClosed = order.Closed,
                    IsTaxExempt = order.TaxExempt,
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
                    IsSent = order.Sent,
                    LaneId = order.LaneId,
                    Rounding = order.Rounding,
                    SectionId = order.SectionId,
                    IsFutureOrder = order.IsFutureOrder,
                    IsNewOrder = order.IsNewOrder,
                    Refund = order.Refund
                };
            }
            catch (ArgumentNullException ex)
            {
                // Also reached by an ArgumentNullException from nested mapping, such as a null
                // additional-data name in ToDictionary, so this message does not always mean the
                // order itself was null.
                _logger.LogError(ex, $"Contactless-MapOrder - Mapping order for Contactless Payment");
            }
            catch (Exception ex)
            {
                // order is known to be non-null here, because a null order is raised as
                // ArgumentNullException and caught by the handler above, so reading order.Id is
                // safe at this point.
                _logger.LogError(ex, $"{"Contactless"}-{"MapOrder"} - Mapping order for Contactless Payment OrderId : {order.Id}");
            }

            // Reached only after one of the handlers above has logged an exception.
            return null;
        }

        /// <summary>
        /// Map Digital Service Fee to Contactless Order
        /// </summary>
        /// <param name="order"></param>
        /// <param name="digitalServiceFee"></param>
        public void MapDigitalServiceFee(ContactlessOrder order, Pos.Surcharge digitalServiceFee)
        {
            // Mutates the passed order in place and returns nothing; it expects an order already
            // produced by MapOrder, whose Surcharges list holds the fee as an ordinary surcharge.
            try
            {                
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }
                // A missing, zero or negative, or deleted fee leaves the order untouched,
                // including DigitalServiceFeeSurchargeId.
                if (digitalServiceFee == null || digitalServiceFee.Amount <= 0 || digitalServiceFee.IsDeleted)
                {
                    return;
                }
                // Matches each mapped surcharge's SurchargeId against the fee's Id; the
                // null-conditional and "== true" make a null Surcharges list skip removal instead
                // of throwing.
                if (order.Surcharges?.Any(surcharge => surcharge.SurchargeId == digitalServiceFee.Id) == true)
                {
                    // Removes every matching surcharge so the fee is reported only through the id
                    // field below. Example: SurchargeIds [7, 9] with fee Id 7 and Amount 1.50
                    // leave Surcharges [9] and set DigitalServiceFeeSurchargeId to 7.
                    order.Surcharges.RemoveAll(s => s.SurchargeId == digitalServiceFee.Id);
                }

                // Set even when no surcharge matched, so the id can be present without a
                // corresponding Surcharges entry.
                order.DigitalServiceFeeSurchargeId = digitalServiceFee.Id;
            }
            catch (ArgumentNullException ex)
            {
                _logger.LogError(ex, $"Contactless-MapDigitalServiceFee - Mapping digital surcharge for Contactless Payment");
            }
            catch (Exception ex)
            { 
                // Errors are logged, not rethrown; order is non-null here because the null case is
                // caught by the handler above.
                _logger.LogError(ex, $"{"Contactless"}-{"MapDigitalServiceFee"} - Mapping digital surcharge for Contactless Payment OrderId : {order.Id}");
            }

        }

        /// <summary>
        /// Map Order Item Promotion
        /// </summary>
        /// <param name="promotions"></param>
        /// <returns> Contactless Order Item Promotions </returns>
        private List<ContactlessModels.OrderItemPromotion> MapOrderItemPromotions(OrderItemPromotions promotions)
        {
            // A null source yields null, while a source whose promotions are all deleted yields an
            // empty list; the mapped model keeps that distinction.
            List<ContactlessModels.OrderItemPromotion> orderItemPromotions = null;
            try
            {
                if (promotions == null)
                {
                    return null;
                }
                orderItemPromotions = new List<ContactlessModels.OrderItemPromotion>();
                foreach (var promotion in promotions)
                {
                    if (promotion.Deleted)
                    {
                        continue;
                    }
                    orderItemPromotions.Add(new ContactlessModels.OrderItemPromotion
                    {
                        Amount = promotion.Amount,
                        Id = promotion.Id,
                        OrderPromotionId = promotion.OrderPromotionId
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderItemPromotions - Mapping Item promotions for Contactless Payment");
                // Rethrown so that MapOrder, through MapOrderEntries, drops the whole order rather
                // than sending an item with missing promotions.
                throw;
            }
            return orderItemPromotions;
        }

        /// <summary>
        /// Map Raw Order promotions to contactless order promotions
        /// </summary>
        /// <param name="promotions"></param>
        /// <returns>Map Contactless Order Promotion</returns>
        private List<ContactlessModels.OrderPromotion> MapOrderPromotions(List<PosOrdering.OrderPromotion> promotions)
        {
            // Maps order-level promotions, as opposed to the per-item promotion links mapped by
            // MapOrderItemPromotions.
            List<ContactlessModels.OrderPromotion> orderPromotions = null;
            try
            {
                if (promotions == null)
                {
                    return null;
                }
                orderPromotions = new List<ContactlessModels.OrderPromotion>();
                foreach (var promotion in promotions)
                {
                    // Deleted promotions are dropped entirely, so they contribute nothing to the
                    // mapped order's Promotions.
                    if (promotion.Deleted)
                    {
                        continue;
                    }
                    orderPromotions.Add(new ContactlessModels.OrderPromotion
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
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderPromotions - Mapping Order promotions for Contactless Payment");
                throw;
            }
            return orderPromotions;
        }

        /// <summary>
        /// Map Raw Order discounts to contactless order discounts
        /// </summary>
        /// <param name="discounts">Raw Order Discounts to map</param>
        /// <returns>Map Contactless Order discounts</returns>
        private List<ContactlessModels.OrderDiscount> MapOrderDiscounts(List<PosOrdering.OrderDiscount> discounts)
        {
            // Maps order-level discounts; per-item discount entries referencing them are mapped
            // separately by MapOrderItemDiscounts.
            List<ContactlessModels.OrderDiscount> orderDiscounts = null;
            try
            {
                if (discounts == null)
                {
                    return null;
                }
                orderDiscounts = new List<ContactlessModels.OrderDiscount>();
                foreach (var discount in discounts)
                {
                    if (discount.Deleted)
                    {
                        continue;
                    }
                    orderDiscounts.Add(new ContactlessModels.OrderDiscount
                    {
                        Amount = discount.Amount,
                        DiscountId = discount.DiscountId,
                        Id = discount.Id,
                        LoyaltyRewardId = discount.LoyaltyAwardId,
                        Name = discount.Name
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderDiscounts - Mapping Order Discount for Contactless Payment");
                // Rethrown so the failure reaches MapOrder, which then logs it again with the
                // order id and returns null.
                throw;
            }
            return orderDiscounts;
        }

        /// <summary>
        /// Map Raw Order donations to contactless order donations
        /// </summary>
        /// <param name="donations">Raw Order Donations to map</param>
        /// <returns>Map Contactless Order Donations</returns>
        private List<ContactlessModels.OrderDonation> MapOrderDonations(List<PosOrdering.OrderDonation> donations)
        {
            // Maps order-level donations; the per-item entries that refer to them through
            // OrderDonationId are mapped by MapOrderItemDonations.
            List<ContactlessModels.OrderDonation> orderDonations = null;
            try
            {
                if (donations == null)
                {
                    return null;
                }
                orderDonations = new List<ContactlessModels.OrderDonation>();
                foreach (var donation in donations)
                {
                    if (donation.Deleted)
                    {
                        continue;
                    }
                    orderDonations.Add(new ContactlessModels.OrderDonation
                    {
                        Id = donation.Id,
                        Amount = donation.Amount,
                        IsSystemApplied = donation.IsSystemApplied,
                        CharityId = donation.CharityId,
                        Name = donation.Name
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderDonations - Mapping Order Donation for Contactless Payment");
                throw;
            }
            return orderDonations;
        }


        /// <summary>
        /// Map Raw Order Items donations to contactless order items donations
        /// </summary>
        /// <param name="donations">Raw Order Item Donations to map</param>
        /// <returns>Map Contactless Order Items Donations</returns>
        private List<ContactlessModels.OrderItemDonation> MapOrderItemDonations(OrderItemDonations donations)
        {
            // Called once per surviving order entry from MapOrderEntries; a null Donations
            // collection on an entry leaves that item's Donations null.
            List<ContactlessModels.OrderItemDonation> orderItemDonations = null;
            try
            {
                if (donations == null)
                {
                    return null;
                }
                orderItemDonations = new List<ContactlessModels.OrderItemDonation>();
                foreach (var donation in donations)
                {
                    if (donation.Deleted)
                    {
                        continue;
                    }
                    orderItemDonations.Add(new ContactlessModels.OrderItemDonation
                    {
                        Amount = donation.Amount,
                        CharityId = donation.CharityId,
                        Id = donation.Id,
                        OrderDonationId = donation.OrderDonationId,
                        OrderItemId = donation.OrderItemId
                    });

                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderItemDonations - Mapping Order Item Donations for Contactless Payment");
                throw;
            }
            return orderItemDonations;
        }

        /// <summary>
        /// Map Raw Order entries to contactless order entries
        /// </summary>
        /// <param name="entries">Raw Order Entries to map</param>
        /// <returns>Converted List of Contactless Order Items</returns>
        private List<ContactlessModels.OrderItem> MapOrderEntries(OrderEntries entries)
        {
            // Builds the item tree: top-level entries go into this list and combo components are
            // attached to their parent's ComboItems.
            List<ContactlessModels.OrderItem> orderItems = null;
            try
            {
                // A null collection or a null Items list both yield null rather than an empty
                // list.
                if (entries == null || entries.Items == null)
                {
                    return null;
                }
                orderItems = new List<ContactlessModels.OrderItem>();
                foreach (var entry in entries.Items)
                {
                    // Both deleted and voided entries are skipped, unlike the other mappers, which
                    // only check Deleted.
                    if (entry.Deleted || entry.Voided)
                    {
                        continue;
                    }
                    // Denominator and SplitItemId are explicitly cast to int, and each entry's
                    // nested collections run through their own mappers, any of which can throw and
                    // abort the whole list.
                    var orderItem = new ContactlessModels.OrderItem
                    {
                        Id = entry.Id,
                        Description = entry.Description,
                        Discounts = MapOrderItemDiscounts(entry.Discounts),
                        Donations = MapOrderItemDonations(entry.Donations),
                        ItemId = entry.ItemId,
                        Note = entry.Note,
                        Price = entry.Price,
                        CompositeOrderItemId = entry.CompositeOrderItemId,
                        ComponentId = entry.CompositeComponentId,
                        Denominator = (int)entry.Denominator,
                        DestinationId = entry.DestinationId,
                        Promotions = MapOrderItemPromotions(entry.Promotions),
                        SplitItemId = (int)entry.SplitItemId,
                        Taxes = MapOrderItemTaxes(entry.Taxes),
                        Modifiers = MapOrderItemModifiers(entry.Modifiers)
                    };
                    
                    // A positive CompositeOrderItemId marks a combo component, which is nested
                    // under its parent instead of being listed at top level.
                    if(orderItem.CompositeOrderItemId > 0)
                    {
                        // Searches only top-level items mapped so far, so the parent must come
                        // earlier in Items. A component whose parent comes later, is skipped as
                        // deleted or voided, or is itself a component is silently dropped.
                        // Example: Items [A(Id 10, composite 0), B(Id 11, composite 10), C(Id 12,
                        // composite 0)] gives top-level [A, C], with A.ComboItems = [B].
                        var parentComboItem = orderItems.Where(c => c.Id.Equals(orderItem.CompositeOrderItemId)).FirstOrDefault();
                        if(parentComboItem != null)
                        {
                            // ComboItems is created lazily, so items without components keep a
                            // null ComboItems.
                            if(parentComboItem.ComboItems == null)
                            {
                                parentComboItem.ComboItems = new List<ContactlessModels.OrderItem>();                                
                            }
                            parentComboItem.ComboItems.Add(orderItem);
                        }
                    }
                    else
                    {
                        orderItems.Add(orderItem);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderEntries - Mapping Order Entries for Contactless Payment");
                throw;
            }
            return orderItems;
        }

        /// <summary>
        /// Map Order Item Modifers
        /// </summary>
        /// <param name="modifiers"></param>
        /// <returns> List of Order Item Modifiers </returns>
        private List<ContactlessModels.OrderItemModifier> MapOrderItemModifiers(OrderItemModifiers modifiers)
        {
            List<ContactlessModels.OrderItemModifier> orderItemModifiers = null;
            try
            {
                if (modifiers == null )
                {
                    return null;
                }
                orderItemModifiers = new List<ContactlessModels.OrderItemModifier>();
                // The explicit cast in the foreach converts each element to
                // PosOrdering.OrderItemModifier and throws InvalidCastException on a mismatch,
                // which is logged and rethrown below.
                foreach (PosOrdering.OrderItemModifier modifier in modifiers)
                {
                    if (modifier.Deleted)
                    {
                        continue;
                    }                 

                    // Modifier taxes go through the same MapOrderItemTaxes used for items, so
                    // deleted modifier taxes are skipped in the same way.
                    orderItemModifiers.Add(new ContactlessModels.OrderItemModifier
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
                _logger.LogError(ex, $"Contactless-MapOrderItemModifiers - Mapping Order Items Modifiers for Contactless Payment");
                throw;
            }
            return orderItemModifiers;
        }

        /// <summary>
        /// Map Order Item Discount
        /// </summary>
        /// <param name="discounts"></param>
        /// <returns> List of Order Discounts </returns>
        private List<ContactlessModels.OrderItemDiscount> MapOrderItemDiscounts(OrderItemDiscounts discounts)
        {
            List<ContactlessModels.OrderItemDiscount> orderItemDiscounts = null;
            try
            {
                if (discounts == null)
                {
                    return null;
                }
                orderItemDiscounts = new List<ContactlessModels.OrderItemDiscount>();
                // The cast selects the POS type explicitly because the contactless model has the
                // same simple name under the ContactlessModels alias.
                foreach (PosOrdering.OrderItemDiscount discount in discounts)
                {
                    if (discount.Deleted)
                    {
                        continue;
                    }

                    orderItemDiscounts.Add(new ContactlessModels.OrderItemDiscount
                    {
                        Amount = discount.Amount,
                        Id = discount.Id,                        
                        OrderDiscountId = discount.OrderDiscountId
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderItemDiscounts - Mapping Order Items Discount for Contactless Payment");
                throw;
            }
            return orderItemDiscounts;
        }

        /// <summary>
        /// Map Order item taxes 
        /// </summary>
        /// <param name="taxes"></param>
        /// <returns> List of Order Item Taxes </returns>
        private List<ContactlessModels.OrderItemTax> MapOrderItemTaxes(OrderItemTaxes taxes)
        {
            // Shared by MapOrderEntries and MapOrderItemModifiers; a null tax collection on either
            // yields null Taxes.
            List<ContactlessModels.OrderItemTax> orderItemTaxes = null;
            try
            {
                if (taxes == null)
                {
                    return null;
                }
                orderItemTaxes = new List<ContactlessModels.OrderItemTax>();
                foreach (PosOrdering.OrderItemTax taxe in taxes)
                {
                    // Deleted tax lines are skipped, so the mapped amounts can sum to less than
                    // the source's tax entries.
                    if (taxe.Deleted)
                    {
                        continue;
                    }

                    orderItemTaxes.Add(new ContactlessModels.OrderItemTax
                    {
                        TaxId = taxe.TaxId,
                        Id = taxe.Id,                        
                        Amount = taxe.Amount
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderItemTaxes - Mapping Order Items Taxes for Contactless Payment");
                throw;
            }
            return orderItemTaxes;
        }

        /// <summary>
        /// Map Order Payment 
        /// </summary>
        /// <param name="payments"></param>
        /// <returns> List of Order Payments </returns>
        private List<OrderPayment> MapOrderPayments(ICollection<IPayment> payments)
        {
            // Uses the same per-payment field mapping as MapPayment, but deleted payments are
            // skipped instead of returned as null, and errors are rethrown instead of swallowed.
            List<OrderPayment> orderPayments = null;
            try
            {
                if (payments == null)
                {
                    return null;
                }
                orderPayments = new List<OrderPayment>();
                foreach (IPayment payment in payments)
                {
                    if (payment.Deleted)
                    {
                        continue;
                    }

                    // Type is the enum member's name string; AdditionalData is null for payments
                    // without name/value pairs.
                    orderPayments.Add(new OrderPayment
                    {
                        AdditionalData = MapPaymentAdditonalData(payment.AdditionalData),
                        Amount = payment.Amount,
                        BusinessDate = payment.BusinessDate,
                        Id = payment.Id,
                        TenderId = payment.TenderId,
                        TipAmount = payment.TipAmount,
                        Type = payment.Type.ToString()
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderPayments - Mapping Order Payments for Contactless Payment");
                throw;
            }
            return orderPayments;
        }

        /// <summary>
        /// Map Order Surcharges
        /// </summary>
        /// <param name="surcharges"></param>
        /// <returns> List of Order Surcharges </returns>
        private List<ContactlessModels.OrderSurcharge> MapOrderSurcharges(ICollection<PosOrdering.OrderSurcharge> surcharges)
        {
            // The resulting list may later be reduced by MapDigitalServiceFee, which removes the
            // digital service fee surcharge from it.
            List<ContactlessModels.OrderSurcharge> orderSurcharges = null;
            try
            {
                if (surcharges == null)
                {
                    return null;
                }
                orderSurcharges = new List<ContactlessModels.OrderSurcharge>();
                foreach (PosOrdering.OrderSurcharge surcharge in surcharges)
                {
                    if (surcharge.Deleted)
                    {
                        continue;
                    }
                    // Each surcharge's taxes are mapped through MapOrderSurchargeTaxes, which
                    // skips deleted tax lines.
                    orderSurcharges.Add(new ContactlessModels.OrderSurcharge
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
                _logger.LogError(ex, $"Contactless-MapOrderSurcharges - Mapping Order Surcharges for Contactless Payment");
                throw;
            }
            return orderSurcharges;
        }

        /// <summary>
        /// Map Order Surcharge Taxes
        /// </summary>
        /// <param name="surchargeTaxes"></param>
        /// <returns> List of Order Surcharge Taxes </returns>
        private List<ContactlessModels.OrderSurchargeTax> MapOrderSurchargeTaxes(OrderSurchargeTaxes surchargeTaxes)
        {
            // A null tax collection on a surcharge yields null Taxes on the mapped surcharge, not
            // an empty list.
            List<ContactlessModels.OrderSurchargeTax> orderSurchargeTaxes = null;
            try
            {
                if (surchargeTaxes == null)
                {
                    return null;
                }
                orderSurchargeTaxes = new List<ContactlessModels.OrderSurchargeTax>();
                foreach (PosOrdering.OrderSurchargeTax surchargeTax in surchargeTaxes)
                {
                    if (surchargeTax.Deleted)
                    {
                        continue;
                    }
                    orderSurchargeTaxes.Add(new ContactlessModels.OrderSurchargeTax
                    {
                        Id = surchargeTax.Id,                        
                        TaxId = surchargeTax.TaxId,
                        Amount = surchargeTax.Amount
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderSurchargeTaxes - Mapping Order Surcharge Taxes for Contactless Payment");
                throw;
            }
            return orderSurchargeTaxes;
        }

        /// <summary>
        /// Converts payment name/value pairs to a dictionary; both null and empty input give null
        /// rather than an empty dictionary.
        /// </summary>
        private Dictionary<string, string> MapPaymentAdditonalData(Syrator.NameValuePairs nameValuePairs)
        {
            Dictionary<string, string> mappedDictionary = null;
            try
            {
                if (nameValuePairs == null || nameValuePairs.Count == 0)
                {
                    return null;
                }

                // ToDictionary throws ArgumentException when two pairs share a Name and
                // ArgumentNullException when a Name is null. Example: pairs ("a","1") and
                // ("a","2") fail, so MapPayment returns null and MapOrder returns null.
                mappedDictionary = nameValuePairs.ToDictionary(pair => pair.Name, pair => pair.Value);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapOrderSurchargeTaxes - Mapping Order Surcharge Taxes for Contactless Payment");
                // Rethrown to the caller, MapPayment or MapOrderPayments, which decides whether
                // the error is swallowed or propagated.
                throw;
            }
            return mappedDictionary;

        }
    }
}
