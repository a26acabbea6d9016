using System.Diagnostics;

namespace Pos.Windows
{
    /// <summary>
    /// Machine-level actions the terminal takes on the server's request.
    /// </summary>
    public static class Win32Helper
    {
        /// <summary>
        /// Restarts the machine at once, through Windows' shutdown command.
        /// </summary>
        public static void Reboot()
        {
            Process.Start(new ProcessStartInfo("shutdown.exe", "/r /t 0") { UseShellExecute = false, CreateNoWindow = true });
        }
    }
}
