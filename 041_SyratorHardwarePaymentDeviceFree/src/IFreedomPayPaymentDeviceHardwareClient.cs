using System;
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Talks to the local FreedomPay client service. Initialize must run once before any
    /// ProcessRequest call.
    /// </summary>
    public interface IFreedomPayPaymentDeviceHardwareClient : IDisposable
    {
        /// <summary>
        /// Initializes hardware client. Must be called once, before any actual request.
        /// </summary>
        /// <param name="hostname">Location where FreedomPay services is located</param>
        /// <param name="port">Freedom pay port used for communication</param>
        /// <param name="secondaryPort">Secondary port used for communication</param>
        /// <param name="timeout">An optional parameter in milliseconds to specify a timeout on requests to the FreedomPay client</param>
        void Initialize(string hostname, ushort port, ushort secondaryPort, int? timeout, string laneId);
        /// <summary>
        /// T1 is the request type and T2 the response type the reply is read into. Both must come
        /// from the FreedomPay base request and response types.
        /// </summary>
        T2 ProcessRequest<T1, T2>(T1 request, string optionalParameters, string orderId) where T1 : FreedomPayBaseRequest where T2 : FreedomPayBaseResponse;
    }
}
