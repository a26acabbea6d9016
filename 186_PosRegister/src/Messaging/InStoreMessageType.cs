namespace Pos.Register.Messaging
{
    /// <summary>
    /// The in-store messages the register's handlers declare they handle.
    /// </summary>
    public enum InStoreMessageType
    {
        PromoteLocationSettings
    }
}
