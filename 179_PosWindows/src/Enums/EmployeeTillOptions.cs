using System;

namespace Pos.Windows.Enums
{
    /// <summary>
    /// Values are powers of two, so options combine; for example ExcludePublic | CurrentTerminal is
    /// 6.
    /// </summary>
    [Flags]
    public enum EmployeeTillOptions
    {
        /// <summary>
        /// No options
        /// </summary>
        None = 0,
        /// <summary>
        /// When the till count is missing and this flag is passed then no error is returned by the server
        /// </summary>
        NoErrorIfMissing = 1,
        /// <summary>
        /// Skip till with public till type
        /// </summary>
        ExcludePublic = 2,
        /// <summary>
        /// Returns till count specific to the client terminal
        /// </summary>
        CurrentTerminal = 4,
        /// <summary>
        /// Returns checks till with unassigned terminal
        /// </summary>
        IncludeUnassigned = 8,
        /// <summary>
        /// Creates a till for the employee when none is open
        /// </summary>
        CreateTillIfNeeded = 16,
        /// <summary>
        /// A till whose cash drawer is assigned to no terminal is accepted
        /// </summary>
        AllowUnassignedCashDrawer = 32,
        /// <summary>
        /// The employee may sign in on any register, not only the one the drawer is assigned to
        /// </summary>
        AllowSignInOnAnyRegister = 64,
        /// <summary>
        /// The till of the employee named in the request, not the order owner's
        /// </summary>
        CurrentEmployee = 128,
        CannotBeAssignedToAnotherCashDrawer = 256,
        CannotBeAssignedToAnotherTill = 512,
        DoNotUseCashDrawerForTillValidation = 1024,
        AllowTillNumberAndUseTillAdapter = 2048,
        Change = 4096,
        Credit = 8192,
        CurrentOnly = 16384,
        OnlyIfEmployeeTillsAreNotUsed = 32768,
        ScreenCaption = 65536,
        VerifyAll = 131072,
        // named by the Fenletec external payment provider (135)
        PromptForTill = 262144,
        TillRequiredForDatecs = 524288
    }
}
