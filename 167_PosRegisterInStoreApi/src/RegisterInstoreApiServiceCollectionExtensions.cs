/*
 * Registers the in-store API types in the container, each as a singleton, and adds the MediatR
 * handlers found in this assembly. Because every service is a singleton, the monitoring service
 * that starts and stops the MQTT client and the notification service that publishes through it
 * share one MqttClientService instance, which is also the one receiving requests.
 */
using System.Reflection;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.InStoreApi.RequestHandlers;
using Pos.Register.InStoreApi.Services;

namespace Pos.Register.InStoreApi;

public static class RegisterInstoreApiServiceCollectionExtensions
{
    public static IServiceCollection AddInStoreApiServices(this IServiceCollection serviceCollection)
    {
        return serviceCollection.AddSingleton<IRegisterApiInterfaceFacade, RegisterApiInterfaceFacade>()
                                .AddSingleton<IRegisterApiInterface, RegisterApiInterface>()
                                .AddSingleton<IApiRequestDispatcher, ApiRequestDispatcher>()
                                .AddSingleton<IMqttClientService, MqttClientService>()
                                .AddSingleton<IInStoreApiMonitoringService, InStoreApiMonitoringService>()
                                .AddSingleton<IServiceController, ServiceControllerWrapper>()
                                .AddSingleton<INetCoreRuntimeInstallerService, NetCoreRuntimeInstallerService>()
                                .AddSingleton<IInStoreApiNotificationService, InStoreApiNotificationService>()
                                .AddMediatR(Assembly.GetExecutingAssembly());
    }
}
