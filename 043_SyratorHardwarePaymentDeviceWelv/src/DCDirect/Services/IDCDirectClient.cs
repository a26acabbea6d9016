using System.Net.Http;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Services
{
    internal interface IDCDirectClient
    {
        /// <summary>
        /// Reports elapsed time and whether the Syrator timeout fired through out parameters, so
        /// callers can tell a timeout apart from a device reply.
        /// </summary>
        HttpResponseMessage ProcessRequest(string reqStr, string reqName, out long elapsedMilliseconds, out bool syratorTimeoutOccurred);
    }
}
