/*
 * Byte-backed payment origins with gaps at 3, 4, 6 and 7, which name no member.
 */
namespace Pos.State.Ordering
{
    public enum PaymentSource : byte
    {
        Default = 0,
        PaymentDevice = 1,
        PayAtTable = 2,
        ExternalProcessor = 5,
        Credit = 8,
        Integrated = 9,
        PaymentController = 10,
        WinePos = 11,
    }
}
