using Pos.Loyalty.Core;

namespace Pos.Loyalty.Beanstalk
{
    /// <summary>
    /// Connection settings for the loyalty service, copied once from BeanstalkSettings when
    /// constructed; later changes to the settings are not picked up.
    /// </summary>
    public class BeanstalkLoyaltyConnectionProperties : LoyaltyConnectionProperties
    {
        /// <summary>
        /// Host address of the Engage server.
        /// </summary>
        public string Address1 { get; set; }

        /// <summary>
        /// Host address of the Proc/local server.
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// Customer Key
        /// </summary>
        public string CustomerKey { get; set; }

        /// <summary>
        /// Password used to connect to the server.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Username used to connect to the server.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Throws if settings is null, since it is dereferenced without a check.
        /// </summary>
        public BeanstalkLoyaltyConnectionProperties(BeanstalkSettings settings)
        {
            CustomerKey = settings.CustomerKey;
            Password = settings.Password;
            Address2 = settings.Address2;
            Address1 = settings.Address1;
            Username = settings.Username;
        }
    }
}
