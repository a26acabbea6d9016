/*
 * Builds gift processors the same way the credit factory builds credit processors.
 * GetGiftProcessorType resolves the name under Syrator.Gift, and Create instantiates that type
 * with the logger factory as its only argument. Any failure is logged and turned into a null
 * result.
 */
using Syrator.Credit;
using Microsoft.Extensions.Logging;
using System;

namespace Payment.ExternalProcessor
{
    public class GiftProcessorFactory
    {
        public static IProcessGiftCards Create(string processorName, ILoggerFactory loggerFactory)
        {
            ILogger logger = loggerFactory.CreateLogger(typeof(GiftProcessorFactory));

            try
            {
                logger?.LogInformation("Initializing " + processorName + " gift processor");

                var processorType = GetGiftProcessorType(processorName);

                if (processorType != null)
                {
                    // Needs a type implementing IProcessGiftCards with a public constructor that
                    // takes an ILoggerFactory; otherwise the thrown exception is caught and logged
                    // below.
                    IProcessGiftCards processor = (IProcessGiftCards)Activator.CreateInstance(processorType, loggerFactory);

                    logger?.LogInformation("Initialized " + processorName + " gift processor successfully");

                    return processor;
                }

                logger?.LogError("Error initializing " + processorName + " gift processor");
            }
            catch (Exception e)
            {
                logger?.LogError(e, "Error initializing " + processorName + " gift processor");
            }

            return null;
        }

        /// <summary>
        /// Public, so it can test a name without creating a processor. It returns null rather than
        /// throwing when the name does not resolve, and it matches case-insensitively.
        /// </summary>
        public static Type GetGiftProcessorType(string processorName)
        {
            // Same shape as the credit lookup but under Syrator.Gift. For example, "Acme" gives
            // "Syrator.Gift.Acme.Acme, Syrator.Gift.Acme".
            var assemblyQualifiedName = "Syrator.Gift." + processorName + "." + processorName + ", Syrator.Gift." + processorName;
            Type type = Type.GetType(assemblyQualifiedName, false,true);

            return type;
        }
    }
}
