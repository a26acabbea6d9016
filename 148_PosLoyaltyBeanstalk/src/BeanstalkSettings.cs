/*
 * Plain property holder for the Beanstalk connection values passed to the proxy.
 */
namespace Pos.Loyalty.Beanstalk
{
    public class BeanstalkSettings
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string CustomerKey { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }
    }
}
