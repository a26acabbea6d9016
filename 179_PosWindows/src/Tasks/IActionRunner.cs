namespace Pos.Windows.Tasks
{
    /// <summary>
    /// Completed and HasRun are separate flags, so a runner can have run without completing. After
    /// an exception, LastResult keeps the value from the last run that was not aborted.
    /// </summary>
    public interface IActionRunner<T>
    {
        /// <summary>
        /// Specifies whether or not the action has successfully completed.
        /// </summary>
        bool Completed { get; }

        /// <summary>
        /// Specifies whether or not the action has run at all.
        /// </summary>
        bool HasRun { get; }

        /// <summary>
        /// The result of the last time <see cref="SafeExecute"/> was called, if it wasn't aborted due to an exception.
        /// </summary>
        T LastResult { get; }

        /// <summary>
        /// Execute the action that was passed into the <see cref="ActionRunner{T}"/> constructor.
        /// If not <see cref="Completed"/>, catch all exceptions, returning null.
        /// </summary>
        /// <returns>The result of the action.</returns>
        T SafeExecute();
    }
}
