using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.SQLite;
using Dapper;
using Syrator.Maintenance.WindowsService.Encryption;
using InStoreFrontendService.Client.Services;
using Stubs.InStoreFrontendService;
using Stubs.S3;
using Syrator.Extensions.DependencyInjection;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using Pos.InStore.Maintenance.WindowsService.Persistence;
using Pos.InStore.Maintenance.WindowsService.Utilities;
using Stubs.UpgradeService;
using Syrator.Extensions.Configuration;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.InterprocessCommunication;
using Syrator.Maintenance.WindowsService.Models;
using Syrator.Maintenance.WindowsService.Services;
using Syrator.Maintenance.WindowsService.Utilities;
using Syrator.Maintenance.WindowsService.Validators;
using Syrator.UpgradeService.Client;
using Syrator.UpgradeService.Common.Models;
using Xunit;

namespace Enterprise.Tests.Maintenance
{
    /// <summary>The maintenance service's jobs: the program under mono, and each job through the classes the program wires.</summary>
    [Collection("Run apart")] // the service programs it starts wait on timers; they run apart from the parallel tests
    public class MaintenanceServiceTests : IDisposable
    {
        /// <summary>
        /// A unique folder for each test instance; it holds the service copy, the terminal's log
        /// files, queues and patches, and Dispose removes it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "maint-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every message logged through loggerFactory ends up here; the time synchronization test
        /// asserts on these messages.
        /// </summary>
        private readonly CapturingLoggerProvider log = new CapturingLoggerProvider();
        private readonly LoggerFactory loggerFactory;
        private readonly TestAppConfig appConfig;

        public MaintenanceServiceTests()
        {
            Directory.CreateDirectory(folder);
            loggerFactory = new LoggerFactory(new[] { log });
            // Terminal number 3 here is the one the heartbeat test expects in its ping path, and
            // the "Pos" subfolder is where terminal monitoring looks for Register.exe.
            appConfig = new TestAppConfig
            {
                DefaultInstallDirectory = Directory.CreateDirectory(Path.Combine(folder, "Pos")).FullName,
                TerminalInformation = new TerminalInformation(7, 3, "Register", Guid.NewGuid(), "1.0.0", folder, "Front", false),
            };
        }

