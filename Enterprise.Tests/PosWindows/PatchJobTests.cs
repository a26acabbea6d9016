/*
 * Runs the immediate-patch path once against flag files in a new temporary directory. The
 * discovery service, on one timer tick, has the availability check ask the maintenance service
 * over IPC to install. It then waits for an acknowledgement file and shuts the application down.
 */
using System;
using System.IO;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using Pos.Windows.Interfaces;
using Pos.Windows.Service.Patch;
using Xunit;

namespace Enterprise.Tests.PosWindows
{
    public class PatchJobTests
    {
        /// <summary>
        /// Interceptor that sets each call's return value from a function, giving interface and
        /// class proxies behaviour without writing classes for them.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        [Fact]
        public void AnImmediatePatchAsksTheMaintenanceServiceToInstallAndShutsDownOnItsAcknowledgement()
        {
            var flags = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(flags, "PatchingNeededImmediately.txt"), "");
            // A stale acknowledgement is present before the tick. The assert inside the IPC answer
            // shows it is gone by the time the request is sent, so only a new acknowledgement
            // counts.
            File.WriteAllText(Path.Combine(flags, "PatchRequest_ACK.txt"), "stale");
            PatchInstallMessage sent = null;
            var shutdowns = 0;
            var proxies = new ProxyGenerator();
            // The maintenance service answers an install request with the acknowledgement file.
            var ipc = proxies.CreateInterfaceProxyWithoutTarget<IInterprocessService>(new Answer(i =>
            {
                sent = (PatchInstallMessage)i.Arguments[0];
                Assert.False(File.Exists(Path.Combine(flags, "PatchRequest_ACK.txt")));
                File.WriteAllText(Path.Combine(flags, "PatchRequest_ACK.txt"), "");
                return new InterprocessResult(true, null);
            }));
            var utility = proxies.CreateInterfaceProxyWithoutTarget<IApplicationUtility>(new Answer(i =>
            {
                if (i.Method.Name == nameof(IApplicationUtility.ShutdownApplication)) shutdowns++;
                return null;
            }));
            var check = new PatchAvailabilityCheckService(ipc, NullLogger<PatchAvailabilityCheckService>.Instance) { FlagDirectory = flags };

            // A single tick runs the whole exchange; the timer argument is not used here.
            new ImmediatePatchDiscoveryService(check, utility, NullLogger<ImmediatePatchDiscoveryService>.Instance).OnTimerTick(null);

            Assert.Equal("Register", sent.TerminalType);
            // Exactly one shutdown follows the acknowledgement. The directory is deleted only if
            // every assert passes.
            Assert.Equal(1, shutdowns);
            Directory.Delete(flags, true);
        }
    }
}
