using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class ExchangeCardResponse : ResponseBase
    {
    }
}
