using Syrator;
using Syrator.Foundation.Serialization;

namespace Syrator.Foundation.Messages
{
    /// <summary> Serialized data to be sent with a request. </summary>

    public class RequestData : MessageData, IRequestData
    {

        public RequestData(ISerialize data)
            : base(data)
        {
        }

    }

}
