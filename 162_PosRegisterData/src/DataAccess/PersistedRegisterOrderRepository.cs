/*
 * Bulk-inserts persisted register orders, each keyed by its order Guid and serialized with the
 * caller's settings. Each model takes the next value of a per-instance legacy-id counter, and its
 * order's modified time is stored as the last-updated value. A failing insert is logged and
 * skipped, and the returned count covers only the orders that were written.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;

namespace Pos.Register.Data.DataAccess
{
    public class PersistedRegisterOrderRepository : RegisterKeyValueRepository<RegisterOrder24HourZalnenorModel>, IPersistedRegisterOrderRepository
    {
        /// <summary>
        /// Starts at zero for each repository instance and is advanced before each attempt, so ids
        /// run 1, 2, 3 within an instance. A failed insert still consumes its id: if the second
        /// order fails, the third gets 3.
        /// </summary>
        private int _legacyId;

        public PersistedRegisterOrderRepository(IRegisterKeyValueSchemaManager schemaManager, ILogger<IRepository<Guid, RegisterOrder24HourZalnenorModel>> logger)
          : base(schemaManager, logger)
        {
        }

        public int InsertAll(List<RegisterOrder24HourZalnenorModel> registerOrder24HourZalnenorModels, JsonSerializerSettings jsonSerializerSettings)
        {
            // Null and empty lists both log a warning and return zero without touching the
            // database.
            if (registerOrder24HourZalnenorModels == null || registerOrder24HourZalnenorModels.Count == 0)
            {
                _logger.LogWarning("No persisted register orders to insert");
                return 0;
            }

            var updatedOrders = 0;
            foreach (var model in registerOrder24HourZalnenorModels)
            {
                try
                {
                    _legacyId += 1;

                    Insert(model.Order.Guid, model, _legacyId, model.Order.ModifiedTime, jsonSerializerSettings);
                    updatedOrders++;
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, ex.Message);
                }
            }

            return updatedOrders;
        }
    }
}
