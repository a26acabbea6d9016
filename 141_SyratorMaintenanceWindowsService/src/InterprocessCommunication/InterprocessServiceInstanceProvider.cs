/*
 * Lets WCF create the inter-process service through the application's IServiceProvider instead of
 * calling a constructor itself. As a service behavior, ApplyDispatchBehavior installs this object
 * as the instance provider on the host's endpoints. WCF then calls GetInstance for each service
 * instance, and GetInstance resolves IInterprocessService from the container. The resolved
 * InterprocessTransmitterAndReceiver pushes each incoming message into an
 * IInterprocessMessageQueue, the queue type that InterprocessMessageRouter reads from.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;

namespace Syrator.Maintenance.WindowsService.InterprocessCommunication
{
    /// <summary>
    /// This provider ensures that InterprocessTransmitterAndReceiver is never accessed
    /// directly, as it takes an IInterprocessMessageQueue dependency in its constructor.
    /// </summary>
    class InterprocessServiceInstanceProvider : IInstanceProvider, IServiceBehavior
    {
        private readonly IServiceProvider _componentContext;
        public InterprocessServiceInstanceProvider(IServiceProvider componentContext)
        {
            _componentContext = componentContext;
        }

        #region IServiceBehavior
        public void AddBindingParameters(ServiceDescription serviceDescription,
           ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints,
           BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription,
           ServiceHostBase serviceHostBase)
        {
            foreach ( ChannelDispatcher cd in serviceHostBase.ChannelDispatchers )
            {
                foreach ( EndpointDispatcher ed in cd.Endpoints )
                {
                    // System endpoints keep WCF's default instance provider, and only the other
                    // endpoints are redirected here.
                    if ( !ed.IsSystemEndpoint )
                    {
                        ed.DispatchRuntime.InstanceProvider = this;
                    }
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription,
           ServiceHostBase serviceHostBase)
        {
        }
        #endregion

        #region IInstanceProvider
        /// <summary>
        /// IServiceProvider.GetService returns null when IInterprocessService is not registered, so
        /// that registration must exist before the host can serve calls.
        /// </summary>
        public object GetInstance(InstanceContext instanceContext)
        {
            // Get a InterprocessTransmitterAndReceiver from the injector
            return _componentContext.GetService(typeof(IInterprocessService));
        }

        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            return GetInstance(instanceContext);
        }

        /// <summary>
        /// WCF hands each instance back here when it has finished with it. The instance is disposed
        /// only if it implements IDisposable.
        /// </summary>
        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
            (instance as IDisposable)?.Dispose();
        }
        #endregion
    }

    internal class InterprocessTransmitterAndReceiver : IInterprocessService
    {
        private readonly Interfaces.IInterprocessMessageQueue _interprocessMessageQueue;

        public InterprocessTransmitterAndReceiver(Interfaces.IInterprocessMessageQueue interprocessMessageQueue)
        {
            _interprocessMessageQueue = interprocessMessageQueue;
        }

        public void Notify(InterprocessMessage message)
        {
            // Only enqueues the message, leaving any handling of it to whatever reads the queue.
            _interprocessMessageQueue.EnqueueInterprocessMessage(message);
        }

        public InterprocessResult SendMessage(InterprocessMessage message, ServiceType serviceType)
        {
            return null;
        }
    }
}
