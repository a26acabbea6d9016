/*
 * Byte flags for user lookup; IncludeRights (1) is the only member besides None.
 */
using System;

namespace Pos.Security
{
    [Flags]
    public enum GetUserOptions : byte
    {
        None = 0,
        IncludeRights = 1,
    }
}
