/*
 * Byte-backed choice among None (0), DollarValue (1) and Count (2).
 */
namespace Pos.Loyalty
{
    public enum PrintOnMemberSummaryOption : byte
    {
        None        = 0,
        DollarValue = 1,
        Count       = 2,
    }
}
