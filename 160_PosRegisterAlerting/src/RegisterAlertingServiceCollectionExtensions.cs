/*
 * Registers the register alerting services with the dependency injection container: the
 * configuration, repository, notification, alert service and shift-exceeds monitor as singletons,
 * and the overtime monitor as scoped.
 */
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.Alerting.Data;
using Pos.Register.Alerting.Interfaces;
using Pos.Register.Alerting.Monitors;
using Pos.Register.Alerting.Services;

namespace Pos.Register.Alerting
{
    public static class RegisterAlertingServiceCollectionExtensions
    {
        /// <summary>
        /// Returns the same collection it was given, so the caller can chain further registrations
        /// onto the result.
        /// </summary>
        public static IServiceCollection AddRegisterAlertingServices(this IServiceCollection serviceCollection)
        {
            return serviceCollection
                .AddSingleton<IAlertConfigurationService, AlertConfigurationService>()
                .AddSingleton<INotificationRepository, NotificationRepository>()
                .AddSingleton<IAlertNotificationService, AlertNotificationService>()
                .AddSingleton<IAlertService, AlertService>()
                .AddSingleton<IShiftExceedsMonitor, ShiftExceedsMonitor>()
                .AddScoped<IOvertimeMonitor, OvertimeMonitor>();
        }
    }
}
