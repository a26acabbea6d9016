/*
 * Contract for persisted register orders that joins the Guid-keyed key-value repository and the
 * generic repository for RegisterOrder24HourZalnenorModel.
 */
using System;
using System.Collections.Generic;
using Pos.Register.Data.Models;
using Pos.Common.Data.DataAccess;
using Newtonsoft.Json;

namespace Pos.Register.Data.DataAccess
{
    public interface IPersistedRegisterOrderRepository : IRegisterKeyValueRepository<RegisterOrder24HourZalnenorModel>, IRepository<Guid, RegisterOrder24HourZalnenorModel>
    {
        /// <summary>
        /// Inserts a whole list with caller-supplied Json.NET serializer settings and returns an
        /// integer.
        /// </summary>
        int InsertAll(List<RegisterOrder24HourZalnenorModel> registerOrder24HourZalnenorModels, JsonSerializerSettings jsonSerializerSettings);
    }
}
