/*
 * These RequestProcessor methods check point-of-sale requests against the shared state and the
 * settings, then record each accepted request as an event posted to the state. Most of them hold
 * the state's lock from the first lookup to the ReportEvent call, and every check throws before
 * the event is built, so a rejected request posts nothing. CombineOrders goes through the
 * undeleted content of a source order and gives each record it carries over a new id after the
 * destination order's NextUniqueId. It also enforces per-order maximums on the combined counts.
 * CreateDeferredModifiers walks an item's modifier groups recursively and records every group
 * whose ordered count falls short of its minimum.
 */
namespace Pos.InStoreClientService.Hosting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Syrator.Collections.Generic;
    using Microsoft.Extensions.Logging;
    using Pos.Clients;
    using Pos.Exceptions;
    using Pos.InStoreClientService.Exceptions;
    using Pos.InStoreClientService.Hosting.RequestHandlers;
    using Pos.InStoreClientService.Hosting.Sessioning;
    using Pos.InStoreClientService.Message;
    using Pos.Loyalty;
    using Pos.Reductions;
    using Pos.Reports;
    using Pos.Resources;
    using Pos.Security;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Data;
    using Pos.State.Events;
    using Pos.State.Events.Data;
    using Pos.State.Labor;
    using Pos.State.Ordering;
    using Pos.State.Persistence;
    using Pos.State.Validation.Operations;
    using Pos.State.Exceptions;

    /// <summary>
    /// Processes requests (synchronously).
    /// </summary>
    /// <remarks>The architecture assumes this class is the only writer to the state.</remarks>
    public partial class RequestProcessor
    {
        /// <summary>
        /// Processes a combine orders request.
        /// </summary>
        /// <param name="request">The request.</param>
        public void CombineOrders(CombineOrdersRequest request)
        {
            long orderId = request.OrderId;
            long sourceOrderId = request.SourceOrderId;
            
            // One lock covers both order lookups, all validation and the final ReportEvent, so
            // neither order can change between being checked and the combine event being posted.
            lock (_state.LockObject)
            {
                var destinationOrder = _state.GetOpenOrder(orderId);
                var sourceOrder = _state.GetOpenOrder(sourceOrderId);

                var entryDetails = new CombineOrderEntryDetails();
                // This counter is shared by every loop below, so entries, payments, discounts,
                // promotions, surcharges and donations draw from one run of ids. For example, with
                // NextUniqueId 40, two carried entries and one payment get 40, 41 and 42, and the
                // first carried discount gets 43.
                int uniqueIdIncrement = 0;
                // Deleted entries are skipped. Any entry whose type is not Item is cast to
                // OrderGiftCard, so this loop handles only those two kinds.
                foreach (OrderEntry sourceEntry in sourceOrder.Entries.Where(i => !i.Deleted))
                {
                    // Skip cleared and voided order items.
                    int itemId;
                    if (sourceEntry.Type is OrderEntryType.Item)
                    {
                        OrderItem sourceOrderItem = (OrderItem)sourceEntry;
                        if (sourceOrderItem.Cleared || sourceOrderItem.Voided)
                        {
                            // A cleared or voided item gets no detail and uses no id, so the ids
                            // that follow stay contiguous.
                            continue;
                        }
                        itemId = sourceOrderItem.ItemId;
                    }
                    else
                    {
                        OrderGiftCard sourceOrderGiftCard = (OrderGiftCard)sourceEntry;
                        itemId = sourceOrderGiftCard.ItemId;
                    }

                    // An entry whose item no longer exists in the settings stops the whole
                    // combine. Because the throw comes before ReportEvent, no part of the merge is
                    // recorded.
                    if (_settings.Items.GetById(itemId) == null)
                    {
                        throw new InvalidItemException();
                    }

                    // The postfix increment uses the counter's current value and then advances it,
                    // so the first carried record gets exactly NextUniqueId.
                    int newUniqueId = destinationOrder.NextUniqueId + uniqueIdIncrement++;
                    var entryDetail = new CombineOrderEntryDetail(sourceEntry.Id, newUniqueId);
                    entryDetails.Add(entryDetail);
                }

                var paymentDetails = new CombineOrderPaymentDetails();
                // Only undeleted payments are carried, and each tender must still exist in the
                // settings. Payments take their ids right after the last entry's id.
                foreach (IPayment sourcePayment in sourceOrder.Payments.Where(p => !p.Deleted))
                {
                    if (_settings.Tenders.GetById(sourcePayment.TenderId) == null)
                    {
                        throw new InvalidTenderException();
                    }

                    int newUniqueId = destinationOrder.NextUniqueId + uniqueIdIncrement++;
                    var paymentDetail = new CombineOrderPaymentDetail(sourcePayment.Id, newUniqueId);
                    paymentDetails.Add(paymentDetail);
                }

                var discountDetails = new CombineOrderDiscountDetails();
                // This dictionary maps a discount id to how many undeleted copies the destination
                // already holds. The source loop then adds to these counts, so the maximum check
                // sees the combined total.
                Dictionary<int, int> destinationDiscountIds = new Dictionary<int, int>();
                foreach (var destinationExistingDiscounts in destinationOrder.Discounts.Where(d => !d.Deleted))
                {
                    Discount discountExisting = _settings.Discounts.GetById(destinationExistingDiscounts.DiscountId);
                    if (discountExisting == null)
                    {
                        throw new InvalidDiscountException();
                    }

                    // Existing destination discounts are only counted here, not checked against
                    // the maximum. Only adding source discounts can trigger the limit.
                    if (!destinationDiscountIds.ContainsKey(discountExisting.Id))
                    {
                        destinationDiscountIds[discountExisting.Id] = 1;
                    }
                    else
                    {
                        destinationDiscountIds[discountExisting.Id] = destinationDiscountIds[discountExisting.Id] + 1;
                    }
                }

                foreach (OrderDiscount sourceDiscount in sourceOrder.Discounts.Where(d => !d.Deleted))
                {
                    Discount discount = _settings.Discounts.GetById(sourceDiscount.DiscountId);
                    if (discount == null)
                    {
                        throw new InvalidDiscountException();
                    }

                    if (!destinationDiscountIds.ContainsKey(discount.Id))
                    {
                        destinationDiscountIds[discount.Id] = 1;
                    }
                    else
                    {
                        destinationDiscountIds[discount.Id] = destinationDiscountIds[discount.Id] + 1;
                    }
                    // For example, with MaximumPerOrder 2, one copy on the destination and two on
                    // the source, the count reaches 2 and then 3, so the second source copy throws
                    // DiscountException. When EnforceMaximumPerOrder is false, any number is
                    // allowed.
                    if (discount.EnforceMaximumPerOrder && destinationDiscountIds[discount.Id] > discount.MaximumPerOrder)
                    {
                        throw new DiscountException(string.Format(UserMessages.OnlyMaxNumberAllowedPerOrder, discount.MaximumPerOrder, discount.Name));
                    }

                    int newUniqueId = destinationOrder.NextUniqueId + uniqueIdIncrement++;
                    var discountDetail = new CombineOrderDiscountDetail(sourceDiscount.Id, newUniqueId);
                    discountDetails.Add(discountDetail);
                }

                var promotionDetails = new CombineOrderPromotionDetails();
                Dictionary<int, int> destinationPromotionIds = new Dictionary<int, int>();
                // Unlike discounts, existing destination promotions are checked against the
                // maximum while they are counted. A destination that already exceeds a limit makes
                // the combine fail even if the source adds nothing.
                foreach (var destinationExistingPromotions in destinationOrder.Promotions.Where(d => !d.Deleted))
                {
                    var promotionExist = _settings.Promotions.GetById(destinationExistingPromotions.PromotionId);
                    if (promotionExist == null)
                    {
                        throw new InvalidPromotionException();
                    }

                    if (!destinationPromotionIds.ContainsKey(promotionExist.Id))
                    {
                        destinationPromotionIds[promotionExist.Id] = 1;
                    }
                    else
                    {
                        destinationPromotionIds[promotionExist.Id] = destinationPromotionIds[promotionExist.Id] + 1;
                    }

                    if (promotionExist.EnforceMaximumPerOrder && destinationPromotionIds[promotionExist.Id] > promotionExist.MaximumPerOrder)
                    {
                        throw new PromotionException(string.Format(UserMessages.OnlyMaxNumberAllowedPerOrder, promotionExist.MaximumPerOrder, promotionExist.Name));
                    }
                }

                foreach (OrderPromotion sourcePromotion in sourceOrder.Promotions.Where(p => !p.Deleted))
                {
                    var promotion = _settings.Promotions.GetById(sourcePromotion.PromotionId);
                    if (promotion == null)
                    {
                        throw new InvalidPromotionException();
                    }

                    // Automatically applied promotions on the source are validated but neither
                    // counted nor carried. They get no detail and use no id.
                    if (!PromotionHelper.IsAutomaticallyApplied(promotion))
                    {
                        if (!destinationPromotionIds.ContainsKey(promotion.Id))
                        {
                            destinationPromotionIds[promotion.Id] = 1;
                        }
                        else
                        {
                            destinationPromotionIds[promotion.Id] = destinationPromotionIds[promotion.Id] + 1;
                        }
                        if (promotion.EnforceMaximumPerOrder && destinationPromotionIds[promotion.Id] > promotion.MaximumPerOrder)
                        {
                            throw new PromotionException(string.Format(UserMessages.OnlyMaxNumberAllowedPerOrder, promotion.MaximumPerOrder, promotion.Name));
                        }

                        int newUniqueId = destinationOrder.NextUniqueId + uniqueIdIncrement++;
                        var promotionDetail = new CombineOrderPromotionDetail(sourcePromotion.Id, newUniqueId);
                        promotionDetails.Add(promotionDetail);
                    }
                }

                // This set is built from every destination surcharge, deleted ones included,
                // because no Deleted filter is applied.
                var destinationSurchargeIds = destinationOrder.Surcharges.ToHashSet(i => i.SurchargeId);

                var surchargeDetails = new CombineOrderSurchargeDetails();
                // A source surcharge whose SurchargeId is already in that set is filtered out
                // before the settings lookup. A missing setting therefore only throws for
                // surcharges that could be carried.
                foreach (OrderSurcharge sourceSurcharge in sourceOrder.Surcharges.Where(i => !i.Deleted && !destinationSurchargeIds.Contains(i.SurchargeId)))
                {
                    Surcharge surcharge = _settings.Surcharges.GetById(sourceSurcharge.SurchargeId);
                    if (surcharge == null)
                    {
                        throw new InvalidSurchargeException();
                    }

                    // Automatically applied surcharges are validated but not carried, and they use
                    // no id.
                    if (!surcharge.AutomaticallyApply)
                    {
                        int newUniqueId = destinationOrder.NextUniqueId + uniqueIdIncrement++;
                        var surchargeDetail = new CombineOrderSurchargeDetail(sourceSurcharge.Id, newUniqueId);
                        surchargeDetails.Add(surchargeDetail);
                    }
                }

                var donationDetails = new CombineOrderDonationDetails();
                // Destination donations are counted and checked only for charities that are not
                // automatically applied. The source loop below counts and carries every undeleted
                // donation, whatever its charity's AutomaticallyApply value.
                Dictionary<int, int> destinationDonationIds = new Dictionary<int, int>();
                foreach (var destinationExistingDonation in destinationOrder.Donations.Where(d => !d.Deleted))
                {
                    Charity charityExisting = _settings.Charities.GetById(destinationExistingDonation.CharityId);
                    if (charityExisting == null)
                    {
                        throw new InvalidCharityException();
                    }

                    if (!charityExisting.AutomaticallyApply)
                    {
                        if (!destinationDonationIds.ContainsKey(charityExisting.Id))
                        {
                            destinationDonationIds[charityExisting.Id] = 1;
                        }
                        else
                        {
                            destinationDonationIds[charityExisting.Id] = destinationDonationIds[charityExisting.Id] + 1;
                        }
                        if (charityExisting.EnforceMaximumPerOrder && destinationDonationIds[charityExisting.Id] > charityExisting.MaximumPerOrder)
                        {
                            throw new CharityException(string.Format(UserMessages.OnlyMaxNumberAllowedPerOrder, charityExisting.MaximumPerOrder, charityExisting.Name));
                        }
                    }
                }

                foreach (OrderDonation sourceDonation in sourceOrder.Donations.Where(d => !d.Deleted))
                {
                    Charity charity = _settings.Charities.GetById(sourceDonation.CharityId);
                    if (charity == null)
                    {
                        throw new InvalidCharityException();
                    }

                    if (!destinationDonationIds.ContainsKey(charity.Id))
                    {
                        destinationDonationIds[charity.Id] = 1;
                    }
                    else
                    {
                        destinationDonationIds[charity.Id] = destinationDonationIds[charity.Id] + 1;
                    }
                    // The count here includes destination donations counted above plus the source
                    // donations processed so far. The donation that pushes a charity over
                    // MaximumPerOrder throws CharityException.
                    if (charity.EnforceMaximumPerOrder && destinationDonationIds[charity.Id] > charity.MaximumPerOrder)
                    {
                        throw new CharityException(string.Format(UserMessages.OnlyMaxNumberAllowedPerOrder, charity.MaximumPerOrder, charity.Name));
                    }

                    int newUniqueId = destinationOrder.NextUniqueId + uniqueIdIncrement++;
                    var donationDetail = new CombineOrderDonationDetail(sourceDonation.Id, newUniqueId);
                    donationDetails.Add(donationDetail);
                }

                // Marketing campaigns
                var marketingCampaignIds = new IdList();
                // Campaign ids already on the destination are filtered out, so only new ids are
                // looked up in the settings and added. The event therefore never repeats a
                // destination campaign.
                var destinationMarketingCampaignIds = CollectionHelper.ToHashSet(destinationOrder.MarketingCampaignIds);

                foreach (var sourceMarketingCampaignId in sourceOrder.MarketingCampaignIds.Where(i => !destinationMarketingCampaignIds.Contains(i)))
                {
                    if (_settings.MarketingCampaigns.GetById(sourceMarketingCampaignId) == null)
                    {
                        throw new InvalidMarketingCampaignException();
                    }

                    marketingCampaignIds.Add(sourceMarketingCampaignId);
                }

                // The event holds both order ids and every detail list. Posting it is the only
                // change this method makes, so none of the merge happens before every check above
                // has passed.
                var orderEvent = new CombineOrdersEvent(orderId, sourceOrderId, GetFirstNormalOrderNumber(destinationOrder), entryDetails, paymentDetails, discountDetails, promotionDetails, surchargeDetails, donationDetails, marketingCampaignIds);

                _state.ReportEvent(orderEvent, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Processes a combine split order item request.
        /// </summary>
        /// <param name="request">The request.</param>
        public void CombineSplitOrderItem(CombineSplitOrderItemRequest request)
        {
            // The handler runs under the same lock as the posting. If Execute throws, no
            // SplitOrderItemCombinedEvent is reported.
            lock (_state.LockObject)
            {
                var handler = new CombineSplitOrderItemRequestHandler(request.TerminalId, request.EmployeeId, request.OrderId, request.SelectedOrderItemIds, request.Denominator,
                    request.SplitItemId, _state, _settings);
                handler.Execute();
                // The event is built from the request's own fields, not from anything the handler
                // produced.
                SplitOrderItemCombinedEvent combinedEvent = new SplitOrderItemCombinedEvent(request.TerminalId, request.EmployeeId, request.OrderId, request.SelectedOrderItemIds,
                    request.Denominator, request.SplitItemId);
                _state.ReportEvent(combinedEvent, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Processes a contact party request.
        /// </summary>
        /// <param name="request">The request.</param>
        public void ContactParty(ContactPartyRequest request)
        {
            long partyId = request.PartyId;
            string message = request.Message;
            
            lock (_state.LockObject)
            {
                // The party must exist and must not be closed before the host is asked to contact
                // it.
                Party party = _state.Parties.GetById(partyId);
                if (party == null)
                {
                    throw new InvalidPartyException();
                }

                if (party.Closed)
                {
                    throw new PartyClosedException();
                }

                // Send the message to the host application.
                _state.Host.ContactParty(_state, party, message);

                // Raise an event.
                var pageEvent = new ContactPartyEvent(partyId, message);
                // The event is reported only after the host call returns, so a failure in the host
                // leaves no ContactPartyEvent.
                _state.ReportEvent(pageEvent, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Creates deferred modifiers for an order item.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="orderItem">The order item.</param>
        /// <param name="modifiers">The modifiers which have been added to the extended price of the order item.</param>
        private void CreateDeferredModifiers(
            Order order,
            OrderItemBase orderItem,
            OrderItemModifiers modifiers,
            DeferredModifiersByOrderItem deferredModifiersByOrderItem,
            bool countAutoAdd = false)
        {
            // Determine the item
            var item = _settings.Items.GetById(orderItem.ItemId);

            // For each modifier group of the item
            foreach (var itemModifierGroup in item.ModifierGroups)
            {
                // Determine the number of modifiers from the group
                var groupModifiers = _state.GetNormalItemModifiers(modifiers, itemModifierGroup.ModifierGroupId);
                // The count starts with the normal modifiers already ordered from this group.
                // Included and automatic modifiers are added to it below.
                int count = _state.CalculateModifiersCount(groupModifiers);

                // Determine the unavailable modifiers in this group
                var modifierGroup = _settings.ModifierGroups.GetById(itemModifierGroup.ModifierGroupId);
                // Item ids selected with ModCodeType.Available in this group are kept out of the
                // included-modifier count.
                var unavailableModifierIds = _state.GetItemModifiersByCodeGroup(modifiers, ModCodeType.Available, modifierGroup.Id)
                    .Select(i => i.ItemId);
                // An included modifier adds to the count only if it belongs to this group, is not
                // among unavailableModifierIds, has IsIncluded set and is not automatically added.
                // Automatically added ones are counted separately below.
                var includedModifiers = item.IncludedModifiers.Where(i => (i.ModifierGroupId == modifierGroup.Id) && !unavailableModifierIds.Contains(i.ItemId) && i.IsIncluded && !i.AutomaticallyAdd);
                count += includedModifiers.Count();
                // Add Auto add modifiers if applicable.
                if (countAutoAdd)
                {
                    // Automatically added modifiers count only when countAutoAdd is true. The
                    // recursive call at the end omits that argument, so nested levels always use
                    // false.
                    var automaticModifiers = item.IncludedModifiers.Where(i => i.ModifierGroupId == modifierGroup.Id && i.AutomaticallyAdd);
                    count += automaticModifiers.Count();
                }

                // Remove deferred modifiers if they are still deferred
                // If the number of modifiers required is greater than was ordered, defer some number of modifiers
                orderItem.DeferredModifiers.RemoveAll(x => x.ModifierGroupId == itemModifierGroup.ModifierGroupId);
                // Earlier deferred modifiers for this group were removed just above, so a recount
                // replaces them rather than piling up. For example, with Minimum 3 and count 1, a
                // deferred modifier for the remaining 2 is added. With count 3 or more, nothing is
                // deferred.
                if (count < modifierGroup.Minimum)
                {
                    // When orderItem.Id is negative, the dictionary key is the negated ItemId
                    // instead. For example, Id -5 with ItemId 12 gives key -12, while a
                    // non-negative Id is used as it is.
                    int orderItemId = orderItem.Id < 0 ? -1 * orderItem.ItemId : orderItem.Id;
                    DeferredModifiers deferredModifiers;
                    // All deferred modifiers for the same key share one DeferredModifiers list,
                    // which is created the first time that key is seen.
                    if (!deferredModifiersByOrderItem.TryGetValue(orderItemId, out deferredModifiers))
                    {
                        deferredModifiers = new DeferredModifiers();
                        deferredModifiersByOrderItem.Add(orderItemId, deferredModifiers);
                    }

                    // Every DeferredModifier created in one call gets the same order.NextUniqueId,
                    // because nothing here advances it.
                    deferredModifiers.Add(new DeferredModifier(order.NextUniqueId, orderItemId, modifierGroup.Id, modifierGroup.Description, modifierGroup.Minimum - count));
                }
            }

            // Determine nested deferred modifiers
            foreach (OrderItemModifier modifier in modifiers)
            {
                // Each modifier is treated as an order item in its own right, and its child
                // modifiers are checked depth-first. All levels share one
                // deferredModifiersByOrderItem dictionary.
                CreateDeferredModifiers(order, modifier, modifier.Modifiers, deferredModifiersByOrderItem);
            }
        }

        /// <summary>
        /// Processes a delete shift request.
        /// </summary>
        /// <param name="request">The request.</param>
        public void DeleteShift(DeleteShiftRequest request)
        {
            int targetEmployeeId = request.ShiftEmployeeId;
            Guid shiftId = request.ShiftId;
            int reasonId = request.ReasonId;
            // The validator runs before any lock is taken. A failed validation throws before the
            // shift is read.
            _operationValidatorFactory.CreateDeleteShiftValidator(shiftId, targetEmployeeId).Execute();

            Shift shift;
            // The shift is read under the lock, but the lock is released before the session check.
            // That check asks SessionManager, not the state.
            lock (_state.LockObject)
            {
                shift = _state.GetEmployeeShift(targetEmployeeId, shiftId);
            }

            // Only a clocked-in shift needs the employee to be logged out of every terminal at the
            // request's location. Other shifts are deleted without that check.
            if (shift.IsClockedIn)
            {
                EnsureEmployeeNotLoggedIn(request.LocationId, targetEmployeeId);
            }

            // The lock is taken again only to build and post the DeleteShiftEvent.
            lock (_state.LockObject)
            {
                var deleteShiftEvent = new DeleteShiftEvent(targetEmployeeId, shiftId, reasonId);

                _state.ReportEvent(deleteShiftEvent, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Processes an edit checkout request.
        /// </summary>
        /// <param name="request">The request.</param>
        public void EditCheckout(EditCheckoutRequest request)
        {
            int tillNumber = request.TillNumber;
            decimal declaredCash = request.DeclaredCash;
            
            lock (_state.LockObject)
            {
                // The till number must match a till in the state before the declared cash is
                // recorded.
                if (_state.Tills.GetByNumber(tillNumber) == null)
                {
                    throw new InvalidTillException();
                }

                var checkOutEvent = new EditCheckoutEvent(declaredCash,tillNumber);

                _state.ReportEvent(checkOutEvent, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Processes an edit sent items request.
        /// </summary>
        /// <param name="request">The request.</param>
        public void EditSentItems(EditSentItemsRequest request)
        {
            int terminalId = request.TerminalId;
            long orderId = request.OrderId;
            int destinationId = request.DestinationId;
            IdList orderItems = request.OrderItems;

            lock (_state.LockObject)
            {
                // This uses Orders.GetById rather than GetOpenOrder, and a missing order throws
                // InvalidOrderException.
                Order order = _state.Orders.GetById(orderId);
                if (order == null)
                {
                    throw new InvalidOrderException();
                }

                // A destinationId of 0 in the request means none was chosen. For example, if the
                // lane's default is 7, then 7 is used; if that is also 0, the terminal's
                // destination is used.
                if (destinationId == 0)
                {
                    // Fall back to the lane's default destination, then to the terminal's destination.
                    destinationId = _settings.Lanes.GetById(order.LaneId).DefaultDestinationId;
                    if (destinationId == 0)
                    {
                        // The terminal found by terminalId is cast to OrderingTerminal to read its
                        // DestinationId.
                        destinationId = ((OrderingTerminal)_settings.Terminals.GetById(terminalId)).DestinationId;
                    }
                }

                // The event carries the resolved destination, not the requested one, along with
                // the order number from GetNormalOrderNumber.
                var editSentItemsEvent = new EditSentItemsEvent(orderId, GetNormalOrderNumber(order), destinationId, orderItems);

                _state.ReportEvent(editSentItemsEvent, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Processes an electronic receipt request.
        /// </summary>
        /// <param name="request">The request.</param>
        public void ElectronicReceipt(ElectronicReceiptRequest request)
        {
            long orderId = request.OrderId;
            string emailAddress = request.EmailAddress;

            lock (_state.LockObject)
            {
                // The event is built straight from the request, with no lookup of the order and no
                // check of the email address.
                var pageEvent = new ElectronicReceiptEvent(orderId, emailAddress);
                _state.ReportEvent(pageEvent, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Processes an end break request.
        /// </summary>
        /// <param name="request">The request.</param>
        public void EndBreak(EndBreakRequest request)
        {
            int employeeId = request.TargetEmployeeId;
            
            lock (_state.LockObject)
            {
                // Ensure the employee exists.
                _state.GetEmployee(employeeId);

                // Ensure the employee is clocked in.
                EmployeeState employeeState = _state.GetEmployeeState(employeeId);
                // Clocked-in is checked before on-break, so an employee who is not clocked in gets
                // NotClockedInException even if a break flag is set.
                if (!employeeState.IsClockedIn)
                {
                    throw new NotClockedInException();
                }

                // Ensure the employee is on break.
                if (!employeeState.IsOnBreak)
                {
                    throw new EmployeeNotOnBreakException();
                }

                Break @break = employeeState.Shifts.CurrentShift.CurrentBreak;

                // Raise an break event.
                var endBreakEvent = new EndBreakEvent(employeeId, employeeState.Shifts.CurrentShift.CurrentBreak.Number);

                // SetEventContext is applied with the request before the event is reported.
                SetEventContext(endBreakEvent, request);

                _state.ReportEvent(endBreakEvent, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Throws EmployeeLoggedInException carrying the first terminal returned for the employee
        /// at the location. A null or empty result counts as not logged in.
        /// </summary>
        private void EnsureEmployeeNotLoggedIn(Guid locationId, int employeeId)
        {
            // This reads SessionManager's singleton instead of the state, which is why DeleteShift
            // calls it outside the state lock.
            var loggedInTerminals = SessionManager.Instance.GetEmployeeLoggedInTerminals(locationId, employeeId);
            if (loggedInTerminals != null && loggedInTerminals.Count > 0)
            {
                throw new EmployeeLoggedInException(loggedInTerminals.First());
            }
        }
    }
}
