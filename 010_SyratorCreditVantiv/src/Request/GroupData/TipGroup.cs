/*
 * Formats a tip amount as request group text: the literal tag G023, the amount passed through
 * DecimalToNineDigits, then the group separator from Define, with no validation of the amount.
 */
using System.Text;
using static Syrator.Payment.Vantiv.FormatHelper;
using static Syrator.Payment.Vantiv.Define;

namespace Syrator.Credit.Vantiv.Request.GroupData
{
    internal class TipGroup
    {
        internal decimal TipAmount { get; }
        internal TipGroup(decimal tipAmount)
        {
            TipAmount = tipAmount;
        }
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("G023");
            sb.Append(DecimalToNineDigits(TipAmount));
            sb.Append(GroupDataGroupSeparator);
            return sb.ToString();
        }
    }
}
