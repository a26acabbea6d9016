namespace Pos.Windows.Common
{
    /// <summary>
    /// Outcome of the last button function the ordering screen ran; the scripts read it. The
    /// ordering screen's files name one outcome in several ways (Success, Succeeded, Normal;
    /// Failure, Fail, Failed, Error; Cancelled, CANCELLED; ScriptAbort, Aborted): each group is
    /// one value.
    /// </summary>
    public enum FunctionResult
    {
        NONE,
        Success,
        Failure,
        Cancelled,
        ScriptAbort,
        OutOfStock,
        UNKNOWN,
        Succeeded = Success,
        Normal = Success,
        Fail = Failure,
        Failed = Failure,
        Error = Failure,
        CANCELLED = Cancelled,
        Aborted = ScriptAbort,
        UNKNOWN_ERROR = UNKNOWN,
        eContinue,
        eContinueFailure,
        eReturnToPrevious
    }
}
