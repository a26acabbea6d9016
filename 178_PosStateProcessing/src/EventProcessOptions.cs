using System;

namespace Pos.State.Processing
{
    /// <summary>
    /// Values are single bits so several sources can be combined, for example FromSync |
    /// Reprocessing.
    /// </summary>
    [Flags]
    public enum EventProcessOptions
    {
        None = 0,
        FromLoad = 1 << 0,
        FromSync = 1 << 1,
        StatusChanged = 1 << 2,
        Reprocessing = 1 << 3,
        // events replayed by an import; the window application service skips settings reloads for them
        Importing = 1 << 4
    }
}
