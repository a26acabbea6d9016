using Pos.State.Ordering;
using Syrator.Credit;

namespace Pos.Client.Ordering
{
    /// <summary>
    /// A credit card as the register reads it (keyed, swiped or from a stored token) and hands it
    /// to the credit processor for a sale, refund or deposit.
    /// </summary>
    public class CreditCard : CardBase, ICreditCard
    {
        public CreditCard(string number, string expiration)
            : this(number, expiration, null, null, null)
        {
        }

        public CreditCard(string number, string expiration, string name, string track1, string track2)
            : base(number, expiration, track1, track2)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
