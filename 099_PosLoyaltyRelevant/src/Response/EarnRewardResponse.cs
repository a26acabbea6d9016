using RestSharp.Deserializers;

namespace Pos.Loyalty.Relevant.Response
{
    /// <summary>
    /// Earning succeeds only when ResponseCode is 0 and Confirm is 1.
    /// </summary>
    public class EarnRewardResponse
    {
        /// <summary>
        /// 0 - error, 1 - ok
        /// </summary>
        [DeserializeAs(Name = "confirm")]
        public int Confirm { get; set; }
        /// <summary>
        /// 0 - ok message, 1 - exception, 2 - security error, 3 - error without any notation, 
        /// 4 - error to show notation line, 5 - error to show notation and description line
        /// </summary>
        [DeserializeAs(Name = "response_code")]
        public int ResponseCode { get; set; }
        /// <summary>
        /// type of check 
        /// </summary>
        [DeserializeAs(Name = "check_type")]
        public int? CheckType { get; set; }

    }
}
