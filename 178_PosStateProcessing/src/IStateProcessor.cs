/*
 * Loads state from a list of journal entries and returns a ProcessEventResult.
 */
using System.Collections.Generic;
using Pos.State.Persistence;

namespace Pos.State.Processing
{
    public interface IStateProcessor
    {
        ProcessEventResult Load(IList<JournalEntry> journalEntries);
    }
}
