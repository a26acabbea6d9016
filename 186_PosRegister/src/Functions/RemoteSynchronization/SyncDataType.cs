/*
 * Kinds of remotely synchronized data, with implicit values 0, 1 and 2; FutureOrder is the
 * default.
 */
namespace Pos.Register.Functions.RemoteSynchronization
{
    public enum SyncDataType
    {
        FutureOrder,
        LaborSchedule,
        Shift,
    }
}
