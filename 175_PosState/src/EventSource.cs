namespace Pos.State
{
    /// <summary>
    /// Sources of state events (EventBase.Source) other than a terminal, whose events carry its
    /// terminal id. The in-store service host reports under its source id (ServerSourceId).
    /// </summary>
    public static class EventSource
    {
        public const int InStore = StateDefines.ServerSourceId;

        /// <summary>The data (enterprise) server.</summary>
        public const int Data = -1;

        /// <summary>An event made on this terminal before it reports it (ReportEvent sets its source).</summary>
        public const int Local = -2;
    }
}
