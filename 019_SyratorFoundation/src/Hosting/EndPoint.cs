/*
 * Base for a listening endpoint: it holds a byte id and the services reachable through it, while
 * subclasses implement binding, accepting and closing connections.
 */
using System.Collections.Generic;

namespace Syrator.Foundation.Hosting
{
    internal abstract class EndPoint
    {
        private readonly byte _id;
        private readonly List<Service> _services = new List<Service>();

        internal abstract void AllowConnections(bool allow);

        internal abstract void Initialize();

        internal abstract void Terminate();

        internal EndPoint(byte id)
        {
            _id = id;
        }

        internal abstract string Address { get; }

        internal byte Id => _id;

        internal List<Service> Services => _services;
    }
}
