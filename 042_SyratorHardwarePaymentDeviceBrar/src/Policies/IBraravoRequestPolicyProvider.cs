/*
 * Supplies a synchronous Polly policy that retries BraraVo responses matching a predicate, up to a
 * given count.
 */
using Polly;
using System;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Policies
{
    /// <summary>
    /// BraraVoRequestPolicyProvider
    /// </summary>
    public interface IBraraVoRequestPolicyProvider
    {
        Policy<T2> GetBraraVoRequestPolicy<T1, T2>(Func<T2, bool> predicate, int retryCount) where T1 : BraraVoBaseRequest where T2 : BraraVoBaseResponse;
    }
}
