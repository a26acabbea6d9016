/*
 * Disposable network client that sends request XML to a URL, returning the response string and
 * elapsed milliseconds.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    public interface IFreedomPayNetworkClient : IDisposable
    {
        string SendRequest(string requestXML, string destinationUrl, out long elapsedMilliseconds, int freedomPaySyratorTimeout, string orderId);
    }
}
