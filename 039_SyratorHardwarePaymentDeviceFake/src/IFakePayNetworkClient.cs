/*
 * Sends request XML to a destination and returns the reply text; the hardware client passes its
 * timeout in milliseconds.
 */
using Microsoft.Extensions.Logging;
using System;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public interface IFakePayNetworkClient : IDisposable
    {
        string SendRequest(string requestXML, string destinationUrl, out long elapsedMilliseconds, int freedomPaySyratorTimeout, string orderId);
    }
}
