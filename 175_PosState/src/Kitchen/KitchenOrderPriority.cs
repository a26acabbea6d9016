/*
 * Byte-backed priority whose numeric order matches its rank, so High compares greater than Low.
 */
namespace Pos.State.Kitchen
{
    public enum KitchenOrderPriority : byte
    {
        Low = 0,
        Normal = 1,
        High = 2,
    }
}
