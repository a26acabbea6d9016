/*
 * Takes synchronization groups and returns the processed groups.
 */
using Pos.Synchronization;

namespace Pos.Register.Synchronization.Interfaces
{
    public interface ISynchronizationHostService
    {
        SynchronizationGroups Process(SynchronizationGroups sources);
    }
}
