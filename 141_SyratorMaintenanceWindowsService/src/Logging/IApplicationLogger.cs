/*
 * Minimal logging abstraction with error, information and warning levels taking plain message
 * strings.
 */
namespace Syrator.Maintenance.WindowsService.Logging
{
    public interface IApplicationLogger
    {
        void LogError(string message);

        void LogInformation(string message);

        void LogWarning(string message);
    }
}
