/*
 * Hardware client contract: call Initialize once with the endpoint, then send typed requests and
 * receive typed replies; disposable.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public interface IFakePayPaymentDeviceHardwareClient : IDisposable
    {
        void Initialize(string hostname, ushort port, ushort secondaryPort, int? timeout, string laneId);
        T2 ProcessRequest<T1, T2>(T1 request, string optionalParameters, string orderId)
            where T1 : FakePayBaseRequest
            where T2 : FakePayBaseResponse;
    }
}
