/*
 * Copies an excess cash notification from the Syrator.InStoreDataMesh contract into the outgoing
 * model field by field. PromptInitiated is renamed to PromptInitiatedTime, and no values are
 * converted or defaulted to null.
 */
using Par.DalneTo.Models.Version1;

namespace Pos.Register.DalneTo.Mappers
{
    internal static class ExcessCashNotificationMapper
    {
        public static ExcessCashNotification MapExcessCashNotification(Syrator.InStoreDataMesh.Contracts.ExcessCashAudit.ExcessCashNotification isdmNotification) =>
            new ExcessCashNotification
            {
                EmployeeId = isdmNotification.EmployeeId,
                ExcessCashAmount = isdmNotification.ExcessCashAmount,
                PromptInitiatedTime = isdmNotification.PromptInitiated,
                TillNumber = isdmNotification.TillNumber,
                UserId = isdmNotification.UserId
            };
    }
}
