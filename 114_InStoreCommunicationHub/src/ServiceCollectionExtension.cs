/*
 * Extension methods that group the hub's dependency-injection registrations so startup code can
 * add them in bundles: the MQTT client with its notification and client-identification services,
 * the helpers, the MQTT bridge, remote reporting, and options bound to configuration and checked
 * by data annotations. Each method returns the collection it was given, so the calls can be
 * chained.
 */
using InStore.CommunicationHub.Helpers;
using InStore.CommunicationHub.Logging.Report;
using InStore.CommunicationHub.Models;
using InStore.CommunicationHub.MQTT;
using InStore.CommunicationHub.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace InStore.CommunicationHub
{
    public static class ServiceCollectionExtension
    {

        public static IServiceCollection AddMqttClientHostedService(this IServiceCollection services)
        {
            // The client is registered once as a singleton. The hosted-service factory resolves
            // that same instance through the interface and casts it back, so the background run
            // and every injected consumer share one object. The cast only works while
            // MqttClientService remains the registered implementation.
            return services.AddSingleton<IMqttClientService, MqttClientService>()
                .AddSingleton<INotificationService, NotificationService>()
                .AddSingleton<IClientIdentificationService, ClientIdentificationService>()
                .AddHostedService(provider => (MqttClientService)provider.GetRequiredService<IMqttClientService>());
        }

        public static IServiceCollection AddHelper(this IServiceCollection services)
        {
            // Register Helpers
            return services.AddSingleton<StatusCodeTranslator>()
                .AddScoped<IStreamHelper, StreamHelper>();
        }

        public static IServiceCollection AddMqttBridge(this IServiceCollection services)
        {
            // Register Mqtt Bridge
            return services.AddSingleton<IMqttBridge, MqttBridge>();
        }      

        public static IServiceCollection AddRemoteReporting(this IServiceCollection services)
        {
            return services.AddSingleton<IRemoteReportingRepository, RemoteReportingRepository>()
                .AddSingleton<IRemoteReportingService, RemoteReportingService>();
        }

        public static IServiceCollection ConfigureAndValidateOptions<T>(this IServiceCollection services, IConfigurationSection configSection, bool validateOnStartup = false)
            where T : class
         {
            // Binds type T to the given configuration section and checks its data-annotation
            // attributes whenever the options are built.
            var opt = services.AddOptions<T>()
                .Bind(configSection)
                .ValidateDataAnnotations();

            // With validateOnStartup set, invalid values stop the host while it starts instead of
            // failing later, when the options are first read.
            if(validateOnStartup)
                opt.ValidateOnStart();

            return opt.Services;
        }
    }
}
