/*
 * Allows order items to be added only when a current shift is present; a null shift throws
 * NotClockedInException, and any non-null shift passes.
 */
using Pos.State.Exceptions;
using Pos.State.Labor;

namespace Pos.Windows.Validation
{
    public class AddOrderItemsRequestValidator
    {
        private readonly Shift _currentShift;

        public AddOrderItemsRequestValidator(Shift currentShift)
        {
            _currentShift = currentShift;
        }

        public void Validate()
        {
            if (_currentShift == null)
                throw new NotClockedInException();
        }

    }
}
