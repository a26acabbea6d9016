/*
 * Abstraction for getting an IPrivoZo communication interface for a port and address with an
 * optional SSL flag, and a HasCheckTimedOut hook that takes a condition, a Stopwatch and a
 * millisecond limit.
 */
using System;
using System.Diagnostics;
using SELVARA.Lib;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public interface IFiPayRequestProcessor
    {
        IPrivoZo GetCommInterface(int port, string ipAddress, bool useSsl);

        bool HasCheckTimedOut(Func<bool> check, Stopwatch sw, int timeoutInMilliseconds);
    }
}
