/*
 * Byte-backed order sort choice; None is 0, the default value.
 */
namespace Pos.Ordering
{
    public enum OrderSort : byte
    {
        None = 0,
        CloseTime = 1,
        TimeAscending = 2,
    }
}
