namespace Pos.Windows.Service.Upgrade
{
    /// <summary>
    /// Defines the methods used to interact with the BMS exe
    /// </summary>
    public interface IBmsClient
    {
        /// <summary>
        /// Determines whether the BMS Exe exists
        /// </summary>
        /// <returns></returns>
        bool BmsExeExists();

        /// <summary>
        /// Gets the exe version of the BMS
        /// </summary>
        /// <returns></returns>
        string GetBmsExeVersion();

        /// <summary>
        /// Determines whether BMS is installed
        /// </summary>
        /// <returns></returns>
        bool IsBmsInstalled();

        /// <summary>
        /// Determines whether the BMS process is currently running
        /// </summary>
        /// <returns></returns>
        bool IsBmsRunning();

        /// <summary>
        /// Used to set the flag if the BMS Exe exists but is not able to start
        /// </summary>
        bool IsBmsUnableToStart { set; get; }
    }
}
