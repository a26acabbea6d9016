/*
 * Flags that can be combined; each member is one distinct bit, and None is zero.
 */
using System;

namespace Pos.Windows.Ordering.Scripting
{
    [Flags]
    internal enum ScriptItem : uint
    {
        None = 0X0000,
        IsVisible = 0X0002,
        IsSource = 0X0004,
        GlobalMembers = 0X0008,
        IsPersistent = 0X0040,
        CodeOnly = 0X0200,
        NoCode = 0X0400
    }
}
