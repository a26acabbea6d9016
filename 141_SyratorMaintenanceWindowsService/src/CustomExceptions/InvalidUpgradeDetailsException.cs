using System;

namespace Syrator.Maintenance.WindowsService.CustomExceptions
{
    /// <summary>
    /// Thrown when upgrade details lack what a download or installation needs.
    /// </summary>
    public class InvalidUpgradeDetailsException : Exception
    {
        public InvalidUpgradeDetailsException(string message) : base(message) { }
    }
}
