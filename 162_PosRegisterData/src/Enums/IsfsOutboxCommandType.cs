/*
 * The kinds of command an outbox message carries, numbered from zero; InsertOutboxMessage takes
 * one with each payload.
 */
namespace Pos.Register.Data.Enums
{
    public enum IsfsOutboxCommandType
    {
        EmployeePin = 0,
        EmployeeCard = 1,
        EmployeeFingerprint = 2,
        EmployeeSettingChangeProcessed = 3,
        JobSettingChangeProcessed = 4,
        PermissionSettingChangeProcessed = 5,
        SecurityLevelChangeProcessed = 6,
        ClearEmployeeSyncStatus = 7
    }
}
