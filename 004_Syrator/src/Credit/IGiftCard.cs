/*
 * Adds nothing to ICardBase; it only types the card passed to IProcessGiftCards.
 */
namespace Syrator.Credit
{
    public interface IGiftCard : ICardBase
    {
    }
}
