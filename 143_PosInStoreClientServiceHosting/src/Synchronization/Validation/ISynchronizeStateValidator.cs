using Pos.InStoreClientService.Message;
using Pos.State;

namespace Pos.InStoreClientService.Hosting.Synchronization.Validation
{
    /// <summary>
    /// Represents an interface for a sync state validator
    /// </summary>
    public interface ISynchronizeStateValidator
    {
        /// <summary>
        /// Validate sync state.
        /// </summary>
        /// <param name="state">State to validate.</param>
        /// <param name="request">Instance of <see cref="SynchronizeStateRequest"/> holding all the incoming events etc.</param>
        /// <returns>True if validation passed, otherwise false.</returns>
        bool Validate(IState state, SynchronizeStateRequest request);
    }
}
