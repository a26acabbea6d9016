namespace Syrator.Maintenance.WindowsService.Constants.NativeStructs
{
    /// <summary>
    /// Kind of token DuplicateTokenEx makes.
    /// </summary>
    public enum TOKEN_TYPE
    {
        TokenPrimary = 1,
        TokenImpersonation
    }
}
