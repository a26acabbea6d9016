/*
 * Declares asynchronous storage of error strings: creating one yields an int id, deletion is by
 * id, and reads return at most a limit.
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
