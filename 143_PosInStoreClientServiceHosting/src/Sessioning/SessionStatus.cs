namespace Pos.InStoreClientService.Hosting.Sessioning
{
    /// <summary>
    /// A session can be Terminating before it ends.
    /// </summary>
    public enum SessionStatus
    {
        /// <summary>
        /// Active terminal session.
        /// </summary>
        Active,

        /// <summary>
        /// Terminating terminal session.
        /// </summary>
        Terminating
    }
}
