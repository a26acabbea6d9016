using System;

namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What every request posted to the provider carries: the location (merchant) it is for.
    /// </summary>
    public class BaseRequest
    {
        public Guid LocationId { get; set; }
    }
}
