namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines application progress bar service.
    /// </summary>
    public interface IPosProgressBarService
    {
        /// <summary>
        /// Hides the progress bar.
        /// </summary>
        void Hide();
        /// <summary>
        /// Shows the progress bar with specified texts.
        /// </summary>
        /// <param name="message">The message.</param>
        void Show(string message);
    }
}
