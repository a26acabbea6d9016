/*
 * Keeps a set of Terminal objects in which every add, remove, listing and serialization call takes
 * the same private lock. GetTerminals returns a copied list, so callers can iterate it without
 * holding the lock while other calls change the set. The binary form is a count followed by each
 * terminal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Foundation;

namespace Pos.InStoreTopology
{
    [Serializable]
    public class InStoreTopology : ISerialize
    {
        private readonly object _lock;
        /// <summary>
        /// Terminal declares no Equals or GetHashCode override, so the set compares by reference.
        /// Two Terminal objects with identical fields count as different entries.
        /// </summary>
        private readonly HashSet<Terminal> _terminals;

        public InStoreTopology()
        {
            _lock = new object();
            _terminals = new HashSet<Terminal>();
        }

        public void AddTerminal(Terminal terminal)
        {
            lock (_lock)
            {
                _terminals.Add(terminal);
            }
        }

        public void AddTerminals(IEnumerable<Terminal> terminals)
        {
            lock (_lock)
            {
                _terminals.AddRange(terminals);
            }
        }

        public List<Terminal> GetTerminals()
        {
            lock (_lock)
            {
                // Copies inside the lock, so the returned list is a snapshot that later changes do
                // not affect.
                return _terminals.ToList();
            }
        }

        public void RemoveTerminal(Terminal terminal)
        {
            lock (_lock)
            {
                _terminals.Remove(terminal);
            }
        }

        /// <summary>
        /// Adds to the existing set rather than replacing it. Reading the same data twice creates
        /// new objects, so it doubles the entries.
        /// </summary>
        public void Read(IReader reader)
        {
            lock (_lock)
            {
                int numTerminals = reader.ReadInt32();
                for (int count = 0; count < numTerminals; count++)
                {
                    var terminal = reader.ReadObject<Terminal>();
                    _terminals.Add(terminal);
                }
            }
        }

        public void Write(IWriter writer)
        {
            lock (_lock)
            {
                writer.WriteInt32(_terminals.Count);
                foreach (var terminal in _terminals)
                {
                    writer.WriteObject(terminal);
                }
            }
        }
    }
}
