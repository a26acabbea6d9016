/*
 * Locates a terminal driver by model name and instantiates it. CreatePaymentDevice asks
 * GetTypeProvider for the type. GetTypeProvider builds the assembly file name from the model and
 * picks a folder: two models have their own subfolders, and the rest sit beside this assembly. It
 * then loads the file and returns its first non-interface type assignable to the requested type.
 * Activator calls a constructor taking the logger factory, plus the extra data when given, and
 * CreatePaymentDevice logs any failure and returns null instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Finds and creates terminal driver types from assemblies named
    /// Syrator.Hardware.PaymentDevice.&lt;model&gt;.dll.
    /// </summary>
    internal static class PaymentDeviceFactory
    {
        private static readonly string _executionDirectory;
        private static readonly string _braraVoPaymentDeviceDirectory;
        private static readonly string _welvaVioPaymentDeviceDirectory;

        /// <summary>
        /// BraraVo drivers are kept in their own subfolders. Every other model is looked up next to
        /// this assembly.
        /// </summary>
        static PaymentDeviceFactory()
        {
            // Computed once, from the folder this assembly was loaded from.
            _executionDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            _braraVoPaymentDeviceDirectory = Path.Combine(_executionDirectory, "PaymentDevice\\BraraVo");
            _welvaVioPaymentDeviceDirectory = Path.Combine(_executionDirectory, "PaymentDevice\\WelvaVio");
        }

        public static IPaymentDevice CreatePaymentDevice(
            string model,
            ILoggerFactory loggerFactory,
            object extraData = null)
        {
            var logger = loggerFactory?.CreateLogger(nameof(PaymentDeviceFactory));
            try
            {
                var paymentDeviceType = GetTypeProvider(typeof(IPaymentDevice), model, loggerFactory);
                if (paymentDeviceType != null)
                {
                    // Without extra data, the driver needs a constructor taking only the logger
                    // factory; with extra data, it needs one taking the factory and the extra
                    // data. A missing constructor throws MissingMethodException, which is logged
                    // below and yields null.
                    if (extraData == null)
                    {
                        return (IPaymentDevice)Activator.CreateInstance(
                            type: paymentDeviceType,
                            args: loggerFactory);
                    }

                    return (IPaymentDevice)Activator.CreateInstance(
                        type: paymentDeviceType,
                        loggerFactory,
                        extraData);
                }
            }
            catch (Exception ex)
            {
                logger?.LogError(ex, $"Error creating instance of {model}");
            }
            return null;
        }

        /// <summary>
        /// The model name is matched case-insensitively against the BraraVo names. For example,
        /// model "welvavio" resolves to
        /// PaymentDevice\WelvaVio\Syrator.Hardware.PaymentDevice.welvavio.dll.
        /// </summary>
        public static Type GetTypeProvider(Type type, string model, ILoggerFactory loggerFactory)
        {
            var logger = loggerFactory?.CreateLogger(type);
            // Example: model "Abc" gives Syrator.Hardware.PaymentDevice.Abc.dll in the execution
            // directory. Model "BRARAVO" matches the first branch and gives
            // PaymentDevice\BraraVo\Syrator.Hardware.PaymentDevice.BRARAVO.dll under it, keeping
            // the caller's casing.
            var fileName = $"{nameof(Syrator)}.{nameof(Hardware)}.{nameof(PaymentDevice)}.{model}.dll";
            string paymentDeviceFilePath;

            if (string.Equals(
                fileName.ToLower(),
                ($"{nameof(Syrator)}.{nameof(Hardware)}.{nameof(PaymentDevice)}.{"BraraVo"}.dll").ToLower()))
            {
                paymentDeviceFilePath = Path.Combine(_braraVoPaymentDeviceDirectory, fileName);
            }
            else if (string.Equals(
                fileName.ToLower(),
                ($"{nameof(Syrator)}.{nameof(Hardware)}.{nameof(PaymentDevice)}.{"WelvaVio"}.dll").ToLower()))
            {
                paymentDeviceFilePath = Path.Combine(_welvaVioPaymentDeviceDirectory, fileName);
            }
            else
            {
                paymentDeviceFilePath = Path.Combine(_executionDirectory, fileName);
            }

            logger?.LogDebug("Dynamically Loaded Assembly Path: " + paymentDeviceFilePath);
            if (File.Exists(paymentDeviceFilePath))
            {
                try
                {
                    logger?.LogInformation("Located " + fileName + " at " + paymentDeviceFilePath);
                    // Only interfaces are skipped, and if several types qualify, the first in
                    // GetTypes order is returned. A ReflectionTypeLoadException from GetTypes or a
                    // bad image lands in the catch and gives null.
                    return Assembly.LoadFrom(paymentDeviceFilePath).GetTypes().FirstOrDefault(
                        x => type.IsAssignableFrom(x) && !x.IsInterface);
                }
                catch (Exception ex)
                {
                    logger?.LogError(ex, "Error loading " + fileName);
                }
            }
            else
            {
                // A missing file is logged as an error and returns null without throwing.
                logger?.LogError("Unable to locate " + paymentDeviceFilePath);
            }

            return null;
        }
    }
}
