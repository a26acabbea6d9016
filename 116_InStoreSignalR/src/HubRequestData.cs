/*
 * Request payload for hub calls, carrying any object together with the inherited token fields.
 */
namespace InStore.SignalR
{
    public class HubRequestData : HubMethodParameterBase
    {
        public object Request { get; set; }

        public HubRequestData(object request)
        {
            Request = request;
        }
    }
}
