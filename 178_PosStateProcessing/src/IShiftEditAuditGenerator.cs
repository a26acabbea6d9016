/*
 * Produces a list of ShiftEditAudit records from any event derived from EventBase.
 */
using System.Collections.Generic;
using Pos.State.Events;
using Pos.State.Labor;

namespace Pos.State.Processing
{
    public interface IShiftEditAuditGenerator
    {
        IList<ShiftEditAudit> GenerateShiftEditAudits(EventBase @event);
    }
}
