/*
 * Signals missing or invalid bootstrap settings, and can keep an underlying binding error as the
 * inner exception.
 */
using System;

namespace Syrator.Extensions.Configuration.Bootstrap
{
    public class BootstrapConfigurationException : Exception
    {
        public BootstrapConfigurationException(string message) : base(message) { }
        public BootstrapConfigurationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
