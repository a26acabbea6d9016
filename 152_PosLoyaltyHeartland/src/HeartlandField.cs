/*
 * Names the Heartland loyalty fields: notes, accrual and redemption transaction ids, points
 * balance and rewards text.
 */
namespace Pos.Loyalty.Heartland
{
    public enum HeartlandField : int
    {
        #region Declarations

        Notes,
        PointAccrualTransactionId,
        PointRedemptionTransactionId,
        PointsBalanceAmount,
        RewardsText

        #endregion
    }
}
