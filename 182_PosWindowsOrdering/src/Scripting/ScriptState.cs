/*
 * Plain sequential states that are not flags, with Uninitialized at zero and Initialized last.
 */
namespace Pos.Windows.Ordering.Scripting
{
    public enum ScriptState : uint
    {
        Uninitialized,
        Started,
        Connected,
        Disconnected,
        Closed,
        Initialized
    }
}
