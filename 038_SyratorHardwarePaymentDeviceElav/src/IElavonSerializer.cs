/*
 * Turns a message into its string form and back again; one raw string can yield several messages,
 * hence the list.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public interface IElavonSerializer
    {
        string Serialize(BaseElavonRequestResponse baseElavonRequestResponse);
        List<BaseElavonRequestResponse> Deserialize(string rawString);
    }
}
