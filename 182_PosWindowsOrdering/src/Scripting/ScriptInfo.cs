/*
 * Bit flags that can be combined; None means no flag is set.
 */
using System;

namespace Pos.Windows.Ordering.Scripting
{
    [Flags]
    public enum ScriptInfo : uint
    {
        None = 0X0000,

        IUnknown = 0X0001,

        ITypeInfo = 0X0002
    }
}
