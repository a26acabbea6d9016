/*
 * Internal enum with a single member, Connection, whose value is 0, so it is also the default.
 */
using Pos.Register.Hosting;
using Pos.Register.Service;
using Pos.Register.Synchronization.Interfaces;
using Pos.State;
using Pos.Synchronization;
using Pos.Windows;
using Pos.Windows.Interfaces;

namespace Pos.Register.Synchronization
{
    internal enum ExecuteType
    {
        Connection,
    }
}
