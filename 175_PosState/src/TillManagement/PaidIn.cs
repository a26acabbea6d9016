/*
 * Fixes the transaction type of PaidInOut to PaidIn and its account type to cash in.
 */
namespace Pos.State.TillManagement
{
    /// <summary>Cash put into a till.</summary>
    public class PaidIn : PaidInOut
    {
        public override PaidInOutType TransactionType => PaidInOutType.PaidIn;

        public override PettyAccountType AccountType => PettyAccountType.CashIn;
    }
}
