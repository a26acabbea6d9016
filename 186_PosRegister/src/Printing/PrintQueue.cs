/*
 * Holds queued print jobs, hands them out grouped by printer, and drops the entries marked
 * completed. Entries only ever come in through Add or Load and leave only through Clear or
 * RemoveCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;

namespace Pos.Register.Printing
{
  internal class PrintQueue
  {
    private PrintQueueEntries _entries = new PrintQueueEntries();
    internal int Count
    {
      get
      {
        return _entries.Count;
      }
    }

    internal void Add(PrintQueueEntry entry)
    {
      _entries.Add(entry);
    }

    internal void Clear()
    {
      _entries.Clear();
    }

    /// <summary>
    /// Groups entries by each one's Job.PrinterId and keeps queue order within a printer; an entry
    /// with a null Job would throw here.
    /// </summary>
    internal Dictionary<int, PrintQueueEntries> GetByPrinter()
    {
      var result = new Dictionary<int, PrintQueueEntries>();
      foreach (var entry in _entries)
      {
        result.GetOrCreateValue(entry.Job.PrinterId).Add(entry);
      }
      return result;
    }

    /// <summary>
    /// Appends to what is already queued rather than replacing it.
    /// </summary>
    internal void Load(PrintQueueEntries entries)
    {
      _entries.AddRange(entries);
    }

    /// <summary>
    /// Swaps in a new list that holds the entries not yet completed, in their original order,
    /// instead of removing entries in place.
    /// </summary>
    internal void RemoveCompleted()
    {
      var list = _entries;
      _entries = new PrintQueueEntries();
      _entries.AddRange(list.Where(i => !i.Completed));
    }
  }

  public class PrintQueueEntry
  {
    public int Attempts { get; set; }
    public bool Completed { get; set; }
    public DateTime ExpirationDate { get; set; }
    public int Id { get; set; }
    public PrintJob Job { get; set; }

    public PrintQueueEntry()
    {
    }
  }

  public class PrintQueueEntries : List<PrintQueueEntry>
  {
  }
}
