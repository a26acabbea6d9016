/*
 * String constants whose values equal their own names, usable as keys for additional data entries.
 */
namespace Pos.Loyalty.Relevant.Entity
{

    public class RelevantAdditionalDataValueNames
    {
        public const string RelevantUserCode = "RelevantUserCode";
        public const string RelevantTransactionId = "RelevantTransactionId";
        public const string RelevantRewardCode = "RelevantRewardCode";
    }
}