        public void Dispose()
        {
            // A stopped service may still be closing its log files; a folder left behind in the temp
            // folder is harmless.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Set by StartService and read by StopService for its exit check and failure message; a
        /// second start in the same test overwrites both.
        /// </summary>
        private Task<string> serviceErrors;
        private Task<string> serviceOutput;

        // The service as built, copied (once) so that the files it writes beside itself stay in this test's folder;
        // its S3 client is pointed at s3Url with the AWS SDK's own endpoint setting.
        private Process StartService(Action<string> beforeStart = null, string s3Url = null)
        {
            // The build configuration's folder name, taken as the parent of the tests' output
            // folder: ".../bin/Debug/net48/" trimmed to ".../bin/Debug/net48" gives "Debug".
            var config = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')).Parent.Name;
            // Four levels up (net48, configuration, bin, test project) reaches the solution
            // folder, then goes down into the service project's output for the same configuration.
            var built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..",
                "141_SyratorMaintenanceWindowsService", "bin", config, "net48"));
            var service = Path.Combine(folder, "svc");
            // The copy is made only when svc does not exist yet, so a second start in the same
            // test reuses the first run's files, including bms.db and appsettings.json.
            foreach (var file in Directory.Exists(service) ? new string[0] : Directory.GetFiles(built, "*", SearchOption.AllDirectories))
            {
                // The path relative to the build folder; the "+ 1" drops the separator after it.
                var target = Path.Combine(service, file.Substring(built.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            // Runs after the copy and before the process starts, so a test can edit the copied
            // settings and place files the service reads at start.
            beforeStart?.Invoke(service);

            var info = new ProcessStartInfo("mono", "Syrator.Maintenance.WindowsService.exe")
            {
                UseShellExecute = false,
                WorkingDirectory = service,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // Mono's local event log type writes entries as files under this folder, which
            // EventLogText reads back.
            info.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(folder, "eventlog");
            if (s3Url != null) info.EnvironmentVariables["AWS_ENDPOINT_URL_S3"] = s3Url;
            var process = Process.Start(info);
            // The service is ready only once it prints its stop prompt; if it exits before that,
            // ReadLine returns null and the assert below fails.
            var line = process.StandardOutput.ReadLine();
            while (line != null && !line.Contains("Press Enter to stop"))
            {
                line = process.StandardOutput.ReadLine();
            }

            Assert.NotNull(line);
            // The rest of what it prints is read off, so it never waits on a full pipe.
            serviceOutput = Task.Run(() => process.StandardOutput.ReadToEnd());
            serviceErrors = process.StandardError.ReadToEndAsync();
            return process;
        }

        /// <summary>
        /// All event log entries of this test as one string; it throws if no service has written an
        /// event log yet.
        /// </summary>
        private string EventLogText() => string.Concat(Directory.GetFiles(Path.Combine(folder, "eventlog"), "*", SearchOption.AllDirectories).Select(File.ReadAllText));

        private void StopService(Process service)
        {
            // The empty line is the Enter the console mode waits for; the process then gets 60 s
            // to exit.
            service.StandardInput.WriteLine();
            Assert.True(service.WaitForExit(60000));
            // Once Main has returned, Mono aborts the thread its WCF named-pipe listener still waits on, and now and
            // then asserts while making that ThreadAbortException (exit 134): the runtime's end, not the service's.
            var monoShutdownAbort = service.ExitCode == 134 && serviceOutput.Result.Contains("mono_exception_from_token")
                && serviceOutput.Result.Contains("type:ThreadAbortException");
            // Reading Result blocks until the output streams close, which happens once the process
            // has exited.
            Assert.True(service.ExitCode == 0 || monoShutdownAbort, $"exit code {service.ExitCode}: {serviceOutput.Result} {serviceErrors.Result}");
        }

        [Fact]
        public void ConsoleMode_StartsTheServicesAndStopsOnEnter()
        {
            using (var service = StartService())
            {
                StopService(service);
            }

            var logged = EventLogText();
            // Both texts must appear in the event log files, showing that the service started and
            // stopped cleanly.
            Assert.Contains("OnStart: Finished MaintenanceService.OnStart", logged);
            Assert.Contains("BMS stopped", logged);
        }

        [Fact]
        public void Service_DownloadsTheNewPosVersionAndShipsTheLogsWithTheConfigurationItFetchedAndKept()
        {
            var location = Guid.NewGuid();
            var accessKey = Guid.NewGuid().ToByteArray();
            // 300,000 bytes that cycle through 0 to 250, so byte 251 is 0 again; the downloaded
            // file is compared byte for byte with this.
            var installer = Enumerable.Range(0, 300000).Select(i => (byte)(i % 251)).ToArray();
            // Log names carry today's local date in yyyyMMdd form, as the service scans for.
            var today = DateTime.Now.ToString("yyyyMMdd");
            using (var s3 = new S3StandIn())
            using (var frontend = new InStoreFrontendServiceStandIn(location, Guid.NewGuid(), AccessKeyLocalStorage.ClientId(location, 3), accessKey))
            using (var upgradeService = new UpgradeServiceStandIn())
            {
                // The target download time is an hour in the past, so the download is already due
                // when the service checks.
                var pos = new UpgradeRecord("system-1", "2.0.0", true) { TargetDownloadDateTime = DateTimeOffset.UtcNow.AddHours(-1) };
                pos.Installers.Add(new InstallerRecord(ClientType.Register, upgradeService.Publish("installers/Register_2.0.0.msi", installer)));
                upgradeService.AllUpdates = JsonConvert.SerializeObject(new LatestUpgradesAndActivePatches { PosUpgrade = pos });
                // What the frontend service hands the maintenance service: session credentials for two hours, their
                // region, the bucket of the logs.
                frontend.MaintenanceServiceConfiguration = JObject.FromObject(new
                {
                    AwsClientConfiguration = new { AccessKey = "session-key", SecretKey = "session-secret", SessionToken = "session-token", ExpirationTime = DateTimeOffset.UtcNow.AddHours(2), RegionEndpoint = "us-east-2" },
                    LoggingS3BucketName = "terminal-logs",
                });
                // A register log with a sequence number is shipped, whereas the one written after
                // OwnLogs, with no sequence number, must not be.
                File.WriteAllText(Path.Combine(folder, $"Register-{today}-00001.log"), "a register log line");
                var ownLogs = OwnLogs();
                File.WriteAllText(Path.Combine(folder, $"Register-{today}.log"), "a log of another name");
                string downloaded = null;
                string serviceFolder = null;
                // Run in the program, where the entry assembly its logging and paths ask for is the service's exe
                // (under xunit's app domain there is none).
                using (var service = StartService(svc =>
                {
                    // What a register's status message leaves for the service (its Windows path "<folder>\appsettings.json"
                    // is one file name here), and the terminal's access key in the default install folder.
                    File.WriteAllText(svc + @"\appsettings.json", JsonConvert.SerializeObject(new
                    {
                        LocationId = location, TerminalId = 3, TerminalNumber = 3, TerminalType = "Register", Version = "1.0.0", TerminalName = "Front",
                        TerminalLogFileFolder = folder, UpgradeServiceUrl = upgradeService.BaseUrl, IsfsUrl = frontend.Url,
                    }));
                    // The service's Windows install path is not rooted here, so it becomes one
                    // folder named "C:\Syrator\Pos" inside the service copy.
                    var install = Directory.CreateDirectory(Path.Combine(svc, @"C:\Syrator\Pos")).FullName;
                    new AccessKeyLocalStorage(location, 3, install, loggerFactory.CreateLogger<AccessKeyLocalStorage>()).SaveAccessKey(accessKey);
                    // The installer is expected in the install folder's Upgrade subfolder under
                    // its published file name.
                    downloaded = Path.Combine(svc, @"C:\Syrator\Pos", "Upgrade", "Register_2.0.0.msi");
                    serviceFolder = svc;
                    // Log folders scanned and new log files uploaded every second; the service's own log folder
                    // (logs\BMS) is, under Mono, its folder.
                    var settings = Path.Combine(svc, "Syrator.Maintenance.WindowsService.exe.config");
                    // The replaced text must match the shipped exe.config exactly; if it does not,
                    // the intervals stay at 30 s and 3600 s and the waits below run out.
                    File.WriteAllText(settings, File.ReadAllText(settings).Replace("UploadingIntervalSeconds\" value=\"30\"", "UploadingIntervalSeconds\" value=\"1\"")
                        .Replace("MonitoringIntervalSeconds\" value=\"3600\"", "MonitoringIntervalSeconds\" value=\"1\""));
                    File.WriteAllText(Path.Combine(svc, $"BMS-{today}-00001.log"), "a service log line");
                }, s3.ServiceUrl))
                {
                    // Waits up to 30 s (300 × 100 ms) for all logs to be shipped; the waits do not
                    // assert, the asserts after the stop do.
                    for (var i = 0; i < 300 && !(Shipped(s3, $"Register-{today}-00001.log") && Shipped(s3, $"BMS-{today}-00001.log") && ownLogs.All(l => Shipped(s3, l))); i++) Thread.Sleep(100);
                    // The first check runs 31 s after the start.
                    for (var i = 0; i < 900 && !(File.Exists(downloaded) && new FileInfo(downloaded).Length == installer.Length); i++) Thread.Sleep(100);
                    // The check then fetches the installer of the version in use, from an address not served here, and
                    // reports that it failed; stopping the service before that check has ended would dispose its timer under it.
                    for (var i = 0; i < 300 && !EventLogText().Contains("\"Status\":\"Download failed\""); i++) Thread.Sleep(100);
                    StopService(service);
                }

                Assert.Contains($"GET /v1/locations/{location}/allupdates", upgradeService.Requests);
                Assert.Equal(installer, File.ReadAllBytes(downloaded));
                Assert.True(Shipped(s3, $"Register-{today}-00001.log") && Shipped(s3, $"BMS-{today}-00001.log"), string.Join("\n", s3.Objects.Keys));
                Assert.True(ownLogs.All(l => Shipped(s3, l)) && !Shipped(s3, $"Register-{today}.log"), string.Join("\n", s3.Objects.Keys));
                // The unchanged register log was seen at every scan of the ~30 s run and shipped once.
                Assert.Equal(1, s3.Puts.Where(p => p.Key.Contains($"Register-{today}-00001.log")).Sum(p => p.Value));
                // The configuration is kept encrypted in bms.db (its Windows path "<folder>\bms.db" is one file name here).
                using (var database = new SQLiteConnection("Data Source=" + serviceFolder + @"\bms.db"))
                {
                    // Exactly one configuration row must be kept.
                    var kept = Assert.Single(database.Query<string>("SELECT Data FROM Configuration"));
                    Assert.DoesNotContain("terminal-logs", kept);
                    // The stored text does not contain the bucket name in plain form, but it does
                    // once DataProtector decrypts it.
                    Assert.Contains("terminal-logs", new DataProtector().Unprotect(kept));
                }

                // With the frontend service gone, the service ships a new log with the configuration it kept.
                frontend.Dispose();
                File.WriteAllText(Path.Combine(folder, $"Register-{today}-00002.log"), "another register log line");
                // With no beforeStart, this run reuses the copied service folder, its settings and
                // its bms.db from the first run.
                using (var service = StartService(s3Url: s3.ServiceUrl))
                {
                    for (var i = 0; i < 300 && !Shipped(s3, $"Register-{today}-00002.log"); i++) Thread.Sleep(100);
                    StopService(service);
                }

                // On failure, the event log is shown to explain why nothing was shipped.
                Assert.True(Shipped(s3, $"Register-{today}-00002.log"), EventLogText());
            }
        }

        // A log file of terminal 3 put into the configuration's bucket.
        private static bool Shipped(S3StandIn s3, string logFile) => s3.Objects.Keys.Any(k => k.StartsWith("/terminal-logs/") && k.Contains("/3/") && k.Contains(logFile));

        /// <summary>
        /// The register's and the kitchen's own log files, written by their starts' logging over their shipped App.config
        /// (under Mono the files "Logs\&lt;name&gt;" beside the tests), put by their names into the terminal's log folder.
        /// </summary>
        private string[] OwnLogs()
        {
            // Four levels up from the tests' output folder, then into the named project's
            // Start/App.config, in the same way as the service's build folder is found.
            string AppConfig(string part) => Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", part, "Start", "App.config"));
            Enterprise.Tests.PaymentDevices.FreshDomain.Run(() => Enterprise.Tests.Register.RegisterStartTests.LogAsTheStart(@"Logs\Register"), AppConfig("186_PosRegister"));
            Enterprise.Tests.PaymentDevices.FreshDomain.Run(() => Enterprise.Tests.Register.RegisterStartTests.LogAsTheStart(@"Logs\Kitchen"), AppConfig("120_PosKitchen"));
            // On this platform the backslash is part of the file name, so the logs' folder is the
            // tests' output folder itself and the files in it are named "Logs\Register-…" or
            // "Logs\Kitchen-…".
            var logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Logs\");
            // Only files whose full names start with the Register or Kitchen prefix are kept, each
            // cut to what follows "Logs\", so "Logs\Register-x.log" gives "Register-x.log".
            var names = Directory.GetFiles(Path.GetDirectoryName(logs)).Where(f => f.StartsWith(logs + "Register-") || f.StartsWith(logs + "Kitchen-")).Select(f => f.Substring(logs.Length)).ToArray();
            // Copied into the terminal log folder that the appsettings.json points the service at.
            Array.ForEach(names, name => File.Copy(logs + name, Path.Combine(folder, name)));
            return names;
        }

        /// <summary>The registrations the program makes for the pipe's service object and what handles its messages.</summary>
        internal static Microsoft.Extensions.DependencyInjection.ServiceProvider PipeServices(ILoggerFactory loggerFactory, IAppConfig appConfig, string folder) => new ServiceCollection()
                .AddSingleton<ILoggerFactory>(loggerFactory)
                .AddSingleton(typeof(ILogger<>), typeof(Logger<>))
                .AddSingleton(typeof(ILoggerWrapper<>), typeof(LoggerWrapper<>))
                .AddSingleton<IAppConfig>(appConfig)
                .AddSingleton<IInterprocessMessageQueue, InterprocessMessageQueue>()
                .AddSingleton<IInterprocessMessageRouter, InterprocessMessageRouter>()
                .AddSingleton<IInterprocessService, InterprocessTransmitterAndReceiver>()
                .AddSingleton<InterprocessServiceInstanceProvider>()
                .AddSingleton<IServiceStatusMonitor, ServiceStatusMonitor>()
                .AddScoped<IMessageValidator, MessageValidator>()
                .AddScoped<IFileSystem, FileSystemWrapper>()
                .AddSingleton<INativeMethods, RecordingNativeMethods>()
                .AddTransient<ILaunchAsCurrentUser>(x => ActivatorUtilities.CreateInstance<TerminalLauncher>(x, folder))
                .AddSingleton<IFileUtility, FileUtility>()
                .AddTransient<IVersionUtility, VersionUtility>()
                .AddSingleton<ITerminalMonitoringService, TerminalMonitoringService>()
                .BuildServiceProvider();

        [Fact]
        public void RegisterStatusMessage_ReceivedByTheHostedService_MarksTheRegisterConnected()
        {
            var services = PipeServices(loggerFactory, appConfig, folder);
            // Creates the monitoring singleton so it is in place when the messages are routed; the
            // test keeps no reference to it.
            services.GetRequiredService<ITerminalMonitoringService>();
            services.GetRequiredService<IInterprocessMessageRouter>().StartMessageRouting();
            var statusMonitor = (ServiceStatusMonitor)services.GetRequiredService<IServiceStatusMonitor>();
            // Puts the status into Disconnected, so the first assert checks a known starting
            // state.
            statusMonitor.ServiceDisconnected(this, EventArgs.Empty);

            // The object the WCF host hands the register's call to (Mono's WCF has no named-pipe
            // client channel, so the call is made on that object here).
            var hosted = (IInterprocessService)services.GetRequiredService<InterprocessServiceInstanceProvider>().GetInstance(null);
            // A description other than the terminal type's name ("Register" or "Kitchen") is refused.
            var message = new TerminalStatusMessage
            {
                LocationId = Guid.NewGuid(), TerminalDescription = "Front", TerminalNumber = 3, Version = "1.0.0", TerminalLogFileFolder = folder, FullyOperational = true,
            };
            hosted.Notify(message);
            // After the refused message the status is still Disconnected.
            Assert.Equal(ServiceConnectivityStatus.Disconnected, statusMonitor.ServiceConnectivityStatus);

            message.TerminalDescription = "Register";
            hosted.Notify(message);

            Assert.Equal(ServiceConnectivityStatus.RegisterConnected, statusMonitor.ServiceConnectivityStatus);
        }

        [Fact]
        public void Heartbeat_PingsTheUpgradeServiceForThisTerminal()
        {
            using (var upgradeService = new UpgradeServiceStandIn())
            {
                var options = new ImplicitValidatingConfigurationProvider<UpgradeServiceClientOptions>(new UpgradeServiceClientOptions { UpgradeServiceUrl = upgradeService.BaseUrl }, loggerFactory);
                var client = new MaintenanceServiceStatusProvider(new JsonHttpClient(new HttpClient(), loggerFactory.CreateLogger<JsonHttpClient>(), new FixedTokenProvider()), options);
                var heartbeat = new HeartbeatService(appConfig, client, loggerFactory.CreateLogger<HeartbeatService>());

                // Runs one tick directly instead of waiting for the timer.
                heartbeat.OnTimerTick(null);

                // The ping path carries the location from appConfig and terminal number 3.
                Assert.Contains($"/v1/locations/{appConfig.TerminalInformation.LocationGuid}/terminals/3/ping", upgradeService.Pings);
                Assert.True(heartbeat.IsOnline);
                heartbeat.Dispose();
            }
        }

        [Fact]
        public void QueuedNotifications_TickDrainingWhenStopped_IsNotRescheduledUntilStartedAgain()
        {
            var heartbeat = new CountingHeartbeat();
            var service = new UpgradeWebServiceQueuedNotificationService(new PersistentQueueFactory(Path.Combine(folder, "queue")),
                new JsonHttpClient(new HttpClient(), loggerFactory.CreateLogger<JsonHttpClient>(), new FixedTokenProvider()), heartbeat,
                new LoggerWrapper<UpgradeWebServiceQueuedNotificationService>(loggerFactory), appConfig);
            service.Start();
            service.Stop();

            // After Stop, this one tick asks the heartbeat once; if it re-armed the timer, the 6 s
            // sleep would let a second tick raise Checks to 2.
            service.OnTimerTick(null); // the tick that was draining the queue when Stop ran
            Thread.Sleep(6000); // a re-armed timer ticks again after 5 s

            Assert.Equal(1, heartbeat.Checks);
            // Starting again must bring a second check within 10 s.
            service.Start();
            Assert.True(SpinWait.SpinUntil(() => heartbeat.Checks == 2, 10000));
            service.Dispose();
        }

        [Fact]
        public async Task QueuedNotifications_DownloadFinishedStatusThatFailsToPost_IsKeptInTheQueue()
        {
            using (var upgradeService = new UpgradeServiceStandIn())
            {
                var httpClient = new JsonHttpClient(new HttpClient(), loggerFactory.CreateLogger<JsonHttpClient>(), new FixedTokenProvider());
                var options = new ImplicitValidatingConfigurationProvider<UpgradeServiceClientOptions>(new UpgradeServiceClientOptions { UpgradeServiceUrl = upgradeService.BaseUrl }, loggerFactory);
                var heartbeat = new HeartbeatService(appConfig, new MaintenanceServiceStatusProvider(httpClient, options), loggerFactory.CreateLogger<HeartbeatService>());
                heartbeat.OnTimerTick(null);
                string closedUrl;
                using (var closed = new UpgradeServiceStandIn()) closedUrl = closed.BaseUrl; // nothing listens there any more
                var queueFolder = Path.Combine(folder, "queue");
                var service = new UpgradeWebServiceQueuedNotificationService(new PersistentQueueFactory(queueFolder), httpClient, heartbeat,
                    new LoggerWrapper<UpgradeWebServiceQueuedNotificationService>(loggerFactory), appConfig);
                var command = new DownloadStatusProvider(httpClient, new ImplicitValidatingConfigurationProvider<UpgradeServiceClientOptions>(new UpgradeServiceClientOptions { UpgradeServiceUrl = closedUrl }, loggerFactory))
                    .CreateUpsertDownloadStatusCommand(Guid.NewGuid(), appConfig.TerminalInformation.LocationGuid, 3, 1, "Download finished", "2.0.0");
                // The command's URL points at that closed address.
                await service.EnqueueNotificationAsync(Guid.NewGuid(), command.Url, command.Payload, null);

                await service.SendAllNotificationsAsync();
                // Both are disposed before a new factory reopens the queue folder to read back
                // what was kept.
                service.Dispose();
                heartbeat.Dispose();

                using (var session = new PersistentQueueFactory(queueFolder).Create().OpenSession())
                {
                    // The queue holds UTF-32 text; an empty queue gives an empty array, so the
                    // assert fails instead of throwing.
                    Assert.Contains("Download finished", System.Text.Encoding.UTF32.GetString(session.Dequeue() ?? new byte[0]));
                }
            }
        }

        private (DownloadFileWithResumeTask task, UpgradeDetails details) DownloadTask(UpgradeServiceStandIn upgradeService, byte[] installer)
        {
            var url = upgradeService.Publish("installers/Register_2.0.0.msi", installer);
            var details = new UpgradeDetails(url, Path.Combine(folder, "Register_2.0.0.msi"), TerminalSoftwareType.Register, "2.0.0", true, null);
            var fileUtility = new FileUtility(loggerFactory.CreateLogger<FileUtility>(), appConfig);
            var webUtility = new WebUtility(new LoggerWrapper<WebUtility>(loggerFactory), new HttpClient(), appConfig,
                new ProxyHttpClientFactory(new ServiceCollection().BuildServiceProvider(), loggerFactory.CreateLogger<ProxyHttpClientFactory>(), new MemoryCache(new MemoryCacheOptions())));
            var factory = new DownloadFileWithResumeTaskFactory(loggerFactory.CreateLogger<DownloadFileWithResumeTask>(), fileUtility, webUtility, null,
                new FileValidator(loggerFactory.CreateLogger<FileValidator>()), appConfig);
            return ((DownloadFileWithResumeTask)factory.Create(details), details);
        }

        [Fact]
        public async Task Download_ResumesThePartAlreadyOnDiskAndKeepsTheFileWhenItsHashMatches()
        {
            // 5 MiB, which is 5,242,880 bytes, cycling through 0 to 250.
            var installer = Enumerable.Range(0, 5 * 1024 * 1024).Select(i => (byte)(i % 251)).ToArray();
            using (var upgradeService = new UpgradeServiceStandIn())
            {
                var (task, details) = DownloadTask(upgradeService, installer);
                // The first 1,000,000 bytes are already in the partial file, so the download must
                // ask only for the rest.
                File.WriteAllBytes(details.TempDestinationPath, installer.Take(1000000).ToArray());
                var completed = false;
                task.DownloadFileCompleted += (s, e) => completed = true;

                await task.DownloadFileAsync(new CancellationTokenSource());

                Assert.True(completed);
                Assert.Equal(installer, File.ReadAllBytes(details.DestinationPath));
                Assert.StartsWith("GET /installers/Register_2.0.0.msi bytes=1000000-", upgradeService.Requests.First());
            }
        }

        [Fact]
        public async Task Download_WhoseHashDoesNotMatch_IsRejectedAndNotKeptForInstallation()
        {
            var installer = Enumerable.Range(0, 300000).Select(i => (byte)(i % 251)).ToArray();
            using (var upgradeService = new UpgradeServiceStandIn())
            {
                var (task, details) = DownloadTask(upgradeService, installer);
                // A part already on disk that is not the start of the published file.
                File.WriteAllBytes(details.TempDestinationPath, new byte[1000]);
                string mismatch = null;
                var completed = false;
                task.DownloadFileHashMismatch += (s, e) => mismatch = e.FailureMessage;
                task.DownloadFileCompleted += (s, e) => completed = true;

                await task.DownloadFileAsync(new CancellationTokenSource());

                Assert.NotNull(mismatch);
                Assert.False(completed);
                // The rejected file must not be left at the destination that installation reads
                // from.
                Assert.False(File.Exists(details.DestinationPath));
            }
        }

        [Fact]
        public void TimeSynchronizationMessage_FromTheRegister_IsHandledBySettingTheClock()
        {
            var queue = new InterprocessMessageQueue(loggerFactory.CreateLogger<InterprocessMessageQueue>());
            var router = new InterprocessMessageRouter(queue, loggerFactory.CreateLogger<InterprocessMessageRouter>());
            var timeSynchronization = new TimeSynchronizationService(new LoggerWrapper<TimeSynchronizationService>(loggerFactory), router);
            router.StartMessageRouting();
            timeSynchronization.StartListening();

            // A separate transmitter over the same queue: the message goes through the router to
            // the time synchronization service.
            new InterprocessTransmitterAndReceiver(queue).Notify(new TimeSynchronizationMessage { ServerTime = DateTime.UtcNow });

            Assert.Contains("Maintenance service is updating the local clock.", log.Messages);
            // Setting the clock is a Windows call: here it fails and the failure is logged, not thrown.
            Assert.Contains(log.Messages, m => m.StartsWith("FAILED to SET LOCAL TIME"));
        }

        [Fact]
        public void TerminalMonitoring_StartsTheRegisterThroughTheLauncherWhenItIsNotRunning()
        {
            // An empty file is enough; the launcher is only given its path.
            File.WriteAllText(Path.Combine(appConfig.DefaultInstallDirectory, "Register.exe"), string.Empty);
            var native = new RecordingNativeMethods();
            var queue = new InterprocessMessageQueue(loggerFactory.CreateLogger<InterprocessMessageQueue>());
            var router = new InterprocessMessageRouter(queue, loggerFactory.CreateLogger<InterprocessMessageRouter>());
            var monitoring = new TerminalMonitoringService(new LoggerWrapper<TerminalMonitoringService>(loggerFactory), appConfig, new ServiceStatusMonitor(),
                new MessageValidator(loggerFactory.CreateLogger<MessageValidator>(), new FileSystemWrapper()), router,
                new TerminalLauncher(native, folder, loggerFactory.CreateLogger<TerminalLauncher>()),
                new FileUtility(loggerFactory.CreateLogger<FileUtility>(), appConfig), new VersionUtility(loggerFactory.CreateLogger<VersionUtility>()));
            router.StartMessageRouting();
            monitoring.StartTerminalMonitoring();

            // The register's heartbeat, then no register process on the machine.
            queue.EnqueueInterprocessMessage(new TerminalStatusMessage
            {
                LocationId = Guid.NewGuid(), TerminalDescription = "Register", TerminalNumber = 3, Version = "1.0.0", TerminalLogFileFolder = folder, FullyOperational = true,
            });
            // Waits up to 10 s for a start to be recorded.
            for (var i = 0; i < 100 && native.StartedCommandLines.IsEmpty; i++) Thread.Sleep(100);
            monitoring.StopTerminalMonitoring();

            // Exactly one start must be recorded, through the launcher and with the register's
            // path.
            var started = Assert.Single(native.StartedCommandLines);
            Assert.Contains("Pos.Launcher.exe", started);
            Assert.Contains(Path.Combine(appConfig.DefaultInstallDirectory, "Register.exe"), started);
        }

        [Fact]
        public void PatchInstallation_OfAPatchWithoutAValidSignature_LeavesTheTerminalFolderUntouched()
        {
            appConfig.DefaultPatchDirectory = Directory.CreateDirectory(Path.Combine(folder, "Patches")).FullName;
            // The folder path is only set here, not created.
            appConfig.DefaultPatchNetFinalDirectory = Path.Combine(appConfig.DefaultPatchDirectory, "Patches_NetFinal");
            // A downloaded patch for POS 1.0.0 (a zip named version_hash_id.exe) with a file for the terminal folder.
            using (var zip = new Ionic.Zip.ZipFile())
            {
                zip.AddEntry("Patched.dll", "patched");
                zip.Save(Path.Combine(folder, "patch.zip"));
            }

            // Named for POS version 1.0.0 as version_hash_id.exe, so it matches the version passed
            // below; the zip is not signed.
            File.Move(Path.Combine(folder, "patch.zip"), Path.Combine(appConfig.DefaultPatchDirectory, "1.0.0_ABCDEF_42.exe"));

            var repository = new PatchRepository(loggerFactory.CreateLogger<PatchRepository>(), appConfig,
                new FileUtility(loggerFactory.CreateLogger<FileUtility>(), appConfig), new FileValidator(loggerFactory.CreateLogger<FileValidator>()));
            // No patch may be applied, and the file it carries must not reach the install folder.
            repository.TryApplyPatches("1.0.0", out var applied, out _, out _);

            Assert.Empty(applied);
            Assert.False(File.Exists(Path.Combine(appConfig.DefaultInstallDirectory, "Patched.dll")));
        }
    }
}
