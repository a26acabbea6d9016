/*
 * Declares one asynchronous step that brings the database schema up to date.
 */
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.Persistence
{
    public interface ISchemaMigrator
    {
        Task EnsureSchemaIsCurrentAsync();
    }
}
