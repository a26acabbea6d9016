/*
 * Abstract base that adds settable Name and Description to IServiceInfo; both start out null.
 */
namespace Syrator.Foundation.Services
{

    public abstract class ServiceInfo : IServiceInfo
    {
      
        public string Name { get; set; }

        public string Description { get; set; }

        protected ServiceInfo()
        {
        }
    }

}
