/*
 * Contract that answers a BeginSessionRequest with the backup primary endpoint details.
 */
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;

namespace Pos.Register.Functions.TerminalRole
{
    public interface ITerminalRoleCoordinator
    {
        BackupEndpointDetails GetBackupPrimaryDetails(BeginSessionRequest request);
    }
}
