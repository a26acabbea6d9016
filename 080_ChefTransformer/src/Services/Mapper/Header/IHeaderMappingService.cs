/*
 * Declares the contract for deriving transaction-log header values from a historical order. Each
 * member takes an Order and returns one field value, some also reading the current TLogHeader or
 * an int-keyed Destination lookup.
 */
using System.Collections.Generic;
using Chef.Common.Persistence.Historical;
using Chef.Common.Persistence.Settings;
using Chef.Common.TLog.Header;

namespace Chef.Transformer.Services.Mapper.Header
{
    public interface IHeaderMappingService
    {
        int UpdateIsOverring(Order order, TLogHeader currentHeader);
        int UpdateDeletedItems(Order order, TLogHeader currentHeader);
        string GetDestinationName(Order order, Dictionary<int, Destination> destinations);
        string AddLoyaltyCustomerId(Order order);
        /// <summary>
        /// Unlike the other members, this returns a yes/no flag instead of a field value.
        /// </summary>
        bool IsLoyaltyOrder(Order order);
        string UpdateRefNum(Order order);
        string UpdateTerminalNumber(Order order);
    }
}
