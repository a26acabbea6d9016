/*
 * Persistence contract for critical errors: insert returning the new id, delete by id, and fetch
 * up to a limit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.Persistence
{
    public interface ICriticalErrorRepository
    {
        Task<int> CreateAsync(string error);

        Task DeleteAsync(int id);

        Task<List<CriticalError>> GetLimitedAsync(int limit);
    }
}
