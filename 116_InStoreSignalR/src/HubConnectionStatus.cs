/*
 * Carries the primary's online or offline status, which is sent to clients when connections or
 * groups change.
 */
namespace InStore.SignalR
{
    public class HubConnectionStatus
    {
        public SignalRPrimaryStatus PrimaryStatus { get; set; }

        public HubConnectionStatus(SignalRPrimaryStatus primaryStatus)
        {
            PrimaryStatus = primaryStatus;
        }
    }
}
