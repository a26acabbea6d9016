/*
 * Byte-backed party status; it is not a flags enum, so a party holds one value at a time.
 */
namespace Pos.State.Partying
{
    public enum PartyStatus : byte
    {
        Paged = 0,
        Preassigned = 1,
        Arrived = 2,
        Waiting = 3,
        CallAhead = 4,
        Seated = 5,
        Finished = 6
    }
}
