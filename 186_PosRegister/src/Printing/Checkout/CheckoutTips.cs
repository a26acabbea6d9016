using System.Collections.Generic;

namespace Pos.Register.Printing.Checkout
{
    /// <summary>
    /// A checkout's tips: those received (cash and non-cash, by employee), those owned (this till's
    /// and others', by employee) and those owed to others.
    /// </summary>
    internal class CheckoutTips
    {
        internal ReceivedTips Received { get; } = new ReceivedTips();
        internal OwnedTips Owned { get; } = new OwnedTips();
        internal OwedTips Owed { get; } = new OwedTips();

        internal class ReceivedTips
        {
            internal decimal Cash { get; set; }
            internal decimal NonCash { get; set; }
            internal decimal Total { get; set; }
            internal List<NameAndAmount> Details { get; } = new List<NameAndAmount>();
        }

        internal class OwnedTips
        {
            internal decimal ThisTillTotal { get; set; }
            internal decimal OthersTotal { get; set; }
            internal decimal Total { get; set; }
            internal List<OwedTip> Others { get; } = new List<OwedTip>();
        }

        internal class OwedTips
        {
            internal decimal Total { get; set; }
            internal List<OwedTip> Details { get; } = new List<OwedTip>();
        }
    }
}
