/*
 * Declares the contract for mapping a value-meal order item to TLogValueMeal fields, using an
 * int-keyed Item lookup. UpdateSavings also receives the meal's child component items.
 */
using System.Collections.Generic;
using Chef.Common.Persistence.Historical;
using Chef.Common.Persistence.Settings;
using Chef.Common.TLog.ValueMeal;

namespace Chef.Transformer.Services.Mapper.ValueMeal
{
    public interface IValueMealMappingService
    {
        string UpdateThirdPartyId(OrderItem orderItem, Dictionary<int, Item> items, TLogValueMeal currentValueMeal);
        decimal UpdateSavings(OrderItem orderItem, List<OrderItem> childComponents, Dictionary<int, Item> items, TLogValueMeal currentValueMeal);
        int UpdateMode(OrderItem orderItem, TLogValueMeal currentValueMeal);
        /// <summary>
        /// Returns nothing and takes only the TLogValueMeal, so its result has to show up in that
        /// object.
        /// </summary>
        void RollupPrice(TLogValueMeal currentValueMeal);
        string UpdateValueMealId(OrderItem orderItem, Dictionary<int, Item> items);
    }
}
