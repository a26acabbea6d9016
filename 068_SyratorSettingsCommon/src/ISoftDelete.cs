/*
 * Exposes a read-only deletion flag on implementing types.
 */
namespace Syrator.Settings.Common
{
    public interface ISoftDelete
    {
        bool IsDeleted { get; }
    }
}
