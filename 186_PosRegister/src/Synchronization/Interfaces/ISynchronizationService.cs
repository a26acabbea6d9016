/*
 * Synchronization service contract with an Enabled flag, Enable and Disable, Initialize, a Dispose
 * member, and per-SynchronizationType calls to ensure or schedule synchronization.
 */
using Pos.Register.Service;
using Pos.Synchronization;

namespace Pos.Register.Synchronization.Interfaces
{
    public interface ISynchronizationService
    {
        bool Enabled { get; }

        void Disable();
        void Dispose();
        void Enable(bool connectionChanged);
        bool EnsureSynchronized(SynchronizationType type);
        void Initialize();
        void ScheduleSynchronize(SynchronizationType type);
    }
}
