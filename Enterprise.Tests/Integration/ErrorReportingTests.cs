using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Syrator.Extensions.DependencyInjection;
using Syrator.InStore.Logging.ErrorReporting;
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Xunit;

namespace Enterprise.Tests.Integration
{
    /// <summary>Critical errors stored in SQLite and reported by the monitor, as the hosts register it.</summary>
    public class ErrorReportingTests : IDisposable
    {
        private readonly string _database = Path.Combine(Path.GetTempPath(), "errors-" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (File.Exists(_database)) File.Delete(_database);
        }

        private sealed class RemoteClient : IRemoteErrorReportingClient
        {
            public bool Accept;
            public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();

            public bool ReportCriticalErrors(List<string> errors)
            {
                if (!Accept) return false;
                foreach (var e in errors) Received.Enqueue(e);
                return true;
            }
        }

        private Microsoft.Extensions.DependencyInjection.ServiceProvider Services(RemoteClient client)
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ErrorReporting:SqliteConnectionString"] = "Data Source=" + _database,
                ["ErrorReporting:TaskMonitoringIntervalSeconds"] = "1",
                ["ErrorReporting:InitialRetryDelaySeconds"] = "1",
            }).Build();
            var services = new ServiceCollection()
                .AddSingleton<IConfiguration>(configuration)
                .AddLogging()
                .AddSingleton<IRemoteErrorReportingClient>(client)
                .AddInStoreErrorReporting()
                .BuildServiceProvider();
            services.GetRequiredService<ISchemaMigrator>().EnsureSchemaIsCurrentAsync().GetAwaiter().GetResult();
            return services;
        }

        [Fact]
        public void ARecordedErrorIsReportedAndThenRemoved()
        {
            var client = new RemoteClient { Accept = true };
            using (var services = Services(client))
            {
                services.GetRequiredService<IErrorReportingService>().ReportCriticalErrorAsync("drawer jammed").GetAwaiter().GetResult();
                Assert.Equal("drawer jammed", Assert.Single(services.GetRequiredService<ICriticalErrorRepository>().GetLimitedAsync(10).Result).Error);

                var monitor = services.GetRequiredService<IErrorReportingMonitor>();
                monitor.Start();
                for (var i = 0; i < 100 && client.Received.IsEmpty; i++) Thread.Sleep(100);
                for (var i = 0; i < 50 && services.GetRequiredService<ICriticalErrorRepository>().GetLimitedAsync(10).Result.Count > 0; i++) Thread.Sleep(100);
                monitor.Stop();

                Assert.Equal(new[] { "drawer jammed" }, client.Received.ToArray());
                Assert.Empty(services.GetRequiredService<ICriticalErrorRepository>().GetLimitedAsync(10).Result);
            }
        }

        [Fact]
        public void AnErrorTheRemoteSideRefusesStaysStored()
        {
            var client = new RemoteClient { Accept = false };
            using (var services = Services(client))
            {
                services.GetRequiredService<IErrorReportingService>().ReportCriticalErrorAsync("printer offline").GetAwaiter().GetResult();
                var monitor = services.GetRequiredService<IErrorReportingMonitor>();
                monitor.Start();
                Thread.Sleep(2500);
                monitor.Stop();

                Assert.Equal("printer offline", Assert.Single(services.GetRequiredService<ICriticalErrorRepository>().GetLimitedAsync(10).Result).Error);
            }
        }

        [Fact]
        public void WithoutAConnectionStringTheOptionsAreRefused()
        {
            using (var services = new ServiceCollection()
                .AddSingleton<IConfiguration>(new ConfigurationBuilder().Build())
                .AddLogging()
                .AddInStoreErrorReporting()
                .BuildServiceProvider())
            {
                Assert.ThrowsAny<Exception>(() => services.GetRequiredService<ICriticalErrorRepository>().CreateAsync("x").GetAwaiter().GetResult());
            }
        }
    }
}
