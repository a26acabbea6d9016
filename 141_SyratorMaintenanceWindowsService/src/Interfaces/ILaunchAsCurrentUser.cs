namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface ILaunchAsCurrentUser
    {
        /// <summary>
        /// The default working directory equals MiscellaneousConstants.DefaultSyratorPosDirectory,
        /// so both must change together.
        /// </summary>
        bool LaunchProcess(string executablePath, string workingDirectory = @"C:\Syrator\Pos", params string[] args);
    }
}
