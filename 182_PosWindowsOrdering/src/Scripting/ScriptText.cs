/*
 * Flags that can be combined; each member is one distinct bit, and None means none is set.
 */
using System;

namespace Pos.Windows.Ordering.Scripting
{
    [Flags]
    internal enum ScriptText : uint
    {
        None = 0X0000,
        DelayExecution = 0X0001,
        IsVisible = 0X0002,
        IsExpression = 0X0020,
        IsPersistent = 0X0040,
        HostManageSource = 0X0080
    }
}
