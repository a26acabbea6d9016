/*
 * Success flag and message returned by the proxy's unredeem call.
 */
namespace Pos.Loyalty.Beanstalk
{
    public class BeanstalkTransactionResult
    {
        public bool Succeeded { get; set; }
        public string Message { get; set; } = string.Empty;
    }
}
