/*
 * Flag options that combine bitwise; for example, ExcludePublic | CurrentTerminal gives 6.
 */
using System;

namespace Pos.Windows.Enums
{
    [Flags]
    public enum EmployeeTillOptions
    {
        None = 0,
        NoErrorIfMissing = 1,
        ExcludePublic = 2,
        CurrentTerminal = 4,
        IncludeUnassigned = 8
    }
}
