/*
 * Creates pay-at-table listeners by loading a plugin assembly named after the model and creating
 * its listener type through reflection. The static constructor fixes the search folders once from
 * this assembly's location. CreatePaymentDeviceListener sends BraraVo to
 * CreatePaymentDeviceDynamically. That method looks up the type through GetTypeProvider and calls
 * its four-argument constructor. Load and creation failures are logged and turned into null. An
 * unlisted model throws NotSupportedException.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Microsoft.Extensions.Logging;
using Pos;

namespace Syrator.Hardware.PaymentDevice.Core
{
    internal static class PaymentDeviceListenerFactory
    {
        static PaymentDeviceListenerFactory()
        {
            // Uses the folder of the assembly holding this class, not the process working
            // directory.
            _executionDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // BraraVo plugins sit in a subfolder under that folder. The path segment uses a
            // Windows backslash.
            _braraVoPaymentDeviceDirectory = Path.Combine(_executionDirectory, "PaymentDevice\\BraraVo");
        }

        private static readonly string _executionDirectory;
        private static readonly string _braraVoPaymentDeviceDirectory;

        public static IPaymentDeviceListener CreatePaymentDeviceListener(ILoggerFactory loggerFactory, PayAtTableType model, IPAddress ipAddress, int port, string currentTerminalId)
        {
            switch (model)
            {
                // None means no listener is configured, so null is returned without touching the
                // disk.
                case PayAtTableType.None:
                    return null;

                case PayAtTableType.BraraVo:
                    return CreatePaymentDeviceDynamically(model, loggerFactory, ipAddress, port, currentTerminalId);

                default:
                    throw new NotSupportedException($"Model {model} not supported");
            }
        }

        /// <summary>
        /// The plugin type needs a public constructor taking (ILoggerFactory, IPAddress, int,
        /// string) in that order. Otherwise Activator throws, the error is logged, and null is
        /// returned. With a null loggerFactory, failures are swallowed without any log.
        /// </summary>
        private static IPaymentDeviceListener CreatePaymentDeviceDynamically(PayAtTableType model, ILoggerFactory loggerFactory, IPAddress ipAddress, int port, string currentTerminalId)
        {
            var logger = loggerFactory?.CreateLogger("PaymentDeviceListenerFactory");

            try
            {
                var type = GetTypeProvider(typeof(IPaymentDeviceListener), model, loggerFactory);
                // A null type means the file was missing or had no matching type; GetTypeProvider
                // has already logged why.
                if (type != null)
                {
                    return (IPaymentDeviceListener)Activator.CreateInstance(type, loggerFactory, ipAddress, port, currentTerminalId);
                }

            }
            catch (Exception exception)
            {
                logger?.LogError(exception, "Error creating instance of " + model);
            }

            return null;
        }

        /// <summary>
        /// Looks for Syrator.Hardware.PaymentDevice.{model}.dll. BraraVo, matched without regard to
        /// case, is loaded from its own subfolder and every other model from the execution folder.
        /// Returns the first concrete type assignable to the given type, or null.
        /// </summary>
        public static Type GetTypeProvider(Type type, string model, ILoggerFactory loggerFactory)
        {
            var logger = loggerFactory?.CreateLogger(type);
            var libraryFile = $"Syrator.Hardware.PaymentDevice.{model}.dll";
            string path;
            // For example, a model of "bravavo" yields a file name that lower-cases to the same
            // string, so it still resolves to the BraraVo subfolder.
            if (string.Equals(libraryFile.ToLower(), "Syrator.Hardware.PaymentDevice.BraraVo.dll".ToLower()))
            {
                path = Path.Combine(_braraVoPaymentDeviceDirectory, libraryFile);
            }
            else
            {
                path = Path.Combine(_executionDirectory, libraryFile);
            }

            logger?.LogDebug("Dynamically Loaded Assembly Path: " + path);
            // A missing file is logged as an error and null is returned, without throwing.
            if (File.Exists(path))
            {
                try
                {
                    if (logger != null)
                    {
                        logger.LogInformation($"Located {libraryFile} at {path}");
                    }

                    // GetTypes can throw when dependencies fail to load. That is caught below and
                    // null is returned. The predicate excludes only interface types, and the first
                    // match in GetTypes order wins.
                    return Assembly.LoadFrom(path).GetTypes().FirstOrDefault(x => type.IsAssignableFrom(x) && !x.IsInterface);
                }
                catch (Exception exception)
                {
                    logger?.LogError(exception, $"Error loading {libraryFile}");
                }
            }
            else
            {
                logger?.LogError($"Unable to locate {path}");
            }

            return null;
        }

        /// <summary>
        /// Uses the enum name as the model. For example, PayAtTableType.BraraVo becomes "BraraVo",
        /// which resolves to Syrator.Hardware.PaymentDevice.BraraVo.dll in the BraraVo subfolder.
        /// </summary>
        public static Type GetTypeProvider(Type type, PayAtTableType model, ILoggerFactory loggerFactory)
        {
            return GetTypeProvider(type, model.ToString(), loggerFactory);
        }
    }
}
