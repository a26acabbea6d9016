/*
 * Replays a combine-orders event against the in-memory state. Each entry, payment, discount,
 * promotion, surcharge and donation named in the event is copied from the source order into the
 * destination order under the new id the event supplies, and the source copy is then removed or
 * flagged deleted. Almost every step picks its behaviour by comparing the event's state version
 * with decimal thresholds, so an event is replayed with the rules of the version that recorded it.
 * Entries are handled first because they fill orderEntryIdLookup, which the discount and promotion
 * loops use to remap item ids. The method then recalculates both orders and moves kitchen records.
 * Finally it requires a zero source balance and raises the closed and modified notifications.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.State.Ordering;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Events.Data;
using Pos.State.Exceptions;
using Pos.State.Validation.Operations;
using System;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.DataStructures;
using Pos.State.Processing.Tasks;

namespace Pos.State.Processing
{
	/// <summary>
	/// Validate runs the optional operation validator; Process applies the whole combine to _state
	/// in one pass.
	/// </summary>
	public class CombineOrdersEventProcessor : EventProcessor
	{
		private readonly CombineOrdersEvent _event;
		private readonly ILocationSettings _locationSettings;
		private readonly IOperationValidator _operationValidator;
		private readonly IState _state;
		private readonly StateProcessor _stateProcessor;
		/// <summary>
		/// Decimal version of the recorded event, compared numerically. For example, 4.45000 lies
		/// between 4.40220 and 4.50000, so entry details are used in event order.
		/// </summary>
		private readonly decimal _stateVersion;

		public CombineOrdersEventProcessor(CombineOrdersEvent @event, ILocationSettings locationSettings, IOperationValidator operationValidator, IState state, StateProcessor stateProcessor, decimal stateVersion)
		{
			_event = @event;
			_locationSettings = locationSettings;
			_operationValidator = operationValidator;
			_state = state;
			_stateProcessor = stateProcessor;
			_stateVersion = stateVersion;
		}

		protected override void Process()
		{
			Order destinationOrder = _state.Orders.GetById(_event.OrderId);
			Order sourceOrder = _state.Orders.GetById(_event.SourceOrderId);

			// Maps original entry ids to new ids; in some versions it also maps cloned modifier
			// ids. Only the discount and promotion loops read it, and only for versions above
			// 19.0. There, a missing key raises KeyNotFoundException.
			var orderEntryIdLookup = new Dictionary<int, int>();
			// Caches the new id of each composite parent item, so the lookup in the event details
			// runs once per parent.
			var orderItemIdLookup = new Dictionary<int, int>();

			// Passed by ref to every modifier and deferred-modifier clone, each of which advances
			// it. After each entry, the current value is stored as the destination's NextUniqueId.
			int orderUniqueId = _stateProcessor.GetOrderNextUniqueId(_event);

			_stateProcessor.SetFirstNormalOrderNumber(_event.OrderNumber, destinationOrder, _event.TerminalId);

			List<CombineOrderEntryDetail> entryDetails;
			// For example, 4.40180 falls to the else branch and is at least 4.40150, so details
			// are sorted by NewId descending. Both 4.40100 and 4.60000 keep the event's own order.
			if ((_stateVersion >= 4.50060m) || (_stateVersion >= 4.40220m && _stateVersion < 4.50000m))
			{
				// Any event after 4.50060 will be pre ordered by new id. Don't needed to post sort
				entryDetails = _event.EntryDetails;
			}
			else
			{
				// Pre 4.40220 Pre-Sort the entry details by new item id.
				entryDetails = _stateVersion >= 4.40150m ? _event.EntryDetails.OrderByDescending(d => d.NewId).ToList() : _event.EntryDetails;
			}

			foreach (CombineOrderEntryDetail entryDetail in entryDetails)
			{
				// The version is passed through so the lookup follows the same version rules.
				OrderEntry originalOrderEntry = sourceOrder.Entries.GetById(entryDetail.OriginalId, _stateVersion);
				OrderEntry newOrderEntry;
				// Any entry that is not an item is cast to a gift card below, and that cast throws
				// for any other entry type.
				if (originalOrderEntry.Type == OrderEntryType.Item)
				{
					OrderItem originalOrderItem = (OrderItem)originalOrderEntry;

					OrderItemModifiers clonedOrderModifiers = null;
					// In these ranges the modifiers are cloned with or without an id map,
					// depending on the nested check. Outside them, the else branch always records
					// the map and always re-parents the clones.
					if (_stateVersion < 34.05m || (_stateVersion >= 3.50350m && _stateVersion < 3.60010m) || (_stateVersion >= 3.60400m && _stateVersion < 3.70000m) || _stateVersion >= 3.70060m)
					{
						if ((_stateVersion >= 3.70140m && _stateVersion < 3.80000m) || (_stateVersion >= 3.80020m))
						{
							// The wrapper records old-to-new ids for modifiers and sub-modifiers
							// while cloning. They are written into orderEntryIdLookup by indexer,
							// so a repeated key overwrites rather than throws.
							var originModifiersWithMap = new OrderItemModifiersWithMapForCloning(originalOrderItem.Modifiers);
							clonedOrderModifiers = _stateProcessor.CloneOrderItemModifiers(originModifiersWithMap, ref orderUniqueId);

							// We have to keep tracking the (modifier's and sub modifier's)entry IDs before and after the cloning, thus some later codes can use correct values
							originModifiersWithMap.OldNewValuesMap.ForEach(i => orderEntryIdLookup[i.Key] = i.Value);
						}
						else
						{
							clonedOrderModifiers = _stateProcessor.CloneOrderItemModifiers(originalOrderItem.Modifiers, ref orderUniqueId);
						}

						// In these ranges the cloned modifiers are re-parented to the new item id;
						// otherwise they keep the ParentEntryId produced by cloning.
						if ((_stateVersion >= 3.50380m && _stateVersion < 3.60010m) || ((_stateVersion >= 3.60540m && _stateVersion < 3.70000m) || _stateVersion >= 3.70090m))
						{
							UpdateModifierParentIds(entryDetail.NewId, clonedOrderModifiers);
						}
					}
					else
					{
						var originModifiersWithMap = new OrderItemModifiersWithMapForCloning(originalOrderItem.Modifiers);
						clonedOrderModifiers = _stateProcessor.CloneOrderItemModifiers(originModifiersWithMap, ref orderUniqueId);
						orderEntryIdLookup.AddRange(originModifiersWithMap.OldNewValuesMap);
						UpdateModifierParentIds(entryDetail.NewId, clonedOrderModifiers);
					}

					// The copy is created on the event's OrderId with the event's Created time.
					// Cloning its deferred modifiers also advances orderUniqueId.
					var newOrderItem = new OrderItem(entryDetail.NewId, _event.OrderId, originalOrderItem.ItemId, 1, originalOrderItem.Price, originalOrderItem.PrinterGroupId, originalOrderItem.Description, originalOrderItem.Note, originalOrderItem.Person, _event.Created, originalOrderItem.DayPartId, originalOrderItem.RevenueCenterId, originalOrderItem.DestinationId, originalOrderItem.SortPriority, originalOrderItem.CardNumber, clonedOrderModifiers, originalOrderItem.DeferredModifiers.Clone(ref orderUniqueId), originalOrderItem.NonRevenueItem, originalOrderItem.Denominator, originalOrderItem.SplitItemId);
					if (originalOrderItem.CompositeOrderItemId > 0)
					{
						// The parent's new id comes from the entry detail whose OriginalId
						// matches. For example, detail 12→40 gives 40. First throws
						// InvalidOperationException if the parent is absent from the event's
						// details.
						newOrderItem.CompositeOrderItemId = orderItemIdLookup.GetOrCreate(originalOrderItem.CompositeOrderItemId, i => _event.EntryDetails.First(j => j.OriginalId == originalOrderItem.CompositeOrderItemId).NewId);
						newOrderItem.CompositeComponentId = originalOrderItem.CompositeComponentId;
					}

					newOrderItem.Held = originalOrderItem.Held;
					newOrderItem.HoldTime = originalOrderItem.HoldTime;
					newOrderItem.DelayMinutes = originalOrderItem.DelayMinutes;
					newOrderEntry = newOrderItem;

					// Voided is read only after State has been copied, so the void record is
					// cloned when the copied state reports a void.
					newOrderItem.State = originalOrderItem.State;
					if (newOrderItem.Voided)
					{
						newOrderItem.Void = originalOrderItem.Void.Clone();
					}

					// From 3.80080, the kitchen item id is updated here only below 3.80140; from
					// 3.80140 it is done for every entry after recalculation. In this if/else
					// chain, the else branch is reached only below 3.80080, for example at
					// 3.70500, and then only when the source order was sent.
					if (_stateVersion >= 3.80080m)
					{
						// the original ticket fire in 4.14.38 on sorting SQL insertion condition by OrderID, NameValue and sortoption id,
						// so version 4.14.40 will throw SQL insertion conflict error. Therefore set 3.80140 as the new fix version.
						if (_stateVersion < 3.80140m)  
						{
							_stateProcessor.UpdateKitchenOrderItemId(sourceOrder.Id, entryDetail.OriginalId, entryDetail.NewId);
						}
					}
					else if ((_stateVersion >= 3.70320m && _stateVersion < 3.80000m) || _stateVersion >= 3.80290m)
					{
						if (sourceOrder.Sent)
						{
							_stateProcessor.UpdateKitchenOrderItemId(sourceOrder.Id, entryDetail.OriginalId, entryDetail.NewId);
						}
					}

					if ((_stateVersion >= 3.60170m && _stateVersion < 3.70000m) || (_stateVersion >= 3.70010m))
					{
						// Below 3.60240 the item is moved to the destination's kitchen queue and
						// keeps its original SentTime.
						if (_stateVersion < 3.60240m)
						{
							_stateProcessor.RemoveItemFromKitchenQueues(sourceOrder, originalOrderItem);
							_stateProcessor.AddItemToKitchenQueue(_event, originalOrderItem.SentTime, destinationOrder, newOrderItem);
						}
						else
						{
							if (_stateVersion >= 3.90980m) // Unsent ticket slow down bug is fixed in 4.12.0.2902 for combination from unsent to sent case
							{
								// In these ranges the new entry is added to the destination here,
								// and the add after the loop excludes exactly these ranges, so
								// each item is added once. Every destination item then has its
								// modifiers' OrderId set to the item's OrderId.
								if ((_stateVersion >= 4.00090m && _stateVersion < 4.10000m) || (_stateVersion >= 4.10070m)) // Regression bug: items from order missed kitchen order items when combining only items from source order to destination order as new entire order.
								{
									// Sent items of source order were cloned to new order in the first if-branch, unsent items of source order were cloned to new order in the second if-branch.
									destinationOrder.Entries.Add(newOrderEntry);

									foreach (var orderEntry in destinationOrder.Entries)
									{
										if (orderEntry is OrderItem item)
										{
											UpdateModifierOrderIds(item.OrderId, item.Modifiers);
										}
									}
								}

								if (!sourceOrder.Sent)
								{
									// Queues whose ShowUnsentOrders is set are passed as the
									// ignore set when the item is removed from the source's
									// queues. The item is then re-queued with a task, and empty
									// kitchen orders left on the source are dropped.
									var queueIdsToIgnore = GetKitchenQueueIdsToIgnoreWhenShowUnsentOrdersIsOff();
									_stateProcessor.RemoveItemFromKitchenQueues(sourceOrder, originalOrderItem, queueIdsToIgnore);
									var kitchenOrderIdsByQueueId = _state.GetKitchenOrderIdsByQueueId(destinationOrder, false);
									var addItemToQueueTask = new AddItemToKitchenQueueTask(_event, destinationOrder, _event.Created, destinationOrder.DestinationId, _state, _stateVersion, _locationSettings);
									addItemToQueueTask.Execute(newOrderItem, false, false, kitchenOrderIdsByQueueId);
									_stateProcessor.RemoveEmptyKitchenOrders(sourceOrder);
								}
							}
							else if (!sourceOrder.Sent)
							{
								// The && binds before ||, so this is taken when 3.81010 ≤ version
								// < 3.90000 or version ≥ 3.90090. Because of the enclosing branch,
								// the version is also below 3.90980 here.
								if (_stateVersion >= 3.81010m && (_stateVersion < 3.90000m) || (_stateVersion >= 3.90090m)) // Unsent ticket slow down bug is fixed in 4.12.0.2553 for pure unsent combination case
								{
									_stateProcessor.RemoveItemFromKitchenQueues(sourceOrder, originalOrderItem);
									var kitchenOrderIdsByQueueId = _state.GetKitchenOrderIdsByQueueId(destinationOrder);
									var addItemToQueueTask = new AddItemToKitchenQueueTask(_event, destinationOrder, _event.Created, destinationOrder.DestinationId, _state, _stateVersion, _locationSettings);
									// Unlike the later path, kitchen order ids here are fetched
									// with the default arguments and no queues are ignored.
									addItemToQueueTask.Execute(newOrderItem, null, false, kitchenOrderIdsByQueueId);
								}
								else
								{
									_stateProcessor.RemoveItemFromKitchenQueues(sourceOrder, originalOrderItem);
									_stateProcessor.AddItemToKitchenQueue(_event, _event.Created, destinationOrder, newOrderItem);
								}

								// Unsent ticket slow down bug is fixed in 4.13.0.65 and 4.13.1.56 for > 4.13.0.24 case
								if ((_stateVersion >= 3.80020m) || (_stateVersion >= 3.70140m && _stateVersion < 3.80000m))
								{
									// Runs after the removal above, so kitchen orders emptied by
									// this move are dropped.
									_stateProcessor.RemoveEmptyKitchenOrders(sourceOrder);
								}
							}

							// In these ranges the kitchen orders are moved to the destination id
							// once per item. In later ranges this is done once after the loop.
							if (_stateVersion >= 3.60250m && (_stateVersion < 3.70000m) || ((_stateVersion >= 3.70020m && _stateVersion < 3.70310m) || (_stateVersion >= 3.80000m && _stateVersion < 3.80270m)))
							{
								// Adjust order id in kitchen queues to that of new destination order
								_stateProcessor.UpdateOrderIdOnKitchenOrders(sourceOrder.Id, destinationOrder.Id);
							}
						}
					}

					originalOrderItem.Deleted = true;

					// Outside these ranges the original stays in the source entries and is only
					// flagged Deleted.
					if (_stateVersion >= 3.50250m && (_stateVersion < 3.60010m) || _stateVersion >= 3.60070m)
					{
						sourceOrder.Entries.Remove(originalOrderItem);
					}
				}
				else
				{
					OrderGiftCard originalGiftCard = (OrderGiftCard)originalOrderEntry;
					// The gift card copy gets an empty promotions collection; its card and
					// additional data are cloned.
					var newGiftCard = new OrderGiftCard(entryDetail.NewId, _event.OrderId, originalGiftCard.ItemId, originalGiftCard.Price, originalGiftCard.Description, originalGiftCard.Person, _event.Created, originalGiftCard.DayPartId, originalGiftCard.RevenueCenterId, originalGiftCard.Card.Clone(), originalGiftCard.Cvv, originalGiftCard.SecurityCode, originalGiftCard.AuthCode, originalGiftCard.RefNo, new OrderItemPromotions(), originalGiftCard.AdditionalData.Clone());

					newOrderEntry = newGiftCard;
					// In these ranges a gift card is added here. The add after the loop covers
					// versions below 4.00090 and from 4.10000 up to 4.10070.
					if ((_stateVersion >= 4.00090m && (_stateVersion < 4.10000m)) || (_stateVersion >= 4.10120m))
					{
						destinationOrder.Entries.Add(newGiftCard);
					}
				}

				// Dictionary.Add throws if this original id is already present, for example from a
				// repeated entry detail or an earlier modifier map.
				orderEntryIdLookup.Add(entryDetail.OriginalId, entryDetail.NewId);

				// update the next unique ID to be used to the highest one of either if this property
				// for either of the orders being combined, or the latest order unique ID known by the
				// location (so we can keep going with the order unique IDs from the location's last
				// generated order)
				destinationOrder.NextUniqueId = orderUniqueId;

				// Complements the in-loop adds above for item entries, so each item reaches the
				// destination once.
				if ((_stateVersion < 4.00090m) || (_stateVersion >= 4.10000m && (_stateVersion < 4.10070m)))
				{
					destinationOrder.Entries.Add(newOrderEntry);
				}

				originalOrderEntry.Deleted = true;

				// Outside these ranges the original entry stays in the source collection and is
				// only flagged Deleted.
				if (_stateVersion >= 3.50250m && (_stateVersion < 3.60010m) || _stateVersion >= 3.60070m)
				{
					sourceOrder.Entries.Remove(originalOrderEntry);
				}
			}

			// Top-level modifiers get the item's new id as ParentEntryId, and each nested level
			// gets the id of the modifier it hangs under. Children are handled before their
			// parent.
			void UpdateModifierParentIds(int parentId, OrderItemModifiers modifiers)
			{
				foreach (var childModifier in modifiers)
				{
					if (childModifier.Modifiers.Any())
					{
						UpdateModifierParentIds(childModifier.Id, childModifier.Modifiers);
					}
					childModifier.ParentEntryId = parentId;
				}
			}

			// the following section needs to be executed after order items are all combined
			void UpdateModifierOrderIds(long newOrderId, OrderItemModifiers modifiers)
			{
				foreach (var childModifier in modifiers)
				{
					if (childModifier.Modifiers.Any())
					{
						UpdateModifierOrderIds(newOrderId, childModifier.Modifiers);
					}
					childModifier.OrderId = newOrderId;
				}
			}

			// Have to update destination order kitchen order items order IDs
			if (_stateVersion >= 3.70310m && (_stateVersion < 3.80000m) || _stateVersion >= 3.80270m)
			{
				if (_stateVersion >= 4.50110m)
				{
					_stateProcessor.UpdateIdOnKitchenOrderItem(sourceOrder, entryDetails);
				}

				_stateProcessor.UpdateOrderIdOnKitchenOrders(sourceOrder.Id, destinationOrder.Id);
			}

			// move payments from one order to the other
			foreach (CombineOrderPaymentDetail paymentDetail in _event.PaymentDetails)
			{
				// Payments are cloned under their new ids, added to the destination and removed
				// from the source.
				IPayment sourcePayment = sourceOrder.GetPaymentById(paymentDetail.OriginalId);
				IPayment newPayment = sourcePayment.Clone(paymentDetail.NewId);

				// The payment time will be replaced by the current time, need to reset the finalized to false
				if (_stateVersion < 21.0m)
				{
					// Below 21.0 the cloned payment is reset to not finalized.
					_stateProcessor.ResetClonedPaymentDetailFinalizedToFalse(newPayment);
				}

				if ((_stateVersion >= 3.70140m && _stateVersion < 3.80000m) || (_stateVersion >= 3.80020m))
				{
					// Either recalculated from the destination's contents or set to the new id
					// plus one. For example, payment id 57 gives 58.
					destinationOrder.NextUniqueId = destinationOrder.CalculateNextUniqueId(_stateVersion);
				}
				else
				{
					destinationOrder.NextUniqueId = newPayment.Id + 1;
				}

				destinationOrder.AddPayment(newPayment, _state, _locationSettings);

				// Computed from the source payment before it is removed from the source order.
				int tillNumberForPaymentAdjustment = _stateProcessor.GetTillNumberForPaymentAdjustment(sourcePayment, _event.EmployeeId, _event.TerminalId);

				_stateProcessor.RemoveOrderPayment(sourceOrder, sourcePayment, _event.EmployeeId, _event.TerminalId, tillNumberForPaymentAdjustment, _event.Created, true);
			}

			// make adjustments for discounts
			foreach (CombineOrderDiscountDetail discountDetail in _event.DiscountDetails)
			{
				// Discounts are copied field by field under the new id and attached to the event's
				// order id.
				OrderDiscount sourceDiscount = sourceOrder.Discounts.GetById(discountDetail.OriginalId);
				var newDiscount = new OrderDiscount
				{
					OrderId = _event.OrderId,
					DiscountId = sourceDiscount.DiscountId,
					Amount = sourceDiscount.Amount,
					MaxAmount = sourceDiscount.MaxAmount,
					Name = sourceDiscount.Name,
					CustomerId = sourceDiscount.CustomerId,
					EmployeeId = sourceDiscount.EmployeeId,
					ApproverEmployeeId = sourceDiscount.ApproverEmployeeId,
					ForEmployeeId = sourceDiscount.ForEmployeeId,
					LoyaltyAwardId = sourceDiscount.LoyaltyAwardId,
					Deleted = sourceDiscount.Deleted,
					Id = discountDetail.NewId,
					ExternalLoyaltyAccount = sourceDiscount.ExternalLoyaltyAccount,
					Source = sourceDiscount.Source
				};

				// make more adjustments on the new discount
				if (_stateVersion <= 19.0m)
				{
					// Up to 19.0 the item ids are copied unchanged. Above that, each is mapped
					// through orderEntryIdLookup, so item 10 combined as 25 becomes 25.
					foreach (var itemId in sourceDiscount.OrderItemIds)
					{
						// Copy orderItemIds directly
						newDiscount.OrderItemIds.Add(itemId);
					}
				}
				else
				{
					foreach (var id in sourceDiscount.OrderItemIds)
					{
						// replace order item ids with the cloned ones
						int orderEntryId = orderEntryIdLookup[id];
						newDiscount.OrderItemIds.Add(orderEntryId);
					}
				}

				if ((_stateVersion >= 3.70140m && _stateVersion < 3.80000m) || (_stateVersion >= 3.80020m))
				{
					destinationOrder.NextUniqueId = destinationOrder.CalculateNextUniqueId(_stateVersion);
				}
				else
				{
					destinationOrder.NextUniqueId = newDiscount.Id + 1;
				}

				destinationOrder.Discounts.Add(newDiscount);
				// After the order-level discount is removed, any item-level discount on items
				// still in the source that points to it is stripped as well.
				sourceOrder.Discounts.Remove(sourceDiscount.Id);

				foreach (OrderItem orderItem in sourceOrder.Entries.Items)
				{
					// Ids are collected first and removed afterwards, so the discounts collection
					// is not changed while it is being enumerated.
					var removeIds = new IdList();
					foreach (OrderItemDiscount itemDiscount in orderItem.Discounts)
					{
						if (itemDiscount.OrderDiscountId == sourceDiscount.Id)
						{
							removeIds.Add(itemDiscount.Id);
						}
					}

					foreach (int removeId in removeIds)
					{
						orderItem.Discounts.Remove(removeId);
					}
				}
			}

			// make adjustments for promotions
			foreach (CombineOrderPromotionDetail promotionDetail in _event.PromotionDetails)
			{
				// Promotions follow the discount pattern, but both OrderItemIds and
				// RequiredOrderItemIds are rebuilt from empty lists.
				OrderPromotion sourcePromotion = sourceOrder.Promotions.GetById(promotionDetail.OriginalId);
				var newPromotion = new OrderPromotion
				{
					OrderId = _event.OrderId,
					Priority = sourcePromotion.Priority,
					PromotionId = sourcePromotion.PromotionId,
					Amount = sourcePromotion.Amount,
					IsSystemApplied = sourcePromotion.IsSystemApplied,
					Name = sourcePromotion.Name,
					Deleted = sourcePromotion.Deleted,
					Id = promotionDetail.NewId
				};

				// make more adjustments on the new promotion
				newPromotion.OrderItemIds = new IdList();
				if (_stateVersion <= 19.0m)
				{
					foreach (var itemId in sourcePromotion.OrderItemIds)
					{
						// Copy orderItemIds directly
						newPromotion.OrderItemIds.Add(itemId);
					}
				}
				else
				{
					foreach (var id in sourcePromotion.OrderItemIds)
					{
						// A promotion that names an item not among the combined entries raises
						// KeyNotFoundException here.
						int orderEntryId = orderEntryIdLookup[id];
						newPromotion.OrderItemIds.Add(orderEntryId);
					}
				}

				// make more adjustments on the new promotion
				newPromotion.RequiredOrderItemIds = new IdList();
				if (_stateVersion <= 19.0m)
				{
					foreach (var itemId in sourcePromotion.RequiredOrderItemIds)
					{
						// Copy orderItemIds directly
						newPromotion.RequiredOrderItemIds.Add(itemId);
					}
				}
				else
				{
					foreach (var id in sourcePromotion.RequiredOrderItemIds)
					{
						int orderEntryId = orderEntryIdLookup[id];
						newPromotion.RequiredOrderItemIds.Add(orderEntryId);
					}
				}

				if ((_stateVersion >= 3.70140m && _stateVersion < 3.80000m) || (_stateVersion >= 3.80020m))
				{
					destinationOrder.NextUniqueId = destinationOrder.CalculateNextUniqueId(_stateVersion);
				}
				else
				{
					destinationOrder.NextUniqueId = newPromotion.Id + 1;
				}

				destinationOrder.Promotions.Add(newPromotion);
				sourceOrder.Promotions.Remove(sourcePromotion.Id);

				foreach (OrderItem orderItem in sourceOrder.Entries.Items)
				{
					// As with discounts, matching item-level promotions are gathered before
					// removal so the collection is not changed during enumeration.
					var removeIds = new IdList();
					foreach (OrderItemPromotion itemPromotion in orderItem.Promotions)
					{
						if (itemPromotion.OrderPromotionId == sourcePromotion.Id)
						{
							removeIds.Add(itemPromotion.Id);
						}
					}

					foreach (int removeId in removeIds)
					{
						orderItem.Promotions.Remove(removeId);
					}
				}
			}

			// make adjustments for surcharges
			foreach (CombineOrderSurchargeDetail surchargeDetail in _event.SurchargeDetails)
			{
				// Surcharges are cloned whole; only the id and order id change.
				OrderSurcharge sourceSurcharge = sourceOrder.Surcharges.GetById(surchargeDetail.OriginalId);
				OrderSurcharge newSurcharge = sourceSurcharge.Clone();
				newSurcharge.Id = surchargeDetail.NewId;
				newSurcharge.OrderId = _event.OrderId;

				if ((_stateVersion >= 3.70140m && _stateVersion < 3.80000m) || (_stateVersion >= 3.80020m))
				{
					destinationOrder.NextUniqueId = destinationOrder.CalculateNextUniqueId(_stateVersion);
				}
				else
				{
					destinationOrder.NextUniqueId = newSurcharge.Id + 1;
				}

				destinationOrder.Surcharges.Add(newSurcharge);
				sourceOrder.Surcharges.Remove(sourceSurcharge.Id);
			}

			// make adjustments for donations
			foreach (CombineOrderDonationDetail donationDetail in _event.DonationDetails)
			{
				// Donations use the same clone, re-id and move pattern as surcharges.
				OrderDonation sourceDonation = sourceOrder.Donations.GetById(donationDetail.OriginalId);
				OrderDonation newDonation = sourceDonation.Clone();
				newDonation.Id = donationDetail.NewId;
				newDonation.OrderId = _event.OrderId;

				if ((_stateVersion >= 3.70140m && _stateVersion < 3.80000m) || (_stateVersion >= 3.80020m))
				{
					destinationOrder.NextUniqueId = destinationOrder.CalculateNextUniqueId(_stateVersion);
				}
				else
				{
					destinationOrder.NextUniqueId = newDonation.Id + 1;
				}

				destinationOrder.Donations.Add(newDonation);
				sourceOrder.Donations.Remove(sourceDonation.Id);
			}

			// Campaign ids come from the event, not from the source order, and are added to the
			// destination's existing ones.
			foreach (int marketingCampaignId in _event.MarketingCampaignIds)
			{
				destinationOrder.MarketingCampaignIds.Add(marketingCampaignId);
			}

			// From 13.0 an order-started notification is raised for the destination.
			if (_stateVersion >= 13.0m)
			{
				// Raise an order started event
				_stateProcessor.OnOrderStarted(destinationOrder, _event.Created, _event.EmployeeId, _event.TerminalId);
			}

			// Recalculate order totals
			_stateProcessor.RecalculateOrder(sourceOrder, _event.EmployeeId, _event.Created, _event.TerminalId);
			// Both orders are recalculated before the kitchen update and the balance check that
			// follow.
			_stateProcessor.RecalculateOrder(destinationOrder, _event.EmployeeId, _event.Created, _event.TerminalId);

			// Without this, combining orders can leave kitchen order items orphaned
			if (_stateVersion >= 3.80140m)
			{
				// This pass uses the same entryDetails sequence as the main loop.
				foreach (CombineOrderEntryDetail entryDetail in entryDetails)
				{
					_stateProcessor.UpdateKitchenOrderItemId(sourceOrder.Id, entryDetail.OriginalId, entryDetail.NewId);
				}
			}

			// Runs after the destination has received all copied entries and charges.
			_stateProcessor.CalculateAndUpdateAutoNumber(destinationOrder);

			// Make sure order is closed
			if (_stateVersion >= 8.0m && sourceOrder.Balance != 0m)
			{
				// All changes above have already been applied to both orders when this is thrown;
				// nothing in this method reverses them.
				throw new BalanceDueException();
			}

			// Raise an order closed event since the source order should be empty and therefore closed
			_stateProcessor.OnOrderClosed(sourceOrder, _event.Created, _event.EmployeeId);

			// Raise change events
			_stateProcessor.OnOrderModified(sourceOrder, _event.Created);
			// Modified notifications come last, after the close notification for the source.
			_stateProcessor.OnOrderModified(destinationOrder, _event.Created);
		}

		/// <summary>
		/// Returns the ids of the queues listed in location settings whose state queue has
		/// ShowUnsentOrders set. The set is empty when no configured queue has it set.
		/// </summary>
		private HashSet<int> GetKitchenQueueIdsToIgnoreWhenShowUnsentOrdersIsOff()
		{
			var queueIdsToIgnore = new HashSet<int>();
			foreach (var queueId in _locationSettings.KitchenQueues.Keys)
			{
				if (_state.KitchenQueues.GetById(queueId).ShowUnsentOrders)
				{
					queueIdsToIgnore.Add(queueId);
				}
			}

			return queueIdsToIgnore;
		}

		/// <summary>
		/// With a null validator nothing is checked.
		/// </summary>
		protected override void Validate()
		{
			_operationValidator?.Execute();
		}
	}
}
