/*
 * Disposable SDK contract: Initialize takes the connection settings (SSL off by default), and
 * SendRequest trades a request string for a response string.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public interface IFiPaySdkProvider : IDisposable
    {
        void Initialize(int port, string ipAddress, int timeout, bool useSsl = false);

        string SendRequest(string request);
    }
}
