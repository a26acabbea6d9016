/*
 * Named-pipe client that forwards messages to the process hosting one ServiceType's endpoint.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;

namespace Pos.InterprocessCommunication
{
    public class ClientProxy : ClientBase<IInterprocessService>
    {
        /// <summary>
        /// Address is Constants.Uri plus the enum name, e.g. UpgradeForm gives
        /// .../InterprocessCommunication/UpgradeForm, matching the host's endpoint for that type.
        /// </summary>
        public ClientProxy(ServiceType type) :
            base(new ServiceEndpoint(ContractDescription.GetContract(typeof(IInterprocessService)),
                                     new NetNamedPipeBinding(),
                                     new EndpointAddress($"{Constants.Uri}/{type}")))
        {
        }

        public void Notify(InterprocessMessage message)
        {
            Channel.Notify(message);
        }
    }
}
