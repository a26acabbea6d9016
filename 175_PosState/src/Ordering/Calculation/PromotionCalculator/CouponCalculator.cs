using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Pos.Settings;
using Pos.Utilities;

namespace Pos.State.Ordering.Calculation.PromotionCalculator
{
	/// <summary>
	/// Works out the total discount value of one coupon promotion on an order; the rules change
	/// with the state version.
	/// </summary>
	public class CouponCalculator : IPromotionCalculator
	{
		private ItemGroups _itemGroups;

		private Order _order;

		private OrderPromotion _orderPromotion;

		private Promotion _promotion;

		private decimal _promotionValue;

		private readonly IState _state;

		private decimal _currentStateVersion;

		private IOrderSettingsHelper _orderSettingsHelper;

		private readonly Options _options;

		public CouponCalculator(ILocationSettings settings, IState state, Order order, OrderPromotion orderPromotion, decimal currentStateVersion, IOrderSettingsHelper orderSettingsHelper)
		{
			_state = state;
			_order = Guard.ArgumentNotNull(order, nameof(order));
			_orderPromotion = Guard.ArgumentNotNull(orderPromotion, nameof(orderPromotion));
			_promotion = settings.Promotions.GetById(orderPromotion.PromotionId);
			_promotionValue = 0;
			_itemGroups = settings.ItemGroups;
			_options = settings.Options;
			_currentStateVersion = currentStateVersion;
			// An order settings helper is required only when no state is given; every validity
			// check falls back to it then.
			if (_state == null)
			{
				_orderSettingsHelper = Guard.ArgumentNotNull(orderSettingsHelper, nameof(orderSettingsHelper));
			}
		}

