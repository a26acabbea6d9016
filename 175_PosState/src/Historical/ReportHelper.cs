/*
 * Turns live orders and parties into historical records for reporting.
 * ConvertPartyToHistoricalParty copies the party fields and passes each order through
 * ConvertOrderToHistoricalOrder. For each order it then runs the location's total calculation and
 * gathers credit card signatures into a separate list. ConvertOrderToHistoricalOrder copies order
 * fields, deposits, discounts, donations, entries, payments, promotions and surcharges, using
 * private helpers for nested modifiers, taxes and item promotions. Soft-deleted discounts,
 * donations, promotions, surcharges and gift cards are left out. Deleted order items are kept and
 * carry their Deleted flag instead. The class is static, holds no state, and writes only into the
 * objects it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Historical;
using Pos.State.Exceptions;
using Pos.State.Labor;
using Pos.State.Ordering;
using Pos.State.Validation;
using Pos.Utilities;

namespace Pos.State.Historical
{
    public static class ReportHelper
    {
        /// <summary>
        /// Builds a historical modifier from a live one, recording the tax-exclusive price and
        /// mapping ParentEntryId to ParentId. It calls itself for each child modifier, so the
        /// historical tree has the same shape as the live one. For example, a modifier with two
        /// children, one of which has a child of its own, yields three levels. Taxes and
        /// non-deleted promotions are added after the children.
        /// </summary>
        static HistoricalOrderItemModifier ConvertModifierToHistoricalOrderItemModifier(OrderItemModifier orderItemModifier)
        {
            var historicalMod = new HistoricalOrderItemModifier
            {
                Description = orderItemModifier.Description,
                Id = orderItemModifier.Id,
                IsExceptionModifier = orderItemModifier.IsExceptionModifier,
                IsTaxFree = orderItemModifier.IsTaxFree,
                ItemId = orderItemModifier.ItemId,
                ModifierCodeId = orderItemModifier.ModifierCodeId,
                ModifierGroupId = orderItemModifier.ModifierGroupId,
                ParentId = orderItemModifier.ParentEntryId,
                Price = orderItemModifier.TaxExclusivePrice,
            };

            foreach (var childMod in orderItemModifier.Modifiers)
            {
                var histChildMod = ConvertModifierToHistoricalOrderItemModifier(childMod);
                historicalMod.Modifiers.Add(histChildMod);
            }

            ConvertOrderItemTaxesToHistorical(orderItemModifier.Taxes, historicalMod.Taxes);
            ConvertOrderItemPromotionsToHistorical(orderItemModifier.Promotions, historicalMod.Promotions);

            return historicalMod;
        }

        /// <summary>
        /// Deleted promotions are dropped here, as in the item and gift card promotion loops in
        /// ConvertOrderToHistoricalOrder.
        /// </summary>
        static void ConvertOrderItemPromotionsToHistorical(OrderItemPromotions orderItemPromotions, HistoricalOrderItemPromotions historicalOrderItemPromotions)
        {
            // Appends to the target collection instead of replacing it, so any entries already
            // there stay in front of the converted ones.
            historicalOrderItemPromotions.AddRange(orderItemPromotions.Where(x => !x.Deleted).Select(x => new HistoricalOrderItemPromotion()
                {
                    Amount = x.Amount,
                    OrderItemPromotionId = x.Id,
                    OrderPromotionId = x.OrderPromotionId,
                }));
        }

        /// <summary>
        /// Copies every tax entry with no deleted filter, keeping the Inclusive flag so inclusive
        /// and exclusive tax amounts can still be told apart.
        /// </summary>
        static void ConvertOrderItemTaxesToHistorical(OrderItemTaxes taxes, HistoricalOrderItemTaxes historicalTaxes)
        {
            foreach (var tax in taxes)
            {
                var htax = new HistoricalOrderItemTax
                {
                    Amount = tax.Amount,
                    Inclusive = tax.Inclusive,
                    OrderItemTaxId = tax.Id,
                    TaxId = tax.TaxId,
                };

                historicalTaxes.Add(htax);
            }
        }

        /// <summary>
        /// Like the item tax copy, but surcharge taxes carry no Inclusive flag, so only the amount
        /// and the ids are recorded.
        /// </summary>
        static void ConvertOrderSurchargeTaxesToHistorical(OrderSurchargeTaxes taxes, HistoricalOrderSurchargeTaxes historicalTaxes)
        {
            foreach (var tax in taxes)
            {
                var htax = new HistoricalOrderSurchargeTax
                {
                    Amount = tax.Amount,
                    OrderSurchargeTaxId = tax.Id,
                    TaxId = tax.TaxId,
                };

                historicalTaxes.Add(htax);
            }
        }

        /// <summary>
        /// SubTotal and Tax are not copied from stored fields; they come from calling
        /// CalculateSubTotal and CalculateTax(true) on the order at conversion time. AdditionalData
        /// is wrapped in a new NameValuePairs, and a null stays null. Number is cast to short, and
        /// Person and Quantity below are cast to byte. Unless the build enables checked arithmetic,
        /// values outside those ranges wrap instead of throwing.
        /// </summary>
        public static HistoricalOrder ConvertOrderToHistoricalOrder(Guid locationId, DateTime businessDate, Order order)
        {
            var historicalOrder = new HistoricalOrder
            {
                AdditionalData = order.AdditionalData == null ? null : new Syrator.NameValuePairs(order.AdditionalData),
                Balance = order.Balance,
                BusinessDate = businessDate,
                ClosedByEmployeeId = order.ClosedByEmployeeId,
                Closed = order.Closed,
                CloseTime = order.CloseTime,
                CreatedTime = order.OpenTime,
                CustomerId = order.CustomerId,
                DestinationId = order.DestinationId,
                EmailAddress = order.EmailAddress,
                FirstSendTime = order.FirstSendTime,
                GrossSales = order.GrossSales,
                GuestCount = order.CoverCount,
                HasTaxFreeItems = order.HasTaxFreeItems,
                Id = order.Id,
                IsRefund = order.Refund,
                IsTaxExempt = order.TaxExempt,
                LaneId = order.LaneId,
                LastSendTime = order.LastSendTime,
                LocationId = locationId,
                MarketingCampaignIds = order.MarketingCampaignIds,
                ModifiedTime = order.ModifiedTime,
                Name = order.Name,
                Number = (short)order.Number,
                OwnerEmployeeId = order.OwnerId,
                PartyId = order.PartyId,
                RefundReasonId = order.RefundReasonId,
                Rounding = order.Rounding,
                SectionId = order.SectionId,
                ShiftId = order.ShiftId,
                Source = order.Source,
                SubTotal = order.CalculateSubTotal(),
                Tax = order.CalculateTax(true),
                TaxExemptId = order.TaxExemptId,
                TerminalId = order.TerminalId,
                TillNumber = order.TillNumber,
                Total = order.Total
            };

            // Future-order details are written only when present; otherwise the historical
            // FutureOrder is left unset.
            if (order.FutureOrder != null)
            {
                historicalOrder.FutureOrder = new HistoricalOrderFutureOrder()
                {
                    PickUpTime = order.FutureOrder.PickupTime,
                    Phone = order.FutureOrder.CustomerPhone,
                    Email = order.FutureOrder.CustomerEmail,
                    SendReminder = order.FutureOrder.SendReminderEmail,
                    CreatedBusinessDate = order.FutureOrder.CreatedBusinessDate,
                    CancelledTime = order.FutureOrder.CancelledTime,
                    ManualSend = order.FutureOrder.ManualSend
                };
            }

            // Every address field is read through Delivery.Address, so whenever Delivery is set,
            // its Address must be non-null too.
            if (order.Delivery != null)
            {
                historicalOrder.Delivery = new HistoricalOrderDelivery()
                {
                    Address1 = order.Delivery.Address.Address1,
                    Address2 = order.Delivery.Address.Address2,
                    AddressCoordinate = order.Delivery.AddressCoordinate,
                    AddressId = order.Delivery.AddressId,
                    City = order.Delivery.Address.City,
                    Country = order.Delivery.Address.Country,
                    State = order.Delivery.Address.State,
                    PostalCode = order.Delivery.Address.PostalCode,
                };
            }

            // Deposits are copied with no deleted filter. First() throws InvalidOperationException
            // when a deposit's payment has no details. Created time, till number and tip come from
            // that first detail only, even if the payment has more.
            foreach (OrderDeposit deposit in order.Deposits)
            {
                var pd = deposit.Payment.Details.First();
                var historicalDeposit = new HistoricalDeposit
                {
                    Amount = deposit.Amount,
                    AccountType = PaymentHelper.GetMerchantAccountType(deposit.Payment),
                    AuthCode = PaymentHelper.GetAuthCode(deposit.Payment),
                    BusinessDateAccepted = deposit.BusinessDateAccepted,
                    CardHolderName = PaymentHelper.GetCardHolderName(deposit.Payment),
                    CardNumber = PaymentHelper.GetCardNumberLast4(deposit.Payment),
                    CreatedTime = pd.PaymentTime,
                    CreditCardToken = deposit.CreditCardToken,
                    EmployeeId = deposit.EmployeeId,
                    OrderDepositId = deposit.Id,
                    OriginalOrderDepositId = deposit.OriginalOrderDepositId,
                    Payment = deposit.Payment.ToHistoricalPayment(),
                    PaymentId = deposit.Payment.Id,
                    State = StateToHistoricalConverter.GetOrderDepositState(deposit.State),
                    TenderId = deposit.TenderId,
                    TillNumber = pd.TillNumber,
                    TipAmount = pd.TipAmount
                };
                historicalOrder.Deposits.Add(historicalDeposit);
            }

            // Only order-level discounts are filtered by Deleted here; item-level discount links
            // further down are copied as they are.
            foreach (var discount in order.Discounts.Where(i => !i.Deleted))
            {
                var historicalDiscount = new HistoricalDiscount
                {
                    Amount = discount.Amount,
                    ApproverEmployeeId = discount.ApproverEmployeeId,
                    CustomerId = discount.CustomerId,
                    DiscountId = discount.DiscountId,
                    EmployeeId = discount.EmployeeId,
                    ExternalLoyaltyAccount = discount.ExternalLoyaltyAccount,
                    ForEmployeeId = discount.ForEmployeeId,
                    Name = discount.Name,
                    LoyaltyRewardId = discount.LoyaltyAwardId,
                    OrderDiscountId = discount.Id,
                    Source = StateToHistoricalConverter.GetDiscountSource(discount.Source),
                };
                historicalOrder.Discounts.Add(historicalDiscount);
            }

            foreach (var od in order.Donations.Where(i => !i.Deleted))
            {
                var historicalOrderDonation = new HistoricalDonation()
                {
                    Amount = od.Amount,
                    ApproverEmployeeId = od.ApproverEmployeeId,
                    CharityId = od.CharityId,
                    EmployeeId = od.EmployeeId,
                    IsSystemApplied = od.IsSystemApplied,
                    Name = od.Name,
                    OrderDonationId = od.Id,
                };
                historicalOrder.Donations.Add(historicalOrderDonation);
            }

            // Entries that are OrderItem are always recorded, including deleted ones, which carry
            // their Deleted flag. OrderGiftCard entries are recorded only when not deleted.
            // Entries of any other type are skipped.
            foreach (var entry in order.Entries)
            {
                if (entry is OrderItem)
                {
                    var item = entry as OrderItem;
                    var historicalItem = new HistoricalItem
                    {
                        AdditionalData = item.AdditionalData == null ? null : new Syrator.NameValuePairs(item.AdditionalData),
                        Cleared = item.Cleared,
                        CompositeComponentId = item.CompositeComponentId,
                        CompositeOrderItemId = item.CompositeOrderItemId,
                        DayPartId = item.DayPartId,
                        Deleted = item.Deleted,
                        Denominator = item.Denominator,
                        Description = item.Description,
                        DestinationId = item.DestinationId,
                        IsTaxFree = item.IsTaxFree,
                        ItemId = item.ItemId,
                        MenuItemId = item.MenuItemId,
                        NonRevenueItem = item.NonRevenueItem,
                        Note = item.Note,
                        OrderItemId = item.Id,
                        Person = (byte)item.Person,
                        Price = item.TaxExclusivePrice,
                        Quantity = (byte)item.Quantity,
                        RevenueCenterId = item.RevenueCenterId,
                        SplitItemId = item.SplitItemId,
                        State = (int)item.State,
                        Units = item.Units,
                        Voided = item.Voided,
                    };

                    // The void record is built only for voided items and reads item.Void, so a
                    // voided item must have its Void set.
                    if (item.Voided)
                    {
                        historicalItem.Void = new HistoricalVoid()
                        {
                            ApproverEmployeeId = item.Void.ApproverEmployeeId,
                            EmployeeId = item.Void.EmployeeId,
                            VoidReasonId = item.Void.VoidReasonId,
                            VoidTime = item.Void.VoidTime
                        };
                    }

                    // Item discounts and donations are copied without a deleted filter; each
                    // points back to its order-level record through OrderDiscountId or
                    // OrderDonationId.
                    foreach (var itemDiscount in item.Discounts)
                    {
                        var discount = new HistoricalOrderItemDiscount
                        {
                            Amount = itemDiscount.Amount,
                            OrderDiscountId = itemDiscount.OrderDiscountId,
                            OrderItemDiscountId = itemDiscount.Id,
                        };
                        historicalItem.Discounts.Add(discount);
                    }

                    foreach (var itemDonation in item.Donations)
                    {
                        var discount = new HistoricalOrderItemDonation
                        {
                            Amount = itemDonation.Amount,
                            OrderDonationId = itemDonation.OrderDonationId,
                            OrderItemDonationId = itemDonation.Id,
                        };
                        historicalItem.Donations.Add(discount);
                    }

                    foreach (var modifier in item.Modifiers)
                    {
                        var historicalMod = ConvertModifierToHistoricalOrderItemModifier(modifier);
                        historicalItem.Modifiers.Add(historicalMod);    
                    }

                    // Deleted item promotions are dropped inline here, applying the same rule as
                    // ConvertOrderItemPromotionsToHistorical.
                    foreach (var promo in item.Promotions.Where(p => !p.Deleted))
                    {
                        var historicalPromotion = new HistoricalOrderItemPromotion()
                        {
                            Amount = promo.Amount,
                            OrderItemPromotionId = promo.Id,
                            OrderPromotionId = promo.OrderPromotionId,
                        };
                        historicalItem.Promotions.Add(historicalPromotion);
                    }

                    ConvertOrderItemTaxesToHistorical(item.Taxes, historicalItem.Taxes);

                    historicalOrder.Items.Add(historicalItem);
                }
                else if (entry is OrderGiftCard)
                {
                    var card = entry as OrderGiftCard;

                    if (!card.Deleted)
                    {
                        var historicalGiftCard = new HistoricalOrderGiftCard
                        {
                            AccountNumber = card.Card?.Number,
                            AuthCode = card.AuthCode,
                            DayPartId = card.DayPartId,
                            Description = card.Description,
                            ItemId = card.ItemId,
                            OrderItemId = card.Id,
                            OrderTime = card.OrderTime,
                            Person = (byte)card.Person,
                            Price = card.Price,
                            RevenueCenterId = card.RevenueCenterId,
                        };
                        
                        foreach (var promo in card.Promotions.Where(p => !p.Deleted))
                        {
                            var historicalPromotion = new HistoricalOrderItemPromotion()
                            {
                                Amount = promo.Amount,
                                OrderItemPromotionId = promo.Id,
                                OrderPromotionId = promo.OrderPromotionId,
                            };
                            historicalGiftCard.Promotions.Add(historicalPromotion);
                        }

                        // Gift cards go into the same Items collection as order items.
                        historicalOrder.Items.Add(historicalGiftCard);
                    }
                }
            }

            // Every payment is converted through ToHistoricalPayment with no filtering; deposit
            // payments were already converted separately inside each deposit.
            foreach (State.Ordering.IPayment kv in order.Payments)
            {
                var historicalPayment = kv.ToHistoricalPayment();
                historicalOrder.Payments.Add(historicalPayment);
            }

            foreach (var promotion in order.Promotions.Where(i => !i.Deleted))
            {
                var historicalPromotion = new HistoricalPromotion()
                {
                    Amount = promotion.Amount,
                    ApproverEmployeeId = promotion.ApproverEmployeeId,
                    Code = promotion.Code,
                    CustomerId = promotion.CustomerId,
                    EmployeeId = promotion.EmployeeId,
                    Name = promotion.Name,
                    OrderPromotionId = promotion.Id,
                    PromotionId = promotion.PromotionId,
                };
                historicalOrder.Promotions.Add(historicalPromotion);
            }

            // Each surviving surcharge brings along its own taxes through
            // ConvertOrderSurchargeTaxesToHistorical.
            foreach (var orderSurcharge in order.Surcharges.Where(i => !i.Deleted))
            {
                var historicalSurcharge = new HistoricalSurcharge()
                {
                    Amount = orderSurcharge.Amount,
                    ApproverEmployeeId = orderSurcharge.ApproverEmployeeId,
                    EmployeeId = orderSurcharge.EmployeeId,
                    IsSystemApplied = orderSurcharge.IsSystemApplied,
                    Name = orderSurcharge.Name,
                    OrderSurchargeId = orderSurcharge.Id,
                    SurchargeId = orderSurcharge.SurchargeId
                };

                ConvertOrderSurchargeTaxesToHistorical(orderSurcharge.Taxes, historicalSurcharge.Taxes);
                historicalOrder.Surcharges.Add(historicalSurcharge);
            }

            return historicalOrder;
        }

        /// <summary>
        /// Returns a wrapper holding the historical party, the list of converted orders, and the
        /// signatures found on their credit card payment details. The location settings are used
        /// only for the per-order total calculation.
        /// </summary>
        public static ConvertedHistoricalParty ConvertPartyToHistoricalParty(Guid locationId, DateTime businessDate, Party party, Pos.Settings.ILocationSettings settings)
        {
            var convertedHistoricalParty = new ConvertedHistoricalParty
            {
                HistoricalParty = new HistoricalParty
                {
                    ArrivalTime = party.ArrivalTime,
                    DepartureTime = party.DepartureTime,
                    BusinessDate = businessDate,
                    ContactData = party.ContactData,
                    ContactedTime = party.ContactedTime,
                    ContactMethod = party.ContactMethod,
                    Coordinate = party.Coordinate,
                    CreatedTime = party.CreatedTime,
                    FromEmployeeId = party.FromEmployeeId,
                    LaneId = party.LaneId,
                    LaneNumber = party.LaneNumber,
                    LocationId = locationId,
                    MinutesEstimated = party.MinutesEstimated,
                    MinutesQuoted = party.MinutesQuoted,
                    Name = party.Name,
                    Notes = party.Notes,
                    OriginalMinutesQuoted = party.OriginalMinutesQuoted,
                    OwnerEmployeeId = party.OwnerEmployeeId,
                    PartyId = party.Id,
                    SeatedTime = party.SeatedTime,
                    Size = party.Size,
                    TableId = party.TableId,
                    ToEmployeeId = party.ToEmployeeId
                }
            };

            foreach (Order order in party.Orders.Values)
            {
                // Each order is converted, and its totals are calculated with the location
                // settings, before it is added to the list.
                var historicalOrder = ConvertOrderToHistoricalOrder(locationId, businessDate, order);
                DataAccessHelper.CalculateOrderTotals(settings, historicalOrder);

                convertedHistoricalParty.HistoricalOrders.Add(historicalOrder);


                // Signatures are collected only from credit card payment details whose Signature
                // is non-null. Each record keeps the order, payment and detail ids so it can be
                // matched back to the historical payment.
                foreach (State.Ordering.IPayment kv in order.Payments)
                {
                    foreach (PaymentDetail pd in kv.Details)
                    {
                        if (pd is CreditCardPaymentDetail cc && cc.Signature != null)
                        {
                            convertedHistoricalParty.OrderPaymentSignatures.Add(
                                new OrderPaymentSignature
                                {
                                    MimeType = cc.SignatureMimeType,
                                    Signature = cc.Signature,
                                    OrderId = order.Id,
                                    OrderPaymentId = kv.Id,
                                    OrderPaymentDetailId = cc.Id
                                });
                        }
                    }
                }
            }

            // Built only after the loop, so the party's Orders collection is formed from every
            // converted order.
            convertedHistoricalParty.HistoricalParty.Orders = new HistoricalOrders(convertedHistoricalParty.HistoricalOrders);

            return convertedHistoricalParty;
        }

    }

}
