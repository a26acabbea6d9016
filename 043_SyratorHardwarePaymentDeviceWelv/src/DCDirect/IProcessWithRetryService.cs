/*
 * Sends a DCDirect request and returns the response type the caller chooses; T2 cannot be
 * inferred, so callers name both type arguments.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response.Base;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect
{
    internal interface IProcessWithRetryService
    {
        T2 ProcessRequest<T1, T2>(T1 request) where T1 : DCDirectBaseRequest
                                              where T2 : DCDirectBaseResponse;
    }
}
