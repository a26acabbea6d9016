namespace Pos.InStore.Messages
{
    /// <summary>
    /// What an alert update message does to the rule it names.
    /// </summary>
    public enum AlertUpdateType
    {
        Add,
        Settings,
        Delete
    }
}
