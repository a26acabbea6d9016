/*
 * Copies the five header fields shared by every event (business date, creation time, employee,
 * terminal, version) from an old-format event onto the event that replaces it.
 */
using Pos.State.Events;

namespace Pos.State.Persistence.Conversion
{
    internal static class ConversionHelper
    {
        internal static void SetEventProperties(EventBase destination, EventBase source)
        {
            destination.BusinessDate = source.BusinessDate;
            destination.Created = source.Created;
            destination.EmployeeId = source.EmployeeId;
            destination.TerminalId = source.TerminalId;
            destination.Version = source.Version;
        }
    }
}
