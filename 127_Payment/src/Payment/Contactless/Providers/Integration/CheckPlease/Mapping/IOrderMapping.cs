using Payment.Contactless.Providers.Integration.CheckPlease.Models;
using Payment.Contactless.Providers.Models;

namespace Payment.Contactless.Providers.Integration.CheckPlease.Mapping
{
    /// <summary>
    /// Contract for turning a ContactlessModel into a CheckPlease check.
    /// </summary>
    public interface IOrderMapping
    {
        /// <summary>
        /// Mapping logic From ContactlessModel to Check of CheckPlease
        /// </summary>
        /// <param name="order">ContactlessModel</param>
        /// <returns>Check</returns>
        Check MapOrder(ContactlessModel order);
    }
}
