using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// The currency loyalty plan.
	/// </summary>
	[DataContractAttribute]
	public class CurrencyPlan : LoyaltyPlan
	{
        /// <summary>
        /// The plan type is fixed by the constructor and cannot be chosen by the caller.
        /// </summary>
        public CurrencyPlan()
            : base(LoyaltyPlanType.Currency)
        {
        }
	}
}
