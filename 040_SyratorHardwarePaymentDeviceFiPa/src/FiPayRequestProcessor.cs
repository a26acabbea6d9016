/*
 * Creates the communication object for a port, address and SSL flag, and polls a condition until
 * it holds or a stopwatch passes a time limit.
 */
using SELVARA.Lib;
using System;
using System.Diagnostics;
using System.Threading;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public class FiPayRequestProcessor : IFiPayRequestProcessor
    {
        public IPrivoZo GetCommInterface(int port, string ipAddress, bool useSsl)
        {
            return new PrivoZo(port, ipAddress, useSsl);
        }

        public bool HasCheckTimedOut(Func<bool> check, Stopwatch sw, int timeoutInMilliseconds)
        {
            // Uses the caller's stopwatch, so time already spent counts toward the limit. Checks
            // every 50 ms, returning false on success and true once the limit passes.
            while (sw.ElapsedMilliseconds < timeoutInMilliseconds)
            {
                if (check.Invoke())
                {
                    return false;
                }

                Thread.Sleep(50);
            }

            return true;
        }
    }
}
