/*
 * Entry point: registers logging, the service, its helper and the SignalR startup in a DI
 * container, builds it and resolves the service. Under a debugger or with the "-c" argument the
 * service is started directly as a console app; otherwise it is handed to the Windows service
 * runtime.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;

namespace Pos.InStore.CommunicationHub.WindowsService
{
    static class Program
    {
        private static ServiceCollection _serviceCollection = new ServiceCollection();
        private static Microsoft.Extensions.DependencyInjection.ServiceProvider _serviceProvider; // qualified: Enterprise has a namespace ServiceProvider (188)

        static void Main(string[] args)
        {
            RegisterServices();

            _serviceProvider = _serviceCollection.BuildServiceProvider();

            // Resolving the service also builds the helper and startup through constructor
            // injection.
            var service = _serviceProvider.GetService<SignalRHubService>();

            if (Debugger.IsAttached || args.Contains("-c"))
            {
                service.Start(args);
                Console.WriteLine("Service running...");
                // Keeps the process alive until Enter is pressed; Main then returns without
                // calling Stop.
                Console.ReadLine();          
            }
            else
            {
                // Blocks until the service stops; the service control manager drives OnStart and
                // OnStop.
                ServiceBase.Run(service);
            }
        }

        static void RegisterServices()
        {
            _serviceCollection.AddCommunicationHubLogging();
            // Singletons mean the service and the container share one helper, so the server handle
            // it holds is the one the service later disposes.
            _serviceCollection.AddSingleton<SignalRHubService>();
            _serviceCollection.AddSingleton<SignalRHubServiceHelper>();
            _serviceCollection.AddSingleton<global::InStore.SignalR.SignalRStartup>();
        }

    }
}
