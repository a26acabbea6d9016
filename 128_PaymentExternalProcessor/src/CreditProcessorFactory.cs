/*
 * Turns a credit processor name into a live processor by reflection. GetCreditProcessorType builds
 * the type name, and Create instantiates that type with the logger factory. Create logs and
 * returns null whenever the type is missing or construction fails, so callers must check for null.
 */
using Microsoft.Extensions.Logging;
using System;
using Syrator.Credit;

namespace Payment.ExternalProcessor
{
    public class CreditProcessorFactory
    {
        public static IProcessCreditCards Create(string processorName, ILoggerFactory loggerFactory)
        {
            ILogger logger = loggerFactory.CreateLogger(typeof(CreditProcessorFactory));

            try
            {
                logger?.LogInformation("Initializing " + processorName + " credit processor");

                var processorType = GetCreditProcessorType(processorName);

                if (processorType != null)
                {
                    // The processor type needs a public constructor that takes an ILoggerFactory.
                    // If it has none, or does not implement IProcessCreditCards, the exception is
                    // caught below.
                    IProcessCreditCards processor = (IProcessCreditCards)Activator.CreateInstance(processorType, loggerFactory);

                    logger?.LogInformation("Initialized " + processorName + " credit processor successfully");

                    return processor;
                }

                logger?.LogError("Error initializing " + processorName + " credit processor");
            }
            catch (Exception e)
            {
                logger?.LogError(e, "Error initializing " + processorName + " credit processor");
            }

            return null;
        }

        private static Type GetCreditProcessorType(string processorName)
        {
            // The namespace, class and assembly all share the processor name. For example, "Acme"
            // gives "Syrator.Credit.Acme.Acme, Syrator.Credit.Acme".
            var assemblyQualifiedName = "Syrator.Credit." + processorName + "." + processorName + ", Syrator.Credit." + processorName;
            // With throwOnError false, a name that does not resolve gives null instead of an
            // exception, and ignoreCase lets "acme" find Acme.
            Type type = Type.GetType(assemblyQualifiedName, false, true);

            return type;
        }
    }
}
