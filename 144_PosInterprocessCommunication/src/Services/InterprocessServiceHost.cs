/*
 * Hosts a service implementation T over named pipes at one ServiceType-specific address.
 */
using System;
using System.ServiceModel;

namespace Pos.InterprocessCommunication.Services
{
    public class InterprocessServiceHost<T> : ServiceHost
                 where T : class, IInterprocessService
    {
        public InterprocessServiceHost(ServiceType type) : base(typeof(T), new Uri[] { new Uri(Constants.Uri)})
        {
            // The relative address type.ToString() under Constants.Uri matches what ClientProxy
            // builds for the same type.
            AddServiceEndpoint(typeof(IInterprocessService),
                               new NetNamedPipeBinding(),
                               type.ToString());
        }
    }
}
