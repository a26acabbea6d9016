namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    /// <summary>
    /// Wire copy of ChangesetService.Contracts.ChangesetItemType (same names and values).
    /// </summary>
    public enum ChangesetItemType
    {
        New = 0,
        Edit,
        Delete,
        Target
    }
}
