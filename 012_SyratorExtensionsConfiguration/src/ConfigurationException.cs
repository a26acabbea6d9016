using System;

namespace Syrator.Extensions.Configuration
{
    /// <summary>
    /// Thrown when configuration can't be bound or fails its validation.
    /// </summary>
    public class ConfigurationException : Exception
    {
        public ConfigurationException(string message) : base(message) { }
        public ConfigurationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