		public decimal Execute()
		{
			// Throws an invalid cast if the promotion for this id is not a coupon or not
			// item-group restricted.
			var couponPromotion = (CouponPromotion)_promotion;
			//Get a list of all the ItemIntegers that the promotion can be applied to
			ICollection<int> itemIds;

			// From 50.0110 only active discountable items count; from 49.0100 all discountable
			// items; before that, the group's included items.
			if (_currentStateVersion >= 50.0110m)
			{
				var itemIdHashset = ((ItemGroupRestrictedPromotion)couponPromotion).GetActiveDiscountableItemIdSet(_itemGroups);
				itemIds = itemIdHashset.ToList();
			}
			else if (_currentStateVersion < 50.0110m && _currentStateVersion >= 49.0100m)
			{
				var itemIdHashset = ((ItemGroupRestrictedPromotion)couponPromotion).GetDiscountableItemIdSet(_itemGroups);
				itemIds = itemIdHashset.ToList();
			}
			else
			{
				var itemIdList = ((ItemGroupRestrictedPromotion)couponPromotion).GetIncludedItemIds(_itemGroups).ToList();
				itemIds = itemIdList.ToList();
			}			
			if (couponPromotion.Distribution == CouponDistribution.AcrossItems)
			{
				decimal discountable = 0m;

				if (_currentStateVersion >= 49.0100m)
				{
					//create a list of the ids that can be used within the promotion
					var orderItemIds = new List<int>(_orderPromotion.OrderItemIds);
					//loop over the eligibleitems
					foreach (var item in ((ItemGroupRestrictedPromotion)couponPromotion).DiscountedItemGroups)
					{
						//check for deleted item groups
						if (_currentStateVersion >= 50.0110m && item.IsDeleted)
						{
							continue;
						}
						var eligibleItemIds = new HashSet<int>(item.GetEligibleItemIds(_itemGroups));
						var counter = 0;
						//gather the ids of the orderitems that are used
						var usedItemIds = new List<int>();
						foreach (var orderItemId in orderItemIds)
						{
							//if we have reached the item limit for the group break out of the foreach
							if (item.Limit > 0 && counter >= item.Limit)
							{
								break;
							}

							var orderItem = (OrderItem)_order.Entries.GetById(orderItemId, _currentStateVersion);

							// From 49.0110 validity is checked before group eligibility; before
							// that, only for eligible items. Either way, an invalid item is
							// skipped without counting.
							if (_currentStateVersion >= 49.0110m)
							{
								if (!(_state?.IsPromotionValidForItem(_promotion, orderItem, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(_promotion, orderItem, _order, false, _currentStateVersion, _options)))
								{
									// invalid order item for this promotion, skip it
									continue;
								}
							}

							if (eligibleItemIds.Contains(orderItem.ItemId))
							{
								if (_currentStateVersion < 49.0110m)
								{
									if (!(_state?.IsPromotionValidForItem(_promotion, orderItem, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(_promotion, orderItem, _order, false, _currentStateVersion, _options)))
									{
										// invalid order item for this promotion, skip it
										continue;
									}
								}

								counter++;
								// Total distribution adds up one discountable base and prices the
								// coupon once below, not per item.
								discountable += DiscountableBaseHelper.CalculateDiscountableBaseForPromotionRelatedItem(_state, _promotion, orderItem, _order, itemIds.ToList(), _currentStateVersion, _orderSettingsHelper, _options);
								//add the used itemId to a list so it can be removed later
								usedItemIds.Add(orderItemId);
							}
						}
						//remove the used ids from the original list
						foreach (var usedItemId in usedItemIds)
						{
							orderItemIds.Remove(usedItemId);
						}
					}
				}
				else
				{
					//loop over the eligibleitems
					var counter = 0;
					foreach (var orderItemId in _orderPromotion.OrderItemIds)
					{
						var orderItem = (OrderItem)_order.Entries.GetById(orderItemId, _currentStateVersion);

						if (!(_state?.IsPromotionValidForItem(_promotion, orderItem, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(_promotion, orderItem, _order, false, _currentStateVersion, _options)))
						{
							// invalid order item for this promotion, skip it
							continue;
						}

						counter++;
						discountable += DiscountableBaseHelper.CalculateDiscountableBaseForPromotionRelatedItem(_state, _promotion, orderItem, _order, itemIds.ToList(), _currentStateVersion, _orderSettingsHelper, _options);

						// The old path uses one promotion-wide limit, checked after counting, so
						// the item that reaches it is still included.
						if (couponPromotion.DiscountedItemLimit > 0 && counter >= couponPromotion.DiscountedItemLimit)
						{
							break;
						}
					}
				}

				switch (couponPromotion.CouponType)
				{
					case CouponType.Percentage:
						// Example: a 15% coupon on a discountable 12.35 gives 1.8525, rounded to
						// 1.85.
						_promotionValue += MoneyHelper.Round((couponPromotion.Amount / 100m) * discountable, RoundingMethod.Nearest);
						break;
					case CouponType.DollarAmount:
						// A flat coupon never gives more than the discountable amount.
						if (discountable > couponPromotion.Amount)
						{
							_promotionValue += couponPromotion.Amount;
						}
						else
						{
							_promotionValue += discountable;
						}
						break;
					default:
                        {
                            break;
                        }
				}
			}
			else if (couponPromotion.Distribution == CouponDistribution.EachItem)
			{		
				if (_currentStateVersion >= 49.0100m)
				{
					//create a list of the ids that can be used within the promotion
					var orderItemIds = new List<int>(_orderPromotion.OrderItemIds);
					//loop over the eligibleitems
					foreach (var itemGroup in ((ItemGroupRestrictedPromotion)couponPromotion).DiscountedItemGroups)
					{
						//check for deleted item groups
						if (_currentStateVersion >= 50.0110m && itemGroup.IsDeleted)
						{
							continue;
						}
						var counter = 0;
						//get a hashset of the items that can be used from this item group
						var itemGroupItemIds = new HashSet<int>(itemGroup.GetEligibleItemIds(_itemGroups));
						//create a list that will be used to remove the item ids used from the OrderItemIds
						var removeOrderItemIds = new List<int>();
						//iterate over the orderItemIds
						foreach (var orderItemId in orderItemIds)
						{
							var orderItem = (OrderItem)_order.Entries.GetById(orderItemId, _currentStateVersion);

							if (_currentStateVersion >= 49.0110m)
							{
								if (!(_state?.IsPromotionValidForItem(_promotion, orderItem, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(_promotion, orderItem, _order, false, _currentStateVersion, _options)))
								{
									// invalid order item for this promotion, skip it
									continue;
								}
							}

							if (itemGroupItemIds.Contains(orderItem.ItemId))
							{
								// Here the limit is checked only for eligible items, unlike the
								// Total path which checks before each item.
								if (itemGroup.Limit > 0 && counter >= itemGroup.Limit)
								{
									break;
								}

								if (_currentStateVersion < 49.0110m)
								{
									if (!(_state?.IsPromotionValidForItem(_promotion, orderItem, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(_promotion, orderItem, _order, false, _currentStateVersion, _options)))
									{
										// invalid order item for this promotion, skip it
										continue;
									}
								}

								counter++;
								//work out the discount
								switch (couponPromotion.CouponType)
								{
									case CouponType.Percentage:
										// Single distribution prices each item by its own current
										// price, with no rounding here.
										_promotionValue += orderItem.Price * (couponPromotion.Amount / 100m);
										break;
									case CouponType.DollarAmount:
										if (orderItem.Price > couponPromotion.Amount)
										{
											_promotionValue += couponPromotion.Amount;
										}
										else
										{
											_promotionValue += orderItem.Price;
										}
										break;
									default:
                                        {
                                            break;
                                        }
								}
								//add the used orderItemId to the list so it can be removed later
								removeOrderItemIds.Add(orderItemId);
							}
						}
						//we've used these: remove from the remembered list
						foreach (var removeOrderItemId in removeOrderItemIds)
						{
							orderItemIds.Remove(removeOrderItemId);
						}
					}
				}
				else
				{	
					//old behaviour
					var counter = 0;
					foreach (var orderItemId in _orderPromotion.OrderItemIds)
					{
						var orderItem = (OrderItem)_order.Entries.GetById(orderItemId, _currentStateVersion);

						if (_currentStateVersion >= 38.0220m)
						{
							if (!(_state?.IsPromotionValidForItem(_promotion, orderItem, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(_promotion, orderItem, _order, false, _currentStateVersion, _options)))
							{
								// invalid order item for this promotion, skip it
								continue;
							}
						}
						else if (_currentStateVersion >= 37.0260m && _currentStateVersion < 38.0000m && orderItem == null)
						{
							continue;
						}

						counter++;
						switch (couponPromotion.CouponType)
						{
							case CouponType.Percentage:
								_promotionValue += orderItem.Price * (couponPromotion.Amount / 100m);
								break;
							case CouponType.DollarAmount:
								if (orderItem.Price > couponPromotion.Amount)
								{
									_promotionValue += couponPromotion.Amount;
								}
								else
								{
									_promotionValue += orderItem.Price;
								}
								break;
							default:
                                {
                                    break;
                                }
						}
						if (couponPromotion.DiscountedItemLimit > 0 && counter >= couponPromotion.DiscountedItemLimit)
						{
							break;
						}
					}
				}
			}
			return _promotionValue;
		}
	}
}
