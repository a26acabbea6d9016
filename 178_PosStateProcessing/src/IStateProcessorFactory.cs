/*
 * Creates an IStateProcessor from the given location settings.
 */
using Pos.Settings;

namespace Pos.State.Processing
{
    public interface IStateProcessorFactory
    {
        IStateProcessor CreateFromSettings(ILocationSettings settings);
    }
}
