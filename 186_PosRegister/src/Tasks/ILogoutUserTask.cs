namespace Pos.Register.Tasks
{
    /// <summary>
    /// Implements the task of disabling the employee state for use in settings tasks, authorization, etc.
    /// </summary>
    public interface ILogoutUserTask
    {
        /// <summary>
        /// Performs the logout task with a specified reason.
        /// </summary>
        /// <param name="reason">
        /// The message or reason explaining why the logout is occurring.
        /// </param>
        void Execute(string reason);
    }
}
