using Syrator.Pos.Data.Extensions;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.DataAccess.Repositories;
using Pos.State;
using Pos.State.Data;
using Pos.State.DependencyInjection;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Adds no fields of its own to the base request.
    /// </summary>
    public class ClearEmployeeSyncStatusRequest : RequestBase
    {
    }
}
