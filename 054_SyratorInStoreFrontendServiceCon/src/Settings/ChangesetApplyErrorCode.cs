namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    /// <summary>
    /// Wire copy of ChangesetService.Contracts.ChangesetApplyErrorCode (same names and values).
    /// </summary>
    public enum ChangesetApplyErrorCode : byte
    {
        Duplicate = 0,
        InvalidOperation,
        ItemNotFound,
        PropertyNotFound,
        TargetNotFound
    }
}
