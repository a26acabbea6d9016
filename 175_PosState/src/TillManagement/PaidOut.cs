namespace Pos.State.TillManagement
{
    /// <summary>Cash taken out of a till.</summary>
    public class PaidOut : PaidInOut
    {
        public override PaidInOutType TransactionType => PaidInOutType.PaidOut;

        public override PettyAccountType AccountType => PettyAccountType.CashOut;
    }
}
