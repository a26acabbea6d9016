namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Various validation methods associated with Application.xaml.cs
    /// </summary>
    public interface IApplicationValidator
    {
        /// <summary>
        /// Startup checks; false means the application should not continue.
        /// </summary>
        bool IsValidLocalDateTime();
        /// <summary>
        /// False when more processes are running than the given maximum.
        /// </summary>
        bool IsValidNumberOfProcessesRunning(int maxNumberOfRunningProcesses);
    }
}
