/*
 * Exposes the current upgrade status as a read-only property.
 */
using Pos.State.Data;

namespace Pos.Windows.Service
{
    public interface IUpgradeService
    {
        UpgradeStatus Status { get; }
    }
}
