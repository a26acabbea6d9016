/*
 * Maps each key to the set of connection ids registered under it, using one dictionary that is
 * exposed directly through Connections. Add creates a set on first use, and both Remove overloads
 * drop a key once its set is empty. Writers lock the dictionary and then the set, while readers
 * such as GetConnections, GetGroupName and Count take no lock. The JSON constructor adopts the
 * given dictionary as it is.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace InStore.SignalR
{
    [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "<Pending>", MessageId = "<Pending>"), SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "<Pending>", MessageId = "<Pending>")]
    public class ConnectionMapping<T>
    {
        public string TestValue { get; set; }

        public int Count
        {
            get
            {
                return Connections.Count;
            }
        }

        public Dictionary<T, HashSet<string>> Connections
        {
            get { return _connections; }
        }

        private readonly Dictionary<T, HashSet<string>> _connections =
            new Dictionary<T, HashSet<string>>();

        public ConnectionMapping()
        {

        }

        [JsonConstructor]
        public ConnectionMapping(Dictionary<T, HashSet<string>> connections, string testValue)
        {
            // The dictionary reference is kept as given, so the caller and this mapping share
            // later changes.
            _connections = connections;
            TestValue = testValue;
        }

        public void Add(T key, string connectionId)
        {
            lock (Connections)
            {
                HashSet<string> connections;
                if (!Connections.TryGetValue(key, out connections))
                {
                    connections = new HashSet<string>();
                    Connections.Add(key, connections);
                }

                lock (connections)
                {
                    connections.Add(connectionId);
                }

                // Every Add overwrites TestValue, including a value supplied through the JSON
                // constructor.
                TestValue = "Hello";
            }
        }

        public IEnumerable<string> GetConnections(T key)
        {
            HashSet<string> connections;
            if (Connections.TryGetValue(key, out connections))
            {
                // The live set is returned, so it reflects later Add and Remove calls.
                return connections;
            }

            return Enumerable.Empty<string>();
        }

        public Dictionary<T, HashSet<string>> GetConnections()
        {
            return Connections;
        }

        public void Remove(T key, string connectionId)
        {
            lock (Connections)
            {
                HashSet<string> connections;
                if (!Connections.TryGetValue(key, out connections))
                {
                    return;
                }

                lock (connections)
                {
                    connections.Remove(connectionId);

                    // Empty sets leave together with their key. For example, Add("Primary", "a")
                    // followed by Remove("Primary", "a") leaves no "Primary" key at all.
                    if (connections.Count == 0)
                    {
                        Connections.Remove(key);
                    }
                }
            }
        }

        public void Remove(string connectionId)
        {
            lock (Connections)
            {
                // The keys are copied with ToList so that Connections.Remove inside the loop does
                // not break the enumeration.
                foreach (var key in Connections.Keys.ToList())
                {
                    HashSet<string> connections;
                    if (!Connections.TryGetValue(key, out connections))
                    {
                        return;
                    }

                    lock (connections)
                    {
                        connections.Remove(connectionId);

                        if (connections.Count == 0)
                        {
                            Connections.Remove(key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the key of the first set that contains the id. When nothing matches,
        /// FirstOrDefault yields a default pair, so the result is default(T), which is null for
        /// string keys.
        /// </summary>
        public T GetGroupName(string connectionid) 
        {
            return Connections.FirstOrDefault(c => c.Value.Contains(connectionid)).Key;
        }
    }
}
