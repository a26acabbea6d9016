namespace Syrator.Maintenance.WindowsService.Constants.NativeStructs
{
    /// <summary>
    /// Impersonation level passed to DuplicateTokenEx.
    /// </summary>
    public enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }
}
