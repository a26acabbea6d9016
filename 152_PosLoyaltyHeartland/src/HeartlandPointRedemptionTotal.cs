/*
 * Immutable pair of a loyalty account number and the points owed on it, produced per account by
 * HeartlandHelper.GetPointRedemptionTotalsOnOrder.
 */
namespace Pos.Loyalty.Heartland
{
  public class HeartlandPointRedemptionTotal
  {
    private readonly string _accountNumber;
    private readonly decimal _points;

    public string AccountNumber => _accountNumber;

    public decimal Points => _points;

    public HeartlandPointRedemptionTotal(string accountNumber, decimal points)
    {
      _accountNumber = accountNumber;
      _points = points;
    }
  }
}
