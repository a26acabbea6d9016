using Pos.State.Validation.Operations;

namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    /// <summary>
    /// Encapsulates the handling of a specific request
    /// </summary>
    public interface IRequestHandlerFactory
    {
        /// <summary>
        /// Takes both the original and the new employee so validation can compare them.
        /// </summary>
        IRequestHandler CreateReassignCashDrawerRequestHandler(
            int cashDrawerId, int originalEmployeeId, int newEmployeeId, int tillNumber);
    }
}
