/*
 * Contract that returns the master terminal's id for a location.
 */
using System;

namespace Pos.InStoreClientService.Services
{
    public interface IInStoreTopologyServiceBase
    {
        Int32 GetMasterTerminalId(Guid locationId);
    }
}
