using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// The frequency loyalty plan.
	/// </summary>
	[DataContractAttribute]
	public class FrequencyPlan : LoyaltyPlan
	{
        /// <summary>
        /// The plan type is fixed by the constructor, so every instance of this class is a
        /// frequency plan.
        /// </summary>
        public FrequencyPlan()
            : base(LoyaltyPlanType.Frequency)
        {
        }
	}
}
