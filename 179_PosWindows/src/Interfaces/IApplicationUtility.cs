/*
 * Declares startup and shutdown helpers for the application: command-line argument handling, exits
 * on an invalid local clock or missing system time rights, culture and hardware-acceleration
 * setup, launch, client initialization and a dialog message event.
 */
using Pos.Windows.EventArguments;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Various utility methods associated with Application.xaml.cs
    /// </summary>
    public interface IApplicationUtility
    {
        bool IsKitchen { get; set; }

        event System.EventHandler<DialogMessageEventArgs> DialogMessageReceived;
        void ExitOnInvalidLocalClock();
        void ExitOnInvalidSystemTimeRights();
        void HandleDelayStartupCommandLineArgument(string[] commandLineArguments);
        void HandleSingleInstanceCommandLineArgument(string[] commandLineArguments);
        void LaunchApplication();
        void RaiseDialogMessageReceived(string message);
        void SetHardwareAccelerationSettings();
        void SetLocationSettingsCulture(Settings.ILocationSettings locationSettings);

        void SetRegisterConfig();
        void ShutdownApplication();
        /// <summary>
        /// Returns a bool so the caller can tell whether the given client was initialized.
        /// </summary>
        bool TryInitializeClient(PosWindowsClient client);
    }
}
