/*
 * End-of-day readiness as a uint. Zero means ready, and every other member is a distinct bit, so
 * failures combine: 2 | 4 = 6 means event sources are missing and there are unprocessed events.
 */
namespace Pos.Register
{
    public enum EndOfDayPrerequisiteStatus : uint
    {
        ReadyToRunEndOfDay = 0,
        NotConnectedToServiceHost = 1,
        NotAllEventSourcesConnected = 2,
        ThereAreUnprocessedEvents = 4,
        NotPrimaryTerminal = 8,
        NotConnectedToInternet = 16,
        RegisterNotDoneLoading = 32,
    }
}
