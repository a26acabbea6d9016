/*
 * Reply sent through the hub. Success depends only on Error being null, so a reply with an error
 * counts as failed whatever Reply holds.
 */
namespace InStore.SignalR
{
    public class HubReplyData : HubMethodParameterBase
    {
        public string Error { get; set; }

        public string Reply { get; set; }

        public bool Success => Error == null;

        public HubReplyData()
        {

        }

        public HubReplyData(string reply)
        {
            Reply = reply;
        }

        public void AddError(string error)
        {
            Error = error;
        }
    }
}
