using System.ServiceModel;
using Pos.InterprocessCommunication.Messages;

namespace Pos.InterprocessCommunication.Services
{
    [ServiceContract]
    public interface IInterprocessService
    {
        [OperationContract]
        void Notify(InterprocessMessage message);

        [OperationContract]
        InterprocessResult SendMessage(InterprocessMessage message, ServiceType serviceType);
    }

    /// <summary>
    /// The enum names form part of the endpoint addresses, so renaming a member breaks existing
    /// clients.
    /// </summary>
    public enum ServiceType
    {
        InStoreUiLessApplication,
        InStoreWindowsService,
        // the upgrade form, told by the client core's primary upgrade task (179) to cancel its downloads
        UpgradeForm
    }
}
