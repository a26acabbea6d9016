/*
 * Checks that both orders named in a combine request exist in the state, looking up the
 * destination first.
 */
using Pos.Exceptions;

namespace Pos.State.Validation.Operations
{
    public class CombineOrdersValidator : IOperationValidator
    {
        private readonly long _destinationOrderId;
        private readonly long _sourceOrderId;
        private readonly IState _state;

        public CombineOrdersValidator(long destinationOrderId, long sourceOrderId, IState state)
        {
            _destinationOrderId = destinationOrderId;
            _sourceOrderId = sourceOrderId;
            _state = state;
        }

        public void Execute()
        {
            var destinationOrder = _state.Orders.GetById(_destinationOrderId);
            if (destinationOrder == null)
            {
                throw new InvalidOrderException();
            }

            // Both missing cases throw the same InvalidOrderException, so the exception alone does
            // not tell which order was absent.
            var sourceOrder = _state.Orders.GetById(_sourceOrderId);
            if (sourceOrder == null)
            {
                throw new InvalidOrderException();
            }
        }
    }
}
