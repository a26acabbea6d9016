/*
 * Two thread states: NotInScript is zero and Running is one.
 */
namespace Pos.Windows.Ordering.Scripting
{
    internal enum ScriptThreadState : uint
    {
        NotInScript = 0X0000,
        Running = 0X0001
    }
}
