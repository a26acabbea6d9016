using Pos.State.Validation.Operations;

namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    /// <summary>
    /// Creates the request handlers with the validators of the state they work on.
    /// </summary>
    internal class RequestHandlerFactory : IRequestHandlerFactory
    {
        private readonly IOperationValidatorFactory _operationValidatorFactory;

        public RequestHandlerFactory(IOperationValidatorFactory operationValidatorFactory)
        {
            _operationValidatorFactory = operationValidatorFactory;
        }

        /// <summary>
        /// The drawer goes to the new employee, so the validation is that of assigning it to them.
        /// </summary>
        public IRequestHandler CreateReassignCashDrawerRequestHandler(int cashDrawerId, int originalEmployeeId, int newEmployeeId, int tillNumber)
        {
            return new ReassignCashDrawerRequestHandler(_operationValidatorFactory.CreateAssignCashDrawerValidator(newEmployeeId, tillNumber));
        }
    }
}
