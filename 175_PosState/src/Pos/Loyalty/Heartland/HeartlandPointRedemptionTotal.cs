/*
 * Immutable pair of a loyalty account number and its summed redeemed point value, produced by
 * HeartlandHelper.GetPointRedemptionTotalsOnOrder, one per account.
 */
namespace Pos.Loyalty.Heartland
{
    public class HeartlandPointRedemptionTotal
    {
        private readonly string _accountNumber;
        private readonly decimal _points;

        public string AccountNumber
        {
            get { return _accountNumber; }
        }

        public decimal Points
        {
            get { return _points; }
        }

        public HeartlandPointRedemptionTotal(string accountNumber, decimal points)
        {
            _accountNumber = accountNumber;
            _points = points;
        }
    }
}
