/*
 * Request with no fields of its own; any data it carries comes from RequestBase.
 */
using Newtonsoft.Json;
using Pos.InStoreClientService.Data;
using Pos.State;
using Pos.State.Data;

namespace Pos.InStoreClientService.Message
{
    public class ClearEmployeeSyncStatusRequest : RequestBase
    {
    }
}
