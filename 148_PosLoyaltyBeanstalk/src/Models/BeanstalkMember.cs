using System.Collections.Generic;

namespace Pos.Loyalty.Beanstalk.Models
{
    /// <summary>
    /// A loyalty member as the proxy's customer lookup returns it; MemberId stays 0 when the service
    /// knows no member for the phone.
    /// </summary>
    public class BeanstalkMember
    {
        public string Phone { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int MemberId { get; set; }

        public List<Offer> Offers { get; set; }

        public decimal Points { get; set; }
    }
}
