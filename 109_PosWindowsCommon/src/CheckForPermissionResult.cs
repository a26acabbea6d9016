namespace Pos.Windows.Common
{
    /// <summary>
    /// Outcome of OrderingFunctionHelper.CheckForPermission and of a manager login prompt.
    /// Callers name a granted permission Okay, Success, Succeeded, Approved, Pass or
    /// AuthorizedNoOverride: all are the one value.
    /// </summary>
    public enum CheckForPermissionResult
    {
        Okay,
        Cancel,
        Error,
        CheckCard,
        CheckBiometric,
        Success = Okay,
        Succeeded = Okay,
        Approved = Okay,
        Pass = Okay,
        AuthorizedNoOverride = Okay
    }
}
