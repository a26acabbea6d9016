/*
 * Builds a drive-thru timer at run time from a plugin assembly in a DriveThruTimer folder beside
 * the executing assembly. GetDriveThruTimer resolves a logger factory. Only when the configured
 * model is non-zero does it load the plugin under a fixed model name, initialize it with the
 * location's timer options and return it. Otherwise, or on any exception, it returns null.
 */
using Syrator.Hardware.Interfaces;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Syrator.Hardware
{
    public static class DriveThruTimerFactory
    {
        private static ILogger _logger;

        public static IDriveThruTimer GetDriveThruTimer(ILocationSettings settings, int terminalId)
        {
            try
            {
                var loggerFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true);
                // The static logger is replaced on every call, and LoadDriveThruTimerDll logs
                // through it.
                _logger = loggerFactory?.CreateLogger("DriveThruTimerFactory");

                var driveThruTimerSettings = settings.Options.System.DriveThruTimer;
                if (driveThruTimerSettings.Model != 0)
                {
                    var driveThruTimer = LoadDriveThruTimerDll("HyperActive");
                    driveThruTimer?.Initialize(loggerFactory, driveThruTimerSettings, settings);

                    return driveThruTimer;
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, $"Error loading DriveThruTimer");
                return null;
            }

            return null;
        }

        private static IDriveThruTimer LoadDriveThruTimerDll(string driveThruTimerModel)
        {
            var directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var driveThruTimerDll = Directory.GetFiles(Path.Combine(directoryName, "DriveThruTimer"), $"Syrator.Hardware.DriveThruTimer.{driveThruTimerModel}.dll").FirstOrDefault();

            _logger?.LogInformation($"Loading {driveThruTimerDll}");

            // Takes the first type that implements IDriveThruTimer and has a public parameterless
            // constructor, and returns null when no type matches. A missing folder or file throws,
            // and the caller logs that.
            var driveThruTimer = Assembly.LoadFrom(driveThruTimerDll).GetTypes()
                .Where(t => t.GetInterfaces().Contains(typeof(IDriveThruTimer)))
                .Where(t => t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => Activator.CreateInstance(t) as IDriveThruTimer)
                .FirstOrDefault();

            _logger?.LogInformation($"DriveThruTimer Loaded {driveThruTimerDll}");

            return driveThruTimer;
        }
    }
}
