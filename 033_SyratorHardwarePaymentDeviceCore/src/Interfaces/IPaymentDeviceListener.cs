/*
 * A device listener's network address, port and endpoint, plus the flow type it follows.
 */
using System.Net;

namespace Syrator.Hardware.PaymentDevice.Core.Interfaces
{
    public interface IPaymentDeviceListener
    {
        IPAddress IpAddress { get; }

        IPEndPoint IpEndpoint { get; }

        int Port { get; }

        PaymentDeviceFlowType FlowType { get; }
    }
}
