/*
 * Builds and runs the service host. One Kestrel server listens on two ports: one for the web API
 * set up by Startup, and one that accepts MQTT connections. The host also registers the hosted and
 * helper services, and it can run as a Windows service. Main builds the host first so that its
 * services exist for the log purge, then runs it until shutdown, and always flushes the Serilog
 * logger at the end.
 */
using InStore.CommunicationHub.Logging;
using System;

namespace InStore.CommunicationHub
{
    using System;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Server.Kestrel.Core;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Hosting;
    using MQTTnet.AspNetCore;
    using Serilog;

    public class Program
    {
        public static void Main(string[] args)
        {
            var host = CreateHostBuilder(args).Build();

            // A failed purge of old logs is only logged as a warning, and startup goes on.
            try
            {
                var logHelper = host.Services.GetRequiredService<ILogHelper>();
                logHelper.PurgeOldLogs();
            }
            catch(Exception ex)
            {
                Log.Warning(ex, "Unable to clear old log files. {ex.Message}", ex.Message);
            }

            try
            {
                host.Run();
            }
            catch (Exception ex)
            {
                Log.Fatal(ex, "Failed to start {Constants.ServiceName}. {ex.Message}", Constants.ServiceName, ex.Message);
            }
            finally
            {
                Log.Information("Closing {Constants.ServiceName}", Constants.ServiceName);
                Log.CloseAndFlush();
            }
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .UseLogging()
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseKestrel((context, options) =>
                    {
                        // Config listen port
                        var inStorePort = context.Configuration.GetValue<int>("InstoreApi:Port");
                        // A missing, zero, negative or too-large value falls back to the default.
                        // For example, a missing setting reads as 0, which gives port 5000.
                        inStorePort = (inStorePort <= 0 || inStorePort > Constants.MaxPortValue) ? Constants.DefaultInStoreApiPortNumber : inStorePort;

                        options.ListenAnyIP(inStorePort);

                        // Configure mqtt listen port
                        var mqttPort = context.Configuration.GetValue<int>("MqttOptions:Port");
                        mqttPort = (mqttPort <= 0 || mqttPort > Constants.MaxPortValue) ? Constants.DefaultMqttBrokerPortNumber : mqttPort;

                        // Listens on every network address, as the API port does. This port gets
                        // the MQTT connection handler instead of HTTP, and a missing setting gives
                        // port 1883.
                        options.ListenAnyIP(mqttPort, l => l.UseMqtt());

                    });
                    webBuilder.UseStartup<Startup>();
                })
                .ConfigureServices((context, services) =>
            {
                services.AddHostedService<SelfMonitoringService>();
                services.AddMqttClientHostedService();
                services.AddMqttBridge();
                services.AddRemoteReporting();
                services.AddHelper();
            }).UseWindowsService();
    }
}
