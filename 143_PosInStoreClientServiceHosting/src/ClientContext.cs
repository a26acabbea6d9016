/*
 * Keeps a per-thread stack of client contexts, each holding a location, terminal and employee id,
 * and exposes the innermost one through Current. Set pushes and Clear pops, so each Set needs a
 * matching Clear on the same thread.
 */
using System;
using System.Collections.Generic;

namespace Pos.InStoreClientService.Hosting
{
    public class ClientContext
    {
        /// <summary>
        /// Each thread gets its own stack, created lazily in Set, because a field initializer on a
        /// ThreadStatic field runs only once.
        /// </summary>
        [ThreadStatic]
        private static Stack<ClientContext> _contexts;

        private readonly Int32 _employeeId;
        private readonly Guid _locationId;
        private readonly Int32 _terminalId;

        public static void Clear()
        {
            // Clear with nothing set does nothing.
            if (_contexts == null || _contexts.Count == 0)
                return;

            _contexts.Pop();
        }

        public static ClientContext Current =>
            _contexts == null || _contexts.Count == 0 ? null : _contexts.Peek();

        public static void Set(ClientContext context)
        {
            if (_contexts == null)
                _contexts = new Stack<ClientContext>();

            _contexts.Push(context);
        }

        public Int32 EmployeeId => _employeeId;

        public Guid LocationId => _locationId;

        public Int32 TerminalId => _terminalId;

        internal ClientContext(Guid locationId, Int32 terminalId, Int32 employeeId)
        {
            _locationId = locationId;
            _terminalId = terminalId;
            _employeeId = employeeId;
        }
    }
}
