using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Chef.Common.TLog.ValueMeal;
using Chef.Common.Persistence.Historical;

namespace Chef.Transformer.Services.Mapper.ValueMeal
{
	/// <summary>
	/// Service for mapping order values to the TransactionBuilder  object
	/// </summary>
	public class ValueMealMappingService : IValueMealMappingService
	{
		readonly ILogger _logger;

		/// <summary>
		/// Constructor of ValueMealMappingService
		/// </summary>
		public ValueMealMappingService(ILogger logger)
		{
			_logger = logger;
		}

		/// <summary>
		/// Update the Third Party Id
		/// </summary>
		/// <param name="orderItem"></param>
		/// <param name="items"></param>
		/// <param name="currentValueMeal"></param>
		/// <returns></returns>
		public string UpdateThirdPartyId(OrderItem orderItem, System.Collections.Generic.Dictionary<int, global::Chef.Common.Persistence.Settings.Item> items, TLogValueMeal currentValueMeal)
		{
			// Any description containing "KM " returns 7600 before the item lookup, even when the
			// item is missing. The match is case-sensitive and includes the trailing space.
			if (orderItem.Description.Contains("KM "))
			{
				return "7600";
			}

			// This scans the dictionary rather than indexing it. A missing key yields a default
			// pair whose Value is null, which the next check handles.
			var item = items.FirstOrDefault(i => i.Key == orderItem.ItemId).Value;

			if (item == null)
			{
				_logger.LogInformation("For given itemId: {itemId} with description: {description}, item does not exist... Returning 7592", orderItem.ItemId, orderItem.Description);
				return "7592";
			}

			if (string.IsNullOrEmpty(item.Description))
			{
				_logger.LogWarning("For given itemId: {itemId} with order description: {description}, item description is missing", item.Id, orderItem.Description);
				return "7592";
			}

			// Only descriptions containing "PROMO", in any case, can carry a code. The code is the
			// text before the first comma and must parse as a long. For example, "123456,PROMO X"
			// gives "123456". Every other path returns 7592.
			if (item.Description.ToUpper().Contains("PROMO") == true)
			{
				var stringThirdParty = item?.Description?.Split(',')?.FirstOrDefault();
				if (stringThirdParty == null || long.TryParse(stringThirdParty, out _) == false)
				{
					_logger.LogWarning("For given itemId: {itemId} with item description: {description}, third party id is missing", item.Id, item.Description);
					return "7592";
				}

				return stringThirdParty;
			}

			return "7592";
		}

		/// <summary>
		/// Update savings for the value meal: (orderItem price - valuemeal product price + child components price)
		/// </summary>
		/// <param name="orderItem"></param>
		/// <param name="childComponents"></param>
		/// <param name="items"></param>
		/// <param name="currentValueMeal"></param>
		/// <returns></returns>
		public decimal UpdateSavings(OrderItem orderItem, System.Collections.Generic.List<OrderItem> childComponents, System.Collections.Generic.Dictionary<int, global::Chef.Common.Persistence.Settings.Item> items, TLogValueMeal currentValueMeal)
		{
			// Savings = item price − sum of the à la carte prices + sum of the child prices. For
			// example, 8.00 − 10.50 + 1.00 = −1.50, so the result can be negative. Empty lists add
			// 0.
			return orderItem.Price - currentValueMeal.valuemeal_products.Sum(i => i.a_la_carte_price) + childComponents.Sum(i => i.Price);
		}

		/// <summary>
		/// Update the TLog entries
		/// </summary>
		/// <param name="orderItem"></param>
		/// <param name="currentValueMeal"></param>
		/// <returns></returns>
		public int UpdateMode(OrderItem orderItem, TLogValueMeal currentValueMeal)
		{
			// Deleted is checked before voided, so an item that is both gets mode 1.
			if (orderItem.IsDeleted)
			{
				return 1;
			}

			if (orderItem.IsVoided)
			{
				return 2;
			}

			return 0;
		}

		/// <summary>
		/// Update the TLog entries prices e.g. amout 
		/// </summary>
		/// <param name="currentValueMeal"></param>
		public void RollupPrice(TLogValueMeal currentValueMeal)
		{
			// Moves the product amounts up to the meal and sets each product to 0, so the total is
			// counted once. Calling this a second time sets the meal amount to 0.
			currentValueMeal.amount = currentValueMeal.valuemeal_products.Sum(i => i.amount);

			foreach (var valueMealProduct in currentValueMeal.valuemeal_products)
			{
				valueMealProduct.amount = 0;
			}
		}

		/// <summary>
		/// Generates the upc used for the value meal transaction
		/// </summary>
		/// <param name="orderItem"></param>
		/// <param name="items"></param>
		/// <returns></returns>
		public string UpdateValueMealId(OrderItem orderItem, System.Collections.Generic.Dictionary<int, global::Chef.Common.Persistence.Settings.Item> items)
		{
			var item = items.FirstOrDefault(i => i.Key == orderItem.ItemId).Value;
			if (item == null)
			{
				_logger.LogWarning("For given itemId: {itemId} with Description: {description}, item does not exist", orderItem.ItemId, orderItem.Description);
				return orderItem.ItemId.ToString();
			}

			// Uses the part of the PLU before the first '-', so "1234-5" gives "1234". A null PLU
			// falls back to the item id. An empty PLU, or one starting with '-', gives an empty
			// string, which the check below also turns into the item id.
			var plu = item.Plu?.Split('-').FirstOrDefault() ?? orderItem.ItemId.ToString();
			if (string.IsNullOrEmpty(plu))
			{
				_logger.LogWarning("Could not update value meal id for item id: {itemId} with description: {description} due to missing plu", orderItem.ItemId, orderItem.Description);
				return orderItem.ItemId.ToString();
			}

			return plu;
		}
	}
}
