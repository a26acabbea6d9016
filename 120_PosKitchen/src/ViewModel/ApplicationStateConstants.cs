namespace Pos.Kitchen.ViewModel
{
    /// <summary>
    /// The intervals <see cref="ApplicationStateViewModel" /> keeps the kitchen window in front with.
    /// </summary>
    public class ApplicationStateConstants
    {
        /// <summary>
        /// How long the window may stay in the background after a manual release (Windows key)
        /// before activation is tried again.
        /// </summary>
        public const int DisabledActivationIntervalInMs = 30000;

        /// <summary>
        /// The time between two attempts to bring the window back to the front.
        /// </summary>
        public const int ActivationAttemptIntervalInMs = 1000;

        /// <summary>
        /// The smallest custom window size used; a smaller one gives way to the screen's size.
        /// </summary>
        public const double MinimumWidth = 640;

        public const double MinimumHeight = 480;
    }
}
